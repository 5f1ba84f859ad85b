using System;
using SyveTia.Common.Exceptions;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core
{
	/// <summary>
	/// Exception thrown when a ww file cannot be read.
	/// </summary>
    public class FormatReadFailedException : WWException
    {
        /// <summary>
        /// Path is kept as passed alongside its resolved absolute form for error reporting.
        /// </summary>
        private string mPath;
        private string mAbsolutePath;

        public string Path
        {
            get { return mPath; }
        }

        public string AbsolutePath
        {
            get { return mAbsolutePath; }
        }

        /// <summary>
        /// Constructor for FormatReadFailedException.
        /// </summary>
        public FormatReadFailedException(string path, string absolutePath, Exception ParamInnerException)
            : base(ParamInnerException, Messages.FormatReadFailedFormat(path, absolutePath))
        {
            mPath = path;
            mAbsolutePath = absolutePath;
        }
    }

	/// <summary>
	/// Exception thrown when a ww file cannot be read using a xslt.
	/// </summary>
    public class TransformReadFailedException : WWException
    {
        /// <summary>
        /// Holds the same pair of paths as FormatReadFailedException but for the transform read
        /// step.
        /// </summary>
        private string mPath;
        private string mAbsolutePath;

        public string Path
        {
            get { return mPath; }
        }

        public string AbsolutePath
        {
            get { return mAbsolutePath; }
        }
        /// <summary>
        /// Constructor for TransformReadFailedException.
        /// </summary>
		public TransformReadFailedException( string path, string absolutePath, Exception innerException )
			: base(innerException, Messages.TransformReadFailedFormat( path, absolutePath ) )
        {
            mPath = path;
            mAbsolutePath = absolutePath;
        }
    }

	/// <summary>
	/// Exception thrown when the IDs in a ww file are not allowed to be updated. File location is usually in Stationery
	/// </summary>
    public class CannotUpdateIDsInDocumentException : WWException
    {
        /// <summary>
        /// Path of the document whose IDs could not be updated.
        /// </summary>
        private string mPath;

        public string Path
        {
            get { return mPath; }
        }

        /// <summary>
        /// Constructor for CannotUpdateIDsInDocumentException.
        /// </summary>
        public CannotUpdateIDsInDocumentException(string path)
            : base(Messages.CannotUpdateIDsInDocumentFormat(path))
        {
            mPath = path;
        }

		/// <summary>
		/// Constructor for CannotUpdateIDsInDocumentException.
		/// </summary>
		public CannotUpdateIDsInDocumentException( Exception innerException, string path )
			: base( innerException, Messages.CannotUpdateIDsInDocumentFormat( path ) )
		{
			mPath = path;
		}
    }

	/// <summary>
	/// Exception thrown when a document cannot be duplicated and have settings applied to it.
	/// </summary>
    public class CannotDuplicateDocumentAndApplySettingsException : WWException
    {
        /// <summary>
        /// Source document and the path its duplicate was meant to be written to.
        /// </summary>
        private string mDocumentPath;
        private string mDuplicateDocumentPath;

        public string DocumentPath
        {
            get { return mDocumentPath; }
        }

        public string DuplicateDocumentPath
        {
            get { return mDuplicateDocumentPath; }
        }
		/// <summary>
		/// Constructor for CannotDuplicateDocumentAndApplySettingsException.
		/// </summary>
        public CannotDuplicateDocumentAndApplySettingsException(string documentPath, string duplicateDocumentPath)
            : base(Messages.CannotDuplicateDocumentAndApplySettingsFormat(documentPath, duplicateDocumentPath))
        {
            mDocumentPath = documentPath;
            mDuplicateDocumentPath = duplicateDocumentPath;
        }

        /// <summary>
        /// Constructor for CannotDuplicateDocumentAndApplySettingsException.
        /// </summary>
        public CannotDuplicateDocumentAndApplySettingsException(Exception innerException, string documentPath, string duplicateDocumentPath)
            : base(innerException, Messages.CannotDuplicateDocumentAndApplySettingsFormat(documentPath, duplicateDocumentPath))
        {
            mDocumentPath = documentPath;
            mDuplicateDocumentPath = duplicateDocumentPath;
        }
    }
	/// <summary>
	/// Exception thrown when a WIF Document cannot be created.
	/// </summary>
    public class WIFDocumentCreationFailedException : WWException
    {
        /// <summary>
        /// Path of the WIF document being created and of the source document it was built from.
        /// </summary>
        private string mWIFPath;
        private string mDocumentPath;

        public string WIFPath
        {
            get { return mWIFPath; }
        }

        public string DocumentPath
        {
            get { return mDocumentPath; }
        }
		/// <summary>
		/// Constructor for WIFDocumentCreationFailedException.
		/// </summary>
        public WIFDocumentCreationFailedException(string wifPath, string documentPath)
            : base(Messages.WIFDocumentCreationFailedFormat(wifPath, documentPath))
        {
            mWIFPath = wifPath;
            mDocumentPath = documentPath;
        }

        /// <summary>
        /// Constructor for WIFDocumentCreationFailedException.
        /// </summary>
        public WIFDocumentCreationFailedException(Exception innerException, string wifPath, string documentPath)
            : base(innerException, Messages.WIFDocumentCreationFailedFormat(wifPath, documentPath))
        {
            mWIFPath = wifPath;
            mDocumentPath = documentPath;
        }
    }

	/// <summary>
	/// Exception thrown when preview images cannot be created.
	/// </summary>
    public class PreviewImagesCreationFailedException : WWException
    {
        /// <summary>
        /// Document whose preview images could not be created.
        /// </summary>
        private string mDocumentPath;

        public string DocumentPath
        {
            get { return mDocumentPath; }
        }
		/// <summary>
		/// Constructor for PreviewImagesCreationFailedException.
		/// </summary>
        public PreviewImagesCreationFailedException(string documentPath)
            : base(Messages.PreviewImagesCreationFailedFormat(documentPath))
        {
            mDocumentPath = documentPath;
        }

        /// <summary>
        /// Constructor for PreviewImagesCreationFailedException.
        /// </summary>
        public PreviewImagesCreationFailedException(Exception innerException, string documentPath)
            : base(innerException, Messages.PreviewImagesCreationFailedFormat(documentPath))
        {
            mDocumentPath = documentPath;
        }
    }

}
