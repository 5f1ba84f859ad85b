using System;
using System.Collections;
using System.IO;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Collections;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// Represents a Frame book file.
	/// </summary>
	public sealed class FrameBook : FrameFile
	{
		/// <summary>
		/// Gets a value indicating whether the current instance is a book.
		/// </summary>
		/// <value>This value should always be True, documents should always be <see cref="FrameDocument"/> objects.</value>
		public override bool IsBook { get { return true; } }

		private FrameApplication mFrameSession = null;
		/// <summary>
		/// Matched against the extension after lower-casing, so ".BOOK" and ".Bk" also count as
		/// books.
		/// </summary>
		private static readonly string[] mBookExtensions = new string[] { ".book", ".bk" };

		/// <summary>
		/// Initializes a new instance of the FrameBook class.
		/// </summary>
		/// <param name="applicationInstance"></param>
		/// <param name="fullBookPath"></param>
		internal FrameBook(FrameApplication applicationInstance, string fullBookPath) : base(applicationInstance, fullBookPath) {
			// Kept as a FrameApplication so that GetDocument can create documents in the same
			// session.
			mFrameSession = applicationInstance;
		}

		/// <summary>
		/// Gets the book contents.
		/// </summary>
		/// <returns>A <see cref="IList"/> containing the list of book components.</returns>
		/// <remarks>The return <see cref="IList"/> object is suitable for data-binding controls.</remarks>
		public IList GetContents() {
			return ApiGetBookContents(this);
		}

		/// <summary>
		/// Gets a <see cref="FrameDocument"/> object from a valid Frame document.
		/// </summary>
		/// <param name="documentPath">The full path to the document.</param>
		/// <returns>A <see cref="FrameDocument"/> object from a valid Frame book.</returns>
		public FrameDocument GetDocument(string documentPath) {
			FrameDocument doc = null;
			// The document is created in the application session and is not tied to this book.
			// Book paths and missing files return null.
			if (!IsBookFile(documentPath) && LongPathIO.FileExists(documentPath)) {
				doc = new FrameDocument(mFrameSession, documentPath);
			}
			return doc;
		}

		/// <summary>
		/// Determines whether the specified file is a Frame book.
		/// </summary>
		/// <param name="file">A Frame file to evaluate.</param>
		/// <returns>
		/// <c>true</c> if the file is a Frame book, otherwise <c>false</c>.
		/// </returns>
		/// <remarks>
		/// Indicates whether the specified file has a book extension, which currently includes ".book" and ".bk".
		/// </remarks>
		public static bool IsBookFile(string file) {
			bool returnValue = false;
			// A path with no extension gives an empty string and returns false. A null path throws
			// at ToLower.
			if (Array.IndexOf<string>(mBookExtensions, Path.GetExtension(file).ToLower())!=-1) {
				returnValue = true;
			}
			return returnValue;
		}

		public bool SaveAsPostScript(string fileName) {
			// fileName is resolved against the book's directory. If fileName is already an
			// absolute path, Path.Combine returns it unchanged.
			return SaveAsPostScript(mDocId, Path.Combine(mDirectoryName, fileName), mEncoding);
		}
	}
}
