using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.SharedServices;
using SyveTia.Common.Util;
using SyveTia.Common.WinUI;
using SyveTia.License;
using SyveTia.Tools;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Commands;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Services;
using SyveTia.Publish.Express.Commands;
using SyveTia.Publish.Express.Properties;
using SyveTia.Publish.Express.Resources;
using SyveTia.Publish.Express.UserInterface.Dialogs;

namespace SyveTia.Publish.Express
{
    internal class Program : ApplicationContext
    {
        #region Private Variables

        ProjectWindowList mProjectWindowList;
        private static Program sApplicationContext = null;
        private static RedstoneApplication mRedstoneApplication;
        private static EventHandler sLicensingHandler;
        private static Thread sLicensingThread;
        private static CommandLineHandler m_CommandHandler;
        CaptureProcessLogEvents mCaptureProcessEvents;
        Logger mLogger;

        #endregion

        #region Constructor

        /// <summary>
        /// The startup logger is built before anything else so early log entries can reach the
        /// splash screen status through Logger_LogEntryAppended.
        /// </summary>
        private Program()
        {

            mLogger = new Logger("Startup", Audience.Internal);
            mLogger.LogEntryAppended += new LogEntryAppendedEventHandler(Logger_LogEntryAppended);
            mCaptureProcessEvents = new CaptureProcessLogEvents(mLogger);
            mRedstoneApplication = new RedstoneApplication();

            m_CommandHandler = new CommandLineHandler();
        }
        #endregion

        #region Public Members

        public static PublisherApplication PublisherApp
        {
            get
            {
                return mRedstoneApplication;
            }
        }

        #endregion

        #region Entry Point

        #region Static Methods

        [STAThread]
        private static void Main(string[] args)
        {
            try
            {
                // A version request is answered before any UI setup, and the process exits without
                // creating the application context.
                if (PublisherApplication.PrintVersionAndExit(args))
                {
                    return;
                }

                // Visual styles and the text rendering default must be set before the first window
                // is created, so they come before the Program constructor runs.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                sApplicationContext = new Program();
                sApplicationContext.Run(args);
            }
            catch (Exception ex)
            {

                // Tries to name the entry assembly in the failure text. If this line throws, the
                // exception escapes Main without reaching FailFast.
                string error = string.Format("{0}: Low-level application exception occurred.\n",
                    Path.GetFileName(Assembly.GetEntryAssembly().Location));
                // Walks the whole InnerException chain so the failure text holds every nested
                // message and stack trace, not only the outermost one.
                while (ex != null)
                {
                    error += ex.Message + "\n";
                    error += ex.StackTrace;
                    ex = ex.InnerException;
                }

                // FailFast ends the process at once without running finally blocks or Dispose, so
                // nothing past this point gets cleaned up.
                Environment.FailFast(error);
            }
        }

        #endregion
        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mRedstoneApplication.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Inits the app
        /// </summary>
        private void Run(string[] args)
        {
            try
            {
                //Handle Thread Exceptions
                // Add the event handler for handling UI thread exceptions to the event.
                ApplicationExceptionReporter exReporter = new ApplicationExceptionReporter("error_report@vendor.example");
                Application.ThreadException += new
                   System.Threading.ThreadExceptionEventHandler(exReporter.OnException);
                // The culture is set before any form or resource string is created, so later UI
                // text uses the language from the preferences.
                SetCulture();
                m_CommandHandler.ParseArguments(args);

                // Registration mode unpacks helper, adapter and help archives and then exits. It
                // only shows the licensing form when the run is not silent, and it never checks
                // for another running instance.
                if (m_CommandHandler.Register)
                {
                    PublisherApp.OnRegistration(m_CommandHandler.Update);
                    if (!m_CommandHandler.Silent)
                    {
                        sApplicationContext.MainForm = new LicensingInfoForm();
                        sApplicationContext.MainForm.TopMost = true;

                        Application.Run(sApplicationContext);
                    }
                    return;
                }

                if (m_CommandHandler.DumpKeys)
                {
                    mRedstoneApplication.DumpKeys();
                    return;
                }

                object response;
                // Activate returns true when another copy is already running and took the
                // arguments. Only the first instance goes on to build its own windows.
                if (!InitialInstanceActivator.Activate(sApplicationContext, new OtherInstanceCallback(this.Callback), args, out response))
                {
                    if (!InitializeStartup(m_CommandHandler))
                    {
                        // no need to continue, no main form to display!! The splash goes first:
                        // Mono aborts its thread at exit, which can fail while the form is shown.
                        CloseSplashScreen();
                        return;
                    }
                }
                else
                {
                    // A non-null response comes from the other instance's Callback, for example
                    // the busy message, and is shown to the user here.
                    if (response != null)
                    {
                        MessageBox.Show(response.ToString());
                    }
                    return;
                }

                //These actions have to be deferred in case the main form is a dialog.
                //See DE13340.  ShowDialog creates a nested message loop causing the deferred  
                //message to be dispatched prematurely.
                sLicensingHandler = new EventHandler(LicensingHandler);
                sLicensingThread = Thread.CurrentThread;
                Application.Idle += sLicensingHandler;
                Application.Run(sApplicationContext);
            }
            finally
            {
                // The context is disposed on every exit path, including the early returns, which
                // also disposes the application object and saves message box settings.
                if (sApplicationContext != null)
                {
                    sApplicationContext.Dispose();
                    sApplicationContext = null;
                }
            }
        }

        /// <summary>
        /// Process any command line options that intialize or terminate the application immediately.
        /// </summary>
        /// <param name="commandHandler">Parsed command line arguments to the application</param>
        /// <returns>True if a main form was created, otherwise false</returns>
        private bool InitializeStartup(CommandLineHandler commandHandler)
        {
            // The splash screen stays up until the first project window appears or a modal dialog
            // opens, whichever happens first.
            SplashScreen.Show(typeof(AboutBox));

            // register WRP related behaviors
            ProjectWindowBehaviorRegistry.Instance.Register(typeof(WrpBehavior));
            ProjectWindowBehaviorRegistry.Instance.Register(typeof(WrtpBehavior));

            // A modal dialog during startup closes the splash screen so it cannot cover the
            // dialog. The handler is removed again once option processing is done.
            Application.EnterThreadModal += new EventHandler(Application_EnterThreadModal);

            mProjectWindowList = SyveTiaContainerApplication.GetService<ProjectWindowList>();
            mProjectWindowList.WindowRemoved += ProjectWindow_Removed;
            mProjectWindowList.WindowAdded += ProjectWindow_Created;

            Form projectForm = commandHandler.ProcessOptions();

            if (projectForm != null)
            {
                sApplicationContext.MainForm = projectForm;
            }

            // A new delegate over the same method and target compares equal, so this removes the
            // handler added above.
            Application.EnterThreadModal -= new EventHandler(Application_EnterThreadModal);

            return (projectForm != null);
        }

        /// <summary>
        /// Event handler so we know when project windows are removed so we can terminate the app if needed.
        /// </summary>
        /// <param name="sender">Sender of this message</param>
        /// <param name="e">Event argument</param>
        private void ProjectWindow_Removed(object sender, ProjectWindowEventArgs e)
        {
            // When the main form closes and other project windows remain, the last one in the list
            // becomes the main form. This keeps the message loop, and the application, running.
            if ((sApplicationContext.MainForm == e.Window) && (mProjectWindowList.Count > 0))
            {
                sApplicationContext.MainForm = mProjectWindowList[mProjectWindowList.Count - 1] as Form;
            }
        }

        /// <summary>
        /// Event handler so we know when a project window is created, so we can close the splash screen and detach this handler.
        /// </summary>
        /// <param name="sender">Sender of this message</param>
        /// <param name="e">Event argument</param>
        private void ProjectWindow_Created(object sender, ProjectWindowEventArgs e)
        {
            CloseSplashScreen();
            ProjectWindowList wind = sender as ProjectWindowList;
            // This handler detaches itself after the first window, so the splash close only runs
            // once per process.
            wind.WindowAdded -= ProjectWindow_Created;
        }

        /// <summary>
        /// Set the current UI culture based on user settings
        /// </summary>
        private static void SetCulture()
        {
            // don't worry about incorrect culture name
            try
            {
                PublisherPreferences pref = SyveTiaContainerApplication.GetService<PublisherPreferences>();
                string culture = pref.Language;
                // A missing or invalid language name throws here and is ignored, and the thread
                // keeps its default UI culture.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            }
            catch { }
        }

        #endregion

        #region Other Instance Callback

        /// <summary>
        /// Processes command line arguments from another instance of the application 
        /// and reuses the current instance to fulfill the request.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private object Callback(string[] args)
        {
            // Runs when a second instance passes its arguments here. Arguments that do not parse
            // only bring the existing windows to the front.
            if (!m_CommandHandler.ParseArguments(args))
            {
                foreach (IProjectWindow window in mProjectWindowList)
                {
                    ((Form)window).Activate();
                }
            }
            else if (m_CommandHandler.AreProjectsBusy())
            {
                // The message is returned to the calling instance, which shows it instead of
                // opening projects.
                return Strings.ApplicationBusy;
            }
            else
            {
                ProcessOptionsDelegate projectOpen = new ProcessOptionsDelegate(m_CommandHandler.ProcessOptions);
                // Option processing runs later on the main form's UI thread through BeginInvoke,
                // so the caller gets its reply without waiting for projects to open.
                sApplicationContext.MainForm.BeginInvoke(projectOpen);
            }
            return null;
        }

        private delegate Form ProcessOptionsDelegate();

        #endregion

        #region Licensing Message Handling

        /// <summary>
        /// Handle proper Licensing or trial initialization
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LicensingHandler(object sender, EventArgs e)
        {
            // Idle can fire many times. The handler is removed and the field cleared on the first
            // call, so the license check runs only once.
            // Mono raises Idle for the message loop of every thread, the splash screen's too, so
            // the check waits for the thread that subscribed.
            if (sLicensingHandler != null && Thread.CurrentThread == sLicensingThread)
            {
                Application.Idle -= sLicensingHandler;
                sLicensingHandler = null;

                // The background key refresh only happens after validation or license entry
                // succeeds.
                if (LicenseClientUI.ValidateOrGetLicenseInfo(MainForm))
                {
                    // background validation with the license server
                    LicenseClientUI.RefreshKeysIfNecessary(MainForm);
                }
            }
        }

        #endregion

        #region SplashScreen Methods

        private void CloseSplashScreen()
        {
            // Both the log callback and the close share SplashScreen.SyncObject, so a status
            // update can never reach a splash form that is being closed.
            lock (SplashScreen.SyncObject)
            {
                if (SplashScreen.Form != null)
                {
                    // The startup log capture is released together with the splash screen, since
                    // its only consumer is the splash status line.
                    mCaptureProcessEvents.Dispose();
                    mCaptureProcessEvents = null;

                    mLogger.Dispose();
                    mLogger = null;
                    SplashScreen.Close();

                }
            }
        }

        private void Logger_LogEntryAppended(LogEntry logEntry)
        {
            lock (SplashScreen.SyncObject)
            {
                if (SplashScreen.Form != null)
                {
                    (SplashScreen.Form as AboutBox).Status = logEntry.Message;
                }
            }
        }

        private void Application_EnterThreadModal(object sender, EventArgs e)
        {
            CloseSplashScreen();
        }

        #endregion
    }
}
