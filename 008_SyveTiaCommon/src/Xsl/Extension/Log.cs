/*
 * Exposes logging calls to XSLT stylesheets under its own namespace URN. Message, Warning and
 * Error each accept one to ten strings, concatenate them with no separator, and write the result
 * to the application's user log at info, warn or error level. The three paths share one
 * StringBuilder per thread, which is obtained through GetBuffer, cleared before use, and released
 * through ReturnBuffer once it has grown too large. The class also forwards the application log's
 * User and Debug audiences for the other extension classes.
 */
using System.Text;
using System.Xml.XPath;
using SyveTia.Common.Logging;

namespace SyveTia.Common.Xsl.Extension
{
    public class Log
    {
        /// <summary>
        /// URN identifying this extension, declared the same way as ExecPython.NameSpace.
        /// </summary>
        public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Log";

        /// <summary>
        /// Inside this namespace "Log" names this class, so the other extension classes reach the
        /// application log (SyveTia.Common.Logging.Log) through these two forwarders.
        /// </summary>
        public static AudienceClass User
        {
            get { return SyveTia.Common.Logging.Log.User; }
        }

        /// <summary>
        /// Forwards the application log's debug audience, in the same way as User.
        /// </summary>
        public static AudienceClass Debug
        {
            get { return SyveTia.Common.Logging.Log.Debug; }
        }

        /// <summary>
        /// ThreadStatic gives each thread its own builder, so transforms running on different
        /// threads never write into the same buffer. A field initializer would run on only one
        /// thread, so the field starts null and GetBuffer creates the builder on demand.
        /// </summary>
        [System.ThreadStatic]
        private static StringBuilder smBuffer;

        private static StringBuilder GetBuffer()
        {
            // The first call on a thread allocates a builder. So does the first call after
            // ReturnBuffer has dropped an oversized one.
            if (smBuffer == null) { smBuffer = new StringBuilder(); }
            return smBuffer;
        }

        private static void ReturnBuffer()
        {
            // A builder whose capacity has grown past 8192 characters, for example after one
            // 20000-character message, is dropped so the thread does not keep that memory. Smaller
            // builders are kept for reuse.
            if (smBuffer != null && smBuffer.Capacity > 8192) { smBuffer = null; }
        }

        private void MessageWithVariableArguments(params string[] messages)
        {
            StringBuilder sb = GetBuffer();
            // Clears the previous call's text while keeping the allocated capacity.
            sb.Length = 0;
            // Parts are joined with no separator, so Message("Count: ", "3") logs "Count: 3"; a
            // null part appends nothing.
            for (int i = 0; i < messages.Length; i++) { sb.Append(messages[i]); }
            // Writes to the user audience at info level; the Warning and Error paths below differ
            // only in the level they use.
            SyveTia.Common.Logging.Log.User.Info(sb.ToString());
            // Runs after ToString has produced the message text, so dropping the builder does not
            // change what was logged. If the log call throws, this step is skipped, but the next
            // call still starts from an empty buffer because Length is reset first.
            ReturnBuffer();
        }

        public void Message(string message1)
        {
            // Each overload packs its strings into an array for the shared helper. A stylesheet
            // call is matched by argument count, from one to ten parts.
            this.MessageWithVariableArguments(new[] { message1 });
        }

        public void Message(string message1, string message2)
        {
            this.MessageWithVariableArguments(new[] { message1, message2 });
        }

        public void Message(string message1, string message2, string message3)
        {
            this.MessageWithVariableArguments(new[] { message1, message2, message3 });
        }

        public void Message(string message1, string message2, string message3, string message4)
        {
            this.MessageWithVariableArguments(new[] { message1, message2, message3, message4 });
        }

        public void Message(string message1, string message2, string message3, string message4, string message5)
        {
            // Example: five parts "a", "b", "c", "d", "e" are logged as "abcde".
            this.MessageWithVariableArguments(new[] { message1, message2, message3, message4, message5});
        }

        public void Message(string message1, string message2, string message3, string message4, string message5, string message6)
        {
            this.MessageWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6});
        }

        public void Message(string message1, string message2, string message3, string message4, string message5, string message6, string message7)
        {
            this.MessageWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7});
        }

        public void Message(string message1, string message2, string message3, string message4, string message5, string message6, string message7, string message8)
        {
            this.MessageWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7, message8});
        }

        public void Message(string message1, string message2, string message3, string message4, string message5, string message6, string message7, string message8, string message9)
        {
            this.MessageWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7, message8, message9});
        }

        public void Message(string message1, string message2, string message3, string message4, string message5, string message6, string message7, string message8, string message9, string message10)
        {
            this.MessageWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7, message8, message9, message10});
        }

        private void WarningWithVariableArguments(params string[] messages)
        {
            StringBuilder sb = GetBuffer();
            sb.Length = 0;
            for (int i = 0; i < messages.Length; i++) { sb.Append(messages[i]); }
            // Warn level on the user audience; the buffer handling is the same as for Message.
            SyveTia.Common.Logging.Log.User.Warn(sb.ToString());
            ReturnBuffer();
        }

        public void Warning(string message1)
        {
            // Warning overloads mirror the Message overloads, one to ten parts, and differ only in
            // the helper they call.
            this.WarningWithVariableArguments(new[] { message1 });
        }

        public void Warning(string message1, string message2)
        {
            this.WarningWithVariableArguments(new[] { message1, message2 });
        }

        public void Warning(string message1, string message2, string message3)
        {
            this.WarningWithVariableArguments(new[] { message1, message2, message3 });
        }

        public void Warning(string message1, string message2, string message3, string message4)
        {
            this.WarningWithVariableArguments(new[] { message1, message2, message3, message4});
        }

        public void Warning(string message1, string message2, string message3, string message4, string message5)
        {
            this.WarningWithVariableArguments(new[] { message1, message2, message3, message4, message5});
        }

        public void Warning(string message1, string message2, string message3, string message4, string message5, string message6)
        {
            this.WarningWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6});
        }

        public void Warning(string message1, string message2, string message3, string message4, string message5, string message6, string message7)
        {
            this.WarningWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7});
        }

        public void Warning(string message1, string message2, string message3, string message4, string message5, string message6, string message7, string message8)
        {
            this.WarningWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7, message8});
        }

        public void Warning(string message1, string message2, string message3, string message4, string message5, string message6, string message7, string message8, string message9)
        {
            this.WarningWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7, message8, message9});
        }

        public void Warning(string message1, string message2, string message3, string message4, string message5, string message6, string message7, string message8, string message9, string message10)
        {
            this.WarningWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7, message8, message9, message10});
        }

        private void ErrorWithVariableArguments(params string[] messages)
        {
            StringBuilder sb = GetBuffer();
            sb.Length = 0;
            for (int i = 0; i < messages.Length; i++) { sb.Append(messages[i]); }
            // Error level on the user audience, the same level ExecPython uses for entries whose
            // name attribute is "Error".
            SyveTia.Common.Logging.Log.User.Error(sb.ToString());
            ReturnBuffer();
        }

        public void Error(string message1)
        {
            this.ErrorWithVariableArguments(new[] { message1 });
        }

        public void Error(string message1, string message2)
        {
            this.ErrorWithVariableArguments(new[] { message1, message2 });
        }

        public void Error(string message1, string message2, string message3)
        {
            this.ErrorWithVariableArguments(new[] { message1, message2, message3 });
        }

        public void Error(string message1, string message2, string message3, string message4)
        {
            this.ErrorWithVariableArguments(new[] { message1, message2, message3, message4});
        }

        public void Error(string message1, string message2, string message3, string message4, string message5)
        {
            this.ErrorWithVariableArguments(new[] { message1, message2, message3, message4, message5});
        }

        public void Error(string message1, string message2, string message3, string message4, string message5, string message6)
        {
            this.ErrorWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6});
        }

        public void Error(string message1, string message2, string message3, string message4, string message5, string message6, string message7)
        {
            this.ErrorWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7});
        }

        public void Error(string message1, string message2, string message3, string message4, string message5, string message6, string message7, string message8)
        {
            this.ErrorWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7, message8});
        }

        public void Error(string message1, string message2, string message3, string message4, string message5, string message6, string message7, string message8, string message9)
        {
            this.ErrorWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7, message8, message9});
        }

        public void Error(string message1, string message2, string message3, string message4, string message5, string message6, string message7, string message8, string message9, string message10)
        {
            // Ten parts is the largest call any Message, Warning or Error overload accepts; longer
            // text has to be joined in the stylesheet before the call.
            this.ErrorWithVariableArguments(new[] { message1, message2, message3, message4, message5, message6, message7, message8, message9, message10});
        }
    }
}
