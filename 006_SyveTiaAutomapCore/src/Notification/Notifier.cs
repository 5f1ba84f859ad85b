using System.Collections;
using System.Xml.XPath;

using SyveTia.Common;
using SyveTia.Common.Net;
using SyveTia.Common.Xml.XPath;
using SyveTia.Publish.Core;

namespace SyveTia.Automap.Core.Notification
{
    /// <summary> 
    /// Handles email notifications
    /// </summary>
    public class Notifier
    {
        private EmailNotify mEmailNotify;
        private EmailPrefs mEmailPrefs;
        static private readonly string NotifyPropertyFilename = "notify.props";

        /// <summary>
        /// Indicates the location of the XML preference file.
        /// </summary>
        static private string DefaultSettingsPath
        {
            get
            {
                // Looks first for a notify.props under a folder named for the UI culture's
                // two-letter code, for example "de\notify.props", and otherwise uses the
                // application folder.
                string appDir = FileUtil.GetDirectoryName(((SyveTiaContainerApplication)PublisherApplication.Application).ExecutablePath);
                //get the culture of the current ui
                string culture = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                string settingsPath = string.Empty;
                //build the path to the notification preferences for the current culture
                settingsPath = System.IO.Path.Combine(appDir, culture);
                settingsPath = System.IO.Path.Combine(settingsPath, NotifyPropertyFilename);
                //if the preferences doesn't exist for the culture, default to the application directory
                if (!LongPathIO.FileExists(settingsPath))
                {
                    settingsPath = System.IO.Path.Combine(appDir, NotifyPropertyFilename);
                }
                return settingsPath;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="job">Job</param>
        /// <param name="result">Status</param>
        public Notifier(Job job, int result)
            : this(job.Name, job.Path, job.LogFile, result)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="compositionJob">Compostiion Job</param>
        /// <param name="result">Status</param>
        public Notifier(CompositionJob compositionJob, int result)
            : this(compositionJob.Name, compositionJob.Path, compositionJob.LogFile, result)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="jobName">Name of the job</param>
        /// <param name="jobPath">Path to the job file</param>
        /// <param name="logFile">Path to the log file</param>
        /// <param name="result">Status of the job</param>
        private Notifier(string jobName, string jobPath, string logFile, int result)
        {
            // Settings are pushed from the most general to the most specific, so enumerating the
            // stack returns the most specific first.
            Stack settingsStack = new Stack();
            mEmailNotify = new EmailNotify();

            mEmailPrefs = new EmailPrefs();
            mEmailPrefs.Load();

            string jobDir = FileUtil.GetDirectoryName(jobPath);
            LoadSettings(jobName, jobDir, result, settingsStack);

            // An empty or missing To address in every template falls back to the address saved in
            // the preferences.
            string strRec = GetSetting(settingsStack, "GetRecipientsTo");
            if (strRec != null && strRec.Length > 0)
            {
                mEmailNotify.ToAddress = strRec;
            }
            else
            {
                mEmailNotify.ToAddress = mEmailPrefs.ToEmail;
            }

            strRec = GetSetting(settingsStack, "GetRecipientsCC");
            if (strRec != null && strRec.Length > 0)
            {
                mEmailNotify.CcAddress = strRec;
            }

            strRec = GetSetting(settingsStack, "GetRecipientsBCC");
            if (strRec != null && strRec.Length > 0)
            {
                mEmailNotify.BccAddress = strRec;
            }

            mEmailNotify.Subject = GetSetting(settingsStack, "GetSubject");
            mEmailNotify.Body = GetSetting(settingsStack, "GetBody");

            mEmailNotify.Server = mEmailPrefs.SmtpServer;
            mEmailNotify.FromAddress = mEmailPrefs.FromEmail;
            mEmailNotify.Username = mEmailPrefs.Username;
            mEmailNotify.Password = mEmailPrefs.Password;

            // The log is attached only when the preference allows it and the file exists.
            if (mEmailPrefs.AttachLog && LongPathIO.FileExists(logFile))
            {
                mEmailNotify.AttachmentPath = logFile;
            }
        }

        /// <summary>
        /// Send Email
        /// </summary>
        /// <returns>true or false indicating success or failure</returns>
        public bool Send()
        {
            return (mEmailNotify.SendMail() == EmailNotify.EmailNotifyResult.SEND_SUCCESS);
        }

        /// <summary>
        /// Loads settings in an order of precedence.
        /// 1. Master settings in the configuration
        /// 2. Settings in the job directory
        /// 3. Settings in the job file
        /// </summary>
        /// <param name="jobName">Name of job</param>
        /// <param name="jobDir">Path to job file</param>
        /// <param name="jobResult">Result of job</param>
        /// <param name="settingStack">Stack to receive notification settings</param>
        /// <returns>Count of notification informations</returns>
        private int LoadSettings(string jobName, string jobDir, int jobResult, Stack settingStack)
        {
            // Default settings
            try
            {
                NotifySettings ns = new NotifySettings(jobName, jobResult);
                string path = DefaultSettingsPath;
                // Load throws when the file is missing, and the outer catch then skips every
                // layer, including the job-folder ones.
                if (ns.Load(path))
                {
                    settingStack.Push(ns);
                }

                // Project settings
                try
                {
                    //load from job parent folder (workspace folder)
                    string projectPath = System.IO.Path.Combine(FileUtil.GetDirectoryName(jobDir), NotifyPropertyFilename);
                    if (LongPathIO.FileExists(projectPath))
                    {
                        NotifySettings projectSettings = new NotifySettings(jobName, jobResult);
                        if (projectSettings.Load(projectPath))
                        {
                            settingStack.Push(projectSettings);
                        }
                    }
                }
                catch { }

                // Legacy project settings
                try
                {
                    //load from job folder if it exists
                    string legacyPath = System.IO.Path.Combine(jobDir, NotifyPropertyFilename);
                    if (LongPathIO.FileExists(legacyPath))
                    {
                        NotifySettings legacySettings = new NotifySettings(jobName, jobResult);
                        if (legacySettings.Load(legacyPath))
                        {
                            settingStack.Push(legacySettings);
                        }
                    }
                }
                catch { }
            }
            catch { }
            // The count is 0 when no template loaded; every GetSetting call then returns null.
            return settingStack.Count;
        }

        /// <summary>
        /// Retrieves values by calling the specified method name
        /// </summary>
        /// <param name="settingsStack">Stack of Notification Info objects</param>
        /// <param name="func">Name of Function to execute</param>
        /// <returns>A string value</returns>
        private static string GetSetting(Stack settingsStack, string func)
        {
            string setting = null;
            foreach (NotifySettings setts in settingsStack)
            {
                // Calls the named public NotifySettings method by reflection, so the names passed
                // in must match those methods exactly.
                setting = (string)setts.GetType().InvokeMember(func,
                    System.Reflection.BindingFlags.InvokeMethod,
                    null,
                    setts,
                    null);

                // The first non-null value wins, so a more specific file overrides only the fields
                // it defines.
                if (setting != null) break;
            }
            return setting;
        }
    }
}
