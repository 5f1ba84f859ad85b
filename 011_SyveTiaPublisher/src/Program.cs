using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.SharedServices;
using SyveTia.Common.Util;
using SyveTia.Common.Windows;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Services;
using SyveTia.Publisher.UserInterface.Dialogs;
using SyveTia.Publish.Express.UserInterface.Dialogs;

namespace SyveTia.Publisher
{
    class Program : ApplicationContext
    {
        private delegate void ActivateWindowDelegate(Form window);
        private static OtherInstanceCallback mCallback;
        private static string[] sArguments;
        private static Program sApplicationContext;
        private static EventHandler sLicensingHandler;
        private static Thread sLicensingThread;
        private static string sDocCaptureDirectory;

        private PublisherProApplication mPublisherApp;
        private CaptureProcessLogEvents mCaptureProcessEvents;
        private Logger mLogger;

        protected Program()
        {
            mLogger = new Logger("Startup", Audience.External);
            mLogger.LogEntryAppended += Logger_LogEntryAppended;
            mCaptureProcessEvents = new CaptureProcessLogEvents(mLogger);
        }

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // Handle version argument without a GUI to avoid unnecessary loading
                if (PublisherApplication.PrintVersionAndExit(args))
                    return;

                // Add the event handler for handling ui thread exceptions to the event.
                Application.ThreadException += new ThreadExceptionEventHandler(
                    new ApplicationExceptionReporter("error_report@reports.example").OnException);

                sApplicationContext = new Program();
                sApplicationContext.Run(args);
            }
            catch (Exception ex)
            {
                string sMessage = string.Format("{0}: Low-level application exception occurred.\n",
                    Path.GetFileName(Assembly.GetEntryAssembly().Location));
                while (ex != null)
                {
                    sMessage += ex.Message + "\n";
                    sMessage += ex.StackTrace;
                    ex = ex.InnerException;
                }
                // FailFast ends the process without running finalizers or further handlers; the
                // message collects each inner exception's message and stack trace, outermost
                // first.
                Environment.FailFast(sMessage);
            }
        }

        private void Run(string[] args)
        {
            Application.EnableVisualStyles();
            mPublisherApp = new PublisherProApplication();
            // The UI culture must be set before any form is created, so that localised resources
            // load in the chosen language.
            SetGuiCulture();

            StringDictionary argsCollection = new StringDictionary();
            Arguments.Parse(args, argsCollection);
            if (argsCollection.ContainsKey("register"))
            {
                mPublisherApp.OnRegistration(argsCollection.ContainsKey("update"));
                // Check to see if the license client is in silent mode
                // If not in silent mode then after register and update show the dialog
                if (!argsCollection.ContainsKey("silent"))
                {
                    {
                        // The registration path shows only the licensing form and returns, so no
                        // project window or single-instance handoff happens.
                        sApplicationContext.MainForm = new LicensingInfoForm();
                        // This is a small form with no chrome; it'll normally be behind
                        // any document window that appears.  This makes it stay on top of
                        // all other windows initially, and then it'll close and the Designer
                        // will appear.
                        sApplicationContext.MainForm.TopMost = true;
                        Application.Run(sApplicationContext);
                    }
                }
                return;
            }
            else if (argsCollection.ContainsKey("dmpkys"))
            {
                mPublisherApp.DumpKeys();
                return;
            }
            if (argsCollection.ContainsKey("doccapture"))
            {
                sDocCaptureDirectory = argsCollection["doccapture"];
            }
            
            mCallback = new OtherInstanceCallback(sApplicationContext.Callback);
            // Activate returns true when another copy is already running and the arguments have
            // been handed to it; this copy then exits without showing any UI.
            if (!InitialInstanceActivator.Activate(sApplicationContext, mCallback, args))
            {
                sArguments = args;

                SplashScreen.Show(typeof(AboutBox));
                OnStartUp();
                
                sLicensingHandler = new EventHandler(LicensingHandler);
                sLicensingThread = Thread.CurrentThread;
                Application.Idle += sLicensingHandler;

                if (!String.IsNullOrEmpty(sDocCaptureDirectory))
                {
                    // MainForm was set by OnStartUp just above, so this must run after it; when
                    // the main window is not a ProjectWindow, the cast yields null.
                    DocCaptureService.Schedule(this.MainForm as ProjectWindow, sDocCaptureDirectory);
                }
                
                Application.Run(sApplicationContext);
                // Disposing the context saves the preferences; Mono's message loop ends without
                // disposing it.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    Dispose();
                }
            }
        }

        private void OnStartUp()
        {
            Form window = null;
            // Get the List of all Project Windows
            ProjectWindowList projectWindowList = ProjectWindowList.Instance;
            // Register and an event handler on the Project Window List for the window added event
            projectWindowList.WindowAdded += new EventHandler<ProjectWindowEventArgs>(ProjectWindow_Created);

            // Open the project from the fileName passed in as an argument to the application
            string projectPath = GetProjectPathArgument();
            if (projectPath != null)
            {
                // A modal dialog raised while the project opens (for example an error) closes the
                // splash screen first, so the splash does not cover the dialog. The handler is
                // removed again once opening finishes.
                Application.EnterThreadModal += Application_EnterThreadModal;
                Project project = SyveTiaContainerApplication.GetService<GuiProjectService>().OpenProject(projectPath);
                if (project != null)
                {
                    window = projectWindowList[project] as Form;
                }
                Application.EnterThreadModal -= Application_EnterThreadModal;
            }
            // If the fileName was not valid, see if we can open the current trial project
            if (window == null)
            {
                RecentProjectList rpl = SyveTiaContainerApplication.GetService<RecentProjectList>();
                rpl.Validate();
                string trialPath = GetTrialProjectPath();
                // Opens the trial project only when no recent projects remain after validation and
                // a trial .wep file exists, or when the sole recent entry is the trial project; in
                // the second case its stored path replaces trialPath. The && clauses bind tighter
                // than ||, so each side is a separate condition.
                if (rpl.Count == 0 && trialPath != "" || rpl.Count == 1 && rpl[0].Name == "ePublisher Designer Trial" && (trialPath = rpl[0].Path) != "" )
                {
                    Project project = SyveTiaContainerApplication.GetService<GuiProjectService>().OpenProject(trialPath);
                    if (project != null)
                    {
                        window = projectWindowList[project] as Form;
                    }
                    try
                    {
                        ProcessStartInfo psi = new ProcessStartInfo
                        {
                            FileName = string.Format("https://docs.example/epublisher/{0}/designer/trial/", mPublisherApp.VersionDirectoryName),
                            UseShellExecute = true,
                        };
                        SyveTia.Common.Windows.ShellOpen.Start(psi);
                    }
                    catch (Exception)
                    {
                        // Ignore this.  The document won't have been opened properly, but we
                        // shouldn't throw an exception for this.
                    }

                }

                // Still not window, just create a new blank Project Window
                if (window == null)
                {
                    // Falls back to an empty project window, so MainForm is never null when Run
                    // starts the message loop.
                    window = new ProjectWindow(Project.ProjectFileExtension);
                }
            }
            MainForm = window;
        }
        protected override void OnMainFormClosed(object sender, EventArgs e)
        {
            // Closing one project window ends the message loop only when no project windows
            // remain; otherwise another open window becomes MainForm and the application keeps
            // running.
            if (sender is IProjectWindow)
            {
                ProjectWindowList projectWindowList = ProjectWindowList.Instance;
                if (projectWindowList.Count == 0)
                {
                    base.OnMainFormClosed(sender, e);
                    return;
                }
                // Set the Main Form to something else if the MainForm is closing
                // But we still have other windows left open
                this.MainForm = projectWindowList[0] as Form;
            }
            else
            {
                base.OnMainFormClosed(sender, e);
            }
        }

        /// <summary>
        /// Called with the arguments of a later launch. No arguments brings the most recently added
        /// project window forward; a single existing file path opens that project; anything else is
        /// ignored.
        /// </summary>
        private object Callback(string[] args)
        {
            ProjectWindowList projectWindows = SyveTiaContainerApplication.GetService<ProjectWindowList>();
            if (args.Length == 0)
            {
                // Just the instance was chosen, restore the last ProjectWindow 
                if (projectWindows.Count > 0)
                {
                    Form window = projectWindows[projectWindows.Count - 1] as Form;
                    this.ActivateWindow(window);
                }
            }
            else if (args.Length == 1)
            {
                if (IsFile(args[0]) == true)
                {
                    //Open the file
                    SyveTiaContainerApplication.GetService<GuiProjectService>().OpenProject(args[0]);
                }
            }
            return null;
        }

        private void ActivateWindow(Form window)
        {
            // The callback may arrive on a thread other than the window's, so activation is
            // marshalled to the UI thread.
            if (window.InvokeRequired)
            {
                window.Invoke(new ActivateWindowDelegate(ActivateWindow), window);
            }
            else
            {
                User32.SetForegroundWindow(window.Handle);
                window.Activate();
            }
        }

        private static string GetProjectPathArgument()
        {
            // A lone argument is taken as a project path. With doccapture set, the first argument
            // that names an existing file is used instead, so the option values themselves are
            // skipped unless they are files.
            if (sArguments.Length == 1 && IsFile(sArguments[0]))
            {
                return sArguments[0];
            }
            else if (!String.IsNullOrEmpty(sDocCaptureDirectory))
            {
                foreach (string argument in sArguments)
                {
                    if (IsFile(argument))
                    {
                        return argument;
                    }
                }
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Any exception from the file check, such as a malformed path, counts as "not a file", so
        /// bad arguments are never treated as errors.
        /// </summary>
        private static bool IsFile(string s)
        {
            try
            {
                return LongPathIO.FileExists(s);
            }
            catch
            {
                return false;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                if (mCaptureProcessEvents != null)
                {
                    mCaptureProcessEvents.Dispose();
                }
                if (mLogger != null)
                {
                    mLogger.Dispose();
                }
                if (mPublisherApp != null)
                {
                    // Image lists are cleared before the application object they belong to is
                    // disposed.
                    ImageListManager.Clear();
                    mPublisherApp.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private static string GetTrialProjectPath()
        {
            PublisherPreferences publisherPreferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
            string trialPath = Path.Combine(publisherPreferences.DefaultProjectLocation, "ePublisher Designer Trial");

            string[] projects;
            try
            {
                projects = LongPathIO.GetFiles(trialPath, "*.wep");
            }
            catch (Exception) // If the previous trial project location is not available, open a new one.
            {
                // An empty string, never null, means no trial project; the caller compares against
                // "".
                return "";
            }

            if (projects.Length == 0)
                return "";

            // When several .wep files exist, the first one returned is used.
            return projects[0];
        }

        private void ProjectWindow_Created(object sender, ProjectWindowEventArgs e)
        {
            // The first project window replaces the splash screen, and the handler then unhooks
            // itself, so only the first window added triggers this.
            CloseSplashScreen();
            e.Window.Activate();

            if ((e.Window != null) && (e.Window is ProjectWindow))
            {
                User32.SetForegroundWindow(((ProjectWindow)e.Window).Handle);
            }

            ProjectWindowList projectWindowList = sender as ProjectWindowList;
            projectWindowList.WindowAdded -= ProjectWindow_Created;
        }
        private void Logger_LogEntryAppended(LogEntry logEntry)
        {
            // Log entries may arrive on another thread while the splash screen closes, so the form
            // is checked and written under the same lock CloseSplashScreen uses.
            lock (SplashScreen.SyncObject)
            {
                if (SplashScreen.Form != null)
                {
                    (SplashScreen.Form as AboutBox).Status = logEntry.Message;
                }
            }
        }
        // Have to close the splash screen when the first window becomes available (i.e. from loading a project)
        // or when the application class exits (if there's nothing to open - no project or shortcut).
        private void CloseSplashScreen()
        {
            lock (SplashScreen.SyncObject)
            {
                if (SplashScreen.Form != null)
                {
                    // Disposing the startup logger and capture events here stops later log entries
                    // from trying to update a splash form that is being closed. Since both fields
                    // are nulled, this block must run at most once, and the SplashScreen.Form
                    // check guards that.
                    mCaptureProcessEvents.Dispose();
                    mCaptureProcessEvents = null;
                    mLogger.Dispose();
                    mLogger = null;
                    SplashScreen.Close();
                }
            }
        }
        // Double check to call the close splash screen
        private void Application_EnterThreadModal(object sender, EventArgs e)
        {
            CloseSplashScreen();
        }
        private void SetGuiCulture()
        {
            try
            {
                string language = SyveTiaContainerApplication.GetService<PublisherPreferences>().Language;
                // An unknown or empty culture name throws, which leaves the system UI culture in
                // place.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            }
            catch
            {
                // If the user has turned this file into garbage in some way, just
                // forget trying to read it.
            }
        }
        private void LicensingHandler(object sender, EventArgs e)
        {
            // Mono raises Idle for the message loop of every thread, the splash screen's too, so
            // the check waits for the thread that subscribed.
            if (sLicensingHandler != null && Thread.CurrentThread == sLicensingThread)
            {
                // Unhooks itself on the first idle event, so the licence check runs once after the
                // UI is up and not on every idle cycle.
                Application.Idle -= sLicensingHandler;
                sLicensingHandler = null;

                if (LicenseClientUI.ValidateOrGetLicenseInfo(MainForm))
                {
                    LicenseClientUI.RefreshKeysIfNecessary(MainForm);
                }
            }
        }
    }
}
