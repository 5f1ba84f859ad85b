/*
 * Provides the shared base for the publisher applications: one process-wide instance that
 * registers services, prepares license files, unpacks archive content and tracks licensed state.
 * The constructor stores the instance and runs Initialize. Initialize sets up preferences, the
 * recent project list, service entries and tool adapters, then license capabilities and payload,
 * then the subclass hook and the licensed state. Subclasses supply paths, names and license
 * collections through abstract members, and the WEZ helpers are for them to call. Licensed stays
 * false until UpdateLicensed succeeds, and Dispose saves the project list and preferences before
 * removing services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

using SyveTia.Common;
using SyveTia.Common.Windows;
using SyveTia.License;

namespace SyveTia.Publish.Core
{
	public abstract class PublisherApplication : SyveTiaContainerApplication, IPublisherApplication, ISyveTiaLicensedApplication
	{
        public static bool PrintVersionAndExit(string[] args)
        {
            foreach (string arg in args)
            {
                if (string.Equals(arg, "--version", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(arg, "-v", StringComparison.OrdinalIgnoreCase))
                {
                    Version v = Assembly.GetEntryAssembly().GetName().Version;
                    Console.WriteLine("{0}.{1}.{2}", v.Major, v.Minor, v.Build);
                    return true;
                }
            }

            return false;
        }


        #region Member Data

		/// <summary>
		/// Set once by the constructor; while it is non-null, any further construction throws.
		/// </summary>
		private static PublisherApplication sApplication;
        /// <summary>
        /// Loaded in Initialize and saved in Dispose, so both depend on Initialize having run
        /// first.
        /// </summary>
        private static RecentProjectList sRecentProjectList;
		
		#endregion

		#region Static Methods and Properties

        /// <summary>
        /// Win32 call used by Initialize to add a directory to the process DLL search path. Its
        /// boolean result is not checked at the call site.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto,
        CallingConvention = CallingConvention.Winapi)]
        private static extern bool SetDllDirectory(string lpPathName);

        /// <summary>
        /// These five values are passed in this order to PublisherPreferences.Initialize, so a
        /// subclass must return them before construction completes.
        /// </summary>
        public abstract string RelativeFamilyPreferencesRootPath { get; }
        public abstract string RelativeApplicationPreferencesRootPath { get; }
        public abstract string RelativeExpressApplicationPreferencesRootPath { get; }
        public abstract string VersionDirectoryName { get; }
        public abstract string[] PreviousVersionDirectoryNames { get; }
        public abstract string RootInstallationDirectoryPath { get; }
        public abstract string ApplicationName { get; }  
        public abstract bool AllowDocumentScans { get; }
        public abstract string DefaultApplicationFormatsPath { get; }
        public abstract Dictionary<string, string> LegacyFormatLibraryDirectoryPaths { get; }

		/// <summary>
		/// The license paths are read during Initialize for file checks, for the license client and
		/// to build the names of the wait handles and the lock file.
		/// </summary>
		public abstract Uri LicenseServerUri { get; }
		public abstract string LicenseCapabilitiesPath { get; }
		public abstract string LicenseInfoPath { get; }
		public abstract string LicensePayloadPath { get; }
		public abstract string LicensePath { get; }

		/// <summary>
		/// Passed as a method group to the license client, so the client decides when a license
		/// info object is created.
		/// </summary>
		public abstract SyveTiaLicenseInfo CreateLicenseInfo();
		public abstract ISyveTiaLicenseCollection GetCapabilitiesCollection();
		public abstract ISyveTiaLicenseCollection GetLicenseCollection();
		public abstract void UpdateLicenseCollection(string keyFilePath);
		public abstract void OnRegistration(bool forceRefresh);

        /// <summary>
        /// Already returns the new instance while Initialize is running, because the constructor
        /// assigns it before calling Initialize.
        /// </summary>
        public static PublisherApplication Application
        {
            get
            {
                return sApplication;
            }
        }

		/// <summary>
		/// Returns the help url.
		/// </summary>
		public Uri OnlineDocumentationUri
		{
			get
			{
				// Built once and cached in a static field for the whole process. It fills the URL
				// with the version directory name from the static Application and the product
				// identifier of this instance.
				if (smOnlineDocumentationUri == null)
				{
					smOnlineDocumentationUri = new Uri(string.Format("https://static.vendor.example/docs/epublisher/{0}/{1}/help",
                        Application.VersionDirectoryName, GetProductIdentifier()));
				}

				return smOnlineDocumentationUri;
			}
		}

		/// <summary>
		/// Asks the tool factory for adapter info by ID and returns its product name, or an empty
		/// string when no adapter matches.
		/// </summary>
		public string GetPluginName(int pluginID)
		{
            Tools.ToolAdapterInfo adapterInfo = Tools.ToolFactory.Instance.GetAdapterInfo(pluginID);
            string pluginName = string.Empty;
            if (adapterInfo != null)
            {
                pluginName = adapterInfo.ProductName;
            }

			return pluginName;
		}

		#endregion

		#region Constructors, Disposer

		/// <summary>
		/// Only one instance may exist, so a second construction throws before any setup runs.
		/// </summary>
		protected PublisherApplication(bool serverApplication) : base()
		{
            if (sApplication != null)
            {
                throw new Exception("Application already exists");
            }
    
            sApplication = this;

			Initialize(serverApplication);
		}

        protected void Initialize(bool serverApplication)
        {
            // If no registered version is found, the DLL search path is left unchanged.
            GSRegistry gsRegistry = new GSRegistry();
            if (gsRegistry.LatestVersion != null && System.Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Only set when a GS installation is registered, and only on Windows, where
                // kernel32 exists; otherwise the default DLL search path is used.
                SetDllDirectory(gsRegistry.LatestVersion.GSPath);
            }
            
            // The preferences object is registered as a service before its own Initialize runs, so
            // code reached from that call can already look it up. OnInitializePreferences runs
            // only after the paths have been applied.
            PublisherPreferences preferences = new PublisherPreferences(serverApplication);
            AddService(typeof(PublisherPreferences), preferences);
            preferences.Initialize(this.RelativeFamilyPreferencesRootPath, this.RelativeApplicationPreferencesRootPath,
                this.RelativeExpressApplicationPreferencesRootPath, this.VersionDirectoryName, this.PreviousVersionDirectoryNames);
            OnInitializePreferences();

            // The loaded list is kept in the static field and also registered as a service, and
            // Dispose serializes that same object.
            sRecentProjectList = RecentProjectList.Load();
            AddService(typeof(RecentProjectList), sRecentProjectList);

            AddService(typeof(IPublisherApplication), this);
            AddService(typeof(ISyveTiaLicensedApplication), this);
            AddService(typeof(SyveTia.Publish.Core.Project.ProjectManager), SyveTia.Publish.Core.Project.ProjectManager.Instance);
            // Adapters load only after the application and license services are registered, since
            // they receive this instance.
            SyveTia.Tools.ToolFactory.Instance.LoadAdapters(this);

            // The capabilities file is generated by the tool factory only when it is missing, and
            // an existing file is never rewritten here.
            if (SyveTia.Common.LongPathIO.FileExists(LicenseCapabilitiesPath) == false)
            {
                SyveTia.Tools.ToolFactory.Instance.CreateCapabilities(LicenseCapabilitiesPath);
            }

            // No payload while the location is still registered: request an unregistration
            // so that a fresh registration can follow.
            if (SyveTia.Common.LongPathIO.FileExists(LicensePayloadPath) == false)
            {
                // The mutex name is built from the payload path, with ':', '\' and '/' replaced by
                // '.', so it contains no path separators. Processes sharing a payload file take the same
                // handle and never unregister at the same time.
                string waitHandleName = "licensing-" + this.LicensePayloadPath.Replace(':', '.').Replace('\\', '.').Replace('/', '.');
                try
                {
                    // The handle serializes the unregister step across processes. If the wait
                    // handle times out or the client throws, the empty catch skips unregistration
                    // and startup goes on.
                    using (WaitHandleClass waitHandle = new WaitHandleClass(waitHandleName, WaitHandleClass.DefaultBoundedWait))
                    {
                        SyveTia.License.Client.Client client = new SyveTia.License.Client.Client(this.LicenseServerUri, this.ID.ToString(), this.CreateLicenseInfo,
                            this.LicenseCapabilitiesPath, this.LicenseInfoPath, this.LicensePayloadPath);

                        // Unregistration is requested only if the client reports that it is
                        // possible. The second argument passed to Unregister is false.
                        if (client.CanUnregister().Success)
                        {
                            SyveTia.License.Client.Client.LogMessage(this.LicensePayloadPath,
                                "Initialize: license payload missing and location registered; requesting unregister");
                            using (SyveTia.Common.Logging.Progress progress = new SyveTia.Common.Logging.Progress())
                            {
                                client.Unregister(progress, false);
                            }
                        }
                    }
                }
                catch
                {
                    // Best effort.
                }
            }

            // The subclass hook runs after all services and license files are prepared. It runs
            // before the licensed state is computed, so Licensed reads false inside OnInitialize.
            OnInitialize();

            UpdateLicensedResetIfMissing();
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnInitializePreferences()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Each cleanup step has its own try block, so a failed list save does not stop the
            // preferences flush. Service removal and base disposal run even if both steps fail.
            if (disposing == true)
            {
                try
                {
                    // A null list, for example when Initialize failed before loading it, throws
                    // here and the catch absorbs it.
                    sRecentProjectList.Serialize();
                }
                catch
                {}

                try
                {
                    PublisherPreferences preferences = this.GetService(typeof(PublisherPreferences)) as PublisherPreferences;
                    if (preferences != null)
                    {
                        // Preferences are flushed before the service entry is removed, so pending
                        // values are written while the object is still registered.
                        preferences.Flush();
                        this.RemoveService(typeof(PublisherPreferences));
                    }
                }
                catch
                {}
    
                                               
                this.RemoveService(typeof(IPublisherApplication));
                this.RemoveService(typeof(ISyveTiaLicensedApplication));
            }
            
            base.Dispose(disposing);
        }
        
		#endregion

		#region ISyveTiaLicensedApplication implementation

        /// <summary>
        /// Starts false and is written only by UpdateLicensed.
        /// </summary>
        private bool mLicensed = false;
        
        public bool Licensed
        {
            get
            {
                return this.mLicensed;
            }
        }

		/// <summary>
		/// Fetches the license collection on every call and asks it about this application's ID and
		/// Version.
		/// </summary>
		public bool EvaluationOnly()
		{
			return this.GetLicenseCollection().EvaluationOnly(this.ID, this.Version);
		}

		public bool ExecAllowed()
		{
			return this.GetLicenseCollection().ExecAllowed(this.ID, this.Version);
		}
		
		#endregion

		#region Protected Methods
		

		/// <summary>
		/// Checks only the top-level files of the source directory. The extension test ignores
		/// case, so ".WEZ" also matches. A missing source directory does nothing, and any failure
		/// while listing ends the loop quietly.
		/// </summary>
		protected void ExpandApplicationWEZs(string sourceDirectoryPath, string targetDirectoryPath, bool forceRefresh)
		{
			try
			{
				if (SyveTia.Common.LongPathIO.DirectoryExists(sourceDirectoryPath))
				{
					DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(sourceDirectoryPath);
					foreach (FileInfo wezFileInfo in sourceDirectoryInfo.GetFiles())
					{
						if (string.Compare(wezFileInfo.Extension, ".wez", StringComparison.OrdinalIgnoreCase) == 0)
						{
							ExpandSingleApplicationWEZ(wezFileInfo.FullName, targetDirectoryPath, forceRefresh);
						}
					}
				}
			}
			catch
			{
				// eat it
			}
		}

		protected void ExpandSingleApplicationWEZ(string wezFilePath, string targetDirectoryPath, bool forceRefresh)
		{
			try
			{
				// The archive name without its extension becomes the folder name. For example,
				// "D:\src\Foo.wez" with target "D:\out" extracts to "D:\out\Foo".
				string extractedApplicationDirectoryPath = Path.Combine(targetDirectoryPath, Path.GetFileNameWithoutExtension(wezFilePath));

				ExpandSingleApplicationWEZInFolder(wezFilePath, extractedApplicationDirectoryPath, forceRefresh);
			}
			catch
			{
				// eat it
			}
		}

		/// <summary>
		/// Unlike the refresh path, this extracts directly into the target with no staging and no
		/// forceRefresh check. A failure, such as an entry that already exists at the target, is
		/// swallowed by the catch.
		/// </summary>
		protected void ExtractEvaluationWEZ(string wezFilePath, string toExtractDirectoryPath)
		{
			try
			{
				if (LongPathIO.FileExists(wezFilePath))
				{
					// The second existence check makes extraction happen only if the directory
					// really exists after the create attempt.
					if (LongPathIO.DirectoryExists(toExtractDirectoryPath) == false)
					{
						LongPathIO.CreateDirectory(toExtractDirectoryPath);
					}
					
					if (LongPathIO.DirectoryExists(toExtractDirectoryPath))
					{
						System.IO.Compression.ZipFile.ExtractToDirectory(wezFilePath, toExtractDirectoryPath);
					}
				}
			}
			catch
			{
				// eat it
			}
		}

        /// <summary>
        /// Extraction runs when forceRefresh is set or the target folder is missing; otherwise the
        /// existing content stays as it is. Any pass without an exception clears the error marker,
        /// even when nothing was extracted, and a thrown exception writes the marker instead.
        /// </summary>
        protected void ExpandSingleApplicationWEZInFolder(string wezFilePath, string toExtractDirectoryPath, bool forceRefresh)
        {
            try
            {
                if (LongPathIO.FileExists(wezFilePath))
                {
                    if (forceRefresh || LongPathIO.DirectoryExists(toExtractDirectoryPath) == false)
                    {
                        ExtractApplicationWEZWithReplace(wezFilePath, toExtractDirectoryPath);
                    }
                    ClearWEZErrorMarker(toExtractDirectoryPath);
                }
            }
            catch (Exception ex)
            {
                WriteWEZErrorMarker(wezFilePath, toExtractDirectoryPath, ex);
            }
        }

        /// <summary>
        /// Replaces <paramref name="toExtractDirectoryPath"/> with the contents of <paramref name="wezFilePath"/>
        /// without relying on a single destructive operation. Files are first unpacked into a sibling staging
        /// directory. Any existing target directory is then renamed out of the way (reliable even when files
        /// inside it are still loaded, because renaming a directory holding open file handles still succeeds on
        /// Windows), and the staged directory is renamed into place. Only the renamed-out copy is removed
        /// afterwards, best effort. If a file is locked at any step the application keeps running on the
        /// content it last extracted, and a marker file is written to disk (see
        /// <see cref="WriteWEZErrorMarker"/>) so a later run can surface the failure to the user.
        /// </summary>
        private void ExtractApplicationWEZWithReplace(string wezFilePath, string toExtractDirectoryPath)
        {
            // For a target "C:\X\Formats", staging becomes "C:\X\Formats.wez-new-" followed by 32
            // hex digits from the "N" GUID format. The random part keeps concurrent or leftover
            // staging folders from colliding.
            string parentDirectoryPath = Path.GetDirectoryName(toExtractDirectoryPath);
            string directoryName = Path.GetFileName(toExtractDirectoryPath);
            string stagingDirectoryPath = Path.Combine(parentDirectoryPath, directoryName + smWEZNewDirectorySuffix + Guid.NewGuid().ToString("N"));

            try
            {
                LongPathIO.CreateDirectory(stagingDirectoryPath);
                // The archive is fully unpacked before the live directory is touched. If
                // extraction fails, the old content stays in place and only the staging folder is
                // cleaned up in finally.
                System.IO.Compression.ZipFile.ExtractToDirectory(wezFilePath, stagingDirectoryPath);

                if (LongPathIO.DirectoryExists(toExtractDirectoryPath))
                {
                    // The old copy gets its own random suffix, so a leftover ".wez-old-" folder
                    // from an earlier failed delete does not block the rename.
                    string oldDirectoryPath = Path.Combine(parentDirectoryPath, directoryName + smWEZOldDirectorySuffix + Guid.NewGuid().ToString("N"));

                    // Renaming the target directory is not discouraged by the presence of open file handles.
                    LongPathIO.MoveDirectory(toExtractDirectoryPath, oldDirectoryPath);
                    try
                    {
                        LongPathIO.MoveDirectory(stagingDirectoryPath, toExtractDirectoryPath);
                    }
                    catch
                    {
                        // Roll back so a later run can still find the previously extracted content.
                        if (LongPathIO.DirectoryExists(toExtractDirectoryPath) == false)
                        {
                            LongPathIO.MoveDirectory(oldDirectoryPath, toExtractDirectoryPath);
                        }
                        throw;
                    }

                    try
                    {
                        LongPathIO.DeleteDirectory(oldDirectoryPath, true);
                    }
                    catch
                    {
                        // Best effort: some file may still be locked.
                    }
                    // Returning here skips the plain move below. The finally block still runs,
                    // finds the staging folder already moved away and deletes nothing.
                    return;
                }

                // When no previous target exists, the staged folder simply becomes the target.
                LongPathIO.MoveDirectory(stagingDirectoryPath, toExtractDirectoryPath);
            }
            finally
            {
                try
                {
                    // Staging is left behind only after a failure, and this removes it on a
                    // best-effort basis.
                    if (LongPathIO.DirectoryExists(stagingDirectoryPath))
                    {
                        LongPathIO.DeleteDirectory(stagingDirectoryPath, true);
                    }
                }
                catch
                {
                    // eat it
                }
            }
        }

        /// <summary>
        /// Writes a small marker file adjacent to the extraction target so that a later run of the application
        /// can surface the failure to the user: the previously extracted content could not be refreshed (most
        /// often because a file in it is still locked by a running process), so this archive's update did not
        /// take effect. The previously extracted content remains in place and the application continues to run.
        /// </summary>
        private void WriteWEZErrorMarker(string wezFilePath, string toExtractDirectoryPath, Exception failure)
        {
            try
            {
                // The marker sits beside the target folder, not inside it, so a replacement of the
                // folder does not remove it. For "D:\out\Foo" the marker is
                // "D:\out\Foo.wez-error.txt".
                string markerFilePath = GetWEZErrorMarkerPath(toExtractDirectoryPath);

                System.Text.StringBuilder markerContent = new System.Text.StringBuilder();
                markerContent.Append("SyveTia ePublisher could not refresh an extracted archive.").Append(Environment.NewLine);
                markerContent.Append("Time (UTC): ").Append(DateTime.UtcNow.ToString("u")).Append(Environment.NewLine);
                markerContent.Append("Archive:    ").Append(wezFilePath).Append(Environment.NewLine);
                markerContent.Append("Target:     ").Append(toExtractDirectoryPath).Append(Environment.NewLine);
                // A null exception still produces a marker, just without the error line.
                if (failure != null)
                {
                    markerContent.Append("Error:      ").Append(failure.GetType().FullName).Append(": ").Append(failure.Message).Append(Environment.NewLine);
                }
                markerContent.Append(Environment.NewLine);
                markerContent.Append("The previously extracted content is still in place and in use, so this").Append(Environment.NewLine);
                markerContent.Append("archive's update did not take effect. Close all ePublisher applications,").Append(Environment.NewLine);
                markerContent.Append("delete the Target folder, and relaunch to force a fresh extraction.").Append(Environment.NewLine);

                // The text is written in full each time, so only the latest failure is recorded.
                LongPathIO.WriteAllText(markerFilePath, markerContent.ToString());
            }
            catch
            {
                // Best effort.
            }
        }

        /// <summary>
        /// Called after every non-throwing expand pass, so a marker from an earlier run disappears
        /// once an expand pass completes without an exception.
        /// </summary>
        private void ClearWEZErrorMarker(string toExtractDirectoryPath)
        {
            try
            {
                string markerFilePath = GetWEZErrorMarkerPath(toExtractDirectoryPath);
                if (LongPathIO.FileExists(markerFilePath))
                {
                    LongPathIO.DeleteFile(markerFilePath);
                }
            }
            catch
            {
                // Best effort.
            }
        }

        private string GetWEZErrorMarkerPath(string toExtractDirectoryPath)
        {
            // Plain string concatenation with no separator, so the suffix attaches to the folder
            // name itself.
            return toExtractDirectoryPath + smWEZErrorMarkerFileSuffix;
        }

        /// <summary>
        /// These suffixes name the staging folders, the renamed-out folders and the marker files
        /// next to each extraction target.
        /// </summary>
        private static readonly string smWEZNewDirectorySuffix = ".wez-new-";
        private static readonly string smWEZOldDirectorySuffix = ".wez-old-";
        private static readonly string smWEZErrorMarkerFileSuffix = ".wez-error.txt";

        /// <summary>
        /// Debugging aid to check load states.
        /// </summary>
        public void DumpKeys()
        {
            // Dumps the keys to the file dmpkys in the application preferences directory
            // for debugging purposes.
            try
            {
                // FileMode.Create below overwrites any earlier dump, so the file holds only the
                // latest run.
                string path = System.IO.Path.Combine(ApplicationPreferencesDirectoryPath, "dmpkys");

                using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using (TextWriter writer = new StreamWriter(fileStream, System.Text.Encoding.UTF8))
                    {
                        writer.WriteLine("Dump start...");
                        writer.WriteLine();
                        int total = 0;

                        foreach (ISyveTiaLicense license in GetLicenseCollection())
                        {
                            string neverOrDate;

                            // Temporary keys show as expired or with a short-date expiry, and all
                            // other keys show as unlimited.
                            if (license.IsTemporary)
                            {
                                if (license.IsExpired)
                                {
                                    neverOrDate = Resources.Strings.Expired;
                                }
                                else
                                {
                                    neverOrDate = Resources.Strings.ExpiresOnFormat(license.ExpirationDate.ToString("d"));
                                }
                            }
                            else
                            {
                                neverOrDate = Resources.Strings.Unlimited;
                            }

                            // Each key takes two lines: name and value, then a tab-indented expiry
                            // state. The total counts the keys written.
                            string line = string.Format("{0}: {1}, {2}\r\n\t {3}",
                                Resources.Strings.Key,
                                license.KeyName,
                                license.KeyValue,
                                neverOrDate);

                            writer.WriteLine(line);
                            total++;
                        }

                        writer.WriteLine();
                        writer.WriteLine("Dump end...");
                        writer.WriteLine("Total = {0}", total);
                    }
                }
            }
            catch {}
        }


        protected string GetProductIdentifier()
        {
            // Two IDs map to each named product. For example, 21 returns "automap", while an
            // unlisted ID such as 12 falls to "epublisher".
            switch (this.ID)
            {
                case 10:
                case 20:
                    // Designer
                    return "designer";
                case 11:
                case 21:
                    return "automap";
                case 14:
                case 24:
                    // Express
                    return "express";
                default:
                    return "epublisher";
            }
        }

		#endregion

		#region Private/Protected Member Data/Methods
		protected static Uri smOnlineDocumentationUri = null;

		/// <summary>
		/// Built lazily and cached in a static field shared by all instances.
		/// </summary>
		public virtual Uri FeedLink => smFeedLink ?? (smFeedLink = new Uri("https://www.vendor.example/rss.xml"));

		public virtual List<KeyValuePair<Uri, string>> AtAGlanceLinks
		{
			get
			{
				// Both lists are built on the first call that finds either one null, and later
				// calls reuse them.
				if (smAtAGlanceEvaluationLinks == null || smAtAGlanceStandardLinks == null)
				{
					if (smAtAGlanceEvaluationLinks == null)
					{
						smAtAGlanceEvaluationLinks = new List<KeyValuePair<Uri, string>>
						{
							new KeyValuePair<Uri, string>(new Uri("https://static.vendor.example/docs/epublisher/latest/help/#context/" + HelpTopics.WhatsNew), Resources.Strings.AtAGlance_Whats_New),
							new KeyValuePair<Uri, string>(OnlineDocumentationUri, Resources.Strings.OnlineDocumentation),
							new KeyValuePair<Uri, string>(new Uri("https://vendor.example/products/epublisher/download"), Resources.Strings.ePublisherDownloadsPage),
							new KeyValuePair<Uri, string>(new Uri("https://vendor.example"), Resources.Strings.SyveTiaHomePage)
						};
					}

					if (smAtAGlanceStandardLinks == null)
					{
						// The standard list starts as a separate copy of the evaluation entries,
						// so changing one list leaves the other as it is.
						smAtAGlanceStandardLinks = new List<KeyValuePair<Uri, string>>(smAtAGlanceEvaluationLinks);
					}
				}

				// EvaluationOnly queries the license collection on every read, so the list
				// returned can change after a license update.
				return EvaluationOnly() ? smAtAGlanceEvaluationLinks : smAtAGlanceStandardLinks;
			}
		}

		public virtual string AtAGlanceName => Resources.Strings.AtAGlance;

        public string FeedReaderName
        {
            get
            {
                return Resources.Strings.FeedReader;
            }
        }

		#region Static Member Data
		protected static Uri smFeedLink = null;
		protected static List<KeyValuePair<Uri, string>> smAtAGlanceEvaluationLinks = null;
		protected static List<KeyValuePair<Uri, string>> smAtAGlanceStandardLinks = null;

		#endregion
		#endregion

        // Removes the license payload when no keys are loaded, so that a key refresh is
        // triggered, then updates the licensed state.
        public void UpdateLicensedResetIfMissing()
        {
            try
            {
                // The license file is checked before the lock is taken, and the result only
                // chooses the log message.
                bool licenseFilePresent = LongPathIO.FileExists(this.LicensePath);
                // The lock file, derived from the payload path through the license client, keeps
                // other processes from changing the payload during this check.
                using (new SyveTia.Common.Windows.FileLockClass(SyveTia.License.Client.Client.GetLockFilePath(this.LicensePayloadPath)))
                {
                    // The logs are written only when a payload exists, but the delete below runs
                    // whenever no keys are loaded.
                    if (this.GetLicenseCollection().Count == 0)
                    {
                        if (LongPathIO.FileExists(this.LicensePayloadPath))
                        {
                            if (licenseFilePresent)
                            {
                                SyveTia.License.Client.Client.LogMessage(this.LicensePayloadPath, "UpdateLicensedResetIfMissing: license file present but no keys loaded (corrupt or not decryptable); removing payload to trigger key refresh");
                            }
                            else
                            {
                                SyveTia.License.Client.Client.LogMessage(this.LicensePayloadPath, "UpdateLicensedResetIfMissing: license file missing but payload present; removing payload to trigger key refresh");
                            }
                        }
                        FileUtil.DeleteFile(this.LicensePayloadPath, true, false);
                    }
                }
            }
            catch
            {}

            // Runs even when the reset above throws, so the licensed state is always recomputed.
            UpdateLicensed();
        }

        public void UpdateLicensed()
        {
            // Builds the handle name the same way as the unregister handle. For example,
            // "C:\Data\caps.xml" becomes "application-licensed-C..Data.caps.xml".
            string name = "application-licensed-" + this.LicenseCapabilitiesPath.Replace(':', '.').Replace('\\', '.').Replace('/', '.');
			// Cleared first, so a timeout or exception in the block leaves the application
			// unlicensed rather than keeping an old result.
			this.mLicensed = false;
            try
            {
                using (WaitHandleClass waitHandle = new WaitHandleClass(name, WaitHandleClass.DefaultBoundedWait))
                {
                    ISyveTiaLicenseCollection applicationSupportedCollection = this.GetCapabilitiesCollection();
                    ISyveTiaLicenseCollection licenseCollection = this.GetLicenseCollection();

                    // The license collection decides for this ID and Version, using the
                    // capabilities collection as the set of features the application supports.
                    this.mLicensed = licenseCollection.Licensed(this.ID, this.Version, applicationSupportedCollection);
                }
            }
            catch
            {}
        }

        /// <summary>
        /// Override in any application that supports a library version which is no
        /// longer supported by this release. By default all versions are supported.
        /// </summary>
        /// <param name="formatLibraryVersion">e.g. "8.0"</param>
        /// <returns>True if the version is supported, false if the version should not be loaded.</returns>
        public virtual bool SupportedFormatLibrary(string formatLibraryVersion)
        {
            // Any string, including null or empty, is accepted unless a subclass overrides this.
            return true;
        }
	}
}
