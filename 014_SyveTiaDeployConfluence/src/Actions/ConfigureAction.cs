/*
 * Lets the user edit the saved connection settings in a window and writes the result to a file.
 * InvokeAction reads the encrypted input file if it exists, or starts from default settings. It
 * then shows ConfigurationForm through Execute. The output path is written only when the form
 * leaves an update in the shared ConfigurationUpdate.
 */
using System;
using System.IO;
using System.Windows.Forms;

using SyveTia.Deploy.Confluence.Configuration;
using SyveTia.Deploy.Confluence.Log;
using SyveTia.Deploy.Confluence.UI;

namespace SyveTia.Deploy.Confluence.Actions
{
    using Configuration = SyveTia.Deploy.Confluence.Configuration.Configuration;

    internal class ConfigureAction
    {
        /// <summary>
        /// Returns true only when the form produced an update and Save wrote it. A form closed
        /// without an update, a failed save or any exception all give false.
        /// </summary>
        public static bool InvokeAction(string inputConfigurationPath, string outputConfigurationPath)
        {
            bool ret = false;

            try
            {
                Configuration inputConfiguration = null;
                if (File.Exists(inputConfigurationPath))
                {
                    // Load logs its own errors and returns null for an unreadable or undecryptable
                    // file instead of throwing.
                    inputConfiguration = Configuration.Load(inputConfigurationPath);
                }

                // The configuration could still be null if the input configuration file does not exist,
                // is corrupted, or is in an incompatible format.  We do the test here to forstall
                // future .NET errors due to null objects being passed around.
                if (null == inputConfiguration)
                {
                    inputConfiguration = new Configuration();
                }

                ConfigureAction configureAction = new ConfigureAction(inputConfiguration);
                if (configureAction.Execute() && (null != configureAction.UpdatedConfiguration))
                {
                    ret = Configuration.Save(configureAction.UpdatedConfiguration, outputConfigurationPath);
                }
            }
            catch (Exception ex)
            {
                for (Exception currEx = ex; currEx != null; currEx = currEx.InnerException)
                {
                    Logger.Error(currEx.Message);
                }
            }
            return ret;
        }

        public ConfigureAction(Configuration originalConfiguration)
        {
            this.mOriginalConfiguration = originalConfiguration;
            this.mUpdatedConfiguration = null;
        }

        public Configuration OriginalConfiguration
        {
            get
            {
                return this.mOriginalConfiguration;
            }
        }
        public Configuration UpdatedConfiguration
        {
            get
            {
                return this.mUpdatedConfiguration;
            }
        }

        public bool Execute()
        {
            bool ret = false;

            ConfigurationUpdate configurationUpdate = new ConfigurationUpdate(mOriginalConfiguration);
            // Both WinForms calls must happen before the process creates its first window.
            // SetCompatibleTextRenderingDefault throws after that, so Execute suits a single run
            // per process.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the form closes. The form gets configurationUpdate, and any Update it
            // sets is read below.
            Application.Run(new ConfigurationForm(configurationUpdate));

            // A null Update leaves UpdatedConfiguration null and returns false.
            if (null != configurationUpdate.Update)
            {
                this.mUpdatedConfiguration = configurationUpdate.Update;
                ret = true;
            }

            return ret;
        }

        private Configuration mOriginalConfiguration;
        private Configuration mUpdatedConfiguration;
    }
}
