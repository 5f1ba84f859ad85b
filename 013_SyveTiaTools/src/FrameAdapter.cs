using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Text;
using SyveTia.Common;
using SyveTia.Common.IO;
using SyveTia.Common.IO.Path;
using SyveTia.Common.Logging;
using SyveTia.Common.Windows;
using SyveTia.Common.Util;
using SyveTia.License;
using SyveTia.Tools.FrameMaker;
using SyveTia.Imaging;

namespace SyveTia.Tools
{
	[ToolAdapter("Adobe FrameMaker")]
	[ToolAdapterExtension(".fm;.mif", "FrameMakerDocs")]
	[ToolAdapterExtension(".bk;.book", "FrameMakerBooks")]
	[ToolAdapterExtension(".txt", "TextFiles")]
	[LicenseProvider(typeof(SyveTiaLicenseProvider))]
	class FrameAdapter : DisposableBase, IToolAdapter, ISyveTiaLicensedProduct
	{
		#region Events
		public event UpdateStatusEventHandler UpdateStatus;
		#endregion

		#region Constants, Data And Initialization
		EventWaitHandle mAdapterWaitHandle = null;

		const string mToolName = "Adobe FrameMaker";

		static FrameAdapter()
		{
			smDefaultConfiguration = new Dictionary<string, string>();

			// Ordinal comparison, so these application-internal condition names are filtered only
			// when their case matches exactly.
			smReservedConditionNames = new Dictionary<string, bool>(StringComparer.Ordinal);
			{
				// These names are never reported to callers by GetDocumentComponents.
				smReservedConditionNames.Add("FM8_SYSTEM_HIDEELEMENT", true);
				smReservedConditionNames.Add("FM8_TRACK_CHANGES_ADDED", true);
				smReservedConditionNames.Add("FM8_TRACK_CHANGES_DELETED", true);
			}
			smPostScriptSignatureBytes = System.Text.Encoding.ASCII.GetBytes("%!PS");
			smPostScriptEOFSignatureBytes = System.Text.Encoding.ASCII.GetBytes("%%EOF");
		}

		static byte[] smPostScriptSignatureBytes;
		static byte[] smPostScriptEOFSignatureBytes;
		#endregion

		#region Public Methods
		public void Stop() { mStop = true; }
		public Boolean Stopped() { return mStop; }
		/// <summary>
		/// Copies the configuration so that later changes to the caller's dictionary do not affect
		/// the adapter. A null configuration falls back to the shared default set, which starts
		/// empty. This method always returns false, even when it succeeds, and exceptions are
		/// swallowed.
		/// </summary>
		public Boolean Create(ISyveTiaApplication applicationInstance, Dictionary<String, String> paramConfiguration)
		{
			Boolean success = false;

			try
			{
				// create an event to allow the first run/login dialog to be displayed
				mAdapterWaitHandle = WaitHandleClass.CreateWaitHandle("SyveTia.ePublisher.Adapter.FrameMaker");
				// get the license using a SyveTia.Common controlled application
				mApplication = applicationInstance as ISyveTiaLicensedApplication;

				// Always initialize as a valid dictionary. Use the passed-in dictionary 
				// if non-null, otherwise use the "default" configuration
				Dictionary<String, String> configurationToMake;
				if (paramConfiguration != null)
				{
					configurationToMake = paramConfiguration;
				}
				else
				{
					configurationToMake = smDefaultConfiguration;
				}

				mConfiguration = new Dictionary<String, String>();
				foreach (KeyValuePair<String, String> configPair in configurationToMake)
				{
					mConfiguration[configPair.Key] = configPair.Value;
				}

			}
			catch (Exception)
			{
			}
			
			// Clears the cached checksum so that it is rebuilt from the new configuration.
			mChecksum = null;
			return success;
		}
		#endregion

		#region Private Accessors
		Boolean mStop = false;
		Boolean mDebugStatus = false;

		FrameApplication mFrameSession = null;
		FrameDocument mPrintDocument = null;
		int mDocumentPrintUsageCounter = 0;

		/// <summary>
		/// Every read of this property may restart the application. A session that has stopped
		/// responding, or that throws while being checked, is force-quit and unregistered, and a
		/// new session is started and registered as a service. mPrintDocument is always dropped
		/// along with the session, because it belongs to the old process.
		/// </summary>
		FrameApplication FrameSession
		{
			get
			{
				String frameMakerVersion = "auto-detect";
				if (mConfiguration.ContainsKey("framemaker-version"))
				{
					frameMakerVersion = mConfiguration["framemaker-version"];
				}

				if (mFrameSession != null)
				{
					try
					{
						if (!mFrameSession.IsActive())
						{
							mFrameSession.ForceQuit();
							mFrameSession = null;
							SyveTiaContainerApplication.RemoveService<FrameApplication>();
							mPrintDocument = null;
						}
					}
					catch
					{
						mFrameSession.ForceQuit();
						mFrameSession = null;
						SyveTiaContainerApplication.RemoveService<FrameApplication>();
						mPrintDocument = null;
					}
				}

				if (mFrameSession == null)
				{
					mFrameSession = new FrameApplication();
					SyveTiaContainerApplication.AddService<FrameApplication>(mFrameSession);
					mPrintDocument = null;
					mFrameSession.Start(frameMakerVersion, mActiveProgress);
					mDebugStatus = FrameUtils.IsAdapterInDebug();
				}

				// After a start attempt, a user abort leaves the session null. Any other failure
				// is logged and gets exactly one restart attempt.
				if (!mFrameSession.IsActive())
				{
					if (mActiveProgress != null && mActiveProgress.Abort)
					{
						mFrameSession = null;
						SyveTiaContainerApplication.RemoveService<FrameApplication>();
						mPrintDocument = null;
					}
					else
					{
						CommunicationError();
						mFrameSession.ForceQuit();
						mPrintDocument = null;
						mFrameSession.Start(frameMakerVersion, mActiveProgress);
						mDebugStatus = FrameUtils.IsAdapterInDebug();
					}
				}

				// If the second start also fails, the session is cleared, so callers must test the
				// property for null. Each access can repeat this whole cycle.
				if (mFrameSession != null && !mFrameSession.IsActive())
				{
					CommunicationError();
					mFrameSession.ForceQuit();
					mFrameSession = null;
					SyveTiaContainerApplication.RemoveService<FrameApplication>();
					mPrintDocument = null;
				}
				return mFrameSession;
			}
		}

		public String Name { get { return mToolName; } }

		String mChecksum = null;
		/// <summary>
		/// Computed once and then cached. It combines the host version, this plugin's version and
		/// the ordered configuration pairs joined with "-", then takes an MD5 of the result.
		/// Changing mConfiguration without resetting mChecksum leaves the value stale.
		/// </summary>
		public String Checksum
		{
			get
			{
				if (mChecksum == null)
				{
					var checksumItems = new List<String>();

					// Version of base product (ePublisher)
					checksumItems.Add(String.Format("{0}", Assembly.GetEntryAssembly()?.GetName().Version));

					// Version of this assembly (plugin)
					checksumItems.Add(String.Format("{0}", Assembly.GetExecutingAssembly().GetName().Version));

					// Configuration
					List<String> orderedConfiguration = ToolAdapterUtilities.ConfigurationToOrderedList(mConfiguration);
					checksumItems.AddRange(orderedConfiguration);

					// Setup for combination
					String combinedItems = String.Join("-", checksumItems.ToArray());
					mChecksum = ToolAdapterUtilities.StringToMD5Checksum(combinedItems);
				}
				return mChecksum;
			}
		}

		public Boolean EvaluationLicense { get { Boolean evaluation = false; if (mLicense != null) { evaluation = mLicense.IsEvaluationKey; } return evaluation; } }
		public Boolean TemporaryLicense { get { Boolean Temporary = false; if (mLicense != null) { Temporary = mLicense.IsTemporary; } return Temporary; } }

		static Dictionary<String, String> smDefaultConfiguration;
		public Dictionary<String, String> DefaultConfiguration { get { return smDefaultConfiguration; } }

		public Dictionary<String, String> Configuration { get { return mConfiguration; } }
		#endregion

		#region Interface Methods
		/// <summary>
		/// Anything whose book contents list is non-empty counts as a book. An empty book, or a
		/// file that cannot be opened as a book, is reported as Normal.
		/// </summary>
		public DocumentEntry.DocumentType GetDocumentType(IProgress progress, String documentPath)
		{
			mActiveProgress = progress;

			DocumentEntry.DocumentType documentType;
			ArrayList bookComponents = new ArrayList();
			Boolean isBook = GetBookComponents(progress, documentPath, bookComponents);
			if (isBook)
			{
				documentType = DocumentEntry.DocumentType.Book;
			}
			else
			{
				documentType = DocumentEntry.DocumentType.Normal;
			}

			mActiveProgress = null;
			return documentType;
		}

		/// <summary>
		/// Merges names from every listed document into whichever dictionaries are non-null. A
		/// later document's value overwrites an earlier one for the same key. Cross-references are
		/// appended, so duplicates across documents remain. The result is true only if at least one
		/// document was read and Stop was not requested.
		/// </summary>
		public Boolean GetDocumentComponents(IProgress progress, IList filePathList, IDictionary conditionsHash, IDictionary conditionalExpressionsHash, IDictionary variablesHash, IDictionary paragraphStylesHash, IDictionary characterStylesHash, IDictionary tableStylesHash, IDictionary markerTypesHash, IDictionary graphicStylesHash, IDictionary pageStylesHash, IList xrefsList)
		{
			Boolean success = false;
			int successcount = 0;

			int MinDocuments = 0;
			int MaxDocuments = filePathList.Count;
			int CurrentDocument = 0;

			mActiveProgress = progress;
			mStop = false;
			OnUpdateStatus(MinDocuments, MaxDocuments,
						   CurrentDocument, new String[] { });

			if (FrameSession != null)
			{
				foreach (String filePath in filePathList)
				{
					if (mStop) { break; }

					CurrentDocument++;
					OnUpdateStatus(MinDocuments, MaxDocuments,
								CurrentDocument, new String[] { filePath });

					// Documents that this call opened are closed again in the finally block.
					// Documents the user already had open are left open.
					FrameDocument docRef = FrameSession.GetDocument(filePath);

					if ((docRef != null) && (docRef.IsOpen))
					{
						try
						{
							ConditionCollection conditionCollection = docRef.GetConditions();

							if (conditionsHash != null)
							{
								foreach (Condition condition in conditionCollection)
								{
									String visibility = "hidden";
									if (condition.IsVisible)
									{
										visibility = "visible";
									}
									if (smReservedConditionNames.ContainsKey(condition.Name) == false)
									{
										conditionsHash[condition.Name] = visibility;
									}
								}
							}

							// Boolean condition expressions are only queried on major versions
							// above 7.
							if (FrameSession.MajorVersion > 7)
							{
								if (conditionalExpressionsHash != null)
								{
									String expression = docRef.GetActiveBooleanConditionExpression();
									// Only the key matters here, so identical expressions from
									// several documents collapse into one entry.
									conditionalExpressionsHash[expression] = String.Empty;
								}
							}

							if (variablesHash != null)
							{
								VariableCollection variableCollection = docRef.GetUserVariables();

								foreach (Variable variable in variableCollection)
								{
									variablesHash[variable.Name] = variable.Definition;
								}
							}

							if (paragraphStylesHash != null)
							{
								StyleInfoCollection styleInfoCollection = docRef.GetParagraphStyles();

								foreach (StyleInfo styleInfo in styleInfoCollection)
								{
									paragraphStylesHash[styleInfo.Name] = String.Empty;
								}
							}

							if (characterStylesHash != null)
							{
								Hashtable styleNames = docRef.GetCharacterStyles();
								foreach (DictionaryEntry entry in styleNames)
								{
									characterStylesHash[entry.Key] = String.Empty;
								}
							}

							if (tableStylesHash != null)
							{
								Hashtable styleNames = docRef.GetTableStyles();
								foreach (DictionaryEntry entry in styleNames)
								{
									tableStylesHash[entry.Key] = String.Empty;
								}
							}

							if (markerTypesHash != null)
							{
								Hashtable typeNames = docRef.GetMarkerTypes();
								foreach (DictionaryEntry entry in typeNames)
								{
									markerTypesHash[entry.Key] = String.Empty;
								}

								typeNames = docRef.GetMarkerTypesFromObjectAttributes();
								foreach (DictionaryEntry entry in typeNames)
								{
									markerTypesHash[entry.Key] = String.Empty;
								}
							}

							if (graphicStylesHash != null)
							{
								Hashtable styleNames = docRef.GetGraphicStyles();
								foreach (DictionaryEntry entry in styleNames)
								{
									graphicStylesHash[entry.Key] = String.Empty;
								}

								styleNames = docRef.GetGraphicStylesFromObjectAttributes();
								foreach (DictionaryEntry entry in styleNames)
								{
									graphicStylesHash[entry.Key] = String.Empty;
								}

								styleNames = docRef.GetGraphicStylesFromObjectStylename();
								foreach (DictionaryEntry entry in styleNames)
								{
									graphicStylesHash[entry.Key] = String.Empty;
								}
							}

							if (pageStylesHash != null)
							{
								Hashtable styleNames = docRef.GetPageStyles();
								foreach (DictionaryEntry entry in styleNames)
								{
									pageStylesHash[entry.Key] = String.Empty;
								}
							}

							if (xrefsList != null)
							{
								XRefCollection xrefFormatCollection = docRef.GetXRefFormats();

								foreach (XRef xrefFormat in xrefFormatCollection)
								{
									String name = xrefFormat.Name;
									String format = xrefFormat.Definition;

									xrefsList.Add(new DocumentXRef(name, format));
								}
							}

							successcount++;

						}
						finally
						{
							if (docRef.AlreadyOpened == false)
							{
								docRef.Close();
							}
						}
					}
				}
			}
			else
			{
				// FrameSession access causes this to be called so we need to handle the warnings/errors too
				if (progress.Abort == false)
				{
					CommunicationError();
				}
			}

			if (!mStop)
			{
				success = (successcount > 0);
			}
			mActiveProgress = null;
			return success;
		}

		public Boolean GetFileIncludes(String filePath, IList includes)
		{
			// NOTE: if your application supports including one document within another, this function is used
			//       to read the included files from this document

			return false;
		}

		/// <summary>
		/// A non-numeric uniqueid throws FormatException before anything else happens. An id of 0
		/// or less always yields false.
		/// </summary>
		public Boolean CheckForUniqueId(String filename, String uniqueid)
		{
			Boolean result = false;
			int id = Convert.ToInt32(uniqueid);
			if (FrameSession != null)
			{
				FrameDocument docRef = FrameSession.GetDocument(filename);
				if ((docRef != null) && (docRef.IsOpen) && (id > 0))
				{
					result = docRef.ContainsParagraphId(id);
					if (!docRef.AlreadyOpened)
					{
						docRef.Close();
					}
				}
			}
			else
			{
				CommunicationError();
			}
			return result;
		}

		public void CheckForUniqueIds(Hashtable fileHash)
		{
			if (FrameSession != null)
			{
				// Each value in fileHash must be a Hashtable of ids. Its values are overwritten
				// with a bool that says whether the paragraph id exists in that file.
				foreach (String file in fileHash.Keys)
				{
					FrameDocument docRef = FrameSession.GetDocument(file);
					Hashtable idHash = (Hashtable)fileHash[file];
					if ((docRef != null) && (docRef.IsOpen))
					{
						// Iterates over a copy of the keys, because assigning values while
						// enumerating the Hashtable itself would invalidate the enumerator.
						foreach (Object lhsid in new ArrayList(idHash.Keys))
						{
							int id = Convert.ToInt32(lhsid);
							idHash[lhsid] = docRef.ContainsParagraphId(id);
						}
						if (!docRef.AlreadyOpened)
						{
							docRef.Close();
						}
					}
				}
			}
			else
			{
				CommunicationError();
			}
		}

		// NOTE: FM currently (8.0) does not support anyway to reanchor elements programmatically
		// by returning false, no attempt to change changeed discussions will be made
		public Boolean ReanchorDiscussion(out String uniquePath, out String uniqueId)
		{
			// fill in the path and uniqueId for the thread to be repositioned
			// return true to reanchor or false if the thread should be deleted
			uniquePath = null;
			uniqueId = null;
			return false;
		}

		/// <summary>
		/// Brings the document forward and selects the id, trying it as a paragraph, then as a
		/// table, then as an image.
		/// </summary>
		public Boolean NavigateDiscussion(String docPath, String uniqeID)
		{
			Boolean success = false;

			if (FrameSession != null)
			{
				FrameDocument docRef = FrameSession.GetDocument(docPath);

				if ((docRef != null) && (docRef.IsOpen))
				{
					String lockFile = String.Format("{0}.lck", docPath);

					try
					{
						int paraId = Convert.ToInt32(uniqeID);

						docRef.IsVisible = true;
						docRef.IsIconified = false;
						docRef.GetFocus();

						success = docRef.SelectParagraph(paraId);
						if (success == false)
						{
							success = docRef.SelectTable(paraId);
						}
						if (success == false)
						{
							success = docRef.SelectImage(paraId);
						}
					}
					catch (System.FormatException)
					{
						//if unique ID conversion fails, then error. It might be due to the lock file existing and issues in repairing the lock.
						//Try deleting the lock file. If that fails, then forcequit.
						if (LongPathIO.FileExists(lockFile))
						{
							try
							{
								FileUtil.UnsetReadOnly(lockFile);
								LongPathIO.DeleteFile(lockFile);
							}
							catch (System.IO.IOException)
							{ }
						}
						mFrameSession.ForceQuit();
						mFrameSession = null;
						SyveTiaContainerApplication.RemoveService<FrameApplication>();
					}
				}
			}
			else
			{
				CommunicationError();
			}

			return success;
		}

		public Boolean UpdateUniqueIDs(String filePath, Hashtable uniqueIDs)
		{
			return true;
		}

		/// <summary>
		/// filesList is cleared only when a session exists. The result is true only when the book
		/// lists at least one component.
		/// </summary>
		public Boolean GetBookComponents(IProgress progress, String bookPath, IList filesList)
		{
			Boolean success = false;

			mActiveProgress = progress;

			if (FrameSession != null)
			{
				filesList.Clear();
				FrameBook bookRef = FrameSession.GetBook(bookPath);
				if (bookRef != null)
				{
					IList filePathList = bookRef.GetContents();
					if (filePathList.Count > 0)
					{
						// first add the files
						foreach (object filePath in filePathList)
						{
							filesList.Add(filePath);
						}

						success = true;
					}

					if (!bookRef.AlreadyOpened)
					{
						bookRef.Close();
					}
				}
			}
			else
			{
				CommunicationError();
			}

			mActiveProgress = null;
			return success;
		}
		#endregion

		public Boolean FileIsBook(String filename) { return FrameBook.IsBookFile(filename); }

		void OnUpdateStatus(int min, int max, int current, String[] message)
		{
			if (UpdateStatus != null)
			{
				UpdateStatus(new StatusUpdateArgs(min, max, current, message));
			}
		}

		/// <summary>
		/// The two thresholds are currently identical (8.0), so the warning branch can never be
		/// reached. Only versions below 8.0 produce an error.
		/// </summary>
		private void DeprecationWarning(FrameApplication paramFrameApplication)
		{
			// eventually (8.2/8.0c) want to force people to use 8.2 since 8.0 can't be validated
			int minMajorVersion = 8;
			int minMinorVersion = 0;

			// there is no specific build number
			int minMajorBuild = 8;
			int minMinorBuild = 0;

			String currentVersion;
			if (paramFrameApplication.MinorVersion == 0)
			{
				currentVersion = String.Format("{0}", paramFrameApplication.MajorVersion);
			}
			else
			{
				currentVersion = String.Format("{0}.{1}", paramFrameApplication.MajorVersion, paramFrameApplication.MinorVersion);
			}

			if ((paramFrameApplication.MajorVersion < minMajorVersion) ||
				(paramFrameApplication.MajorVersion == minMajorVersion && paramFrameApplication.MinorVersion < minMinorVersion))
			{
				// Frame 7.2 and lower result in failure
				Log.User.Error(String.Format(
					Resources.GetString(Resources.Strings.FrameVersionUnsupported), currentVersion));
			}
			else if ((paramFrameApplication.MajorVersion < minMajorBuild) ||
					 (paramFrameApplication.MajorVersion == minMajorBuild && paramFrameApplication.MinorVersion < minMinorBuild))
			{
				// FrameMaker 8.0 and higher are allowed, but all output is deprecated
				Log.User.Warn(String.Format(
					Resources.GetString(Resources.Strings.FrameVersionDeprecated), currentVersion));
			}
		}

		private Boolean mRasterizerPrinterChecked = false;

		/// <summary>
		/// The check runs once per adapter instance, so a printer that becomes usable or unusable
		/// later is not detected.
		/// </summary>
		private void CheckRasterizerPrinter()
		{
			if (mRasterizerPrinterChecked) { return; }

			mRasterizerPrinterChecked = true;
			if (Printer.IsPrinterUsable("SyveTia Rasterizer") == false)
			{
				Log.User.Warn(Resources.GetString(Resources.Strings.RasterizerPrinterUnavailable));
			}
		}

		private void CommunicationError()
		{
			String loadesInBits = Environment.Is64BitProcess ? "64" : "32";
			String communicationErrorToDisplay = String.Format(Resources.GetString(Resources.Strings.FrameApiCommunicationError), loadesInBits);
			Log.User.Error(communicationErrorToDisplay);
		}

		#region Other Interface Methods

		/// <summary>
		/// Works on copies only. The source, or a "_wwtmp.fm" copy of it when the user already has
		/// it open, is saved as duplicateDocumentPath + ".tmp". That temporary file gets the
		/// variable, condition and cross-reference settings and is then copied to
		/// duplicateDocumentPath. Book files are skipped. On a timeout or any failure, the session
		/// is killed and the whole pass is tried once more (two attempts at most).
		/// </summary>
		public Boolean DuplicateDocumentAndApplySettings(IProgress progress, String documentPath, String duplicateDocumentPath,
			Boolean reapplyListTemplates, IDictionary variables,
			IDictionary conditions, IDictionary conditionalExpressions, IList xrefFormats, string type)
		{
			Boolean success = false;
			mActiveProgress = progress;

			if (FrameSession != null)
			{
				Validate();

				DeprecationWarning(FrameSession);

				// if the duplicate file is a book, skip it since the book file is used
				if (FrameBook.IsBookFile(documentPath) == false)
				{
					int retries;
					Boolean retry;

					String tempDocumentPath = documentPath;
					String temporaryDocumentPath = duplicateDocumentPath + ".tmp";

					Boolean writePageFormattingToPDF;

					FrameDocument sourceDocument4Import = null;

					retries = 0;
					retry = true;

					while (retry && (retries < 2))
					{
						retry = false;
						retries++;
						tempDocumentPath = documentPath;

						try
						{
							sourceDocument4Import = FrameSession.GetDocument(tempDocumentPath);
						}
						catch
						{
							sourceDocument4Import = null;
						}

						// A document the user has open must not be changed or closed, so a private
						// copy is opened in its place. Any leftover copy and its lock file are
						// removed first so that the copy opens cleanly.
						if (sourceDocument4Import != null && sourceDocument4Import.AlreadyOpened)
						{

							//Save a temp copy of the source file
							tempDocumentPath += "_wwtmp.fm";
							try
							{
								FileUtil.UnsetReadOnly(tempDocumentPath);
								LongPathIO.DeleteFile(tempDocumentPath);
							}
							catch (System.IO.IOException)
							{
							}
							LongPathIO.CopyFile(documentPath, tempDocumentPath, true);
							try
							{
								FileUtil.UnsetReadOnly(tempDocumentPath);
							}
							catch (System.IO.IOException)
							{
							}
							String docLockFile = String.Format("{0}.lck", tempDocumentPath);
							if (LongPathIO.FileExists(docLockFile))
							{
								try
								{
									FileUtil.UnsetReadOnly(docLockFile);
									LongPathIO.DeleteFile(docLockFile);
								}
								catch (System.IO.IOException)
								{ }
							}
							sourceDocument4Import = FrameSession.GetDocument(tempDocumentPath);
						}

						Boolean showAllConditions = sourceDocument4Import != null && sourceDocument4Import.GetShowAllConditions();

						writePageFormattingToPDF = false;

						// FRAME DOC OPEN
						if (sourceDocument4Import != null && sourceDocument4Import.IsOpen)
						{
							writePageFormattingToPDF = sourceDocument4Import.BooleanConditionActive;

							sourceDocument4Import.SetAutoChangeBars(false);

							// if there's only one expression and it is equalivenet to Use Classic Conditions, we should ignore this feature as it was unchecked 
							if (conditionalExpressions.Count == 1 && conditionalExpressions.Contains("UseClassicConditions"))
							{
								writePageFormattingToPDF = false;
							}

							// this will turn off indicator changebars and varriable changebars
							sourceDocument4Import.SetShowAllConditions(true);

							sourceDocument4Import.ConvertTimeBasedVariablesToText();

							sourceDocument4Import.Save(temporaryDocumentPath);
							sourceDocument4Import.Close();
						}

						// Only the "_wwtmp.fm" copy is deleted. The caller's source file is never
						// removed here.
						if (String.Compare(tempDocumentPath, documentPath, true) != 0)
						{
							LongPathIO.DeleteFile(tempDocumentPath);
						}

						if (LongPathIO.FileExists(temporaryDocumentPath))
						{
							Boolean processOk = false;
							FrameDocument processDocument = null;

							String lockFile = String.Format("{0}.lck", temporaryDocumentPath);
							if (LongPathIO.FileExists(lockFile))
							{
								try
								{
									FileUtil.UnsetReadOnly(lockFile);
									LongPathIO.DeleteFile(lockFile);
								}
								catch (System.IO.IOException)
								{ }
							}
							processDocument = FrameSession.GetDocument(temporaryDocumentPath);

							// FRAME DOC OPEN
							if (processDocument.IsOpen)
							{
								// Page rounding is switched to delete-empty pages while the
								// document is edited, and is restored just before the final save.
								int origPageRounding = processDocument.GetPageRounding();
								processDocument.SetPageRounding(processDocument.GetPageRounding_DeleteEmpty());
								processDocument.BooleanConditionActive = false;
								processDocument.SetShowAllConditions(false);

								processOk = true;

								if (processOk)
								{
									// User and system variables may share a name, and both receive
									// the definition. The first failed SetVariable stops all
									// further variable updates and skips the later steps that
									// check processOk.
									if (variables.Count > 0)
									{
										if (mDebugStatus)
										{
											Log.User.Info("Setting variables for document " + processDocument.Name);
										}

										VariableCollection userVariables = processDocument.GetUserVariables();
										VariableCollection systemVariables = processDocument.GetSystemVariables();

										foreach (DictionaryEntry entry in variables)
										{
											String name = entry.Key as String;
											String definition = entry.Value as String;

											Variable userVariable = userVariables[name];
											Variable systemVariable = systemVariables[name];

											if (processOk)
											{
												if (userVariable != null)
												{
													userVariable.Definition = definition;
													if (processOk)
													{
														processOk = processDocument.SetVariable(userVariable);
														if (processOk == false)
														{
															break;
														}
													}
												}
											}

											//If character tag variable is system variable, it won't be editable by the customer. So, we need the
											//try to set the defintion onto these variables, example FMX_MAJORVERSION
											if (processOk)
											{
												if (systemVariable != null)
												{
													systemVariable.Definition = definition;
													if (processOk)
													{
														processOk = processDocument.SetVariable(systemVariable);
														if (processOk == false)
														{
															break;
														}
													}
												}
											}
										}
									}
								}

								// Saved twice: once before and once after text insets are
								// converted, so that each state is on disk.
								processDocument.SetShowAllConditions(true);
								processDocument.Save(temporaryDocumentPath);

								processDocument.ConvertTextInsetsToText();
								processDocument.Save(temporaryDocumentPath);

								if (processOk)
								{
									// Case-insensitive. For PDF output, variables stay live so
									// that reformatting does not change the line breaks.
									if (String.Compare(type, "PDF", true) == 0)
									{
										// if output is PDF, we converted variables to text after the outputs
										//   were formatted and user variables will have extra size changes
										//   since the text format is different. code converted
										//   to text regardless of type to get behavior correct, but not
										//   converting here so that we don't have to reformat for PDF.
									}
									else
									{
										processOk = processDocument.ConvertVariablesToText();
									}
								}

								if (processOk)
								{
									Boolean showConditionIndicatorColors = false;
									Boolean showConditionIndicatorStyles = false;

									if (mConfiguration.ContainsKey("preserve-condition-colors-in-pdf"))
									{
										showConditionIndicatorColors = String.Compare(mConfiguration["preserve-condition-colors-in-pdf"], "true", StringComparison.OrdinalIgnoreCase) == 0;
									}

									if (mConfiguration.ContainsKey("preserve-condition-styles-in-pdf"))
									{
										showConditionIndicatorStyles = String.Compare(mConfiguration["preserve-condition-styles-in-pdf"], "true", StringComparison.OrdinalIgnoreCase) == 0;
									}

									processDocument.SetShowCondIndicators(showConditionIndicatorColors || showConditionIndicatorStyles);

									// Any indicator that is not explicitly set to "true" in the
									// configuration is disabled on every condition. processOk
									// reflects only the last Disable call.
									if (!showConditionIndicatorColors || !showConditionIndicatorStyles)
									{
										// shouldn't really need to walk the conditions, but we need an accurate list of conditions to disable
										ConditionCollection conditionCollection = processDocument.GetConditions();
										foreach (Condition condition in conditionCollection)
										{
											if (!showConditionIndicatorColors)
											{
												processOk = processDocument.DisableConditionColor(condition);
											}

											if (!showConditionIndicatorStyles)
											{
												processOk = processDocument.DisableConditionStyle(condition);
											}
										}
									}
								}

								if (processOk)
								{
									if (xrefFormats.Count > 0)
									{
										if (mDebugStatus)
										{
											Log.User.Info("Setting xrefs for document " + processDocument.Name);
										}

										XRefCollection xrefFormatCollection = processDocument.GetXRefFormats();

										foreach (IXRefReplacement xrefFormat in xrefFormats)
										{
											String format = xrefFormat.Format;
											String replacement = xrefFormat.ReplacementFormat;

											XRef formatXRef = xrefFormatCollection[format];

											if (formatXRef != null)
											{
												if (formatXRef.Definition != replacement)
												{
													formatXRef.Definition = replacement;
													processDocument.SetXRefFormat(formatXRef);
												}
											}
										}
									}
								}

								processDocument.BooleanConditionActive = writePageFormattingToPDF;
								processDocument.SetShowAllConditions(showAllConditions);

								if (processOk)
								{
									// On version 8 and later with Boolean expressions active, the
									// expressions replace the per-condition visibility settings.
									// Each expression is applied in turn, so the last one wins.
									if (FrameSession.MajorVersion > 7 && processDocument.BooleanConditionActive == true)
									{
										if (conditionalExpressions.Count > 0)
										{
											if (mDebugStatus)
											{
												Log.User.Info("Setting condition expressions for document " + processDocument.Name);
											}

											foreach (DictionaryEntry entry in conditionalExpressions)
											{
												String expression = entry.Key as String;

												processDocument.SetActiveBooleanConditionExpression(expression);
											}
										}
									}
									else
									{
										if (conditions.Count > 0)
										{
											if (mDebugStatus)
											{
												Log.User.Info("Setting conditions for document " + processDocument.Name);
											}

											processDocument.SetShowAllConditions(false);
											ConditionCollection conditionCollection = processDocument.GetConditions();

											foreach (DictionaryEntry entry in conditions)
											{
												String name = entry.Key as String;
												String value = entry.Value as String;

												// Any value other than "visible" (case-insensitive),
												// including null, hides the condition.
												Boolean visible = String.Compare(value, "visible", true) == 0;

												Condition condition = conditionCollection[name];

												if (condition != null)
												{
													condition.IsVisible = visible;
													if (processOk)
													{
														processOk = processDocument.SetCondition(condition);
														if (processOk == false)
														{
															break;
														}
													}
												}
											}
										}
									}
								}


								// if output is PDF, don't need to update. Things are line specific and will change.
								if (processOk)
								{
									processDocument.UpdateXRefFormats();

									// write all the differences to file.  Note that temporaryDocumentPath inside this 
									// call will be replaced with documentPath, so we need to store the diffs of
									// the source document to this complex file as to not replace what we're using.
									processDocument.IterateXRefs(duplicateDocumentPath);
								}

								if (processOk)
								{
									// restore page rounding
									processDocument.SetPageRounding(origPageRounding);
									processDocument.Save();

								}


								processDocument.Close();

							}

							if (processOk)
							{
								// Now that we are done with the processDocument, move the temporaryDocumentPath
								// to the duplicateDocumentPath (remember, documentPath has been replaced with
								// the contents of temporaryDocumentPath at this point).
								if (LongPathIO.FileExists(temporaryDocumentPath))
								{
									LongPathIO.CopyFile(temporaryDocumentPath, duplicateDocumentPath);
									success = true;
								}
							}

							// FrameMaker 8 Memory Issues YES!!!!
							// When a BK file opens this and all other files within c
							// this duplication can fail if we've "deleted" this file 
							// before all other unaffected files are completely closed
							if (LongPathIO.FileExists(temporaryDocumentPath))
							{
								LongPathIO.DeleteFile(temporaryDocumentPath);
							}
						}

						// This runs even after a successful timeout-free pass if success is false,
						// so an ordinary failure also costs a restart of the application and one
						// retry.
						if (FrameSession.TimedOut || !success)
						{
							String docLockFile = String.Empty;

							if (mPrintDocument != null)
							{
								if (mPrintDocument.IsOpen)
								{
									mPrintDocument.Close();
								}
								docLockFile = Path.Combine(mPrintDocument.DirectoryName, String.Format("{0}.lck", mPrintDocument.Name));
								mPrintDocument = null;
							}
							mFrameSession.ForceQuit();
							mFrameSession = null;
							SyveTiaContainerApplication.RemoveService<FrameApplication>();
							mPrintDocument = null;

							if (!String.IsNullOrEmpty(docLockFile) && LongPathIO.FileExists(docLockFile))
							{
								try
								{
									FileUtil.UnsetReadOnly(docLockFile);
									LongPathIO.DeleteFile(docLockFile);
								}
								catch (System.IO.IOException)
								{ }
							}

							docLockFile = String.Format("{0}.lck", tempDocumentPath);
							if (LongPathIO.FileExists(docLockFile))
							{
								try
								{
									FileUtil.UnsetReadOnly(docLockFile);
									LongPathIO.DeleteFile(docLockFile);
								}
								catch (System.IO.IOException)
								{ }
							}
							retry = true;
						}
					}
				}
			}

			mActiveProgress = null;
			return success;
		}

		/// <summary>
		/// Exports the document to HTML inside previewDirectoryPath\preview_images_files and
		/// derives the preview image list from that HTML, using the paragraph positions of the
		/// images. The result is true only when the HTML save succeeds.
		/// </summary>
		public Boolean CreatePreviewImages(IProgress progress, String documentPath, String documentWIFPath, String previewDirectoryPath, String previewImagesInfoPath)
		{
			Boolean success = false;
			mActiveProgress = progress;
			if (FrameSession != null)
			{
				if (LongPathIO.FileExists(documentPath))
				{
					String outputHTM = Path.GetFileName(documentPath) + ".htm";
					String htmlWorkingdir = Path.Combine(previewDirectoryPath, "preview_images_files");
					//Create preview_images_files directory if clean build is done
					if (!LongPathIO.DirectoryExists(htmlWorkingdir))
					{
						LongPathIO.CreateDirectory(htmlWorkingdir);
					}
					outputHTM = Path.Combine(htmlWorkingdir, outputHTM); //Foldername_filename.htm

					if (FrameSession != null)
					{
						//Fetch the Document Object for the source WIF file
						FrameDocument docRef = FrameSession.GetDocument(documentPath);
						if (docRef != null)
						{
							if (docRef.SaveAsHtml(outputHTM))
							{
								FramePreviewImages htmlCoordinates = new FramePreviewImages(docRef.GetImagesParagraphLocations());
								htmlCoordinates.CreatePreviewImageListFromHtml(outputHTM);
								success = true;
							}
							if (!docRef.AlreadyOpened)
							{
								docRef.Close();
							}
						}
					}
					else
					{
						CommunicationError();
					}
				}
			}

			mActiveProgress = null;
			return success;
		}

		/// <summary>
		/// Any existing XML output is removed first, so a failed export never leaves an old file in
		/// place. Every exception is swallowed and reported as false, except a license failure from
		/// Validate, which propagates.
		/// </summary>
		public Boolean GenerateXML(IProgress progress, String documentPath, String origDocumentPath, String xmlPath)
		{
			Boolean success = false;
			mActiveProgress = progress;
			Validate();
			if (FrameSession != null)
			{
				try
				{
					if (LongPathIO.FileExists(xmlPath))
					{
						FileUtil.UnsetReadOnly(xmlPath);
						LongPathIO.DeleteFile(xmlPath);
					}

					FrameDocument docRef = FrameSession.GetDocument(documentPath, origDocumentPath);
					try
					{
						// Save WIF in a open document
						success = docRef.SaveAsWif(mActiveProgress, this, xmlPath);
					}
					finally
					{
						if (!docRef.AlreadyOpened)
						{
							docRef.Close();
						}
					}
				}
				catch
				{
				}
			}
			mActiveProgress = null;
			return success;
		}

		/// <summary>
		/// Returns true only when every byte of byteSignature appears at startIndex and the match
		/// ends before endIndex; an empty signature never matches. For example, with "%!PS" (4
		/// bytes), startIndex 10 and endIndex 12, it fails at index 2 because 12 is reached first.
		/// </summary>
		static Boolean MatchesByteSignature(byte[] byteBuffer, int startIndex, int endIndex, byte[] byteSignature)
		{
			Boolean result = false;
			if (byteSignature.Length != 0)
			{
				result = true;
				for (int index = 0; index < byteSignature.Length; index++)
				{
					if (startIndex + index >= endIndex)
					{
						result = false;
						break;
					}
					if (byteBuffer[startIndex + index] != byteSignature[index])
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Reads at most one buffer's worth of bytes starting at offset and scans every start
		/// position in what was read for the signature. An offset at or past the end of the file,
		/// an empty read or any I/O exception gives false.
		/// </summary>
		static Boolean MatchesBytesSignatureInFileStreamSegment(System.IO.FileStream fileStream, long offset, byte[] byteBuffer, byte[] bytesSignature)
		{
			Boolean result = false;
			try
			{
				if (offset < fileStream.Length)
				{
					fileStream.Seek(offset, System.IO.SeekOrigin.Begin);
					int readCount = fileStream.Read(byteBuffer, 0, byteBuffer.Length);
					if (readCount > 0)
					{
						result = false;
						for (int readIndex = 0; readIndex < readCount; readIndex++)
						{
							// readCount, not the buffer length, bounds the match, so stale bytes
							// from an earlier read past the end of this read are never compared.
							result = MatchesByteSignature(byteBuffer, readIndex, readCount, bytesSignature);
							if (result)
							{
								break;
							}
						}
					}
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// This buffer is shared across calls, so WellFormedPostScriptFile is not reentrant on one
		/// adapter instance.
		/// </summary>
		byte[] mPostScriptBuffer = new byte[2048];

		/// <summary>
		/// The PostScript output counts as complete only when the file is non-empty, holds "%!PS"
		/// in its first 2048 bytes and holds "%%EOF" in its last 2048 bytes. Any exception,
		/// including a file still locked by the writer, reports false.
		/// </summary>
		Boolean WellFormedPostScriptFile(String postScriptPath)
		{
			Boolean result = false;
			try
			{
				if (LongPathIO.FileExists(postScriptPath))
				{
					FileInfo fileInfo = new FileInfo(postScriptPath);
					if (fileInfo.Length > 0)
					{
						// See AER 998835 for inspiration on this approach
						// but note that we do this with bytes and not strings

						using (System.IO.FileStream fileStream = new System.IO.FileStream(postScriptPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, mPostScriptBuffer.Length))
						{
							// Check the beginning of the file for signature
							Boolean startResult = MatchesBytesSignatureInFileStreamSegment(fileStream, 0, mPostScriptBuffer, smPostScriptSignatureBytes);
							if (startResult)
							{
								// This is the start of the last buffer-sized window. For a
								// 5000-byte file the offset is 5000 - 2048 = 2952. For a file
								// shorter than 2048 bytes it clamps to 0, so the whole file is
								// scanned again.
								long endOffset = fileStream.Length - mPostScriptBuffer.Length;
								endOffset = endOffset < 0 ? 0 : endOffset;
								Boolean endResult = MatchesBytesSignatureInFileStreamSegment(fileStream, endOffset, mPostScriptBuffer, smPostScriptEOFSignatureBytes);
								if (endResult)
								{
									result = true;
								}
							}
						}
					}
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Keeps one print document open across calls and reopens it only when the requested path
		/// changes, comparing paths case-insensitively. The usage counter counts images per
		/// document, and a progress line is logged at every 50th image. A missing output file
		/// causes a retry. Malformed output, a Reset result or a timeout kills the session before
		/// the retry. Two attempts at most.
		/// </summary>
		public Boolean GeneratePostScriptForImage(IProgress progress, Hashtable attributes, String postScriptPath)
		{
			Boolean success = false;

			String documentPath = attributes["path"] as String;
			String paraUniqueId = attributes["id"] as String;

			Validate();

			mActiveProgress = progress;

			int retries = 0;
			Boolean retry = true;

			// Assume a communication error - this pattern just helps avoid writing this condition twice in the code after the retry loop
			// NOTE: this can lead to some huge problems if the adapter needs to tell GetDocument not to reopen itself!

			while (retry && (retries < 2))
			{
				retry = false;
				retries++;
				if (FrameSession != null)
				{
					if (mPrintDocument != null)
					{
						if (String.Compare(mPrintDocument.OriginalPath, documentPath,
										   StringComparison.OrdinalIgnoreCase) != 0)
						{
							if (!mPrintDocument.AlreadyOpened)
							{
								mPrintDocument.Close();
							}
							mPrintDocument = FrameSession.GetDocument(documentPath);
							mDocumentPrintUsageCounter = 0;
						}
						else
						{
							// our document is open already, move on
						}
					}
					else
					{
						mPrintDocument = FrameSession.GetDocument(documentPath);
						mDocumentPrintUsageCounter = 0;
					}

					if (mDocumentPrintUsageCounter == 0)
					{
						Log.User.Info(String.Format(Resources.GetString(Resources.Strings.CreatingImages), Path.GetFileNameWithoutExtension(documentPath)));

					}
					CheckRasterizerPrinter();
					if (mPrintDocument != null && mPrintDocument.IsOpen)
					{
						Boolean communicationError = false;
						FrameConnectionResult result = mPrintDocument.SaveImageAsPostScript(paraUniqueId, postScriptPath);

						if (result == FrameConnectionResult.Success)
						{
							if (LongPathIO.FileExists(postScriptPath))
							{
								// Wait for some useful content
								if (WellFormedPostScriptFile(postScriptPath))
								{
									success = true;
									mDocumentPrintUsageCounter++;

									if (mDocumentPrintUsageCounter % 50 == 0)
									{
										Log.User.Info(String.Format(Resources.GetString(Resources.Strings.CreatedSomeImages), mDocumentPrintUsageCounter, Path.GetFileNameWithoutExtension(documentPath)));
									}
								}
								else
								{
									// MainFrame FrameMaker can be running but the print system not responding
									// especially if it has been used for printing via the GUI - if this happens
									// we make sure the file is deleted before trying again
									FileUtil.DeleteFile(postScriptPath, true, false);
									// AER 1024936 - dialogs block processing, so reestablish the connection
									communicationError = true;
								}
							}
							else
							{
								retry = true;
							}
						}
						else if (result == FrameConnectionResult.Reset)
						{
							communicationError = true;
						}

						if (communicationError || mFrameSession.TimedOut)
						{
							// Reset the connection on communication errors:
							// there's no longer any need to do a graceful termination
							// there's no chance that we are opening a supporting documents
							// the main mFrameSession is already dead at this point
							// and we want to avoid refcount pitfalls or the server crashing in 2015
							// and outright crashing their FrameMaker/SyveTia machine

							String docLockFile = String.Empty;

							if (mPrintDocument != null)
							{
								if (mPrintDocument.IsOpen)
								{
									mPrintDocument.Close();
								}
								docLockFile = Path.Combine(mPrintDocument.DirectoryName, String.Format("{0}.lck", mPrintDocument.Name));
								mPrintDocument = null;
							}
							mFrameSession.ForceQuit();
							mFrameSession = null;
							SyveTiaContainerApplication.RemoveService<FrameApplication>();
							mPrintDocument = null;

							if (!String.IsNullOrEmpty(docLockFile) && LongPathIO.FileExists(docLockFile))
							{
								try
								{
									FileUtil.UnsetReadOnly(docLockFile);
									LongPathIO.DeleteFile(docLockFile);
								}
								catch (System.IO.IOException)
								{ }
							}
							retry = true;
						}
					}
				}
			}

			mActiveProgress = null;

			if (!success)
			{
				CommunicationError();
			}
			return success;
		}

		/// <summary>
		/// The effective size arguments are ignored.
		/// </summary>
		public Boolean GeneratePostScriptForImage(IProgress progress, Hashtable attributes, String postScriptPath, double effectiveWidthPx, double effectiveHeightPx)
		{
			// Not overriding or overloading: in a version control mechanism, there could be deployents where this call is not available
			return GeneratePostScriptForImage(progress, attributes, postScriptPath);
		}

		/// <summary>
		/// Returns the page count, or 0 on failure. It tries at most twice. An exception retries
		/// with the same session, and a timeout kills the session and its lock file first.
		/// pageNumberOffset, singleFile, projectFiles and originalDocumentPath are not used.
		/// </summary>
		private long PostScriptForPDF(String originalDocumentPath, String documentPath, int pageNumberOffset, bool singleFile, IDictionary tocStyles, IDictionary projectFiles, String postScriptFilePath)
		{
			long numPages = 0;

			int retries = 0;
			Boolean retry = true;

			// Assume a communication error - this pattern just helps avoid writing this condition twice in the code after the retry loop
			// NOTE: this can lead to some huge problems if the adapter needs to tell GetDocument not to reopen itself!

			while (retry && (retries < 2))
			{
				retry = false;
				retries++;
				if (FrameSession != null)
				{
					try
					{
						String postscriptDirectoryPath = Path.GetDirectoryName(postScriptFilePath);
						if (LongPathIO.FileExists(postScriptFilePath))
						{
							FileUtil.UnsetReadOnly(postScriptFilePath);
							LongPathIO.DeleteFile(postScriptFilePath);
						}

						FrameDocument docRef = FrameSession.GetDocument(documentPath);
						try
						{
							// TOC levels that are not integers, and entries with empty names or
							// null values, are dropped silently.
							Dictionary<String, int> activeTocStyles = new Dictionary<String, int>(StringComparer.Ordinal);
							foreach (DictionaryEntry entry in tocStyles)
							{
								String name = entry.Key as String;
								String value = entry.Value as String;

								if (!String.IsNullOrEmpty(name) && value != null)
								{
									int level;
									if (TryParse.ParseInt32(value, out level))
									{
										activeTocStyles[name] = level;
									}
								}
							}

							docRef.SetPDFBookmarkLevels(activeTocStyles);

							// Save PostScript in a open document
							if (!mFrameSession.TimedOut && docRef.SaveAsPostScript(postScriptFilePath))
							{
								if (!mFrameSession.TimedOut && docRef.SaveAsPostScript(postScriptFilePath))
								{
									numPages = docRef.GetPageCount(docRef.Id);
								}
							}
						}
						finally
						{
							// After a timeout, the document is not closed, because the application
							// is about to be force-quit anyway.
							if (!mFrameSession.TimedOut)
							{
								if (!docRef.AlreadyOpened)
								{
									docRef.Close();
								}
							}
						}
					}
					catch
					{
						retry = true;
					}

					if (mFrameSession.TimedOut)
					{
						String docLockFile = String.Empty;

						if (mPrintDocument != null)
						{
							if (mPrintDocument.IsOpen)
							{
								mPrintDocument.Close();
							}
							docLockFile = Path.Combine(mPrintDocument.DirectoryName, String.Format("{0}.lck", mPrintDocument.Name));
							mPrintDocument = null;
						}
						mFrameSession.ForceQuit();
						mFrameSession = null;
						SyveTiaContainerApplication.RemoveService<FrameApplication>();
						mPrintDocument = null;

						if (!String.IsNullOrEmpty(docLockFile) && LongPathIO.FileExists(docLockFile))
						{
							try
							{
								FileUtil.UnsetReadOnly(docLockFile);
								LongPathIO.DeleteFile(docLockFile);
							}
							catch (System.IO.IOException)
							{ }
						}
						retry = true;
					}
				}
			}

			return numPages;
		}

		/// <summary>
		/// A page count of 0 is treated as failure and logged as a communication error.
		/// </summary>
		public long GeneratePostScriptForPDF(IProgress progress, String originalDocumentPath, String documentPath, int pageNumberOffset, bool singleFile, IDictionary tocStyles, IDictionary projectFiles, String postScriptFilePath)
		{
			long numPages = 0;

			Validate();
			mActiveProgress = progress;

			numPages = PostScriptForPDF(originalDocumentPath, documentPath, pageNumberOffset, singleFile, tocStyles, projectFiles, postScriptFilePath);

			mActiveProgress = null;

			if (numPages == 0)
			{
				CommunicationError();
			}
			return numPages;
		}

		private long SaveAsPDF(String documentPath, IDictionary tocStyles, String pdfJobSettings, String pdfFilePath)
		{
			long numPages = 0;

			int retries = 0;
			Boolean retry = true;

			// Assume a communication error - this pattern just helps avoid writing this condition twice in the code after the retry loop
			// NOTE: this can lead to some huge problems if the adapter needs to tell GetDocument not to reopen itself!

			while (retry && (retries < 2))
			{
				retry = false;
				retries++;
				if (FrameSession != null)
				{
					try
					{
						String pdfDirectoryPath = Path.GetDirectoryName(pdfFilePath);
						if (LongPathIO.FileExists(pdfFilePath))
						{
							FileUtil.UnsetReadOnly(pdfFilePath);
							LongPathIO.DeleteFile(pdfFilePath);
						}

						FrameDocument docRef = FrameSession.GetDocument(documentPath);
						try
						{
							Dictionary<String, int> activeTocStyles = new Dictionary<String, int>(StringComparer.Ordinal);
							foreach (DictionaryEntry entry in tocStyles)
							{
								String name = entry.Key as String;
								String value = entry.Value as String;

								if (!String.IsNullOrEmpty(name) && value != null)
								{
									int level;
									if (TryParse.ParseInt32(value, out level))
									{
										activeTocStyles[name] = level;
									}
								}
							}

							docRef.SetPDFBookmarkLevels(activeTocStyles);

							// Save PDF in a open document
							if (!mFrameSession.TimedOut && docRef.SaveAsPDF(pdfFilePath, pdfJobSettings))
							{
								numPages = docRef.GetPageCount(docRef.Id);
							}
						}
						finally
						{
							if (!mFrameSession.TimedOut)
							{
								if (!docRef.AlreadyOpened)
								{
									docRef.Close();
								}
							}
						}
					}
					catch
					{
						retry = true;
					}

					if (mFrameSession.TimedOut)
					{
						String docLockFile = String.Empty;

						if (mPrintDocument != null)
						{
							if (mPrintDocument.IsOpen)
							{
								mPrintDocument.Close();
							}
							docLockFile = Path.Combine(mPrintDocument.DirectoryName, String.Format("{0}.lck", mPrintDocument.Name));
							mPrintDocument = null;
						}
						mFrameSession.ForceQuit();
						mFrameSession = null;
						SyveTiaContainerApplication.RemoveService<FrameApplication>();
						mPrintDocument = null;

						if (!String.IsNullOrEmpty(docLockFile) && LongPathIO.FileExists(docLockFile))
						{
							try
							{
								FileUtil.UnsetReadOnly(docLockFile);
								LongPathIO.DeleteFile(docLockFile);
							}
							catch (System.IO.IOException)
							{ }
						}
						retry = true;
					}
				}
			}

			return numPages;
		}

		public Boolean GeneratePDF(IProgress progress, String originalDocumentPath, String documentPath, bool singleFile, IDictionary tocStyles, IDictionary projectFiles, String pdfJobSettings, String pdfFilePath)
		{
			Boolean success = false;

			mActiveProgress = progress;
			if (FrameSession != null)
			{
				String postScriptFilePath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

				// The PostScript file is written to a unique temp path and converted with
				// Ghostscript. Evaluation licences add a watermark.
				long numPSPages = PostScriptForPDF(originalDocumentPath, documentPath, 0, singleFile, tocStyles, projectFiles, postScriptFilePath);

				if (numPSPages > 0)
				{
					// Non-pre-press users will see watermarks on published
					// PDFs after being evaluation mode
					Boolean evaluationOnly = Application.EvaluationOnly();

					success = GhostScript.PostScriptToPDF(postScriptFilePath, evaluationOnly, pdfJobSettings, pdfFilePath);
				}
				else
				{
					CommunicationError();
				}
			}

			mActiveProgress = null;
			return success;
		}

		public Boolean GeneratePDFWithSaveAs(IProgress progress, String originalDocumentPath, String documentPath, bool singleFile, IDictionary tocStyles, IDictionary projectFiles, String pdfJobSettings, String pdfFilePath)
		{
			Boolean success = false;

			mActiveProgress = progress;
			if (FrameSession != null)
			{
				long numPages = SaveAsPDF(documentPath, tocStyles, pdfJobSettings, pdfFilePath);

				if (numPages > 0)
				{
					success = true;
				}
				else
				{
					CommunicationError();
				}
			}

			mActiveProgress = null;
			return success;
		}

		readonly String mProductName = "SyveTia Adobe FrameMaker Adapter";
		readonly int mPluginID = 2;
		readonly int mPluginVersion = 1;

		public String ProductName
		{
			get {return mProductName; }
		}

		public int PluginVersion
		{
			get { return mPluginVersion; }
		}

		RuntimeLicense mLicense = null;
		ISyveTiaLicensedApplication mApplication = null;
		Dictionary<String, String> mConfiguration = new Dictionary<String, String>();

		// we don't need to track this in multithreaded environments because our pages run into the server with the adapters serially
		IProgress mActiveProgress = null;

		static readonly Dictionary<String, bool> smReservedConditionNames;

		/// <summary>
		/// Validates once and caches the licence. A failure throws LicenseException, wrapping the
		/// original, rather than returning false.
		/// </summary>
		public Boolean Validate()
		{
			Boolean success;

			if (mLicense != null)
			{
				success = true;
			}
			else
			{
				try
				{
					mLicense = LicenseManager.Validate(typeof(FrameAdapter), this) as RuntimeLicense;
					if (mLicense != null)
					{
						success = true;
					}
					else
					{
						throw new LicenseException(typeof(FrameAdapter), this, Resources.GetString(Resources.Strings.FrameLicenseException));
					}
				}
				catch (LicenseException ex)
				{
					mLicense = null;
					throw new LicenseException(typeof(FrameAdapter), this, Resources.GetString(Resources.Strings.FrameLicenseException), ex);
				}
			}
			return success;
		}

		public ISyveTiaLicensedApplication Application { get { return mApplication; } }
		public int PluginID { get { return mPluginID; } }
		#endregion

		#region Disposable Implementation
		/// <summary>
		/// The container service is removed before the application quits, so a later adapter can
		/// register a new session. FrameMaker is closed only when no files remain open; otherwise
		/// the user's documents are left running. The wait handle is always closed in the finally
		/// block.
		/// </summary>
		protected override void OnDispose(bool disposing)
		{
			if (disposing == true)
			{
				// NOTE: if we don't remove the service it will blow up on subsequent additions
				// since it is attempting to remove even though one of the two are already closed

				// NOTE: if we have two documents open sequentially the second Get adds a refcount
				// including if we have an error to recover from!

				try
				{
					// tell the app controller it is okay to run again
					if (mLicense != null) { mLicense.Dispose(); }

					if (mPrintDocument != null)
					{
						if (!mPrintDocument.AlreadyOpened)
						{
							mPrintDocument.Close();
						}
						mPrintDocument = null;
					}

					SyveTiaContainerApplication.RemoveService<FrameApplication>();
					if (mFrameSession != null)
					{
						Hashtable openFiles = mFrameSession.GetOpenFiles();
						if (openFiles.Count == 0)
						{
							// document count is 0 and threadcount is 0, shutdown FrameMaker
							mFrameSession.Quit(true);
						}
						else
						{
							// document count is NOT 0 and threadcount is 0, leave FrameMaker open 
							mFrameSession.Quit(false);
						}
					}
				}
				finally
				{
					// we need to make sure we close this waithandle (otherwise we could get exceptions thrown even though things are done correctly)
					// and we need to do this into the "finally" block (otherwise exceptions from the "try" block could prevent us from getting here)
					if (mAdapterWaitHandle != null)
					{
						SyveTia.Common.Windows.WaitHandleClass.CloseWaitHandle(mAdapterWaitHandle);
						mAdapterWaitHandle = null;
					}
				}
			}
			// remove our references here (but don't depend on anything except mLicense maybe in this code)
			mFrameSession = null;
			mLicense = null;
		}
		#endregion
	}
}
