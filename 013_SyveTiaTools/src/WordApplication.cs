/*
 * Wraps one running Microsoft Word instance and calls the VBA macros of the wwdoc.dotm add-in
 * through COM late binding, either by starting a new Word or by adopting one that is already
 * running. Each wrapper goes into a static list of weak references so that later lookups for the
 * same Word object reuse a live wrapper. The first macro call lazily loads the add-in, or falls
 * back to opening the file as a template document. It then asks the macros for Word's process id
 * and bitness and sends them the Configuration dictionary. Every public wrapper method takes the
 * instance lock, runs one macro inside a dialog watch, and converts the loosely typed result.
 * Disposal unloads the add-in or template, quits or leaves Word, releases the COM object, and can
 * kill the Word process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using Microsoft.Office.Interop.Word;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;

namespace SyveTia.Tools
{
	/// <summary>
	/// WordApplication encapsulates instances of Word application objects.  One such object may
	/// represent an already-open instance of the Word application, or it may be a new instance that
	/// will eventually terminate under its own control.  The WordApplication object is tasked with
	/// communication with Word, and especially with causing little-used VBA methods in the DLL to be
	/// loaded and called as necessary.
	/// </summary>
	internal class WordApplication : DisposableRefCountBase
	{
		// Static variables
		private static readonly Object smSyncRoot = new Object();
		/// <summary>
		/// Debug logging is on only when the config value is exactly the lower-case string "true".
		/// In debug mode EnableVBAMethods also loads the file as a template instead of as an
		/// add-in.
		/// </summary>
		private static bool smDebug = AppConfig.Get("DebugWordAdapter", "false") == "true";
		/// <summary>
		/// Resolved once per process from the "WordAdapterAddIn" setting, relative to the program,
		/// with "wwdoc.dotm" as the default. Both the add-in and the template paths look for this
		/// file, by name and directory.
		/// </summary>
		private static readonly String smAddInFilePath = AppConfig.GetProgramRelativeFullPath("WordAdapterAddIn", "wwdoc.dotm");

		/// <summary>
		/// Holds WeakReference entries, so the registry never keeps a wrapper alive. Dead entries
		/// are only pruned by GetInstanceForExistingApplication.
		/// </summary>
		private static ArrayList smWordApplicationList = new ArrayList();

		/// <summary>
		/// Passed to every WordDialogWatch and exposed through DialogTimeout.
		/// </summary>
		private const int DialogTimeoutSeconds = 30;

		// Static properties
		public static string AddInFilePath
		{
			get
			{
				return smAddInFilePath;
			}
		}

		// Static methods
		internal static WordApplication GetActive()
		{
			// Holds the static lock, so that the lookup and the creation of a wrapper for the
			// running Word happen as one step.
			lock (smSyncRoot)
			{
				WordApplication wordApplication = null;

				try
				{
					// GetActiveObject throws when no Word is registered as running. The catch
					// below turns that into a null return.
					Microsoft.Office.Interop.Word._Application app = Marshal.GetActiveObject("Word.Application") as Microsoft.Office.Interop.Word._Application;
					if (app != null)
					{
						// Reuses a live wrapper, which also gains a reference, so that two
						// wrappers never compete over the same Word object. A new wrapper
						// registers itself in its constructor.
						wordApplication = GetInstanceForExistingApplication(app);
						// Only create a new wrapper if we do not already have one for this app...
						if (wordApplication == null)
						{
							wordApplication = new WordApplication(app);
						}
					}
				}
				catch (Exception ex)
				{
					// Any failure, including no running Word, yields null. Callers must check for
					// it.
					if (smDebug)
					{
						Log.User.Warn(ex.Message);
					}
					// ...never mind...
				}

				return wordApplication;
			}
		}

		/// <summary>
		/// Looks up a live wrapper whose COM object is the same reference as ParamApplication and
		/// adds a reference to it. Returns null when none is found.
		/// </summary>
		internal static WordApplication GetInstanceForExistingApplication(Microsoft.Office.Interop.Word._Application ParamApplication)
		{
			lock (smSyncRoot)
			{
				WordApplication result = null;

				// Don't assume closed instances of this application are flushed from the list.  Flush them and
				// extract an existing live object for the application if it exists...
				int i = 0;
				// The scan continues after a match, so every dead entry is removed in one pass. i
				// only advances past live entries because RemoveAt shifts the rest down.
				while (i < smWordApplicationList.Count)
				{
					WeakReference wr = smWordApplicationList[i] as WeakReference;
					if (wr.IsAlive)
					{
						WordApplication ap = wr.Target as WordApplication;
						// Only the first live match is taken and counted, so at most one
						// AddReference happens per call.
						if (result == null && ap.mApplication == ParamApplication)
						{
							result = ap;
							result.AddReference();
						}

						i++;
					}
					else
					{
						// The target has been collected, so the entry is dropped.
						smWordApplicationList.RemoveAt(i);
					}
				}

				return result;
			}
		}


		// Member variables
		private readonly object mSyncRoot = new object();

		// Forces Word to terminate even if user interface is active.
		private bool mForceQuitOnDispose = false;

		/// <summary>
		/// Copied into by the Configuration setter rather than replaced, so the same dictionary
		/// object is kept. It is sent to the macros only when EnableVBAMethods enables them.
		/// </summary>
		private Dictionary<string, string> mConfiguration = new Dictionary<string, string>();

		/// <summary>
		/// Null after disposal. Most members dereference it without a check.
		/// </summary>
		private Microsoft.Office.Interop.Word._Application mApplication = null;

		/// <summary>
		/// Set once the add-in or template is in place, and cleared by the unload methods. It stops
		/// EnableVBAMethods from repeating its setup on every macro call.
		/// </summary>
		private bool mVBAMethodsEnabled = false;
		/// <summary>
		/// True when this wrapper loaded the add-in or template itself, and in every case where the
		/// template was found open. The unload methods then delete the add-in or close the template
		/// instead of leaving them in Word.
		/// </summary>
		private bool mCloseAddInOnDispose = false;
		private Microsoft.Office.Interop.Word.AddIn mAddIn = null;
		private Microsoft.Office.Interop.Word._Document mTemplate = null;

		/// <summary>
		/// Word's process id as reported by the WWDOC_GetPID macro. It stays 0 until the macros
		/// have run, and OnDispose kills the process only when it is non-zero.
		/// </summary>
		private int mPID = 0;

		/// <summary>
		/// Assumed true until WWDOC_GetWord64 answers. A failed call converts to false.
		/// </summary>
		private bool mWord64 = true;

		// Dialog watch state — written by the watch thread, read by callers
		private readonly object mBlockingDialogSyncRoot = new object();
		private string mBlockingDialogTitle = null;
		private string mBlockingDialogText  = null;

		// Constructor
		public WordApplication()
		{
			try
			{
				// Starts a new Word process through COM.
				mApplication = new Microsoft.Office.Interop.Word.Application();
				// Unloads the add-ins this new instance loaded at startup. The false argument
				// keeps them in the add-in list rather than removing them.
				mApplication.AddIns.Unload(false);

				// Wrappers that start their own Word instance are registered here. Wrappers built
				// with the other constructor register themselves there.
				smWordApplicationList.Add(new WeakReference(this));
			}
			catch (Exception ex)
			{
				if (smDebug)
				{
					Log.User.Warn(ex.Message);
				}

				throw new Exception(Resources.GetString(Resources.Strings.ErrorInstantiatingWord), ex);
			}
		}

		/// <summary>
		/// Adopts an existing Word COM object without starting or changing anything. It does not
		/// take the static lock itself; GetActive calls it while already holding it.
		/// </summary>
		public WordApplication(Microsoft.Office.Interop.Word._Application ParamWordApplication)
		{
			mApplication = ParamWordApplication;
			smWordApplicationList.Add(new WeakReference(this));
		}

		// 'Destructor'
		protected override void OnDispose( bool ParamDisposing )
		{
			try
			{
				try
				{
					if (mApplication != null)
					{
						// The add-in and template go first, while Word is still reachable, so that
						// a deleted add-in or a closed template does not outlive this wrapper.
						AddIn_Unload();
						Template_Unload();

						try
						{
							// When Word is visible or still has documents and a forced quit was
							// not asked for, Word is left running for the user. Otherwise it is
							// quit without saving.
							if( (mForceQuitOnDispose == false) && ((mApplication.Visible == true) || (mApplication.Documents.Count > 0)) )
							{
								// Clear the PID if we're going to leave Word hanging around.  This prevents an
								// aggressive kill process that will corrupt the feedback to the user on content
								// left in the 'output' documents.  This is a necessary evil.
								mPID = 0;
							}
							else
							{
								// Discards unsaved changes in every open document.
								mApplication.Quit( WordConstants.WDDONOTSAVECHANGES, WordConstants.MISSING );
							}
						}
						catch (Exception ex)
						{
							if (smDebug)
							{
								Log.User.Warn(ex.Message);
							}
							// Never mind.  Maybe the app wasn't visible and the Quit failed...
						}
					}
				}
				catch (Exception ex)
				{
					if (smDebug)
					{
						Log.User.Warn(ex.Message);
					}

					// Never mind.  We tried our best to clean up this pathetic marionette.
				}
			}
			finally
			{
				try
				{
					try
					{
						// Avoid COM error dialogs with this twice-removed process
						if (mApplication != null)
						{
							// Releases this wrapper's runtime callable wrapper even if Quit
							// failed, so the COM reference count on Word is dropped.
							Marshal.ReleaseComObject(mApplication);
							mApplication = null;
						}
					}
					catch (Exception ex)
					{
						if (smDebug)
						{
							Log.User.Warn(ex.Message);
						}
						// ...never mind
					}
				}
				finally
				{
					// Lets pending finalizers, including those of other COM wrappers, run before
					// the process check below.
					System.GC.WaitForPendingFinalizers(); // Double-removed process - wait for it!
				}

				// A non-zero PID means the macros ran and Word was not left for the user. The
				// process gets 10000 ms to exit after Quit before it is killed.
				if (mPID != 0)
				{
					try
					{
						using (Process process = Process.GetProcessById(mPID))
						{
							process.WaitForExit(10000);
							if (!process.HasExited)
							{
								process.Kill();
								process.WaitForExit();
							}
						}
					}
					catch (Exception ex)
					{
						if (smDebug)
						{
							Log.User.Warn(ex.Message);
						}
						// ...dead anyway...
					}
				}
			}

			// Explicit cleanup during garbage collection would be pointless.  FxCop grumble...
			if( ParamDisposing == true )
			{
				lock( mSyncRoot )
				{
				}
			}

			// Done again outside the try blocks, so the references are cleared even when cleanup
			// threw early.
			mApplication = null;
			mAddIn = null;
			mTemplate = null;
		}

		// Properties
		internal Dictionary<string, string> Configuration
		{
			get
			{
				return mConfiguration;
			}
			set
			{
				// The value must not be null, because the foreach would throw. The existing
				// dictionary is emptied and refilled with the given pairs.
				mConfiguration.Clear();
				foreach( KeyValuePair<string, string> pair in value )
				{
					mConfiguration[pair.Key] = pair.Value;
				}
			}
		}

		// Exposed just for the haughty...
		internal Microsoft.Office.Interop.Word._Application Application
		{
			get
			{
				return mApplication;
			}
		}

		public bool Word64
		{
			get
			{
				return mWord64;
			}
		}

		public bool MacrosHaveRun
		{
			get
			{
				lock( mSyncRoot )
				{
					// The PID is only non-zero after EnableVBAMethods got an answer from
					// WWDOC_GetPID, and OnDispose can reset it to 0 when it leaves Word open.
					return( mPID != 0 );
				}
			}
		}


		public string BlockingDialogTitle
		{
			get { lock( mBlockingDialogSyncRoot ) { return mBlockingDialogTitle; } }
		}

		public string BlockingDialogText
		{
			get { lock( mBlockingDialogSyncRoot ) { return mBlockingDialogText; } }
		}

		public static int DialogTimeout
		{
			get { return DialogTimeoutSeconds; }
		}

		/// <summary>
		/// Starts a <see cref="WordDialogWatch"/> for this application. Each public
		/// COM-touching method holds the returned object for the duration of the exchange.
		/// </summary>
		internal WordDialogWatch WatchForDialogs()
		{
			// Passes the current mPID, which is still 0 before the first macro call, together with
			// the 30-second timeout and a callback.
			return new WordDialogWatch(
				mPID,
				DialogTimeoutSeconds,
				new Action<string, string>( ( title, text ) =>
				                 {
				                     lock( mBlockingDialogSyncRoot )
				                     {
				                         // The callback stores the reported dialog under its own
				                         // lock, so the BlockingDialog properties can be read
				                         // without waiting for mSyncRoot. A null title is stored
				                         // as "" while the text is stored as given.
				                         mBlockingDialogTitle = title ?? "";
				                         mBlockingDialogText  = text;
				                     }
				                 } ) );
		}

		public bool ForceQuitOnDispose
		{
			get
			{
				return mForceQuitOnDispose;
			}
			set
			{
				mForceQuitOnDispose = value;
			}
		}

		public bool Alive
		{
			get
			{
				lock (mSyncRoot)
				{
					bool alive = false;
					try
					{
						// Reading any COM property shows whether the Word process still answers. A
						// successful read always gives a count of 0 or more, so any exception is
						// what makes this false.
						int count = mApplication.Documents.Count;
						alive = (count >= 0);
					}
					catch (Exception ex)
					{
						if (smDebug)
						{
							Log.User.Warn(ex.Message);
						}
						// ...never mind
					}
					return alive;
				}
			}
		}

		public bool Visible
		{
			get
			{
				lock (mSyncRoot)
				{
					return mApplication.Visible;
				}
			}
		}

		public string Path
		{
			get
			{
				lock (mSyncRoot)
				{
					return mApplication.Path;
				}
			}
		}

		// Methods
		// Returns the registered WordApplication instance for the same Word application instance
		public WordApplication Duplicate()
		{
			// Returns the first live registered wrapper for the same Word object, which may be
			// this one or another, with a reference added. The caller owns that reference.
			return GetInstanceForExistingApplication(mApplication);
		}

		public void Activate()
		{
			lock (mSyncRoot)
			{
				if( smDebug )
				{
					Log.User.Warn("Activating Word");
				}

				// Makes Word visible before activating it. OnDispose then sees Visible as true and
				// leaves Word running unless ForceQuitOnDispose is set.
				mApplication.Visible = true;
				mApplication.Activate();

				// Relies on the process id from the macros, so Activate expects EnableVBAMethods
				// to have obtained mPID.
				using (Process process = Process.GetProcessById(mPID))
				{
					// Get Word's HWND
					IntPtr intPtr = process.MainWindowHandle;

					if (Win32.IsIconic(intPtr))
					{
						// :-( - a minimized Word's a bad widget!  Show it.
						Win32.ShowWindowAsync(intPtr, Win32.SW_RESTORE);
					}

					// Activate Word.
					Win32.SetForegroundWindow(intPtr);
				}
			}
		}

		// Lesser used VBA methods are provided by the add-in, which we will need to
		// load on demand.
		private bool AddIn_Loaded()
		{
			if (mAddIn == null)
			{
				try
				{
					// Split into a file name and a directory because Word reports an add-in's Name
					// and Path separately.
					string fileName = System.IO.Path.GetFileName(smAddInFilePath);
					string absoluteFilePath = FileUtil.GetDirectoryName(smAddInFilePath);
					foreach (AddIn addIn in mApplication.AddIns)
					{
						if (addIn.Installed)
						{
							// Both compares ignore case, so a differently cased path to the same
							// file still matches.
							if (string.Compare(addIn.Name, fileName, StringComparison.OrdinalIgnoreCase) == 0 &&
								string.Compare(addIn.Path, absoluteFilePath, StringComparison.OrdinalIgnoreCase) == 0)
							{
								mAddIn = addIn;
								// Someone else installed this add-in, so disposal must leave it in
								// place and only release the COM reference.
								mCloseAddInOnDispose = false;
								mVBAMethodsEnabled = true;
								break;
							}
						}
					}
				}
				catch (Exception ex)
				{
					if (smDebug)
					{
						Log.User.Warn(ex.Message);
					}
					// ...never mind...
				}
			}
			return mAddIn != null;
		}

		private void AddIn_Load()
		{
			if (!AddIn_Loaded())
			{
				// Don't throw here.  Must test for success.

				// Load the current Add-In that has been installed without registering.  The Add-In will
				// be loaded again the next time this application is loaded and the file exists.
				// Because the collection of ADDINs is per-application and Word may be start automatically with certain
				// actions, close this thing off, if we do open it.  The file might not exist if the launch was triggered
				// by an older version of the engine.
				if(LongPathIO.FileExists(smAddInFilePath))
				{
					// Adds the file to this Word's add-in list and installs it. The call can
					// throw, and EnableVBAMethods catches that and falls back to the template.
					mAddIn = mApplication.AddIns.Add(smAddInFilePath, WordConstants.TRUE);
					// This wrapper loaded the add-in, so AddIn_Unload will delete it from Word's
					// list again.
					mCloseAddInOnDispose = true;
					mVBAMethodsEnabled = true;
				}
			}
		}

		private void AddIn_Unload()
		{
			if (mAddIn != null)
			{
				try
				{
					if (mCloseAddInOnDispose)
					{
						// Removes the add-in from this Word's add-in list only when this wrapper
						// added it.
						mAddIn.Delete();
					}
					try
					{
						Marshal.ReleaseComObject(mAddIn);
					}
					catch (Exception ex)
					{
						if (smDebug)
						{
							Log.User.Warn(ex.Message);
						}
						// ...never mind...
					}
				}
				finally
				{
					mAddIn = null;
					mVBAMethodsEnabled = false;
				}
			}
		}

		private bool Template_Loaded()
		{
			// For debugging we load a template instead so we don't have to register an addin
			if (mTemplate == null)
			{
				try
				{
					string fileName = System.IO.Path.GetFileName(smAddInFilePath);
					string absoluteFilePath = FileUtil.GetDirectoryName(smAddInFilePath);
					foreach (_Document doc in mApplication.Documents)
					{
						if (string.Compare(doc.Name, fileName, StringComparison.OrdinalIgnoreCase) == 0
							&& string.Compare(doc.Path, absoluteFilePath, StringComparison.OrdinalIgnoreCase) == 0)
						{
							// Unlike the add-in case, a template found already open is still
							// marked to be closed on disposal.
							mCloseAddInOnDispose = true;
							mTemplate = doc;
							mVBAMethodsEnabled = true;
							break;
						}
					}
				}
				catch (Exception ex)
				{
					if (smDebug)
					{
						Log.User.Warn(ex.Message);
					}
					// ...never mind...
				}
			}

			return mTemplate != null;
		}

		private void Template_Load()
		{
			if (!Template_Loaded())
			{
				// Don't throw here.  Must test for success.
				if(LongPathIO.FileExists(smAddInFilePath))
				{
					// Must be an object
					object filePath = (object)smAddInFilePath;
					// Opens the template file as an ordinary editable document, without a
					// conversion prompt and without adding it to the recent-files list.
					mTemplate = mApplication.Documents.Open(ref filePath,           // FileName,
															  WordConstants.FALSE,  // Confirm Conversions,
															  WordConstants.FALSE,  // ReadOnly, 
															  WordConstants.FALSE,  // Add To Recently Used Files 
															  WordConstants.MISSING, // PasswordDocument, 
															  WordConstants.MISSING, // PasswordTemplate, 
															  WordConstants.MISSING, // Revert, 
															  WordConstants.MISSING, // WritePasswordDocument, 
															  WordConstants.MISSING, // WritePasswordTemplate, 
															  WordConstants.MISSING, // Format, 
															  WordConstants.MISSING, // Encoding, 
															  WordConstants.MISSING, // Visible, 
															  Type.Missing,	// OpenAndRepair,
															  Type.Missing,	// DocumentDirection,
															  Type.Missing,	// NoEncodingDialog,
															  Type.Missing );	// XMLTransform
					// Once the template is open, CallMethod invokes macros on this document
					// instead of going through Application.Run.
					mCloseAddInOnDispose = true;
					mVBAMethodsEnabled = true;
				}
			}
		}

		private void Template_Unload()
		{
			if (mTemplate != null)
			{
				try
				{
					if (mCloseAddInOnDispose)
					{
						// Closes the template without saving it.
						mTemplate.Close(WordConstants.FALSE, WordConstants.MISSING, WordConstants.MISSING);
					}

					try
					{
						Marshal.ReleaseComObject(mTemplate);
					}
					catch (Exception ex)
					{
						if (smDebug)
						{
							Log.User.Warn(ex.Message);
						}
						// ...never mind...
					}
				}
				finally
				{
					mTemplate = null;
					mVBAMethodsEnabled = false;
				}
			}
		}

		private void EnableVBAMethods()
		{
			// Runs its setup only once per load. GetPID and GetWord64 below call CallMethod, which
			// comes back here, and this flag, already set by a successful load, is what stops that
			// recursion.
			if (mVBAMethodsEnabled == false)
			{
				if (mApplication != null)
				{
					// Don't call this method on every method call to the WordApplication.
					// Nor when we don't have a Word application.  Silly...
					try
					{
						// Debug mode always uses the template. Release mode tries the add-in first
						// and uses the template only as a fallback.
						if (smDebug)
						{
							// Always load the template as AddIns install their commandbar when they are first loaded and never
							// remove it - so if we constantly load and unload the addin in debug mode we will end up with lots
							// commandbar entries!
							if (!Template_Loaded())
							{
								Template_Load();
							}
						}
						else
						{
							// A failed or throwing AddIn_Load falls through to the template.
							// AddIn_Loaded swallows its own errors and simply reports false.
							if (!AddIn_Loaded())
							{
								bool useFallback = false;
								try
								{
									// Load the current Add-In that has been installed without registering
									AddIn_Load();

									// Verify that the Add-In has been loaded
									if (!AddIn_Loaded())
									{
										// Add-In didn't load so use the template if it has been loaded
										useFallback = true;
									}
								}
								catch
								{
									// expected if template exists instead, so do nothing
									useFallback = true;
								}
								if (useFallback)
								{
									if (!Template_Loaded())
									{
										Template_Load();
									}
								}
							}
						}
						// Setup is skipped when neither file could be loaded, for instance when
						// the file does not exist, and macro calls then go through Application.Run
						// without it.
						if (Template_Loaded() || AddIn_Loaded())
						{
							// The PID and bitness are asked for only once, while mPID is still 0.
							// A failed GetPID leaves it at 0.
							if (mPID == 0)
							{
								mPID = GetPID();
								mWord64 = GetWord64();
							}
							// Sends Configuration to the macros each time they are enabled.
							// Changes made to Configuration afterwards reach them only after a
							// reload.
							SetConfiguration();
						}
					}
					catch (COMException ex)
					{
						if (smDebug)
						{
							Log.User.Warn(ex.Message);
						}
						// expected if template exists instead, so do nothing
						AddIn_Unload();
						// Only a COMException is handled here. Everything is unloaded and mPID
						// reset, so the next call retries from scratch. Other exceptions escape to
						// CallMethod's caller, because CallMethod calls this method outside its
						// try block.
						Template_Unload();
						mPID = 0;
					}
				}
			}
		}

		// Raw document access
		public WordDocument Open(string ParamDocumentPath, bool ParamReadOnly, bool ParamCloseOnDispose)
		{
			lock (mSyncRoot)
			{
				WordDocument wordDocument = null;
				// Boxed into locals because the interop Open method takes these arguments by ref.
				object fileName = ParamDocumentPath;
				object readOnly = ParamReadOnly;

				// Watch for modal dialogs while Word is opening the document.
				Microsoft.Office.Interop.Word._Document wordDoc;
				using( WatchForDialogs() )
				{
					// Opens the document without a conversion prompt and without adding it to the
					// recent-files list. ParamReadOnly controls read-only mode. Exceptions from
					// Open reach the caller.
					wordDoc = mApplication.Documents.Open(
						ref fileName,           // FileName,
						WordConstants.FALSE,    // Confirm Conversions,
						ref readOnly,           // ReadOnly,
						WordConstants.FALSE,    // Add To Recently Used Files
						WordConstants.MISSING,  // PasswordDocument,
						WordConstants.MISSING,  // PasswordTemplate,
						WordConstants.MISSING,  // Revert,
						WordConstants.MISSING,  // WritePasswordDocument,
						WordConstants.MISSING,  // WritePasswordTemplate,
						WordConstants.MISSING,  // Format,
						WordConstants.MISSING,  // Encoding,
						WordConstants.MISSING,  // Visible,
						Type.Missing,           // OpenAndRepair,
						Type.Missing,           // DocumentDirection,
						Type.Missing,           // NoEncodingDialog,
						Type.Missing );         // XMLTransform
				}

				// ParamCloseOnDispose decides whether the WordDocument closes the Word document
				// when it is disposed.
				wordDocument = new WordDocument(this, wordDoc, ParamCloseOnDispose);

				return wordDocument;
			}
		}

		public WordDocument Encapsulate(Microsoft.Office.Interop.Word._Document ParamDocument)
		{
			lock (mSyncRoot)
			{
				WordDocument wordDocument = null;
				// A wrapped existing document is never closed by its WordDocument, because the
				// false flag is passed.
				wordDocument = new WordDocument(this, ParamDocument, false);
				return wordDocument;
			}
		}

		// Helper for calling methods
		private object CallMethod(string ParamMethod)
		{
			// Each overload packs its arguments in order into an array for the general overload
			// below.
			return CallMethod(ParamMethod, new object[] { });
		}

		private object CallMethod(string ParamMethod, object ParamArgument1)
		{
			return CallMethod(ParamMethod, new object[] { ParamArgument1 });
		}

		private object CallMethod(string ParamMethod, object ParamArgument1, object ParamArgument2)
		{
			return CallMethod(ParamMethod, new object[] { ParamArgument1, ParamArgument2 });
		}

		private object CallMethod(string ParamMethod, object ParamArgument1, object ParamArgument2, object ParamArgument3)
		{
			return CallMethod(ParamMethod, new object[] { ParamArgument1, ParamArgument2, ParamArgument3 });
		}

		private object CallMethod(string ParamMethod, object ParamArgument1, object ParamArgument2, object ParamArgument3, object ParamArgument4)
		{
			return CallMethod(ParamMethod, new object[] { ParamArgument1, ParamArgument2, ParamArgument3, ParamArgument4 });
		}

		private object CallMethod(string ParamMethod, object ParamArgument1, object ParamArgument2, object ParamArgument3, object ParamArgument4, object ParamArgument5)
		{
			return CallMethod(ParamMethod, new object[] { ParamArgument1, ParamArgument2, ParamArgument3, ParamArgument4, ParamArgument5 });
		}

		private object CallMethod(string ParamMethod, object ParamArgument1, object ParamArgument2, object ParamArgument3, object ParamArgument4, object ParamArgument5, object ParamArgument6)
		{
			return CallMethod(ParamMethod, new object[] { ParamArgument1, ParamArgument2, ParamArgument3, ParamArgument4, ParamArgument5, ParamArgument6 });
		}

		private object CallMethod(string ParamMethod, object ParamArgument1, object ParamArgument2, object ParamArgument3, object ParamArgument4, object ParamArgument5, object ParamArgument6, object ParamArgument7)
		{
			return CallMethod(ParamMethod, new object[] { ParamArgument1, ParamArgument2, ParamArgument3, ParamArgument4, ParamArgument5, ParamArgument6, ParamArgument7 });
		}

		private object CallMethod(string ParamMethod, object ParamArgument1, object ParamArgument2, object ParamArgument3, object ParamArgument4, object ParamArgument5, object ParamArgument6, object ParamArgument7, object ParamArgument8)
		{
			return CallMethod(ParamMethod, new object[] { ParamArgument1, ParamArgument2, ParamArgument3, ParamArgument4, ParamArgument5, ParamArgument6, ParamArgument7, ParamArgument8 });
		}

		/// <summary>
		/// Returns the raw macro result, or null when the call threw. The wrappers' Convert calls
		/// turn null into false, 0 or "", so a failed macro looks like a false answer.
		/// </summary>
		private object CallMethod(string ParamMethod, object[] ParamArguments)
		{
			object returnValue = null;

			if( smDebug )
			{
				Log.User.Warn( "Enabling VBA Methods" );
			}

			// Call this method each time. Lazy-loads the ADDIN or template if they aren't already in.
			EnableVBAMethods();

			if( smDebug )
			{
				Log.User.Warn( "Attempting to invoke member: " + ParamMethod );
			}

			// The watch wraps only the invocation below, not the loading done by EnableVBAMethods.
			WordDialogWatch dialogWatch = WatchForDialogs();
			try
			{
				// With the template open, the macro is called as a late-bound member of the
				// template document.
				if( mTemplate != null )
				{
					returnValue = mTemplate.GetType().InvokeMember( ParamMethod, BindingFlags.InvokeMethod, null, mTemplate, ParamArguments );
				}
				else
				{
					// Use the Application object to invoke public VBA methods in the VBA add-in
					// Create an array leaving slot zero open for the parameter required for the call
					// to the indirect method on the Application object
					int arrayLength = ParamArguments != null ? ParamArguments.Length : 0;
					// Application.Run takes the macro name first. For example, ("WWDOC_Navigate",
					// ["doc.docx", "X1"]) becomes ["WWDOC_Navigate", "doc.docx", "X1"]. A null
					// argument array gives a one-element array holding only the name.
					object[] arrayForInvokeMember = new object[1 + arrayLength];
					arrayForInvokeMember[0] = ParamMethod;
					for( int i = 0; i < arrayLength; i++ )
					{
						arrayForInvokeMember[1 + i] = ParamArguments[i];
					}

					// Run is invoked through reflection, which for a COM object goes through
					// IDispatch and allows any number of arguments.
					returnValue = mApplication.GetType().InvokeMember( "Run", BindingFlags.InvokeMethod, null, mApplication, arrayForInvokeMember );
				}
			}
			catch (Exception ex)
			{
				// Exceptions, including TargetInvocationException from the macro, are swallowed
				// and returnValue stays null.
				if( smDebug )
				{
					Log.User.Warn( ex.Message );
				}
				// ... never mind, just get out of the way...
			}
			finally
			{
				dialogWatch.Dispose();
			}

			return returnValue;
		}

		/// <summary>
		/// The next bunch are just the lesser used methods externally visible
		/// from the DLL.  Here for maintenance consistency.
		/// </summary>
		private int GetPID()
		{
			lock (mSyncRoot)
			{
				int returnValue;
				// Called from EnableVBAMethods while the lock is already held. Monitor locks are
				// reentrant, so the nested lock does not block.
				object result = CallMethod("WWDOC_GetPID");
				// A null result converts to 0, which leaves MacrosHaveRun false and disables the
				// PID-based kill in OnDispose.
				returnValue = Convert.ToInt32(result);

				return returnValue;
			}
		}

		private bool GetWord64()
		{
			lock (mSyncRoot)
			{
				bool returnValue;
				object result = CallMethod("WWDOC_GetWord64");
				// A failed call gives false, which replaces the default of true.
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		// Controls
		public void SetAbort(bool ParamAbort)
		{
			// Unlike the other wrappers, this takes no instance lock before calling the macro.
			CallMethod("WWDOC_SetAbort");
		}

		private bool SetConfiguration()
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result;
				// Serialised as one string because the macro receives plain string arguments.
				string nestedConfigurationString = CollectionSerializers.DictionaryToPairsString( Configuration );
				// Runs nested inside CallMethod's own EnableVBAMethods pass, after the flag was
				// set, so it does not recurse.
				result = CallMethod("WWDOC_SetConfiguration", nestedConfigurationString );
				returnValue = Convert.ToBoolean( result );

				return returnValue;
			}
		}

		public bool UpdateUniqueIDs(string ParamDocumentFileName, string ParamInUseUniqueIDsFileName)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result = CallMethod("WWDOC_UpdateUniqueIDs", ParamDocumentFileName, ParamInUseUniqueIDsFileName);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool ContainsUniqueID(string ParamDocumentFileName, string ParamUniqueID)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result = CallMethod("WWDOC_ContainsUniqueID", ParamDocumentFileName, ParamUniqueID);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool LockExternalReferences(String ParamDocumentFileName)
		{
			lock (mSyncRoot)
			{
				object result = CallMethod("WWDOC_LockExternalReferences", ParamDocumentFileName);

				return Convert.ToBoolean(result);
			}
		}

		public bool Navigate(string ParamDocumentFileName, string ParamUniqueID)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result = CallMethod("WWDOC_Navigate", ParamDocumentFileName, ParamUniqueID);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool Reanchor(out string ParamUniquePath, out string ParamUniqueID)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;

				// Both out values are set up front, so every return path leaves them defined.
				ParamUniquePath = string.Empty;
				ParamUniqueID = string.Empty;

				object result = CallMethod("WWDOC_Reanchor");
				string resultString = result as string;

				if( null != resultString )
				{
					// Comparing with string.Empty is a non-empty test. An empty result returns
					// false.
					if( 0 != string.Empty.CompareTo( resultString ) )
					{
						// Only the first CRLF splits the result. For example, "doc.docx\r\nX1"
						// gives path "doc.docx" and id "X1". Without a CRLF the result is false
						// and both outs stay empty.
						int pairSeparatorIndex = resultString.IndexOf( "\r\n" );
						if( pairSeparatorIndex != -1 )
						{
							// Skips the two separator characters, so the id starts right after the
							// CRLF.
							int secondPairIndex = pairSeparatorIndex + "\r\n".Length;
							ParamUniquePath = resultString.Substring( 0, pairSeparatorIndex );
							ParamUniqueID = resultString.Substring( secondPairIndex, resultString.Length - secondPairIndex );

							returnValue = true;
						}
					}
				}

				return returnValue;
			}
		}

		public bool GetInUseParagraphStyles(string ParamDocumentFileName, IDictionary ParamInUseParagraphStyles)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;

				// Cleared before the call, so a null, empty or unparseable result leaves the
				// caller's dictionary without old entries.
				ParamInUseParagraphStyles.Clear();

				object result = CallMethod("WWDOC_GetInUseParagraphStyles", ParamDocumentFileName);
				string resultString = result as string;
				if( null != resultString )
				{
					if (0 != string.Empty.CompareTo(resultString))
					{
						try
						{
							// True only when parsing finishes without throwing. A parse exception
							// is swallowed and reported as false.
							CollectionSerializers.PairsStringToDictionary( resultString, ParamInUseParagraphStyles );

							returnValue = true;
						}
						catch (Exception ex)
						{
							if (smDebug)
							{
								Log.User.Warn(ex.Message);
							}
							// ...never mind...
						}
						finally
						{
						}
					}
				}

				return returnValue;
			}
		}

		public bool GetInUseCharacterStyles(string ParamDocumentFileName, IDictionary ParamInUseCharacterStyles)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;

				ParamInUseCharacterStyles.Clear();

				// Same pattern as the paragraph-style query: clear, call, and accept only a
				// non-empty string that parses.
				object result = CallMethod( "WWDOC_GetInUseCharacterStyles", ParamDocumentFileName );
				string resultString = result as string;
				if (null != resultString)
				{
					if (0 != string.Empty.CompareTo(resultString))
					{
						try
						{
							CollectionSerializers.PairsStringToDictionary( resultString, ParamInUseCharacterStyles );

							returnValue = true;
						}
						catch (Exception ex)
						{
							if (smDebug)
							{
								Log.User.Warn(ex.Message);
							}
							// ...never mind...
						}
						finally
						{
						}
					}
				}

				return returnValue;
			}
		}

		public bool GetInUseTableStyles(string ParamDocumentFileName, IDictionary ParamInUseTableStyles)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;

				ParamInUseTableStyles.Clear();

				// Same clear, call and parse pattern, for table styles.
				object result = CallMethod("WWDOC_GetInUseTableStyles", ParamDocumentFileName);
				string resultString = result as string;
				if (null != resultString)
				{
					if (0 != string.Empty.CompareTo(resultString))
					{
						try
						{
							CollectionSerializers.PairsStringToDictionary(resultString, ParamInUseTableStyles);

							returnValue = true;
						}
						catch (Exception ex)
						{
							if (smDebug)
							{
								Log.User.Warn(ex.Message);
							}
							// ...never mind...
						}
						finally
						{
						}
					}
				}

				return returnValue;
			}
		}

		public bool GetInUseGraphicStyles(string ParamDocumentFileName, IDictionary ParamInUseGraphicStyles)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;

				ParamInUseGraphicStyles.Clear();

				// Same clear, call and parse pattern, for graphic styles.
				object result = CallMethod("WWDOC_GetInUseGraphicStyles", ParamDocumentFileName);
				string resultString = result as string;
				if (null != resultString)
				{
					if (0 != string.Empty.CompareTo(resultString))
					{
						try
						{
							CollectionSerializers.PairsStringToDictionary(resultString, ParamInUseGraphicStyles);

							returnValue = true;
						}
						catch (Exception ex)
						{
							if (smDebug)
							{
								Log.User.Warn(ex.Message);
							}
							// ...never mind...
						}
						finally
						{
						}
					}
				}

				return returnValue;
			}
		}

		public bool GetInUsePageStyles(string ParamDocumentFileName, IDictionary ParamInUsePageStyles)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;

				ParamInUsePageStyles.Clear();

				// Same clear, call and parse pattern, for page styles.
				object result = CallMethod("WWDOC_GetInUsePageStyles", ParamDocumentFileName);
				string resultString = result as string;
				if (null != resultString)
				{
					if (0 != string.Empty.CompareTo(resultString))
					{
						try
						{
							CollectionSerializers.PairsStringToDictionary(resultString, ParamInUsePageStyles);

							returnValue = true;
						}
						catch (Exception ex)
						{
							if (smDebug)
							{
								Log.User.Warn(ex.Message);
							}
							// ...never mind...
						}
						finally
						{
						}
					}
				}

				return returnValue;
			}
		}

		public bool GetMediaTypes(string ParamDocumentFileName, IDictionary ParamMediaTypes)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;

				ParamMediaTypes.Clear();

				// Same clear, call and parse pattern. A non-string result also counts as failure.
				object result = CallMethod("WWDOC_GetMediaTypes", ParamDocumentFileName);
				string resultString = result as string;
				if (null != resultString)
				{
					if (0 != string.Empty.CompareTo(resultString))
					{
						try
						{
							CollectionSerializers.PairsStringToDictionary( resultString, ParamMediaTypes );

							returnValue = true;
						}
						catch (Exception ex)
						{
							if (smDebug)
							{
								Log.User.Warn(ex.Message);
							}
							// ...never mind...
						}
						finally
						{
						}
					}
				}

				return returnValue;
			}
		}

		public bool GetInUseMarkerTypes(string ParamDocumentFileName, IDictionary ParamMarkerTypes)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;

				ParamMarkerTypes.Clear();

				// Same clear, call and parse pattern, for marker types.
				object result = CallMethod("WWDOC_GetInUseMarkerTypes", ParamDocumentFileName);
				string resultString = result as string;
				if (null != resultString)
				{
					if (0 != string.Empty.CompareTo(resultString))
					{
						try
						{
							CollectionSerializers.PairsStringToDictionary( resultString, ParamMarkerTypes );

							returnValue = true;
						}
						catch (Exception ex)
						{
							if (smDebug)
							{
								Log.User.Warn(ex.Message);
							}
							// ...never mind...
						}
						finally
						{
						}
					}
				}

				return returnValue;
			}
		}

		public bool GetCustomDocumentProperties(string ParamDocumentFileName, IDictionary ParamCustomDocumentProperties)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;

				ParamCustomDocumentProperties.Clear();

				// Same clear, call and parse pattern, for custom document properties.
				object result = CallMethod( "WWDOC_GetCustomDocumentProperties", ParamDocumentFileName );
				string resultString = result as string;
				if (null != resultString)
				{
					if (0 != string.Empty.CompareTo(resultString))
					{
						try
						{
							CollectionSerializers.PairsStringToDictionary( resultString, ParamCustomDocumentProperties );

							returnValue = true;
						}
						catch (Exception ex)
						{
							if (smDebug)
							{
								Log.User.Warn(ex.Message);
							}
							// ...never mind...
						}
						finally
						{
						}
					}
				}

				return returnValue;
			}
		}

		public bool GetXRefFormats(IList ParamXRefFormats)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				// Makes no macro call. The list is always emptied and true is returned.
				ParamXRefFormats.Clear();

				// The feature to replace cross references during Word output has been deprecated.  Please use field mapping to address changes to cross references.

				returnValue = true;

				return returnValue;
			}
		}

		public string GetDocumentType(string documentPath)
		{
			lock (mSyncRoot)
			{
				string returnValue = string.Empty;
				object result = CallMethod("WWDOC_GetDocumentType", documentPath);
				// A null result from a failed call becomes an empty string.
				returnValue = Convert.ToString(result);

				return returnValue;
			}
		}

		public bool GetAllSubDocNames(string ParamFileName, IList ParamSubDocumentFileNames)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				ParamSubDocumentFileNames.Clear();

				object result = CallMethod("WWDOC_GetAllSubDocNames", ParamFileName);
				string resultString = result as string;
				if (null != resultString)
				{
					if (0 != string.Empty.CompareTo(resultString))
					{
						// Names are newline-separated. For example, "a.docx\nb.docx\n" yields two
						// names, because the trailing empty piece is skipped.
						string[] arrayOfFileNames = resultString.Split('\n');
						if (0 < arrayOfFileNames.Length)
						{
							foreach (string arrayItem in arrayOfFileNames)
							{
								// Empty pieces from doubled or trailing newlines are not added.
								if (!string.IsNullOrEmpty(arrayItem))
								{
									ParamSubDocumentFileNames.Add(arrayItem);
								}
							}

							// Split on a non-empty string always yields at least one piece, so any
							// non-empty result returns true, even "\n", which adds no names.
							returnValue = true;
						}
					}
				}

				return returnValue;
			}
		}

		public bool WriteBuiltInStyleNames(string ParamOutputPath)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result = CallMethod("WWDOC_WriteBuiltInStyleNames", ParamOutputPath);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool BeginPreProcessPhase(string ParamDocumentPath, bool ParamReapplyListTemplates, string ParamOriginalDocumentPath)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				// The bool is boxed and passed to the macro unchanged, unlike the dictionaries,
				// which other wrappers serialise to strings first.
				object result = CallMethod("WWDOC_BeginPreProcessPhase", ParamDocumentPath, ParamReapplyListTemplates, ParamOriginalDocumentPath);
				returnValue = Convert.ToBoolean(result);
				return returnValue;
			}
		}

		public bool SetDocumentProperties(IDictionary ParamDocumentProperties)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result;
				// The macro takes the dictionary as one serialised string.
				string stringifiedDictionary = CollectionSerializers.DictionaryToPairsString( ParamDocumentProperties );
				result = CallMethod("WWDOC_SetDocumentProperties", stringifiedDictionary);

				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool SetConditions(IDictionary ParamConditions)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result;
				// Serialised the same way as the document properties.
				string stringifiedDictionary = CollectionSerializers.DictionaryToPairsString( ParamConditions );
				result = CallMethod("WWDOC_SetConditions", stringifiedDictionary );
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool RegisterXRefOverrides(IList ParamXRefFormats)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result;
				// Two parallel lists are built, so line n of one string pairs with line n of the
				// other.
				StringBuilder stringifiedFormats = new StringBuilder();
				StringBuilder stringifiedReplacements = new StringBuilder();
				foreach (IXRefReplacement xRefReplacement in ParamXRefFormats)
				{
					// Each entry ends with "\n". For example, two items give "f1\nf2\n" and
					// "r1\nr2\n". Every list element must implement IXRefReplacement, or the
					// foreach throws InvalidCastException.
					stringifiedFormats.AppendFormat("{0}\n", xRefReplacement.Format);
					stringifiedReplacements.AppendFormat("{0}\n", xRefReplacement.ReplacementFormat);
				}

				// Both lists go to the macro in one call.
				result = CallMethod("WWDOC_RegisterXRefOverrides", stringifiedFormats.ToString(), stringifiedReplacements.ToString());
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool DoXRefOverrides()
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result = CallMethod("WWDOC_DoXRefOverrides");
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool DeleteUnusableItems(string ParamType)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				// ParamType is passed to the macro as is.
				object result = CallMethod("WWDOC_DeleteUnusableItems", ParamType);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool UpdateDocument(string ParamType, string ParamOriginalDirectoryPath)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				// Same pass-through pattern, with a null result read as false.
				object result = CallMethod("WWDOC_UpdateDocument", ParamType, ParamOriginalDirectoryPath);
				returnValue = Convert.ToBoolean(result);
				return returnValue;
			}
		}

		public bool EndPreProcessPhase()
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result = CallMethod("WWDOC_EndPreProcessPhase");
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool CreatePreviewImages(string ParamDocumentPath, string ParamHTMLPath, string ParamPreviewImagesInfoPath)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				// All three paths go to the macro unchanged.
				object result = CallMethod("WWDOC_CreatePreviewImages", ParamDocumentPath, ParamHTMLPath, ParamPreviewImagesInfoPath);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool GenerateXML(string ParamOriginalDirectoryPath, string ParamTemporaryDocumentPath, string ParamTemporaryDLLDocumentPath, string ParamXMLFilePath, string ParamImagesDirectoryPath)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				// Five paths go to one macro call. A failure anywhere in the call shows up only as
				// false.
				object result = CallMethod("WWDOC_GenerateXML", ParamOriginalDirectoryPath, ParamTemporaryDocumentPath, ParamTemporaryDLLDocumentPath, ParamXMLFilePath, ParamImagesDirectoryPath);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool CreatePrintDocument(string ParamDocumentPath, string ParamPrintDocumentPath)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				// A null or failed result reads as false.
				object result = CallMethod("WWDOC_CreatePrintDocument", ParamDocumentPath, ParamPrintDocumentPath);
				returnValue = Convert.ToBoolean(result);
				return returnValue;
			}
		}

		public string GetDefaultPrinter()
		{
			lock (mSyncRoot)
			{
				String returnValue = string.Empty;
				object result = CallMethod("WWDOC_GetDefaultPrinter");
				// A failed call yields "" rather than null.
				returnValue = Convert.ToString(result);

				return returnValue;
			}
		}

		public bool SetDefaultPrinter(string ParamPrinterName)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result = CallMethod("WWDOC_SetDefaultPrinter", ParamPrinterName);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public bool CreatePostScriptForImage(string ParamDocumentPath, string ParamPrintDocumentPath, string ParamImageType, string ParamID, int ParamStoryType, int ParamStart, int ParamEnd, string ParamPostScriptPath)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				// Eight arguments, which is the largest fixed CallMethod overload. The int story
				// type and range are passed boxed.
				object result = CallMethod("WWDOC_CreatePostScriptForImage", ParamDocumentPath, ParamPrintDocumentPath, ParamImageType, ParamID, ParamStoryType, ParamStart, ParamEnd, ParamPostScriptPath);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public long GetNumberOfPages(string ParamDocumentPath)
		{
			lock (mSyncRoot)
			{
				long returnValue = 0;
				object result = CallMethod("WWDOC_GetNumberOfPages", ParamDocumentPath);
				// Converted through Int32 and then widened, so a failed call gives 0 pages and a
				// result above the Int32 range throws OverflowException.
				returnValue = Convert.ToInt32(result);

				return returnValue;
			}
		}

		public bool GeneratePostScriptForPDF(string ParamOriginalDirectoryPath, string ParamTemporaryDocumentFileName, string ParamPostScriptFileName, int ParamPageNumberOffset, bool ParamSingleFile, IDictionary ParamTOCStyles, IDictionary ParamProjectFiles)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;
				object result;
				// Both dictionaries are serialised with the same pairs format as SetConfiguration.
				string stringifiedTOCStyles = CollectionSerializers.DictionaryToPairsString( ParamTOCStyles );
				string stringifiedProjectFiles = CollectionSerializers.DictionaryToPairsString( ParamProjectFiles );
				// Seven arguments go to the macro, the int and bool boxed as they are.
				result = CallMethod("WWDOC_GeneratePostScriptForPDF", ParamOriginalDirectoryPath, ParamTemporaryDocumentFileName, ParamPostScriptFileName, ParamPageNumberOffset, ParamSingleFile, stringifiedTOCStyles, stringifiedProjectFiles);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}

		public void TestDLL(string ParamDocumentPath)
		{
			lock (mSyncRoot)
			{
				// The macro's result is discarded.
				CallMethod("WWDOC_TestDLL", ParamDocumentPath);
			}
		}

		internal bool CreatePostScriptForImageByIndex(string path, string printDocumentPath, string id, string imageType, string imageIndex, string postScriptPath)
		{
			lock (mSyncRoot)
			{
				bool returnValue = false;

				// The image index is passed as a string, unlike the int range in
				// CreatePostScriptForImage.
				object result = CallMethod("WWDOC_CreatePostScriptForImageByIndex", path, printDocumentPath, id, imageType, imageIndex, postScriptPath);
				returnValue = Convert.ToBoolean(result);

				return returnValue;
			}
		}
	} //  class WordApplication
}   //  namespace SyveTia.Tools
