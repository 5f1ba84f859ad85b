using System;
using System.Collections;
using SyveTia.Common;
using Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace SyveTia.Tools
{
	#region WordDocument Class

	/// <summary>
	/// Microsoft Word document wrapper.
	/// </summary>
	internal class WordDocument : DisposableRefCountBase
	{
		private readonly object mSyncRoot = new object();

		private WordApplication mWordApplication = null;
		private Microsoft.Office.Interop.Word._Document mDocument = null;

		private bool mCloseOnDispose = false;

		internal WordDocument(WordApplication ParamWordApplication, Microsoft.Office.Interop.Word._Document ParamDocument, bool ParamCloseOnDispose)
		{
			// Initialize mWordApplication, mDocument.
			mWordApplication = ParamWordApplication;
			mDocument = ParamDocument;
			mCloseOnDispose = ParamCloseOnDispose;

			// Add a reference to the instance.
			mWordApplication.AddReference();
		}

		/// <summary>
		/// The document must be closed before the application reference is released, because
		/// releasing that reference may let Word quit.
		/// </summary>
		protected override void OnDispose(bool disposing)
		{
			// Must close the document before releasing the Application's reference.
			if (mDocument != null)
			{
				if (mCloseOnDispose)
				{
					// During finalization only the COM reference is released; the document is not
					// closed and the application is not touched.
					if (disposing)
					{
						// The document is closed without saving changes, before the Word Application
						// reference is released.
						lock (mSyncRoot)
						{
							try
							{
								// A failure to close is ignored so that the COM release and the
								// application release below still run.
								mDocument.Close(ref WordConstants.FALSE, ref WordConstants.MISSING,
									ref WordConstants.MISSING);
							}
							catch
							{
							}
						}
					}
				}

				try
				{
#pragma warning disable CA1416
                    if (mDocument != null)
						Marshal.ReleaseComObject(mDocument);
#pragma warning restore CA1416
				}
                catch
				{
				}
			}

			// Must release the Word Application reference.
			if (disposing)
			{
				lock (mSyncRoot)
				{
					// This gives back the reference taken in the constructor.
					mWordApplication.Dispose();
				}
			}

			// Release references
			mWordApplication = null;
			mDocument = null;
		}

		#region Properties

		/// <summary>
		/// Gets the document's full path and file name.
		/// </summary>
		public string FullName
		{
			get
			{
				// Unlike the other members, this getter reads the document without taking the
				// lock.
				return mDocument.FullName;
			}
		}

		/// <summary>
		/// Retrieves the application native save format identifier for which the Document object was saved.
		/// </summary>
		public int SaveFormat
		{
			get { lock (mSyncRoot) return mDocument.SaveFormat; }
		}

		/// <summary>
		/// Retrieves/Sets a value indicating whether grammar has been checked in the ParamDocument object.
		/// True if grammar has been checked during a spelling and grammar check; otherwise, False.
		/// </summary>
		public bool GrammarChecked
		{
			get { lock (mSyncRoot) return mDocument.GrammarChecked; }
			set { lock (mSyncRoot) mDocument.GrammarChecked = value; }
		}

		/// <summary>
		/// Retrieves/Sets a value indicating whether spelling has been checked in the ParamDocument object.
		/// True if spelling has been checked during a spelling and grammar check; otherwise, False.
		/// </summary>
		public bool SpellingChecked
		{
			get { lock (mSyncRoot) return mDocument.SpellingChecked; }
			set { lock (mSyncRoot) mDocument.SpellingChecked = value; }
		}

		/// <summary>
		/// Gets/Sets whether the Document instance should be closed upon disposal.
		/// </summary>
		internal bool CloseOnDispose
		{
			get { lock (mSyncRoot) return mCloseOnDispose; }
			set { lock (mSyncRoot) mCloseOnDispose = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Activates the WordDocument.
		/// </summary>
		public void Activate()
		{
			lock (mSyncRoot)
			{
				// Whether Word is forced to quit on dispose follows this document's close setting
				// from the last time it was activated.
				mWordApplication.ForceQuitOnDispose = mCloseOnDispose;

				// Activate Word Application and Document
				mWordApplication.Activate();
				mDocument.Activate();
			}
		}

        /// <summary>
        /// Saves an open Document with a new name, or with a new file format.
        /// </summary>
        /// <param name="ParamDocumentPath">The file path where to save.</param>
        /// <param name="ParamForceDOCX">True to force OOXML in output document.</param>
        /// <returns>True if successful; otherwise, false.</returns>
        public bool SaveAs(string ParamDocumentPath, bool ParamForceDOCX)
		{
			lock (mSyncRoot)
			{
				bool ReturnValue = false;

				object FilePath = ParamDocumentPath;
				object ConvertToFormat;

				if (ParamForceDOCX)
					ConvertToFormat = WordConstants.WDFORMATXMLDOCUMENT;
				else
					ConvertToFormat = WordConstants.WDFORMATDOCUMENT;

				// Watch for unanswered dialogs while saving.
				using (mWordApplication.WatchForDialogs()) mDocument.SaveAs(ref FilePath, ref ConvertToFormat, ref WordConstants.MISSING, ref WordConstants.MISSING, ref WordConstants.MISSING,
					ref WordConstants.MISSING, ref WordConstants.MISSING, ref WordConstants.MISSING, ref WordConstants.MISSING, ref WordConstants.MISSING,
					ref WordConstants.MISSING, ref WordConstants.MISSING, ref WordConstants.MISSING, ref WordConstants.MISSING, ref WordConstants.MISSING,
					ref WordConstants.MISSING);

				// The method only ever returns true; failures surface as exceptions from SaveAs.
				ReturnValue = true;

				return ReturnValue;
			}
		}

		/// <summary>
		/// Checks whether the WordDocument contains an element with the ParamUniqueID.
		/// </summary>
		/// <param name="ParamUniqueID">The unique identifier of the element within the document.</param>
		/// <returns>True if matching element is found; otherwise, False.</returns>
		public bool ContainsUniqueID(string ParamUniqueID)
		{
			lock (mSyncRoot) return mWordApplication.ContainsUniqueID(mDocument.FullName, ParamUniqueID);
		}

		/// <summary>
		/// Selects and reveals the paragraph(s) and text with the specified UniqueID in the WordDocument.
		/// </summary>
		/// <param name="ParamUniqueID">The unique identifier of the element to find.</param>
		/// <returns>True if the element exists in the Document; otherwise False.</returns>
		public bool Navigate(string ParamUniqueID)
		{
			lock (mSyncRoot) return mWordApplication.Navigate(mDocument.FullName, ParamUniqueID);
		}
		
		/// <summary>
		/// Populates ParamUsedStyles with paragraph styles that are in use in the Document object.
		/// </summary>
		/// <param name="ParamInUseParagraphStyles"></param>
		/// <returns>True if sucessful; false otherwise.</returns>
		public bool GetInUseParagraphStyles(IDictionary ParamInUseParagraphStyles)
		{
			lock (mSyncRoot) return mWordApplication.GetInUseParagraphStyles(mDocument.FullName, ParamInUseParagraphStyles);
		}

		/// <summary>
		/// Populates ParamUsedStyles with character styles that are in use in the Document object.
		/// </summary>
		/// <param name="ParamInUseCharacterStyles"></param>
		/// <returns>True if sucessful; false otherwise.</returns>
		public bool GetInUseCharacterStyles(IDictionary ParamInUseCharacterStyles)
		{
			lock (mSyncRoot) return mWordApplication.GetInUseCharacterStyles(mDocument.FullName, ParamInUseCharacterStyles);
		}
		
		/// <summary>
		/// Populates ParamUsedStyles with table styles that are in use in the Document object.
		/// </summary>
		/// <param name="ParamInUseTableStyles"></param>
		/// <returns>True if sucessful; false otherwise.</returns>
		public bool GetInUseTableStyles(IDictionary ParamInUseTableStyles)
		{
			lock (mSyncRoot) return mWordApplication.GetInUseTableStyles(mDocument.FullName, ParamInUseTableStyles);
		}

		/// <summary>
		/// Populates ParamUsedStyles with graphic styles that are in use in the Document object.
		/// </summary>
		/// <param name="ParamInUseGraphicStyles"></param>
		/// <returns>True if sucessful; false otherwise.</returns>
		public bool GetInUseGraphicStyles(IDictionary ParamInUseGraphicStyles)
		{
			lock (mSyncRoot) return mWordApplication.GetInUseGraphicStyles(mDocument.FullName, ParamInUseGraphicStyles);
		}

		/// <summary>
		/// Populates ParamUsedPageStyles with page styles that are in use in the Document object.
		/// </summary>
		/// <param name="ParamInUsePageStyles"></param>
		/// <returns>True if sucessful; false otherwise.</returns>
		public bool GetInUsePageStyles(IDictionary ParamInUsePageStyles)
		{
			lock (mSyncRoot) return mWordApplication.GetInUsePageStyles(mDocument.FullName, ParamInUsePageStyles);
		}

		/// <summary>
		/// Populates ParamMediaTypes with graphic media types that can be associated with the pages in the Document object.
		/// </summary>
		/// <param name="ParamMediaTypes"></param>
		/// <returns>True if sucessful; false otherwise.</returns>
		public bool GetMediaTypes(IDictionary ParamMediaTypes)
		{
			lock (mSyncRoot) return mWordApplication.GetMediaTypes(mDocument.FullName, ParamMediaTypes);
		}

		/// <summary>
		/// Populates ParamMarkerTypes with marker types that are in use in the Document object.
		/// </summary>
		/// <param name="ParamMarkerTypes"></param>
		/// <returns>True if sucessful; false otherwise.</returns>
		public bool GetInUseMarkerTypes(IDictionary ParamMarkerTypes)
		{
			lock (mSyncRoot) return mWordApplication.GetInUseMarkerTypes(mDocument.FullName, ParamMarkerTypes);
		}

		/// <summary>
		/// Populates ParamCustomDocumentProperties with custom document properties present 
		/// in the WordDocument.
		/// </summary>
		/// <param name="ParamCustomDocumentProperties"></param>
		/// <returns>True if sucessful; false otherwise.</returns>
		public bool GetCustomDocumentProperties(IDictionary ParamCustomDocumentProperties)
		{
			lock (mSyncRoot) return mWordApplication.GetCustomDocumentProperties(mDocument.FullName, ParamCustomDocumentProperties);
		}

		/// <summary>
		/// Returns a value representing the Word Document's type.
		/// </summary>
		/// <returns>The document type reported by the Word Application.</returns>
		public string GetDocumentType()
		{
			lock (mSyncRoot) return mWordApplication.GetDocumentType(mDocument.FullName);
		}

		/// <summary>
		/// Populates ParamSubDocumentFileNames with the file paths of all subdocuments in the WordDocument
		/// </summary>
		/// <param name="ParamSubDocumentFileNames">On return will be populated</param>
		public bool GetAllSubDocNames(IList ParamSubDocumentFileNames)
		{
			lock (mSyncRoot) return mWordApplication.GetAllSubDocNames(mDocument.FullName, ParamSubDocumentFileNames);
		}

		/// <summary>
		/// Gets the number of pages in a WordDocument.
		/// </summary>
		/// <returns></returns>
		public long GetNumberOfPages()
		{
			lock (mSyncRoot) return mWordApplication.GetNumberOfPages(mDocument.FullName);
		}
		/// <summary>
		/// Generates the postscript data from the Word document to the postscript file
		/// </summary>
		/// <param name="ParamOriginalDirectoryPath">Directory path of the doc file</param>
		/// <param name="ParamPostScriptFilePath">Destination file name</param>
		/// <param name="ParamPageNumberOffset">Starting page number</param>
		/// <param name="ParamSingleFile">Indicates if WordMedia option is used</param>
		/// <param name="ParamTOCStyles">List containing the TOC component defintions</param>
		/// <param name="ParamProjectFiles">List containing the project component definitions</param>
		/// <returns>True is generation is successful; false otherwise</returns>
		public bool GeneratePostScriptForPDF(string ParamOriginalDirectoryPath, string ParamPostScriptFilePath, int ParamPageNumberOffset, bool ParamSingleFile, IDictionary ParamTOCStyles, IDictionary ParamProjectFiles)
		{
			lock (mSyncRoot)
				return mWordApplication.GeneratePostScriptForPDF(ParamOriginalDirectoryPath, mDocument.FullName, ParamPostScriptFilePath, ParamPageNumberOffset, ParamSingleFile, ParamTOCStyles, ParamProjectFiles);
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Locates an open Microsoft Word document by the path.
		/// </summary>
		/// <param name="documentPath">The complete path and file name to the MS Word document to find.</param>
		/// <param name="ParamAllowActiveApplication">Whether to a new a WordDocument object with the new active Word Application 
		/// instance if one is not found with the same path as documentPath.</param>
		/// <returns>A WordDocument object; null on failure.</returns>
		public static WordDocument FindOpenDocument(string documentPath, bool ParamAllowActiveApplication)
		{
			WordDocument ReturnValue = null;

			// A single static lock serializes all lookups in the running object table across
			// instances.
			lock (smSyncRoot)
			{
				IBindCtx StreamBindCtx = null;
				IRunningObjectTable RunningObjectTable = null;
				IEnumMoniker EnumMoniker = null;

				IntPtr WorkPtr = IntPtr.Zero;

				try
				{
					#region Find a Running Object Matching the Given Path
					Win32.CreateBindCtx(0, out StreamBindCtx);

					if (StreamBindCtx != null)
					{
						StreamBindCtx.GetRunningObjectTable(out RunningObjectTable);

						if (RunningObjectTable != null)
						{
							RunningObjectTable.EnumRunning(out EnumMoniker);

							if (EnumMoniker != null)
							{
								// Allocate
								WorkPtr = Marshal.AllocHGlobal(4);

								// Enumerate over available monikers
								EnumMoniker.Reset();
								IMoniker[] Monikers = new IMoniker[1];

								// The loop ends when Next stops returning S_OK or fetches fewer
								// than one moniker.
								while (EnumMoniker.Next(1, Monikers, WorkPtr) == 0 &&
									Marshal.ReadInt32(WorkPtr) == 1)
								{
									string name;
									Monikers[0].GetDisplayName(StreamBindCtx, null, out name);

									// Search
									if (String.Compare(name, documentPath, StringComparison.OrdinalIgnoreCase) == 0)
									{
										object pointer;
										RunningObjectTable.GetObject(Monikers[0], out pointer);

										if (pointer is Microsoft.Office.Interop.Word._Document)
										{
											Microsoft.Office.Interop.Word._Document documentInstance = pointer as Microsoft.Office.Interop.Word._Document;

											// Acquire the associated Word Application or return null if none is found.
											WordApplication WordApplication =
												WordApplication.GetInstanceForExistingApplication(documentInstance.Application);

											if (WordApplication != null)
											{
												// Encapsulate creates the WordDocument, which takes
												// its own application reference, so the local
												// reference is released below in both branches.
												ReturnValue = WordApplication.Encapsulate(documentInstance);
											}
											else if (ParamAllowActiveApplication)
											{
												// Load active WordApplication if desired.
												WordApplication = new WordApplication((_Application)documentInstance.Application);
												ReturnValue = WordApplication.Encapsulate(documentInstance);
											}

											if (WordApplication != null)
											{
												WordApplication.Dispose();
											}

											// Only the first running document whose path matches
											// is wrapped.
											break;
										}
									}
								}
							}
						}
					}
					#endregion
				}
                finally
				{
					if (WorkPtr != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(WorkPtr);
					}

					if (EnumMoniker != null)
					{
						Marshal.ReleaseComObject(EnumMoniker);
					}

					if (RunningObjectTable != null)
					{
						Marshal.ReleaseComObject(RunningObjectTable);
					}

					if (StreamBindCtx != null)
					{
						Marshal.ReleaseComObject(StreamBindCtx);
					}
				}
			}

			return ReturnValue;
		}

		#endregion

		#region Static Members

		/// <summary>
		/// A static object to use for synchronization.
		/// </summary>
		private static readonly object smSyncRoot = new object();

		#endregion
	}

	#endregion

    /// <summary>
    /// Watches a Word process for an unanswered dialog box.
    ///
    /// Once a second the visible windows of the process are checked. A dialog box counts as
    /// unanswered while no Word document window of the process is visible.
    ///
    /// If the same dialog box stays open and the process stays idle for the timeout, the process
    /// is killed and the dialog's title and text are reported through the callback.
    /// </summary>
    internal sealed class WordDialogWatch : IDisposable
    {
        private const int CheckIntervalMilliseconds = 1000;
        private const double IdleProcessorSecondsPerCheck = 0.1;
        private const int MaximumTextLength = 1000;
        private readonly int mProcessId;
        private readonly int mTimeoutSeconds;
        private readonly Action<string, string> mOnDialogTimeout;
        private System.Threading.Timer mTimer;
        private readonly object mSyncRoot = new object();
        private IntPtr mDialog = IntPtr.Zero;
        private DateTime mDialogSince;
        private TimeSpan mProcessorTime;

        public WordDialogWatch(int ParamProcessId, int ParamTimeoutSeconds, Action<string, string> ParamOnDialogTimeout)
        {
            mProcessId = ParamProcessId;
            mTimeoutSeconds = ParamTimeoutSeconds;
            mOnDialogTimeout = ParamOnDialogTimeout;

            // A process id of zero disables the watch, and Dispose then has no timer to stop. Off
            // Windows there are no Word windows to enumerate, so there is no watch either.
            if (mProcessId != 0 && Win32.IsWindows)
            {
                mTimer = new System.Threading.Timer(Check, null, CheckIntervalMilliseconds, CheckIntervalMilliseconds);
            }
        }

        public void Dispose()
        {
            lock (mSyncRoot)
            {
                if (mTimer != null)
                {
                    mTimer.Dispose();
                    mTimer = null;
                }
            }
        }

        private void Check(object ParamState)
        {
            lock (mSyncRoot)
            {
                // A tick can be queued while Dispose runs; once the timer is null, the tick must
                // do nothing.
                if (mTimer == null)
                    return;

                string VarTitle;
                var VarDialog = FindUnansweredDialog(mProcessId, out VarTitle);

                if (VarDialog == IntPtr.Zero)
                {
                    // Clearing the remembered dialog means a dialog that reappears later starts a
                    // fresh timeout instead of resuming the old one.
                    mDialog = IntPtr.Zero;

                    return;
                }

                var VarProcessorTime = ProcessorTime(mProcessId);

                // The dialog timer restarts when a different dialog is found or when the process
                // used more than 0.1 processor seconds since the previous check, so a busy Word is
                // never killed while working behind a dialog.
                if (VarDialog != mDialog || (VarProcessorTime - mProcessorTime).TotalSeconds > IdleProcessorSecondsPerCheck)
                {
                    mDialog = VarDialog;
                    mDialogSince = DateTime.UtcNow;
                }

                // Stored on every check so each comparison measures only the processor time used
                // during the last one-second interval.
                mProcessorTime = VarProcessorTime;

                if ((DateTime.UtcNow - mDialogSince).TotalSeconds >= mTimeoutSeconds)
                {
                    // The timer is stopped before the kill so the callback runs only once, even if
                    // a later tick is already waiting on the lock.
                    mTimer.Dispose();
                    mTimer = null;

                    // The dialog text is read before the process is killed, because the window no
                    // longer exists afterwards.
                    string VarText = DialogText(VarDialog, VarTitle);

                    try
                    {
                        using (var VarProcess = System.Diagnostics.Process.GetProcessById(mProcessId))
                        {
                            VarProcess.Kill();
                        }
                    }
                    catch (Exception)
                    {
                    }

                    mOnDialogTimeout(VarTitle, VarText);
                }
            }
        }

        private static string DialogText(IntPtr ParamDialog, string ParamTitle)
        {
            string ReturnValue = null;

            try
            {
                var VarWindow = System.Windows.Automation.AutomationElement.FromHandle(ParamDialog);
                var VarRequest = new System.Windows.Automation.CacheRequest();
                var VarTexts = new System.Collections.Generic.List<string>();
                VarRequest.Add(System.Windows.Automation.AutomationElement.NameProperty);
                VarRequest.TreeScope = System.Windows.Automation.TreeScope.Element;

                System.Windows.Automation.AutomationElementCollection VarAllTexts;

                using (VarRequest.Activate())
                {
                    VarAllTexts = VarWindow.FindAll(
                        System.Windows.Automation.TreeScope.Descendants,
                        new System.Windows.Automation.PropertyCondition(
                            System.Windows.Automation.AutomationElement.ControlTypeProperty,
                            System.Windows.Automation.ControlType.Text));
                }

                foreach (System.Windows.Automation.AutomationElement VarText in VarAllTexts)
                {
                    // Line breaks become spaces so the collected text stays on one line, and text
                    // equal to the title is skipped so it is not reported twice.
                    string VarString = (VarText.Cached.Name ?? "").Replace("\r", " ").Replace("\n", " ").Trim();

                    if (VarString.Length > 0 && VarString != ParamTitle && !VarTexts.Contains(VarString))
                    {
                        VarTexts.Add(VarString);
                    }
                }

                if (VarTexts.Count > 0)
                {
                    ReturnValue = String.Join(" ", VarTexts.ToArray());
                    // The joined text is capped at 1000 characters plus an ellipsis, so the
                    // reported text is at most 1003 characters long.
                    if (ReturnValue.Length > MaximumTextLength)
                    {
                        ReturnValue = ReturnValue.Substring(0, MaximumTextLength) + "...";
                    }
                }
            }
            catch (Exception)
            {
            }

            // The result is null when no text was found or when UI Automation failed.
            return ReturnValue;
        }

        private static System.TimeSpan ProcessorTime(int ParamProcessId)
        {
            System.TimeSpan ReturnValue = System.TimeSpan.Zero;

            try
            {
                using (var VarProcess = System.Diagnostics.Process.GetProcessById(ParamProcessId))
                {
                    ReturnValue = VarProcess.TotalProcessorTime;
                }
            }
            catch (Exception)
            {
            }

            // A process that has exited or cannot be read reports zero, which counts as no
            // processor activity for the idle test.
            return ReturnValue;
        }

        private static IntPtr FindUnansweredDialog(int ParamProcessId, out string ParamTitle)
        {
            var VarDialog = IntPtr.Zero;
            string VarTitle = null;
            bool VarDocumentWindowVisible = false;

            SyveTia.Common.Windows.User32.EnumWindows((ParamWindow, ParamParameter) =>
            {
                uint VarProcessId;
                SyveTia.Common.Windows.User32.GetWindowThreadProcessId(ParamWindow, out VarProcessId);

                if ((int)VarProcessId == ParamProcessId &&
                    SyveTia.Common.Windows.User32.IsWindowVisible(ParamWindow))
                {
                    var VarClassName = new System.Text.StringBuilder(256);
                    SyveTia.Common.Windows.User32.GetClassName(ParamWindow, VarClassName, VarClassName.Capacity);

                    if (VarClassName.ToString() == "OpusApp")
                    {
                        VarDocumentWindowVisible = true;
                    }
                    else
                    {
                        // Only the first matching dialog in enumeration order is kept; later
                        // dialogs of the process are ignored.
                        if (VarDialog == IntPtr.Zero &&
                            (VarClassName.ToString() == "#32770" ||
                            VarClassName.ToString() == "NUIDialog" ||
                            VarClassName.ToString().StartsWith("bosa_sdm", StringComparison.Ordinal)))
                        {
                            var VarText = new System.Text.StringBuilder(512);
                            SyveTia.Common.Windows.User32.GetWindowText(ParamWindow, VarText, VarText.Capacity);
                            VarDialog = ParamWindow;
                            VarTitle = VarText.ToString();
                        }

                    }
                }

                // Returning true keeps the enumeration going so that a document window found after
                // a dialog still cancels it.
                return true;

            }, IntPtr.Zero);

            ParamTitle = VarTitle;

            // A visible document window means the user can still reach Word, so no dialog counts
            // as unanswered in that case.
            return VarDocumentWindowVisible ? IntPtr.Zero : VarDialog;
        }
    }
}
