using System;
using SyveTia.Common.Logging;
using SyveTia.Common.Resources;
using SyveTia.Common.Xml.Files;

namespace SyveTia.Common.Xsl.Extension
{
    /// <summary>
    /// Class for Files extension functions
    /// </summary>
    public class Files
    {
        /// <summary>
        /// The namespace of the extension functions
        /// </summary>
        public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Files";

        /// <summary>
        /// Files produced in this run are checked first. The previous run's record is used only for
        /// paths not generated yet in this run.
        /// </summary>
        private SyveTia.Common.Xml.Files.Files mGeneratedFiles;
        private SyveTia.Common.Xml.Files.Files mPreviousGeneratedFiles;

        ///<summary>
        /// Constructor
        /// </summary>
        /// <param name="generatedFiles">Generated files container</param>
        /// <param name="previousGeneratedFiles">Previously generated files container</param>
        public Files(SyveTia.Common.Xml.Files.Files generatedFiles, SyveTia.Common.Xml.Files.Files previousGeneratedFiles)
        {
            mGeneratedFiles = generatedFiles;
            mPreviousGeneratedFiles = previousGeneratedFiles;
        }//constructor

        /// <summary>
        /// UpToDate method for stylesheets
        /// </summary>
        /// <param name="path">path to check</param>
        /// <param name="projectChecksum">source project checksum</param>
        /// <param name="groupID">group ID - reserved for future use</param>
        /// <param name="documentID">document ID - reserved for future use</param>
        /// <param name="actionChecksum">action element checksum</param>
        public bool UpToDate(string path, string projectChecksum, string groupID, string documentID, string actionChecksum)
        {
            bool result = false;
            try
            {
                Xml.Files.Files f;
                if (mGeneratedFiles.Contains(path))
                {
                    f = mGeneratedFiles;
                }
                else if (mPreviousGeneratedFiles.Contains(path))
                {
                    f = mPreviousGeneratedFiles;
                }
                else
                {
                    f = null;
                }
                // A path found in neither container counts as out of date.
                if (null != f)
                {
                    result = f[path].UpToDate(projectChecksum, groupID,
                        documentID,
                        actionChecksum);
                }
            }
            catch (OutOfMemoryException)
            {
                // All other errors are logged and treated as out of date, so the file is generated
                // again.
                throw;
            }
            catch (System.Exception ex)
            {
                SyveTia.Common.Logging.Log.User.Error(Messages.ErrorProcessingPathFormat(path));
                for (System.Exception e = ex; e != null; e = e.InnerException)
                    SyveTia.Common.Logging.Log.User.Error(e.Message);
            }
            return result;
        }//UpToDate
    }//class Files
}//namespace
