/*
 * Loads a stored configuration, lets the user edit it in a Windows Forms dialog, and saves the
 * result. InvokeAction builds the starting configuration and Execute runs the dialog around a
 * ConfigurationUpdate that the form and this class share. Only a non-null Update on that object
 * after the dialog closes gets written out.
 */
using System.Windows.Forms;
using System;
using SyveTia.Deploy.MediaWiki.Configuration;
using SyveTia.Deploy.MediaWiki.UI;
using System.IO;

namespace SyveTia.Deploy.MediaWiki.Actions {
	class ConfigureAction {
		private Configuration.Configuration mOriginalConfiguration;
		private Configuration.Configuration mUpdatedConfiguration;

		/// <summary>
		/// Returns true only when the dialog produced an update and Save wrote it. A missing or
		/// unloadable input file falls back to a default configuration, and exceptions are printed
		/// with their inner exceptions.
		/// </summary>
		public static bool InvokeAction(string inputConfigurationPath, string outputConfigurationPath) {
			bool ret = false;
			try {
				Configuration.Configuration originalConfiguration = null;
				if (File.Exists(inputConfigurationPath)) {
					originalConfiguration = Configuration.Configuration.Load(inputConfigurationPath);
				}
				
				if (originalConfiguration == null) {
					originalConfiguration = new Configuration.Configuration();
				}
				ConfigureAction action = new ConfigureAction(originalConfiguration);
				if (action.Execute()) {
					if (action.UpdatedConfiguration != null) {
						ret = Configuration.Configuration.Save(action.UpdatedConfiguration, outputConfigurationPath);
					}
				}
			}
			catch(Exception exIn) {
				for (Exception ex = exIn;ex != null;ex = ex.InnerException) {
					Console.Error.WriteLine(ex.Message);
				}
			}
			return ret;
		}

		public ConfigureAction(Configuration.Configuration originalConfiguration) {
			mOriginalConfiguration = originalConfiguration;
			mUpdatedConfiguration = null;
		}

		public Configuration.Configuration OriginalConfiguration {
			get {
				return mOriginalConfiguration;
			}
		}

		public Configuration.Configuration UpdatedConfiguration {
			get {
				return mUpdatedConfiguration;
			}
		}

		public bool Execute() {
			bool ret = false;

			ConfigurationUpdate update = new ConfigurationUpdate(mOriginalConfiguration);
			// Both rendering calls must run before the process creates any window. Application.Run
			// then blocks until the form closes, so update.Update is read only after editing ends.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new ConfigurationForm(update));
			if (update.Update != null) {
				mUpdatedConfiguration = update.Update;
				ret = true;
			}
			
			return ret;
		}
	}
}
