/*
 * Runs external programs and returns what they produced as XPath node sets, the form XSLT
 * extension objects hand back to a stylesheet. Every public entry point takes the instance lock
 * and fills in the default working directory or timeout where the caller leaves them out. Each
 * then funnels into one of two protected runners. The ordinary runner collects the child's output
 * and error text in two shared instance lists and builds a wwexec:Result document holding both.
 * The NoReturn runner streams that text into a log file and returns only short status messages;
 * both runners check the progress object's Abort flag before and after the run and return a copy
 * of an empty node set when it is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using SyveTia.Common.Logging;
using SyveTia.Common.Resources;
using SyveTia.Common.Util;

namespace SyveTia.Common.Xsl.Extension
{
    public class Exec
    {
        /// <summary>
        /// Namespace URI of every Result and Stream element the runners create, each written with
        /// the wwexec prefix; a stylesheet must bind this URI to select anything from the returned
        /// documents.
        /// </summary>
        public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Execute";
        //
        // Private data members
        //
        private IProgress mProgress;
        /// <summary>
        /// Working directory used by every overload that takes no directory argument; it is stored
        /// as given and not checked anywhere in this class.
        /// </summary>
        private string mDefaultExecuteInDirectoryPath;
        /// <summary>
        /// Timeout used by overloads that take none. The constructor raises any value under 120 to
        /// 120, while timeouts passed explicitly to other overloads reach the runner unclamped, so
        /// a caller can still ask for less than 120 seconds.
        /// </summary>
        private long mDefaultTimeoutInSeconds;
        /// <summary>
        /// Lock object taken by every public method. Monitor locks are re-entrant, so public
        /// methods that call other public methods lock it twice on the same thread without
        /// blocking.
        /// </summary>
        private readonly object mSyncRoot = new object();
        /// <summary>
        /// Output chunks of the current run, in arrival order. They are cleared at the start of
        /// each run and shared by both runners, which is why every call is serialized through
        /// mSyncRoot.
        /// </summary>
        private List<string> mProcessOutput;
        /// <summary>
        /// Error chunks of the current run, handled like mProcessOutput but kept in a separate list
        /// so the result can carry two distinct streams.
        /// </summary>
        private List<string> mProcessError;
        /// <summary>
        /// Directory for NoReturn log files, set only by the four-argument constructor. It stays
        /// null otherwise, and Path.Combine in the NoReturn runner then throws
        /// ArgumentNullException.
        /// </summary>
        private string mTargetLogDirectoryPath;
        /// <summary>
        /// Log file path of the latest NoReturn run, rebuilt from the command name at the start of
        /// each such run.
        /// </summary>
        private string mTargetLogFilePath;
        /// <summary>
        /// One argument builder per thread. ThreadStatic gives each thread its own instance, so
        /// this static field needs no lock even though mSyncRoot only serializes calls on one Exec
        /// object, not across different Exec objects.
        /// </summary>
        [ThreadStatic]
        private static StringBuilder smEscapedArgumentsBuffer;


        /// <summary>
        /// Returns this thread's argument builder, creating one with room for 8192 characters on
        /// first use or after ReturnEscapedArgumentsBuffer has dropped an oversized one. Callers
        /// must reset Length themselves before appending, because the builder keeps the previous
        /// call's text.
        /// </summary>
        private static StringBuilder GetEscapedArgumentsBuffer()
        {
            if (smEscapedArgumentsBuffer == null)
            {
                smEscapedArgumentsBuffer = new StringBuilder(8192);
            }
            return smEscapedArgumentsBuffer;
        }

        /// <summary>
        /// Drops the builder once it has grown past its initial 8192 capacity, so one very long
        /// command line does not keep a large buffer alive on the thread. A builder still at 8192
        /// is kept for reuse. Example: capacity 16384 after a long run, so the field becomes null
        /// and the next Get call allocates 8192 again.
        /// </summary>
        private static void ReturnEscapedArgumentsBuffer()
        {
            if (smEscapedArgumentsBuffer != null && smEscapedArgumentsBuffer.Capacity > 8192)
            {
                smEscapedArgumentsBuffer = null;
            }
        }

        /// <summary>
        /// Static field initializers run in textual order, so this reader must stay above
        /// smEmptyXPathDocument, which consumes it during type initialization. After that the
        /// reader sits at its end and has nothing left to read.
        /// </summary>
        protected static readonly System.IO.StringReader smEmptyStringReader = new System.IO.StringReader("<?xml version=\"1.0\" encoding=\"utf-8\" ?><Empty />");
        /// <summary>
        /// Tiny document whose only element is Empty; its sole use is to supply the fallback node
        /// set below.
        /// </summary>
        protected static readonly System.Xml.XPath.XPathDocument smEmptyXPathDocument = new System.Xml.XPath.XPathDocument(smEmptyStringReader);

        /// <summary>
        /// Iterator over the Empty root element. Both runners return a Clone of it when nothing ran
        /// or the run was aborted. Cloning gives each caller its own position, so this shared
        /// static iterator itself is never advanced.
        /// </summary>
        protected static readonly System.Xml.XPath.XPathNodeIterator smEmptyXPathNodeIterator = smEmptyXPathDocument.CreateNavigator().Select("/*");

        #region Construction and Destruction
        /// <summary>
        /// Stores the collaborators and creates the two chunk lists. A default timeout below 120
        /// seconds is raised to 120, so 30 becomes 120 while 300 stays 300. No log directory is set
        /// here, which leaves the NoReturn path unusable on an instance built this way.
        /// </summary>
        public Exec(IProgress progress, string defaultExecuteInDirectoryPath, long defaultTimeoutInSeconds)
        {
            this.mProgress = progress;
            this.mDefaultExecuteInDirectoryPath = defaultExecuteInDirectoryPath;
            this.mDefaultTimeoutInSeconds = defaultTimeoutInSeconds;
            this.mProcessOutput = new List<string>();
            this.mProcessError = new List<string>();
            // The floor applies only to the stored default; overloads taking their own timeout
            // bypass it.
            if (this.mDefaultTimeoutInSeconds < 120)
            {
                this.mDefaultTimeoutInSeconds = 120;
            }
        }

        /// <summary>
        /// Chains to the three-argument constructor for the lists and the timeout floor, then
        /// records the directory where ExecuteCommandNoReturn writes its log files.
        /// </summary>
        public Exec(IProgress progress, string defaultExecuteInDirectoryPath, string targetLogDirectoryPath, long defaultTimeoutInSeconds) : this(progress, defaultExecuteInDirectoryPath, defaultTimeoutInSeconds)
        {
            this.mTargetLogDirectoryPath = targetLogDirectoryPath;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Exposes the same lock every public method takes, so outside code can hold it to run
        /// several calls back to back without another thread's call on this instance slipping in
        /// between.
        /// </summary>
        public object SyncRoot
        {
            get { return this.mSyncRoot; }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Handler for the ordinary runner. It copies only the first bufferLength characters of the
        /// array into a new string and keeps it in arrival order; the list grows without limit
        /// until the run ends.
        /// </summary>
        private void AppendOutput(char[] buffer, int bufferLength)
        {
            mProcessOutput.Add(new string(buffer, 0, bufferLength));
        }

        /// <summary>
        /// Error counterpart of AppendOutput. Neither list is read by this class until the run call
        /// has returned.
        /// </summary>
        private void AppendError(char[] buffer, int bufferLength)
        {
            mProcessError.Add(new string(buffer, 0, bufferLength));
        }

        /// <summary>
        /// Handler for the NoReturn runner. It buffers output chunks and, once 100 are held,
        /// appends them all to filePath and clears the list before storing the new chunk, so the
        /// list never holds more than 100 entries. Example: the 101st chunk flushes chunks 1 to 100
        /// and then becomes the only entry.
        /// </summary>
        private void AppendOutputToFile(char[] buffer, int bufferLength, string filePath)
        {
            // Below the threshold nothing touches the disk; the chunk just joins the buffer.
            if (mProcessOutput.Count < 100)
            {
                mProcessOutput.Add(new string(buffer, 0, bufferLength));
                return;
            }
            // WriteToFile also clears the list, which is what restarts the count from zero before
            // this chunk is added.
            WriteToFile(filePath, mProcessOutput);
            mProcessOutput.Add(new string(buffer, 0, bufferLength));
        }

        /// <summary>
        /// Mirrors AppendOutputToFile for error chunks with its own 100-chunk threshold. Output and
        /// error therefore reach the log in separate batches, whose relative order depends on which
        /// list fills first.
        /// </summary>
        private void AppendErrorToFile(char[] buffer, int bufferLength, string filePath)
        {
            if (mProcessError.Count < 100)
            {
                mProcessError.Add(new string(buffer, 0, bufferLength));
                return;
            }
            WriteToFile(filePath, mProcessError);
            mProcessError.Add(new string(buffer, 0, bufferLength));
        }

        /// <summary>
        /// Appends every chunk to the file with no separator between chunks, then empties the list.
        /// The list is cleared only after the writer is disposed, so an exception while opening or
        /// writing leaves the chunks in the list.
        /// </summary>
        private static void WriteToFile(string path, List<string> processList)
        {
            using (StreamWriter sw = LongPathIO.AppendText(path))
            {
                foreach (string str in processList)
                {
                    sw.Write(str);
                }
            }
            processList.Clear();
        }

        /// <summary>
        /// Runs command once with a ready-made argument string and builds a Result document with
        /// version and retcode attributes. It holds an Output Stream and an Error Stream, each
        /// filled with the text chunks collected during the run. It is protected and virtual so a
        /// subclass can replace how commands run; every public path except ExecuteCommandNoReturn
        /// ends here.
        /// </summary>
        protected virtual XPathNodeIterator ExecuteCommandWithArgumentsWithTimeout(long timeoutInSeconds, string directoryPath, string command, string arguments)
        {
            XPathNodeIterator result = null;
            // An abort requested before the call skips the run entirely and falls through to the
            // empty fallback.
            if (!mProgress.Abort)
            {
                // A fresh runner per call, so its event subscriptions never outlive this method.
                SyveTia.Common.Util.Exec exec = new SyveTia.Common.Util.Exec();

                // The previous run's chunks must be removed before the handlers start adding to
                // the lists, or they would appear in this result.
                mProcessOutput.Clear();
                mProcessError.Clear();
                Common.Util.Exec.AppendHandler onOutput = new SyveTia.Common.Util.Exec.AppendHandler(this.AppendOutput);
                Common.Util.Exec.AppendHandler onError = new SyveTia.Common.Util.Exec.AppendHandler(this.AppendError);

                // Handlers are attached only around the run call and detached right after it, so
                // this instance receives chunks from this run only.
                exec.AppendOutputEvent += onOutput;
                exec.AppendErrorEvent += onError;
                int retCode = exec.ExecuteCommandWithStringArguments(mProgress, timeoutInSeconds, directoryPath, command, arguments);
                exec.AppendOutputEvent -= onOutput;
                exec.AppendErrorEvent -= onError;

                // Abort is checked again because it may have been set while the process ran. In
                // that case the collected text is discarded and the empty fallback is returned
                // instead of a partial result.
                if (!mProgress.Abort)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // Root element in the extension namespace. The version is fixed at 1.0 and
                    // retcode holds the returned integer as decimal text, for example retcode="0"
                    // or retcode="-1".
                    XmlElement resultElement = xmlDocument.CreateElement("wwexec", "Result", NameSpace);
                    xmlDocument.AppendChild(resultElement);
                    resultElement.SetAttribute("version", "", "1.0");
                    resultElement.SetAttribute("retcode", "", string.Format("{0}", retCode));
                    // The Output stream comes first and the Error stream second. Both are present
                    // even when empty, so a stylesheet can always find them by their name
                    // attribute.
                    XmlElement streamElement = xmlDocument.CreateElement("wwexec", "Stream", NameSpace);
                    resultElement.AppendChild(streamElement);
                    streamElement.SetAttribute("name", "", "Output");
                    XmlText xmlText;
                    foreach (string s in mProcessOutput)
                    {
                        // Each chunk becomes its own text node, and a doubled carriage return
                        // before a line feed is collapsed, so "a\r\r\n" becomes "a\r\n". The
                        // replacement works per chunk, so a sequence split across two chunks is
                        // left unchanged.
                        xmlText = xmlDocument.CreateTextNode(s.Replace("\r\r\n", "\r\n"));
                        streamElement.AppendChild(xmlText);
                    }

                    streamElement = xmlDocument.CreateElement("wwexec", "Stream", NameSpace);
                    resultElement.AppendChild(streamElement);
                    streamElement.SetAttribute("name", "", "Error");

                    // Error chunks get the same collapsing and one text node per chunk, under the
                    // second Stream element.
                    foreach (string s in mProcessError)
                    {
                        xmlText = xmlDocument.CreateTextNode(s.Replace("\r\r\n", "\r\n"));
                        streamElement.AppendChild(xmlText);
                    }
                    // Selecting "/" yields an iterator over the document node itself, so the
                    // caller sees Result as its child rather than as the current node.
                    result = xmlDocument.CreateNavigator().Select("/");
                    xmlDocument = null;
                } //~ end of if (!this.mProgress.Abort)
            }

            // Reached when either abort check fired; the Clone leaves the shared static iterator
            // where it is.
            if (result == null)
            {
                result = smEmptyXPathNodeIterator.Clone();
            }
            return result;
        }

        /// <summary>
        /// Variant that sends the child's output and error to a log file named after the command
        /// instead of into the result. The file is created first, and the file handlers flush
        /// chunks to it in batches of 100. Any remainder is written after the run, and the result
        /// then only names the log file and reports how the command finished.
        /// </summary>
        protected virtual XPathNodeIterator ExecuteCommandWithArgumentsWithTimeoutNoReturn(long timeoutInSeconds, string directoryPath, string command, string arguments)
        {
            XPathNodeIterator result = null;
            if (!mProgress.Abort)
            {
                // The log name is the command's file name without extension plus .log. For
                // example, a command of tools\build.exe gives build.log inside the log directory,
                // so every run of the same command targets the same path.
                this.mTargetLogFilePath = Path.Combine(this.mTargetLogDirectoryPath, Path.GetFileNameWithoutExtension(command) + ".log");
                // The file is created before the run and its handle released at once, so the
                // appends made during and after the run target a file that already exists.
                LongPathIO.CreateFile(this.mTargetLogFilePath).Dispose();
                SyveTia.Common.Util.Exec exec = new SyveTia.Common.Util.Exec();

                // Same reset as in the ordinary runner; here the lists act as write buffers rather
                // than as the content of the result.
                mProcessOutput.Clear();
                mProcessError.Clear();
                Common.Util.Exec.AppendToFileHandler onOutput = new SyveTia.Common.Util.Exec.AppendToFileHandler(this.AppendOutputToFile);
                Common.Util.Exec.AppendToFileHandler onError = new SyveTia.Common.Util.Exec.AppendToFileHandler(this.AppendErrorToFile);
                // These are the file-aware events, whose handlers also receive a target path; the
                // plain output events are not subscribed on this path.
                exec.AppendToFileOutputEvent += onOutput;
                exec.AppendToFileErrorEvent += onError;
                // The log path is passed to the runner together with the usual progress, timeout,
                // directory, command and arguments.
                int retCode = exec.ExecuteCommandWithStringArgumentsNoReturn(mProgress, timeoutInSeconds, directoryPath, this.mTargetLogFilePath, command, arguments);
                exec.AppendToFileOutputEvent -= onOutput;
                exec.AppendToFileErrorEvent -= onError;

                // If abort was set during the run, the chunks still buffered are not flushed and
                // the empty fallback is returned.
                if (!mProgress.Abort)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    XmlElement resultElement = xmlDocument.CreateElement("wwexec", "Result", NameSpace);
                    xmlDocument.AppendChild(resultElement);
                    resultElement.SetAttribute("version", "", "1.0");
                    resultElement.SetAttribute("retcode", "", string.Format("{0}", retCode));
                    // Remaining output chunks, at most 100, go to the log before the remaining
                    // error chunks. In the tail of the run, all output therefore precedes all
                    // error text in the file.
                    if (this.mProcessOutput.Count > 0)
                    {
                        WriteToFile(this.mTargetLogFilePath, this.mProcessOutput);
                    }
                    if (this.mProcessError.Count > 0)
                    {
                        WriteToFile(this.mTargetLogFilePath, this.mProcessError);
                    }
                    // The Output stream carries a message naming the log file by its file name
                    // only, not its full path, so the stylesheet never sees the log directory.
                    XmlElement streamElement = xmlDocument.CreateElement("wwexec", "Stream", NameSpace);
                    resultElement.AppendChild(streamElement);
                    streamElement.SetAttribute("name", "", "Output");
                    streamElement.AppendChild(xmlDocument.CreateTextNode(Messages.LogToDirectoryFormat(Path.GetFileName(this.mTargetLogFilePath))));

                    // Success and failure differ in where the finish message lands. On return code
                    // 0 it follows a newline inside Output and no Error stream is created;
                    // otherwise it goes into a new Error stream. Example: retcode 2 gives Output
                    // holding the log message and Error holding the finish message for the command
                    // with code 2.
                    if (retCode == 0)
                    {
                        streamElement.AppendChild(xmlDocument.CreateTextNode("\n"));
                        streamElement.AppendChild(xmlDocument.CreateTextNode(Messages.FinishExecFormat(Path.GetFileName(command), retCode)));
                    }
                    else
                    {
                        streamElement = xmlDocument.CreateElement("wwexec", "Stream", NameSpace);
                        resultElement.AppendChild(streamElement);
                        streamElement.SetAttribute("name", "", "Error");
                        streamElement.AppendChild(xmlDocument.CreateTextNode(Messages.FinishExecFormat(Path.GetFileName(command), retCode)));
                    }

                    // Same document-node iterator as the ordinary runner, so a stylesheet reads
                    // both kinds of result from the same root shape.
                    result = xmlDocument.CreateNavigator().Select("/");
                    xmlDocument = null;
                } //~ end of if (!this.mProgress.Abort)
            }

            // Fallback for either abort check, shared with the ordinary runner.
            if (result == null)
            {
                result = smEmptyXPathNodeIterator.Clone();
            }
            return result;
        }

        /// <summary>
        /// Joins separate arguments into one string by putting a space before each escaped argument
        /// and wrapping it in double quotes, then runs it through the ordinary runner. For the
        /// arguments one and "two words", if escaping leaves them unchanged, the string reads `
        /// "one" "two words"` with a leading space. With no arguments it is empty.
        /// </summary>
        private XPathNodeIterator ExecuteCommandWithVariableArgumentsWithTimeout(long timeoutInSeconds, string directoryPath, string command, params string[] arguments)
        {
            StringBuilder argumentsBuffer = GetEscapedArgumentsBuffer();
            // The thread's builder still holds the previous call's text, so it is emptied before
            // reuse.
            argumentsBuffer.Length = 0;
            for (int argumentIndex = 0; argumentIndex < arguments.Length; ++argumentIndex)
            {
                // Each argument is quoted on its own, so spaces inside an argument stay within its
                // quotes instead of splitting it.
                argumentsBuffer.AppendFormat(" \"{0}\"", CommandSplitter.EscapeQuotedArgument(arguments[argumentIndex]));
            }

            // ToString copies the text out before the builder is released below, so dropping the
            // builder cannot affect the string passed to the runner.
            XPathNodeIterator result = this.ExecuteCommandWithArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argumentsBuffer.ToString());

            // Called after the run, so a builder that grew for this call is dropped rather than
            // kept on the thread.
            ReturnEscapedArgumentsBuffer();
            return result;
        }

        /// <summary>
        /// Builds the argument string exactly as the method above does, but hands it to the
        /// NoReturn runner, which logs the output to a file.
        /// </summary>
        private XPathNodeIterator ExecuteCommandWithVariableArgumentsWithTimeoutNoReturn(long timeoutInSeconds, string directoryPath, string command, params string[] arguments)
        {
            StringBuilder argumentsBuffer = GetEscapedArgumentsBuffer();
            argumentsBuffer.Length = 0;
            for (int argumentIndex = 0; argumentIndex < arguments.Length; ++argumentIndex)
            {
                argumentsBuffer.AppendFormat(" \"{0}\"", CommandSplitter.EscapeQuotedArgument(arguments[argumentIndex]));
            }

            XPathNodeIterator result = this.ExecuteCommandWithArgumentsWithTimeoutNoReturn(timeoutInSeconds, directoryPath, command, argumentsBuffer.ToString());

            ReturnEscapedArgumentsBuffer();
            return result;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Splits a full command line into program and arguments. The first token becomes the
        /// command, and tokens 1 through Count - 1 are joined back by GetArgsRange. For a line with
        /// three tokens, token 0 is the command and tokens 1 and 2 form the argument string.
        /// </summary>
        public XPathNodeIterator ExecuteInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string commandLine)
        {
            // Held for the whole split and run, since the runner clears and refills the shared
            // chunk lists.
            lock (mSyncRoot)
            {
                // If the splitter finds no tokens, both strings stay empty and the runner is still
                // called with an empty command.
                string command = string.Empty;
                string arguments = string.Empty;
                CommandSplitter splitter = new CommandSplitter(commandLine);
                if (splitter.Count > 0)
                {
                    command = splitter[0];
                    arguments = splitter.GetArgsRange(1, splitter.Count - 1);
                }
                return this.ExecuteCommandWithArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, arguments);
            } //~ end of lock
        }

        /// <summary>
        /// Default timeout with the caller's directory; the inner call takes the same lock again on
        /// this thread.
        /// </summary>
        public XPathNodeIterator ExecuteInDirectory(string directoryPath, string commandLine)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteInDirectoryWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, commandLine);
            }
        }

        /// <summary>
        /// Both defaults from construction are used; the command line is split by
        /// ExecuteInDirectoryWithTimeout.
        /// </summary>
        public XPathNodeIterator Execute(string commandLine)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteInDirectoryWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, commandLine);
            }
        }

        /// <summary>
        /// Default directory with the caller's timeout, which is used as given even below the
        /// 120-second floor applied to the default.
        /// </summary>
        public XPathNodeIterator ExecuteWithTimeout(long timeoutInSeconds, string commandLine)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteInDirectoryWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, commandLine);
            }
        }

        /// <summary>
        /// Unlike the command-line entry points, program and arguments arrive separately, and the
        /// argument string is passed on untouched, with no splitting or quoting.
        /// </summary>
        public XPathNodeIterator ExecuteProgramWithArgumentsInDirectory(string directoryPath, string program, string arguments)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, program, arguments);
            }
        }

        /// <summary>
        /// Most direct public route to the ordinary runner: timeout, directory, program and
        /// arguments all come from the caller.
        /// </summary>
        public XPathNodeIterator ExecuteProgramWithArgumentsInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string program, string arguments)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithArgumentsWithTimeout(timeoutInSeconds, directoryPath, program, arguments);
            }
        }

        /// <summary>
        /// Fills in the default directory and reaches the runner through
        /// ExecuteProgramWithArgumentsInDirectory, which adds the default timeout.
        /// </summary>
        public XPathNodeIterator ExecuteProgramWithArguments(string program, string arguments)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteProgramWithArgumentsInDirectory(this.mDefaultExecuteInDirectoryPath, program, arguments);
            }
        }

        /// <summary>
        /// Default directory with the caller's timeout, routed through
        /// ExecuteProgramWithArgumentsInDirectoryWithTimeout.
        /// </summary>
        public XPathNodeIterator ExecuteProgramWithArgumentsWithTimeout(long timeoutInSeconds, string program, string arguments)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteProgramWithArgumentsInDirectoryWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, program, arguments);
            }
        }

        /// <summary>
        /// Runs command with no arguments, so the argument string is empty, and defaults supply
        /// directory and timeout. The overloads that follow take one to twenty arguments, each
        /// quoted separately.
        /// </summary>
        public XPathNodeIterator ExecuteCommand(string command)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command);
            }
        }

        /// <summary>
        /// The only public route to the NoReturn runner. It runs command with no arguments and logs
        /// its output under the log directory, so the instance must come from the four-argument
        /// constructor.
        /// </summary>
        public XPathNodeIterator ExecuteCommandNoReturn(string command)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeoutNoReturn(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command);
            }
        }

        /// <summary>
        /// One argument produces a string of one space, a quote, the escaped argument and a closing
        /// quote.
        /// </summary>
        public XPathNodeIterator ExecuteCommand(string command, string argument1)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1);
            }
        }

        /// <summary>
        /// Two arguments give two quoted groups in the order given, with argument1 always first on
        /// the command line.
        /// </summary>
        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2);
            }
        }

        /// <summary>
        /// The params array holds the arguments in declaration order, and the builder appends them
        /// in that order.
        /// </summary>
        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9)
        {
            lock (mSyncRoot)
            {
                // Nine arguments produce nine quoted groups, each led by its own space, so the
                // string starts with a space and has no trailing one.
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11)
        {
            lock (mSyncRoot)
            {
                // From eleven arguments upward the call is split over lines, but the params array
                // is built the same way.
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11,
                    argument12);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13,
                    argument14);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18);
            }
        }

        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18, string argument19)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18, argument19);
            }
        }

        /// <summary>
        /// Twenty arguments is the largest fixed overload; a longer list must be passed as a
        /// ready-made string through ExecuteProgramWithArguments, which skips the per-argument
        /// quoting.
        /// </summary>
        public XPathNodeIterator ExecuteCommand(string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18, string argument19, string argument20)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18, argument19, argument20);
            }
        }

        /// <summary>
        /// Caller's timeout with the default directory and no arguments; the timeout is not raised
        /// to the 120-second floor.
        /// </summary>
        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command);
            }
        }

        /// <summary>
        /// One argument under the caller's timeout, quoted exactly as in the ExecuteCommand
        /// overloads.
        /// </summary>
        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10)
        {
            lock (mSyncRoot)
            {
                // Ten arguments under a caller-supplied timeout; only the timeout differs from the
                // matching ExecuteCommand overload.
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11,
                    argument12);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13,
                    argument14);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18, string argument19)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18, argument19);
            }
        }

        public XPathNodeIterator ExecuteCommandWithTimeout(long timeoutInSeconds, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18, string argument19, string argument20)
        {
            lock (mSyncRoot)
            {
                // Largest timeout overload, with twenty quoted arguments, run in the default
                // directory.
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, this.mDefaultExecuteInDirectoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18, argument19, argument20);
            }
        }

        /// <summary>
        /// Caller's directory with the default timeout and no arguments; the directory is passed on
        /// unchecked.
        /// </summary>
        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command);
            }
        }

        /// <summary>
        /// A single argument run in the caller's directory under the clamped default timeout.
        /// </summary>
        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command, argument1);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command, argument1, argument2);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command, argument1, argument2, argument3);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10)
        {
            lock (mSyncRoot)
            {
                // Ten arguments in a caller-chosen directory; apart from the directory, this
                // matches the ten-argument ExecuteCommand overload.
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11,
                    argument12);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13,
                    argument14);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18, string argument19)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18, argument19);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectory(string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18, string argument19, string argument20)
        {
            lock (mSyncRoot)
            {
                // Largest directory overload, with twenty quoted arguments under the default
                // timeout.
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(this.mDefaultTimeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18, argument19, argument20);
            }
        }

        /// <summary>
        /// Every setting comes from the caller here: timeout, directory and command, with an empty
        /// argument string.
        /// </summary>
        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command);
            }
        }

        /// <summary>
        /// One quoted argument with caller-supplied timeout and directory; neither default is used.
        /// </summary>
        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argument1);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argument1, argument2);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argument1, argument2, argument3);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10)
        {
            lock (mSyncRoot)
            {
                // Ten arguments with caller-supplied timeout and directory, passed unchanged to
                // the shared argument builder.
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11,
                    argument12);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13,
                    argument14);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10,
            string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18, string argument19)
        {
            lock (mSyncRoot)
            {
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18, argument19);
            }
        }

        public XPathNodeIterator ExecuteCommandInDirectoryWithTimeout(long timeoutInSeconds, string directoryPath, string command, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18, string argument19, string argument20)
        {
            lock (mSyncRoot)
            {
                // Largest fully explicit overload: twenty quoted arguments with the caller's
                // timeout and directory, still serialized by the instance lock.
                return this.ExecuteCommandWithVariableArgumentsWithTimeout(timeoutInSeconds, directoryPath, command,
                    argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12,
                    argument13, argument14, argument15, argument16, argument17, argument18, argument19, argument20);
            }
        }
        #endregion
    }
}
