using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using SyveTia.Common;
using SyveTia.Common.Logging;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// Represents an instance of the Frame application consisting of connections to Frame database files.
	/// </summary>
	public sealed class FrameApplication : FrameConnection
	{
		private bool mApplicationStarted = false;
		/// <summary>
		/// Run joins these with spaces into a single argument string.
		/// </summary>
		private readonly static string[] sStartupArguments = { "-iconic", "-nosplash" };
		private Process mApplicationProcess = null;
		private int mMajorVersion = 0;
		private int mMinorVersion = 0;
		private bool mIsConnected = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="FrameApplication"/> class.
		/// </summary>
		public FrameApplication() : base(null) {}

		/// <summary>
		/// Gets the <see cref="Process"/> for the Frame application.
		/// </summary>
		/// <value>The <see cref="Process"/> for the Frame application.</value>
		protected override Process ApplicationProcess {
			get {
				return mApplicationProcess;
			}
		}

		/// <summary>
		/// Gets the Frame application major version.
		/// </summary>
		/// <value>The Frame application major version.</value>
		public int MajorVersion {
			get {
				// 0 marks "not read yet". If the API itself returns 0, it is queried again on
				// every access. A nonzero value stays cached for the life of this object.
				if (mMajorVersion == 0) {
					mMajorVersion = ApiGetMajorVersion();
				}
				return mMajorVersion;
			}
		}

		/// <summary>
		/// Gets the Frame minor version.
		/// </summary>
		/// <value>The Frame minor version.</value>
		public int MinorVersion {
			get {
				if (mMinorVersion == 0) {
					mMinorVersion = ApiGetMinorVersion();
				}
				return mMinorVersion;
			}
		}

		/// <summary>
		/// Starts the specified Frame version.
		/// </summary>
		/// <param name="frameMakerVersion">The frame maker version to start.</param>
		/// <param name="progress">in case this method is called from a progress object, passing in the progress
		/// object allows us to check if the user has aborted the operation.</param>
		/// <remarks>Valid values are "auto-detect" or the name of an installed Frame version. If passing in "auto-detect" the
		/// default installed Frame version will be launched.</remarks>
		public bool Start (string frameMakerVersion, IProgress progress)
		{
			mIsConnected = false;
			try {
				// This default path is used for "auto-detect", and also as the fallback after the
				// warning when the named version is not installed.
				string fileToRun = FrameUtils.GetDefaultApplicationPath();
				FrameAppInfo appInfo = null;

				// if frameAppName is passed in, we try to find that FrameApp
				if (String.Compare(frameMakerVersion, "auto-detect", StringComparison.OrdinalIgnoreCase) == 0) {
					// Just use what is passed back from GetDefaultApplicationPath()
				} else {
					// No auto-detect, Get the value based on the name of the FrameApp.
					int index = InstalledVersions.IndexOf(frameMakerVersion);
					if (index>=0) {
						appInfo = InstalledVersions[index];
						fileToRun = appInfo.ExeFile;
					} else {
						// we could not find the specified FrameApp
						string warning = mResourceManager.GetString("FrameMakerVersionNotFound");
						string message = String.Format(warning, frameMakerVersion);
						Log.User.Warn(message);
					}
				}

				// First tries to attach to an instance that is already running before launching
				// one.
				if (ApiStartUp()) {
					// get the major and minor version number to ensure the launched application is the expected version.
					if (appInfo == null) { // If "auto-detect" is used, leave the launched version.
					} else {
						int frameProcessID = GetFrameMakerProcessID();

						mApplicationProcess = Process.GetProcessById(frameProcessID);
						// The attached process was not launched here, so Quit(true) will not close
						// or kill it. Only ForceQuit does.
						mApplicationStarted = false;

						if ((MajorVersion == appInfo.Version.Major) && (MinorVersion == appInfo.Version.Minor)) {
							// we have the correct version, we are all set.
						} else {	
							// we need the version that was just launched, not a conveniently existing one.
							ForceQuit();
							mMajorVersion = 0;
							mMinorVersion = 0;
						}
					}
				}

				// couldn't connect to an open frame application, so try to start one
				// We cannot use an else statement here because after the Force
				// we need to start another application.
				if (ApiStartUp() == false) {
					if (fileToRun != String.Empty) {
						mApplicationProcess = Run(fileToRun, sStartupArguments);
						if (mApplicationProcess != null) {
							mApplicationStarted = true;
						}
					} else {
						Log.User.Error(mResourceManager.GetString("ErrorStartingFrame"));
					}

					// initially, let's set this value to true, the code
					// below will verify the value.
					if (mApplicationStarted) {
						int retry = 0;
						// Up to 91 connection attempts about one second apart, after Run has
						// already waited up to 30 s for the process to go idle.
						while (retry <= 90) {
							if (ApiStartUp()) {
								mIsConnected = true;
								break;
							}

							// if we can't connect and the user is hitting cancel, then abort
							if (progress != null && progress.Abort) {
								break;
							}

							// if we can't connect, write the monitor every second
							Log.User.Info(mResourceManager.GetString("StartingFdk"));
							Thread.Sleep(1000);
							++retry;
						}
					}

					// during the wait the user could have canceled, we won't know if we are connected unless we check at this point
					if (mIsConnected) {
						Log.User.Info(mResourceManager.GetString("ConnectedFdk"));
					} else {
						// A user cancel is not reported as an error.
						if (progress == null || progress.Abort == false) {
							Log.User.Warn(mResourceManager.GetString("FdkError"));
						}
					}
				} else {
					// Reached when attaching succeeded. With auto-detect, mApplicationProcess
					// stays null, so Quit and ForceQuit then leave the running process alone.
					mIsConnected = true;
				}
			} catch {
				Log.User.Error(mResourceManager.GetString("FdkError"));
			}

			return mIsConnected;
		}

		/// <summary>
		/// Gets a valid <see cref="FrameFile"/> object.
		/// </summary>
		/// <param name="file">The file path to a valid <see cref="FrameFile"/>.</param>
		/// <returns>A valid <see cref="FrameFile"/> object.</returns>
		/// <example>
		/// since the "book" parameter is of type FrameFile, we don't know if it a document or a book.
		/// We can call book.IsBook to verify the event and then call the appropriate "BookAPILogic" method
		/// or "DocumentAPILogic" method.  Passing in an unexpected document will result in an error.
		/// <code>
		/// public override void AbortOutput(FrameDatabase source) {
		///		if (source.IsBook) {
		///			source.BookAPILogic();
		///		} else {
		///			source.DocumentAPILogic();
		///		}
		/// }
		/// </code>
		/// </example>
		public FrameFile GetFile(string file) {
			FrameFile returnValue;
			if (FrameBook.IsBookFile(file)) {
				returnValue = GetBook(file);
			} else {
				returnValue = GetDocument(file);
			}
			return returnValue;
		}


		/// <summary>
		/// Gets the open frame files.
		/// </summary>
		/// <returns>The open frame files.</returns>
		/// <remarks>
		/// The hashtable returned from this method is a unqiue list of book and documents currently open in Frame.  The key
		/// for each item in the hastable represents the fully qualified path to the open file.  If either the FrameBook
		/// or FrameDocument objects are passed to this method, this method could be used to verify whether a Frame file is
		/// currently opened in Frame by comparing the two fully qualified paths and determining if they are equivalent.
		/// </remarks>
		public Hashtable GetOpenFiles() {
			Hashtable returnValue = new Hashtable();
			Hashtable openBooks = GetOpenBooks(GetEncoding());
			Hashtable openDocuments = GetOpenDocuments(GetEncoding());

			foreach (DictionaryEntry deBook in openBooks) {
				// Hashtable.Add throws on a duplicate key, so a path reported both as a book and
				// as a document fails here. Both tables must hold boxed uint values or the cast
				// throws.
				returnValue.Add(deBook.Key as string, (uint)deBook.Value);
			}
			foreach (DictionaryEntry deDocument in openDocuments) {
				returnValue.Add(deDocument.Key as string, (uint)deDocument.Value);
			}
			return returnValue;
		}

		/// <summary>
		/// Gets a <see cref="FrameBook"/> object from a valid Frame book.
		/// </summary>
		/// <param name="bookPath">The full path to the book.</param>
		/// <returns>A <see cref="FrameBook"/> object from a valid Frame book.</returns>
		public FrameBook GetBook(string bookPath) {
			FrameBook book = null;
			// Returns null unless the path has a book extension and the file exists. GetFile
			// passes that null on.
			if (FrameBook.IsBookFile(bookPath) && LongPathIO.FileExists(bookPath)) {
				book = new FrameBook(this, bookPath);
			}
			return book;
		}

		/// <summary>
		/// Gets a <see cref="FrameDocument"/> object from a valid Frame document.
		/// </summary>
		/// <param name="documentPath">The full path to the document.</param>
		/// <returns>A <see cref="FrameDocument"/> object from a valid Frame book.</returns>
		public FrameDocument GetDocument(string documentPath) {
			FrameDocument doc = null;
			// A book path or a missing file returns null.
			if (!FrameBook.IsBookFile(documentPath) && LongPathIO.FileExists(documentPath)) {
				doc = new FrameDocument(this, documentPath);
			}
			return doc;
		}

		/// <summary>
		/// Gets a <see cref="FrameDocument"/> object from a valid Frame document.
		/// </summary>
		/// <param name="workingDocumentPath">The full path to the document.</param>
		/// <param name="originalDocumentPath">The full path to the document.</param>
		/// <returns>A <see cref="FrameDocument"/> object from a valid Frame book.</returns>
		public FrameDocument GetDocument(string workingDocumentPath, string originalDocumentPath) {
			FrameDocument doc = null;
			if (!FrameBook.IsBookFile(workingDocumentPath) && LongPathIO.FileExists(workingDocumentPath)) {
				doc = new FrameDocument(this, workingDocumentPath, originalDocumentPath);
			}
			return doc;
		}

		/// <summary>
		/// Is the Frame application installed?
		/// </summary>
		/// <returns><c>true</c> if the Frame application is installed; otherwise, <c>false</c>.
		/// </returns>
		public bool IsActive() {
			bool active = false;
			if (ApiAlive()) {
				// The API is queried directly instead of through the cached MajorVersion, so the
				// check reflects the live session.
				if (ApiGetMajorVersion()> 0) {
					active = true;
				}
			}
			return active;
		}

		/// <summary>
		/// Quits the Frame session without prompting to save files.
		/// </summary>
		/// <remarks>Unlike <see cref="FrameApplication.Quit"/>, this method shuts down
		/// the tracked application process whether or not it was started by this utility.</remarks>
		public void ForceQuit () {
			try {
				if (ApiAlive()) {
					ApiClose(true);
					ApiShutDown();
				} else {
					// When there is no live connection, it reconnects only to be able to close and
					// shut down.
					if (ApiStartUp()) {
						if (ApiAlive()) {
              try {
							  ApiClose(true);
							  ApiShutDown();
              } catch { }
						}
					}
				}
			} catch {
				/*Problem with inactive FrameApplication
				   If we get here, Frame is probably not active and invisible
					and doesn't have any documents open. By hitting the
					catch block below, Frame will be shut down. When Frame shuts
					down (status light is off), then it simply will restart
					it self next time FrameApplication is used.*/
			}

			if (mApplicationProcess != null) {
				try {
					// FrameMaker may pop up a dialog asking to save a file though,
					// so we need to make sure it times out and kills itself.
					// it can take a few seconds to actually close though, 
					// so we wait up to five seconds for it to close on its own
          try {
					  // 5000 ms for a clean exit. After Kill the wait has no timeout.
					  if (mApplicationProcess.WaitForExit(5000) == false) {
						  mApplicationProcess.Kill();
						  mApplicationProcess.WaitForExit();
					  }
          } catch { }
				} finally {
					// need to do this no matter what, or we'll lose track of the process
					mApplicationProcess.Dispose();
					// Clearing these ensures a later Quit or ForceQuit does not touch the disposed
					// process and does not treat it as launched here.
					mApplicationProcess = null;
					mApplicationStarted = false;
				}
			}
		}

		/// <summary>
		/// Quits the Frame session.
		/// </summary>
		/// <param name="closeFrameMaker">
		/// <c>true</c> to close FrameMaker; otherwise, <c>false</c>.
		/// </param>
		/// <remarks>
		/// Please note that the application identified by the FrameMaker.exe
		/// process will only be shut down if the application was started by this
		/// utility. If the application was already open, you should call the
		/// <see cref="FrameApplication.ForceQuit"/> method which overrides
		/// whether a new copy of the application was started.
		/// </remarks>
		public void Quit (bool closeFrameMaker)
		{
			if (closeFrameMaker) {
				// shutdown Frame Api connection
				if (mApplicationProcess != null) {
					// Open files are closed only in an application this object launched. An
					// instance it attached to keeps its files.
					if (mApplicationStarted) {
						ApiClose(true);
					}
				}

				// disconnect
				ApiShutDown();

				if (mApplicationProcess != null) {
					try {
						// FrameMaker may pop up a dialog asking to save a file though,
						// so we need to make sure it times out and kills itself.
						// it can take a few seconds to actually close though, 
						// so we wait up to five seconds for it to close on its own
            try {
						  // An instance this object did not launch is left running, and only the
						  // handle to it is disposed.
						  if (mApplicationStarted) {
							  if (mApplicationProcess.WaitForExit(5000) == false) {
								  mApplicationProcess.Kill();
								  mApplicationProcess.WaitForExit();
							  }
						  }
            } catch { }
					} finally {
						// need to do this no matter what, or we'll lose track of the process
						mApplicationProcess.Dispose();
						mApplicationProcess = null;
						mApplicationStarted = false;
					}
				}
			} else {
				ApiShutDown();
			}
		}

		/// <summary>
		/// Runs the specified application process.
		/// </summary>
		/// <param name="fullApplicationPath">The full path to the frame executable.</param>
		/// <param name="arguments">An array of arguments for the Frame application.</param>
		/// <returns>The <see cref="Process"/> that was opened.</returns>
		private Process Run(string fullApplicationPath, string[] arguments) {
			Process p = null;
			// Created outside the try, so an invalid path throws to the caller, where Start's
			// catch logs it.
			FileInfo fi = new FileInfo(fullApplicationPath);
			try {
				p = new Process();
				p.StartInfo.WorkingDirectory = fi.DirectoryName;
				p.StartInfo.FileName = fullApplicationPath;
				p.StartInfo.CreateNoWindow = true;
				p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

				StringBuilder sb = new StringBuilder();
				foreach (string arg in arguments) {
					sb.Append(arg);
					sb.Append(" ");
				}
				// The joined string always ends with a trailing space. It is empty only when no
				// arguments are given.
				if (sb.Length > 0) {
					p.StartInfo.Arguments = sb.ToString();
				}

				p.Start();
				// Waits up to 30 s for the process to reach its message loop. Any failure,
				// including one from Start, is swallowed here.
				p.WaitForInputIdle(30000);
			} catch {}
			return p;
		}
	}
}
