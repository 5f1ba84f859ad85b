/*
 * Handles unhandled exceptions in a Windows Forms application by asking the user whether to send a
 * report, and exiting if not. On consent, ReportException builds a text report of the application,
 * OS, culture and the whole exception chain. It saves that report to a new log file on the desktop
 * and opens a mailto request to the configured address with a truncated copy as the body. The two
 * OnException overloads adapt the thread and appdomain exception events to ReportException, and a
 * static constructor fixes the maximum command length shared by all instances.
 */
namespace SyveTia.Common.Util
{
    using System;
    using System.IO;
    using System.ComponentModel;
    using System.Threading;
    using System.Diagnostics;
    using System.Text;
    using System.Windows.Forms;
    using System.Globalization;

    using SyveTia.Common.Resources;

    public class ApplicationExceptionReporter
    {
        public ApplicationExceptionReporter(string email, string product, string company)
        {
            mEmail = email;
            mProduct = product;
            mCompany = company;
        }

        /// <summary>
        /// Runs once before first use; Win32Windows is the Windows 9x platform family, and every
        /// other platform gets the larger limit.
        /// </summary>
        static ApplicationExceptionReporter()
        {
            // Windows has a 254 character limit on commands
            if (Environment.OSVersion.Platform == PlatformID.Win32Windows)
            {
                smMaxCommandLength = 254;
            }
            else
            {
                smMaxCommandLength = 2020;
            }
        }

        /// <summary>
        /// Product and company default to the names the Windows Forms Application class reports for
        /// the running program.
        /// </summary>
        public ApplicationExceptionReporter(string email)
            : this(email, Application.ProductName, Application.CompanyName)
        {
        }

        public string Company
        {
            get
            {
                return mCompany;
            }
            set
            {
                mCompany = value;
            }
        }

        public string Product
        {
            get
            {
                return mProduct;
            }
            set
            {
                mProduct = value;
            }
        }

        public string Email
        {
            get
            {
                return mEmail;
            }
            set
            {
                mEmail = value;
            }
        }

        /// <summary>
        /// Overwrites, rather than appends to, a file named after the product in the executable's
        /// folder; it uses Application.ProductName directly, so the Product property does not
        /// affect the file name.
        /// </summary>
        public void WriteToFile(string msg)
        {
            string exePath = Application.ExecutablePath;
            string errorFilePath = Path.Combine(FileUtil.GetDirectoryName(exePath), Application.ProductName + " Errors.txt");

            using (StreamWriter streamWriter = new StreamWriter(errorFilePath, false))
            {
                streamWriter.Write(msg);
            }
        }

        public void OnException(object sender, ThreadExceptionEventArgs t)
        {
            ReportException(t.Exception);
        }

        public void OnException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may be a non-Exception object, in which case the cast gives null and
            // the report holds only the application and environment lines.
            ReportException(e.ExceptionObject as Exception);
        }

        public void ReportException(Exception exception)
        {
            string exceptionMessage = Strings.UnhandledExceptionFormat(Product, Company);

            string exceptionMessageCaption = string.Format("{0} Error", Product);
            DialogResult sendReportResult = MessageBox.Show(exceptionMessage, exceptionMessageCaption, MessageBoxButtons.YesNo);
            // Any answer other than Yes closes the application without writing a log or opening
            // mail.
            if (sendReportResult != DialogResult.Yes)
            {
                Application.Exit();
                return;
            }

            string logMessage = string.Empty;
            string descriptiveErrorMessage = string.Empty;

            logMessage = string.Format("Application: {0} {1}", Product, Application.ProductVersion);
            logMessage += Environment.NewLine;
            logMessage += string.Format("OSVersion: {0}", Environment.OSVersion.ToString());
            logMessage += Environment.NewLine;
            logMessage += string.Format("Culture: {0}", Application.CurrentCulture.NativeName);
            logMessage += Environment.NewLine;
            logMessage += string.Format("OS Locale: {0}", CultureInfo.CurrentUICulture.DisplayName);
            logMessage += Environment.NewLine;

            // Walks from the outer exception inward; since each block is prepended, the innermost
            // exception appears first in the report and the outermost last.
            while (exception != null)
            {
                string currentMessage = string.Empty;
                currentMessage += Environment.NewLine;
                currentMessage += "-------------------------------------";
                currentMessage += Environment.NewLine;
                currentMessage += string.Format("Exception: {0} {1}", exception.GetType().ToString(), exception.Message);
                currentMessage += Environment.NewLine;
                currentMessage += Environment.NewLine;

                // Win32 errors also get their native error code listed before the stack trace.
                if (exception is Win32Exception)
                {
                    Win32Exception win32Exception = (Win32Exception)exception;
                    currentMessage += string.Format("NativeErrorCode: {0}", Convert.ToString(win32Exception.NativeErrorCode));
                    currentMessage += Environment.NewLine;
                    currentMessage += Environment.NewLine;
                }

                currentMessage += exception.StackTrace;

                descriptiveErrorMessage = currentMessage + descriptiveErrorMessage;
                exception = exception.InnerException;
            }

            logMessage += descriptiveErrorMessage;

            try
            {
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                string logFilePath;
                // Finds the first unused file name so an earlier report is not reused: App
                // 1.0.log, then App 1.0 1.log, App 1.0 2.log and so on, where App and 1.0 are the
                // product and version.
                for (int logFileIndex = 0; ; ++logFileIndex)
                {
                    string suffix = logFileIndex == 0 ? string.Empty : string.Format(" {0}", logFileIndex);
                    string logFileName = string.Format("{0} {1}{2}.log", Product, Application.ProductVersion, suffix);
                    logFilePath = Path.Combine(folderPath, logFileName);
                    if (!LongPathIO.FileExists(logFilePath))
                    {
                        break;
                    }
                }
                // FileShare.None keeps other processes from opening the file while it is written;
                // the log is written as UTF-8.
                using (FileStream fileStream = new FileStream(logFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 1024))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream, System.Text.Encoding.UTF8))
                    {
                        streamWriter.Write(logMessage);
                    }
                }
            }
            catch
            {
                // Never mind...  Worst case scenario would be writing the log message to
                // the email message
            }

            // Limit the description text (which might not be a concern in windows vista) to smMaxCommandLength characters
            if (logMessage.Length > smMaxCommandLength)
            {
                // Truncation happens before URL encoding, and encoding can lengthen the text, so
                // the full mailto string is checked again below.
                logMessage = logMessage.Substring(0, smMaxCommandLength);
            }

            logMessage = Web.UrlEncode(logMessage);

            // Create a valid (sans body content) mail request
            string messageSubject = Web.UrlEncode(string.Format("{0} {1} Error Report", Product, Application.ProductVersion));
            // Only the subject and body are encoded; Email is inserted as given.
            string mailTo = string.Format("mailto:{0}?subject={1}&body={2}", Email, messageSubject, logMessage);

            // Limit the request (which might not be a concern in windows vista) to smMaxCommandLength characters
            if (mailTo.Length > smMaxCommandLength)
            {
                mailTo = mailTo.Substring(0, smMaxCommandLength);
            }

            // The application exits only if the mail client was started; otherwise the user sees
            // the error and the program keeps running.
            try
            {
                SyveTia.Common.Windows.ShellOpen.Start(mailTo); // Start the email client
                Application.Exit();
            }
            catch (Exception e)
            {
                MessageBox.Show(null, string.Format("Error when generating message: {0}", e.Message), string.Format("{0} Error", Product));
            }
        }

        #region Private data
        /// <summary>
        /// Set by the static constructor to 254 on Win32Windows and 2020 elsewhere; it caps both
        /// the body text and the whole mailto request.
        /// </summary>
        private static int smMaxCommandLength;
        private string mEmail;
        private string mProduct;
        private string mCompany;
        #endregion
    }
}
