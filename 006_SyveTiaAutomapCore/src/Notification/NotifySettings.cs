using System.Xml;
using System.Xml.XPath;

using SyveTia.Common;
using SyveTia.Common.Xml.XPath;

namespace SyveTia.Automap.Core.Notification
{
    /// <summary>
    /// XML Elements 
    /// </summary>
    public sealed class XmlElements
    {
        /// <summary>
        /// XML document root
        /// </summary>
        public const string DOC_ROOT = "notifyconfig";
        /// <summary>
        /// XML job name tag
        /// </summary>
        public const string JOB_ROOT = "job";
        /// <summary>
        /// XML job name tag
        /// </summary>
        public const string JOB_NAME = "name";
        /// <summary>
        /// XML job message tag
        /// </summary>
        public const string JOB_MSG = "msg";
        /// <summary>
        /// XML job notification subject tag
        /// </summary> 
        public const string JOB_SUBJECT = "subject";
        /// <summary>
        /// XML job notification message tag
        /// </summary> 
        public const string JOB_BODY = "body";
        /// <summary>
        /// XML results element
        /// </summary>
        public const string JOB_RES = "result";
        /// <summary>
        /// XML results attribute
        /// </summary>
        public const string JOB_VALUE = "value";
        /// <summary>
        /// XML recipients element
        /// </summary>
        public const string JOB_RECPNT = "recipients";
        /// <summary>
        /// XML recipient (to) element
        /// </summary>
        public const string JOB_RECPNT_TO = "to";
        /// <summary>
        /// XML recipient (cc) element
        /// </summary>
        public const string JOB_RECPNT_CC = "cc";
        /// <summary>
        /// XML recipient (bcc) element
        /// </summary>
        public const string JOB_RECPNT_BCC = "bcc";
    }

    /// <summary>
    /// Notification settings
    /// </summary>
    public class NotifySettings
    {
        private XPathDocument mSettingsDoc;
        private static readonly XPathExpression sJobNameExpr;
        private static readonly XPathExpression sJobMsgExpr;
        private static readonly XPathExpression sJobSubjectExpr;
        private static readonly XPathExpression sJobRecipientToExpr;
        private static readonly XPathExpression sJobRecipientCCExpr;
        private static readonly XPathExpression sJobRecipientBCCExpr;
        private static readonly XPathExpression sJobMsgBodyExpr;

        private string mJobName;
        private StatusResult mResult;

        static NotifySettings()
        {
            string jobXpath = string.Format("/{0}/{1}",
                 XmlElements.DOC_ROOT, XmlElements.JOB_ROOT);

            // $jobname and $result are bound separately on each lookup, so a single compiled
            // expression serves every job and result.
            string jobNameXpath = string.Format("{0}[@{1}= $jobname ]",
                jobXpath, XmlElements.JOB_NAME);
            sJobNameExpr = DynamicContext.Compile(jobNameXpath);

            string jobResultXpath = string.Format("{0}/{1}[@{2}= $result ]",
                jobNameXpath, XmlElements.JOB_RES, XmlElements.JOB_VALUE);
            sJobMsgExpr = DynamicContext.Compile(jobResultXpath);

            string jobSubjectXpath = string.Format("{0}/{1}/{2}",
                jobResultXpath, XmlElements.JOB_MSG, XmlElements.JOB_SUBJECT);
            sJobSubjectExpr = DynamicContext.Compile(jobSubjectXpath);

            string jobMsgBody = string.Format("{0}/{1}/{2}",
                jobResultXpath, XmlElements.JOB_MSG, XmlElements.JOB_BODY);
            sJobMsgBodyExpr = DynamicContext.Compile(jobMsgBody);

            // MSG elements
            string jobRec = string.Format("{0}/{1}/{2}",
                jobResultXpath, XmlElements.JOB_MSG, XmlElements.JOB_RECPNT);

            string jobRecTo = string.Format("{0}/{1}", jobRec, XmlElements.JOB_RECPNT_TO);
            string jobRecCC = string.Format("{0}/{1}", jobRec, XmlElements.JOB_RECPNT_CC);
            string jobRecBCC = string.Format("{0}/{1}", jobRec, XmlElements.JOB_RECPNT_BCC);

            sJobRecipientToExpr = DynamicContext.Compile(jobRecTo);
            sJobRecipientCCExpr = DynamicContext.Compile(jobRecCC);
            sJobRecipientBCCExpr = DynamicContext.Compile(jobRecBCC);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="jobName">Job Name</param>
        /// <param name="result">Job Result</param>
        public NotifySettings(string jobName, int result)
        {
            mJobName = jobName;

            // Any result code outside StatusResult is treated as Error.
            if (!System.Enum.IsDefined(typeof(StatusResult), result))
            {
                mResult = StatusResult.Error;
                return;
            }
            mResult = (StatusResult)result;
        }

        /// <summary>
        /// Loads XML file
        /// </summary>
        /// <param name="path">path to xml file</param>
        /// <returns>file loading status</returns>
        public bool Load(string path)
        {
            bool res = false;
            if (!LongPathIO.FileExists(path))
            {
                throw new System.IO.FileNotFoundException("File does not exist", path);
            }

            try
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // DTDs are ignored and no resolver is set, so no external entities or URLs are
                // fetched while parsing.
                readerSettings.DtdProcessing = DtdProcessing.Ignore;
                readerSettings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(path, readerSettings))
                {
                    mSettingsDoc = new XPathDocument(reader);
                }
                res = true;
            }
            catch (XmlException e)
            {
                // Only XML parse errors are caught here; I/O errors go to the caller.
                System.Console.WriteLine("Invalid settings file: {0}", path);
                System.Console.WriteLine(e.Message);
                res = false;
            }

            return res;
        }

        /// <summary>
        /// Processes email content for token replacement
        /// </summary>
        /// <param name="msg">email to process</param>
        /// <returns>processed email</returns>
        private string ProcessString(string msg)
        {
            string msgSub = null;
            if (msg != null)
            {
                msgSub = msg.Replace("{JobName}", mJobName);
                // Any result other than 0 is reported as "Failed".
                msgSub = msgSub.Replace("{JobResult}",
                    (int)mResult == 0 ? "Successful" : "Failed");
            }

            return msgSub;
        }

        /// <summary>
        /// Gets Email subject
        /// </summary>
        /// <returns>Email subject</returns>
        public string GetSubject()
        {
            string subject = GetValue(sJobSubjectExpr);
            if (subject != null)
            {
                subject = ProcessString(subject);
            }
            return subject;
        }

        /// <summary>
        /// Gets Email body
        /// </summary>
        /// <returns>Email Body</returns>
        public string GetBody()
        {
            string body = GetValue(sJobMsgBodyExpr);
            if (body != null)
            {
                body = ProcessString(body);
            }
            return body;
        }

        /// <summary>
        /// Gets To: recipient
        /// </summary>
        /// <returns>To: recipient</returns>
        public string GetRecipientsTo()
        {
            return GetValue(sJobRecipientToExpr);
        }

        /// <summary>
        /// Gets Cc: recipient
        /// </summary>
        /// <returns>cc: recipient</returns>
        public string GetRecipientsCC()
        {
            return GetValue(sJobRecipientCCExpr);
        }

        /// <summary>
        /// Gets Bcc: recipient
        /// </summary>
        /// <returns>Bcc: recipient</returns>
        public string GetRecipientsBCC()
        {
            return GetValue(sJobRecipientBCCExpr);
        }

        /// <summary>
        /// Retrieves values depending on Name and Result attributes
        /// </summary>
        /// <param name="expr">XPath Expression</param>
        /// <returns>A string value</returns>
        private string GetValue(XPathExpression expr)
        {
            // Falls back from specific to general: name and result, then name with an empty
            // result, then an empty name with the result, then both empty. An element such as
            // result value="" therefore acts as the default for any result.
            string val = null;
            // The enum name is compared with the value attribute, so the XML must use the
            // StatusResult member names.
            string jobResult = mResult.ToString();

            val = this.GetValue(mJobName, jobResult, expr);
            if (val == null)
            {
                val = this.GetValue(mJobName, "", expr);
                if (val == null)
                {
                    val = this.GetValue("", jobResult, expr);
                    if (val == null)
                    {
                        val = this.GetValue("", "", expr);
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Retrieves values depending on Name and Result attributes
        /// </summary>
        /// <param name="jobName">Job name</param>
        /// <param name="result">Job result</param>
        /// <param name="expr">XPath Expression</param>
        /// <returns>A string value</returns>
        private string GetValue(string jobName, string result, XPathExpression expr)
        {
            string val = null;
            // Precondition: Load must have succeeded first, or mSettingsDoc is null.
            XPathNavigator nav = mSettingsDoc.CreateNavigator();
            // The compiled expression is static and shared, so each lookup sets its variable
            // context on a clone.
            XPathExpression navigatorExpr = expr.Clone();

            DynamicContext context = new DynamicContext();
            context.AddNamespace("ww", "urn:syvetia");
            context.AddVariable("jobname", jobName);
            context.AddVariable("result", result);
            navigatorExpr.SetContext(context);

            XPathNodeIterator nodeIter = nav.Select(navigatorExpr);
            // Only the first matching node's text is returned.
            if (nodeIter.MoveNext())
            {
                val = nodeIter.Current.Value;
            }
            return val;
        }
    };
}
