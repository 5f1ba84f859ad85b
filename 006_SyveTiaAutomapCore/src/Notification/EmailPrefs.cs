using Microsoft.Win32;

using SyveTia.Common.Encryption;

namespace SyveTia.Automap.Core.Notification
{
    /// <summary>
    /// Provides access to SMTP preferences
    /// </summary>
    public sealed class EmailPrefs
    {
        /// <summary>
        /// The password is held only in encrypted form, keyed to the login, so the login and the
        /// stored password must always change together.
        /// </summary>
        private string mLogin;
        private string mPassword;

        /// <summary>
        /// Constructor
        /// </summary>
        public EmailPrefs()
        {
            SmtpServer = string.Empty;
            mLogin = string.Empty;
            // Set after mLogin so the empty password is encrypted with the empty login already in
            // place.
            Password = string.Empty;
            FromEmail = string.Empty;
            ToEmail = string.Empty;
            AttachLog = true;
            EnableNotificaton = false;
        }

        /// <summary>
        /// Copy constructor from EmailPrefs
        /// </summary>
        /// <param name="inPrefs">EmailPrefs to copy from</param>
        public EmailPrefs(EmailPrefs inPrefs)
        {
            SmtpServer = inPrefs.SmtpServer;
            mLogin = inPrefs.Username;
            // Copies the encrypted form directly so the password is not re-encrypted under a
            // different login.
            mPassword = inPrefs.mPassword;
            FromEmail = inPrefs.FromEmail;
            ToEmail = inPrefs.ToEmail;
            AttachLog = inPrefs.AttachLog;
            EnableNotificaton = inPrefs.EnableNotificaton;
        }

        /// <summary>
        /// Specifies the SMTP server to use for email notification. 
        /// </summary>
        public string SmtpServer;

        /// <summary>
        /// Specifies the login name to use for authentication with the SMTP server.
        /// </summary>
        public string Username
        {
            get
            {
                return mLogin;
            }
            set
            {
                // The password is decrypted under the old login before the login changes, then
                // encrypted again under the new one. Without this step the stored value would no
                // longer decrypt once the login changed.
                string passwd = this.Password;
                mLogin = value;
                this.Password = passwd;
            }
        }

        /// <summary>
        /// Specifies the password to use for authentication with the SMTP server.
        /// </summary>
        public string Password
        {
            get
            {
                string password;
                // Decryption uses the current Username as the key, so it only succeeds with the
                // login the value was encrypted under.
                return Crypt.Decrypt(mPassword, this.Username, out password);

            }
            set
            {
                // Encrypts with a user-scoped key, so the registry value can only be read back in
                // the same user's context.
                mPassword = Crypt.Encrypt(Crypt.KeyType.User, value, mLogin);
            }
        }

        /// <summary>
        /// Specifies how the email sender address.
        /// </summary>
        public string FromEmail;

        /// <summary>
        /// Specifies how to the email recipient.
        /// </summary>
        public string ToEmail;

        /// <summary>
        /// Specifies whether or not to attach the log file to notification emails
        /// </summary>
        public bool AttachLog;

        /// <summary>
        /// Specifies whether or not to enable notification
        /// </summary>
        public bool EnableNotificaton;

        /// <summary>
        /// Writes values to the ePublisher AutoMap Notification Registry Key.
        /// </summary>
        /// <returns>Boolean value specifiying success or failure</returns>
        public bool Save()
        {
            bool save = true;
            RegistryKey key;
            // The key is opened writable so values can be set; when it does not yet exist it is
            // created below.
            using (key = Registry.CurrentUser.OpenSubKey(Constants.Notify_RegKey, true))
            {
                try
                {
                    if (key == null)
                    {
                        // This key is assigned inside the using block, so it is not the instance
                        // the using statement disposes.
                        key = Registry.CurrentUser.CreateSubKey(Constants.Notify_RegKey);
                    }
                    if (key != null)
                    {
                        key.SetValue(Constants.AttachLog_Key, this.AttachLog);
                        key.SetValue(Constants.FromEmail_Key, this.FromEmail);
                        key.SetValue(Constants.ToEmail_Key, this.ToEmail);
                        key.SetValue(Constants.Login_Key, this.Username);
                        // Writes the encrypted form, never the plain-text password.
                        key.SetValue(Constants.Password_Key, mPassword);
                        key.SetValue(Constants.Server_Key, this.SmtpServer);
                        key.SetValue(Constants.Notify_key, this.EnableNotificaton);
                    }
                }
                catch (System.Exception)
                {
                    // Any registry failure, such as a denied write or a null value, is reported
                    // only as false.
                    save = false;
                }
            }

            return save;
        }

        /// <summary>
        /// Loads settings from the ePublisher AutoMap Notification Registry Key.
        /// </summary>
        public bool Load()
        {
            bool load = false;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Constants.Notify_RegKey, true))
            {
                try
                {
                    if (key != null)
                    {
                        // An absent value falls back to the current setting; bool.Parse accepts
                        // the "True"/"False" text the registry stores for a bool.
                        object val = key.GetValue(Constants.AttachLog_Key, this.AttachLog);
                        if (val != null)
                        {
                            this.AttachLog = bool.Parse(val.ToString());
                        }

                        this.FromEmail = (string)key.GetValue(Constants.FromEmail_Key);
                        this.ToEmail = (string)key.GetValue(Constants.ToEmail_Key);
                        // Sets the fields directly so the encrypted password loaded next is not
                        // re-encrypted through the Username setter.
                        mLogin = (string)key.GetValue(Constants.Login_Key);
                        mPassword = (string)key.GetValue(Constants.Password_Key);
                        this.SmtpServer = (string)key.GetValue(Constants.Server_Key);
                        val = key.GetValue(Constants.Notify_key, this.EnableNotificaton);
                        if (val != null)
                        {
                            this.EnableNotificaton = bool.Parse(val.ToString());
                        }
                        load = true;
                    }
                }
                catch (System.Exception)
                {
                }
            }

            return load;
        }

        private sealed class Constants
        {
            /// <summary>
            /// Configuration Key
            /// </summary>
            static public readonly string AUTOMAP_REGKEY = @"Software\Quaterix\SyveTia ePublisher AutoMap";

            /// <summary>
            /// Configuration Key
            /// </summary>
            static public readonly string Notify_RegKey = AUTOMAP_REGKEY + @"\Notification";
            /// <summary>
            /// Configuration Key
            /// </summary>
            static public readonly string INFO_REGKEY = AUTOMAP_REGKEY + @"\Info";

            /// <summary>
            /// Configuration Key
            /// </summary>
            static public readonly string PREF_REMOVETEMPS = "RemoveTemps";

            /// <summary>
            /// Configuration Key
            /// </summary>
            static public readonly string PREF_AUTOSCANDOCS = "AutoScanDocs";

            /// <summary>
            /// Configuration Key
            /// </summary>
            static public readonly string PREF_RESTARTAPP = "RestartApp";

            /// <summary>
            /// Configuration Key
            /// </summary>
            static public readonly string PREF_TEMPLATEDIR = "TemplateDir";

            /// <summary>
            /// Configuration Key
            /// </summary>
            static public readonly string PREF_STAGINGDIR = "StagingDir";

            /// <summary>
            /// Configuration Key
            /// </summary>
            static public readonly string PREF_JOBDIR = "JobDir";

            /// <summary>
            /// Configuration Key
            /// </summary>
            static public readonly string PREF_TARGETLIST = "TargetList";

            /// <summary>
            /// Configuration Key
            /// </summary>
            public static readonly string Server_Key = "Server";

            /// <summary>
            /// Configuration Key
            /// </summary>
            public static readonly string Login_Key = "Logon";

            /// <summary>
            /// Configuration Key
            /// </summary>
            public static readonly string Password_Key = "Password";

            /// <summary>
            /// Configuration Key
            /// </summary>
            public static readonly string AttachLog_Key = "AttachLog";

            /// <summary>
            /// Configuration Key
            /// </summary>
            public static readonly string FromEmail_Key = "FromEmail";

            /// <summary>
            /// Configuration Key
            /// </summary>
            public static readonly string ToEmail_Key = "ToEmail";

            /// <summary>
            /// Configuration Key
            /// </summary>
            public static readonly string Notify_key = "Notify";
        }
    }
}
