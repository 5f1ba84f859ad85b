using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;

using SyveTia.Common;
using SyveTia.Common.Util;
using SyveTia.Common.WinUI;
using SyveTia.Common.SharedServices;
using SyveTia.Automap.Core;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Dialogs;

using AutomapAdmin.UI.Services;
using System.IO;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// The Mapping application constructs all UI components and engine components in the
	/// constructor - and passes command line options.
	/// </summary>
	public class AutomapUI : ApplicationContext
	{
		/// <summary>
		/// Null until the constructor or the register or dmpkys branch of Main assigns it.
		/// </summary>
		public static AutomapApplication AutomapApplication
		{
			get
		{
				return sAutomapApp;
			}
		}

		/// <summary>
		/// Constructor which creates all components.
		/// </summary>
		protected AutomapUI() : base()
		{
			sAutomapApp = AutomapApplication.Instance;
			sAutomapApp.Services.AddService(typeof(IProjectConversionService), Singleton<GuiProjectConversionService>.Instance);

			// Make sure the job directory is there and the staging directory is there. Some people may not go to the
			// Preferences dialog to get it created. This could be a problem because someone could rely on the directory
			// existing when it doesn't.
			try
			{
				if (!LongPathIO.DirectoryExists(AutomapUIPrefs.JobDir))
				{
					LongPathIO.CreateDirectory(AutomapUIPrefs.JobDir);
				}

				AutomapPreferences appPrefs = SyveTiaContainerApplication.GetService<AutomapPreferences>();
				if (!LongPathIO.DirectoryExists(appPrefs.StagingDirectory))
				{
					LongPathIO.CreateDirectory(appPrefs.StagingDirectory);
				}
			}
			// Don't let exceptions throw on preferences directories from app setup. If it doesn't work, the 
			// user will see errors soon enough when doing a publish.
			catch {}
			// The handler is kept in a static so LicensingHandler can unsubscribe itself.
			// Licensing waits until the message loop is running and idle, after MainForm exists to
			// parent its dialogs.
			sLicensingHandler = new EventHandler(LicensingHandler);
			Application.Idle += sLicensingHandler;
			MainForm = new JobsForm ();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Both preference stores are flushed before the application instance is disposed,
				// so the saved settings reach storage first.
				AutomapUIPrefs.Flush();

				SyveTiaContainerApplication.GetService<AutomapPreferences>().Flush();

				sAutomapApp.Dispose();
			}

			base.Dispose(disposing);
		}

		// Must handle this after the main form is created and idle.
		private void LicensingHandler(object sender, EventArgs e)
		{
			// Idle fires many times. Unsubscribing and clearing the field make the license check
			// run once per process.
			if (sLicensingHandler != null)
			{
				Application.Idle -= sLicensingHandler;
				sLicensingHandler = null;
				if (LicenseClientUI.ValidateOrGetLicenseInfo(MainForm))
				{
					LicenseClientUI.RefreshKeysIfNecessary(MainForm);
				}
			}
		}

		/// <summary>
		/// Main function for mapping GUI. Does licensing, command-line processing, and single instance
		/// management.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			try
			{
				// A version request returns before the exception reporter, the application
				// instance or any window is set up.
				if (PublisherApplication.PrintVersionAndExit(args))
				{
					return;
				}

				// Catch exceptions that aren't otherwise handled.
				Application.ThreadException +=
					new System.Threading.ThreadExceptionEventHandler(new ApplicationExceptionReporter("error_report@vendor.example").OnException);

				StringDictionary args_ = new StringDictionary();
				Arguments.Parse(args, args_);

				// Registration runs without the UI context, so no single-instance check, no folder
				// creation and no main form happen here.
				if (args_.ContainsKey("register"))
				{
					sAutomapApp = AutomapApplication.Instance;
					sAutomapApp.OnRegistration(args_.ContainsKey("update"));
					if (!args_.ContainsKey("silent"))
					{
						AutomapUIEvaluation.SeedAtInstall();
					}
					if (!args_.ContainsKey("silent"))
					{
						Application.Run(new LicensingInfoForm() { TopMost = true });
					}

					return;
				}

				// Dump all the keys we know about.
				if (args_.ContainsKey("dmpkys"))
				{
					sAutomapApp = AutomapApplication.Instance;
					sAutomapApp.DumpKeys();
					return;
				}

				// The context is built before the single-instance check, so its constructor still
				// runs when another instance is activated instead.
				AutomapUI ctx = new AutomapUI();

				// Determine whether another instance of the UI is running, and activate a
				// copy if that's the case.
				if (!InitialInstanceActivator.Activate(ctx, (OtherInstanceCallback)null, (string[])null))
				{
					Application.Run(ctx);
				}
			}
			catch (Exception ex)
			{
				// FailFast ends the process without running finally blocks. The message lists
				// every exception in the inner chain, so an outer and one inner exception give a
				// header plus two message and stack pairs.
				string errorMessage = String.Format(CultureInfo.InvariantCulture,
					"{0}: Low-level application exception occurred.\n",
					Path.GetFileName(Assembly.GetEntryAssembly().Location));
				for (; ex != null; ex = ex.InnerException)
				{
					errorMessage += ex.Message + "\n";
					errorMessage += ex.StackTrace;
				}

				Environment.FailFast(errorMessage);
			}
		}

		#region Member Data

		private static AutomapApplication sAutomapApp;
		private static EventHandler sLicensingHandler;
		#endregion Member Data
	}
}
