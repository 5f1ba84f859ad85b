/*
 * Runs an external command as a child process with stdin, stdout and stderr redirected and a
 * tool-specific environment, and returns its exit code, or -1 when it fails to start, throws,
 * times out or is aborted. Two background threads read stdout and stderr while the calling thread
 * polls for exit, abort or timeout every 10 ms. The reader threads hand each chunk to the
 * subscribed events, or to the file events, which also get the target path. A process that is
 * still running at the end is killed together with every descendant found from a parent-id map.
 * Each run holds the instance lock, because the current process and the output path live in
 * instance fields.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

using System.Collections.Generic;
using System.Threading;
using System.Management;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Common.Xsl.Extension;



namespace SyveTia.Common.Util {
	public class Exec {
		/// <summary>
		/// Only the first bufferLength characters of buffer are valid. The same array is refilled
		/// by the next read, so a handler has to consume or copy the data before it returns.
		/// </summary>
		public delegate void AppendHandler(char[] buffer, int bufferLength);
		/// <summary>
		/// Same contract as AppendHandler, plus the path stored in mOutputFilePath when the reader
		/// thread calls the handler.
		/// </summary>
		public delegate void AppendToFileHandler(char[] buffer, int bufferLength, string filePath);

		/// <summary>
		/// Each thread gets its own builder. It is created lazily in the getter because a field
		/// initializer on a ThreadStatic field would run only for the first thread.
		/// </summary>
		[ThreadStatic]
		private static StringBuilder smEscapedArgumentsBuffer;
		private static System.Text.StringBuilder GetEscapedArgumentsBuffer() {
			if (smEscapedArgumentsBuffer == null) {
				const int bufferCapacity = 8192;
				smEscapedArgumentsBuffer = new System.Text.StringBuilder(bufferCapacity);
			}
			return smEscapedArgumentsBuffer;
		}

		/// <summary>
		/// Per-thread buffer, so the stdout and stderr reader threads, which run at the same time,
		/// never write into each other's array.
		/// </summary>
		[ThreadStatic]
		private static Char[] smCharArray;
		private static char[] GetCharArray() {
			if (smCharArray == null) {
				const int bufferSize = 8192;
				smCharArray = new char[bufferSize];
			}
			return smCharArray;
		}

		/// <summary>
		/// Returns 0 whenever the parent cannot be found, whether the stat file fails to parse, WMI
		/// fails or the process has gone. Callers treat 0 as having no parent.
		/// </summary>
		private static int GetParentProcessId(Process process) {
			int parentProcessId = 0;
			try {
				// Without WMI (Linux) the parent is the fourth field of /proc/<pid>/stat, read after
				// the ')' that closes the command name, which may hold spaces.
				string statPath = String.Format("/proc/{0}/stat", process.Id);
				if (System.IO.File.Exists(statPath)) {
					string stat = System.IO.File.ReadAllText(statPath);
					// Example: for "123 (my cmd) S 1 ..." the substring starts at "S 1 ...", and
					// element 1 of the split is "1".
					return Convert.ToInt32(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
				}
				// Used when no /proc stat file exists. It queries the WMI Win32_Process instance
				// whose handle equals the process id.
				using (ManagementObject instance = new ManagementObject(String.Format("win32_process.handle='{0}'", process.Id))) {
					instance.Get();
					parentProcessId = Convert.ToInt32(instance["ParentProcessId"]);
				}
			} catch {
			}
			return parentProcessId;
		}

		/// <summary>
		/// Maps each process id to the list of its direct children. An entry is created for every
		/// process and for every nonzero parent id seen, so leaf processes map to empty lists. If
		/// enumeration throws, the map built so far is returned.
		/// </summary>
		private static Dictionary<int, List<Process>> BuildProcessTree() {
			Dictionary<int, List<Process>> process_tree = new Dictionary<int, List<Process>>();
			try {
				foreach (Process process in Process.GetProcesses()) {
					if (!process_tree.ContainsKey(process.Id)) {
						process_tree.Add(process.Id, new List<Process>());
					}

					int parent_id = GetParentProcessId(process);
					if (parent_id != 0) {
						if (!process_tree.ContainsKey(parent_id)) {
							process_tree.Add(parent_id, new List<Process>());
						}
						process_tree[parent_id].Add(process);
					}
				}
			} catch {
			}

			return process_tree;
		}
		/// <summary>
		/// Kills depth-first, so every child subtree goes before its parent. A process whose id is
		/// absent from the map is not killed, and failures of Kill are ignored.
		/// </summary>
		private static void KillProcessTree(Dictionary<int, List<Process>> process_tree, Process process) {
			if (process_tree.ContainsKey(process.Id)) {
				List<Process> children = process_tree[process.Id];
				// The entry is removed before recursing, so a process reached twice, or a
				// parent-id cycle, ends the recursion instead of looping.
				process_tree.Remove(process.Id);
				foreach (Process child in children) {
					KillProcessTree(process_tree, child);
				}
				try {
					process.Kill();
				} catch {
				}
			}

		}
		/// <summary>
		/// Resolves the python and nodejs helper locations through the mapped URI resolver and
		/// writes them into PATH. It must be called before Start, because the environment is copied
		/// into the child when it starts.
		/// </summary>
		public static void SetProcessStartInfo(ProcessStartInfo startInfo) {
			URI uri = new URI(new MappingUrlResolver(new UriReplaceSchemeMapper(SyveTiaContainerApplication.GetService<IUriMapper>()), null));

			string wwhelperPython = uri.AsFilePath("wwhelper:python");
			string wwhelperNodejs = uri.AsFilePath("wwhelper:nodejs");
			// PATH is replaced, not extended, so the child finds executables only in these two
			// directories.
			string envPath = wwhelperPython + Path.PathSeparator + wwhelperNodejs;

			// Redirecting the standard streams and editing EnvironmentVariables both require
			// UseShellExecute to be false.
			startInfo.UseShellExecute = false;
			startInfo.RedirectStandardInput = true;
			startInfo.RedirectStandardOutput = true;
			startInfo.RedirectStandardError = true;
			startInfo.CreateNoWindow = true;
			startInfo.WindowStyle = ProcessWindowStyle.Hidden;

			// WW-37873 Point PATH at the helper installs
			startInfo.EnvironmentVariables[@"PATH"] = envPath;


			// WW-37873 remove any PYTHON? variables to avoid this installation interferring with builds/runs
			List<string> variables = new List<string>();
			// Matching keys are collected first and removed in a second loop, because removing
			// from the dictionary while enumerating it would throw.
			foreach (string key in startInfo.EnvironmentVariables.Keys)
			{
				// The match is case-insensitive. For example, PYTHONPATH and pythonhome are
				// removed, while PYTHONIOENCODING and PYTHONUTF8 are kept.
				if (key.StartsWith("PYTHON", StringComparison.OrdinalIgnoreCase))
				{
					// don't exclude just our own, exclude all of them but the encoding settings

					if (!key.Equals("PYTHONIOENCODING", StringComparison.OrdinalIgnoreCase))
					{
						if (!key.Equals("PYTHONUTF8", StringComparison.OrdinalIgnoreCase))
						{
							variables.Add(key);
						}
					}
				}
			}
			foreach (string key in variables)
			{
				startInfo.EnvironmentVariables.Remove(key);
			}
			// Tell the Python subprocess not to enumerate user-level site-packages — same isolation
			// behavior as -I, but without breaking the <script> directive's script-mutex which uses
			// multiprocessing.Lock and therefore requires the _multiprocessing C extension (which
			// -I would filter out of sys.path).
			startInfo.EnvironmentVariables[@"PYTHONNOUSERSITE"] = "1";

		}

		// propaged events so we only have a single thread to start process, reading from stdio
		private event AppendHandler mAppendOutput;
		private event AppendHandler mAppendError;
		private event AppendToFileHandler mAppendToFileError;
		private event AppendToFileHandler mAppendToFileOutput;

		/// <summary>
		/// Every Execute method holds this lock for the whole run. SyncRoot exposes it so callers
		/// can serialize their own work with a run.
		/// </summary>
		private readonly object mSyncRoot = new object();
		public Exec() {
			mProcess = null;
		}
		public object SyncRoot {
			get { return mSyncRoot; }
		}

		/// <summary>
		/// The public events only forward subscriptions to the private delegates, which the reader
		/// threads read when they start.
		/// </summary>
		public event AppendHandler AppendOutputEvent {
			add { mAppendOutput += value; }
			remove { mAppendOutput -= value; }
		}
		public event AppendHandler AppendErrorEvent {
			add { mAppendError += value; }
			remove { mAppendError -= value; }
		}
		public event AppendToFileHandler AppendToFileOutputEvent {
			add { mAppendToFileOutput += value; }
			remove { mAppendToFileOutput -= value; }
		}
		public event AppendToFileHandler AppendToFileErrorEvent {
			add { mAppendToFileError += value; }
			remove { mAppendToFileError -= value; }
		}

		/// <summary>
		/// Reads while the child runs, sleeping 1 ms between reads. Read blocks until data arrives
		/// or the stream ends, and the handler may be called with a count of 0 at end of stream.
		/// </summary>
		private void ReadBuffer(StreamReader streamReader, AppendHandler appendHandler) {
			char[] charArray = GetCharArray();

			int charactersRead;
			while (!mProcess.HasExited) {
				charactersRead = streamReader.Read(charArray, 0, charArray.Length);
				if (appendHandler != null) {
					appendHandler.Invoke(charArray, charactersRead);
				}
				Thread.Sleep(1);
			}
			// After exit, drains whatever is still buffered in the pipe, so output written just
			// before exit is not lost.
			while (!streamReader.EndOfStream) {
				charactersRead = streamReader.Read(charArray, 0, charArray.Length);
				if (appendHandler != null) {
					appendHandler.Invoke(charArray, charactersRead);
				}
			}
		}
		private void ReadBuffer(StreamReader streamReader, AppendToFileHandler appendHandler) {
			char[] charArray = GetCharArray();

			int charactersRead;
			while (!mProcess.HasExited) {
				charactersRead = streamReader.Read(charArray, 0, charArray.Length);
				if (appendHandler != null) {
					appendHandler.Invoke(charArray, charactersRead, mOutputFilePath);
				}
				Thread.Sleep(1);
			}
			while (!streamReader.EndOfStream) {
				charactersRead = streamReader.Read(charArray, 0, charArray.Length);
				if (appendHandler != null) {
					appendHandler.Invoke(charArray, charactersRead, mOutputFilePath);
				}
			}
		}
		/// <summary>
		/// The stream is read even with no subscriber, so a child that writes a lot cannot block on
		/// a full pipe.
		/// </summary>
		private void ReadStandardOutput() {
			if (mProcess != null) {
				ReadBuffer(mProcess.StandardOutput, mAppendOutput);
			}
		}
		private void ReadStandardError() {
			if (mProcess != null) {
				ReadBuffer(mProcess.StandardError, mAppendError);
			}
		}
		/// <summary>
		/// File variants of the readers, started only by ExecuteCommandWithStringArgumentsNoReturn.
		/// </summary>
		private void ReadStandardOutputToFile() {
			if (mProcess != null) {
				ReadBuffer(mProcess.StandardOutput, mAppendToFileOutput);
			}
		}
		private void ReadStandardErrorToFile() {
			if (mProcess != null) {
				ReadBuffer(mProcess.StandardError, mAppendToFileError);
			}
		}

		/// <summary>
		/// Returns the child's exit code only when it exits before an abort or the timeout; in
		/// every other case it returns -1. The whole run holds mSyncRoot, so concurrent calls on
		/// one instance run one after another.
		/// </summary>
		public int ExecuteCommandWithStringArguments(Logging.IProgress progress, System.Int64 timeoutInSeconds, string workingDirectoryPath, string command, string arguments) {
			int exitCode = -1;
			lock (mSyncRoot) {
				// If an abort is already requested, nothing starts and -1 is returned.
				if (!progress.Abort) {
					Thread stdoutThread = null;
					Thread stderrThread = null;
					try {
						mProcess = new Process();
						mProcess.StartInfo = new ProcessStartInfo();
						mProcess.StartInfo.FileName = command;
						mProcess.StartInfo.Arguments = arguments;
						SetProcessStartInfo(mProcess.StartInfo);
						// A missing or nonexistent working directory is skipped, so the child
						// inherits the current directory.
						if (LongPathIO.DirectoryExists(workingDirectoryPath)) {
							mProcess.StartInfo.WorkingDirectory = workingDirectoryPath;
						}
						Logging.Log.User.Info(Resources.Messages.ExecuteFormat(command, arguments));

						// If Start returns false, no reader threads start, nothing is logged and
						// the result stays -1.
						if (mProcess.Start()) {
							// create the stdio reading threads
							stdoutThread = new Thread(ReadStandardOutput);
							stdoutThread.Start();
							stderrThread = new Thread(ReadStandardError);
							stderrThread.Start();
							Org.Mentalis.Utilities.StopWatch stop_watch = new Org.Mentalis.Utilities.StopWatch();
							stop_watch.Reset();
							// A timeout of zero or less gives timeoutTicks 0, which waits with no
							// limit. For example, 30 seconds gives 300000, compared against
							// stop_watch.Peek(). The loop stops on exit, on abort or when the
							// limit is reached.
							for (Int64 timeoutTicks = (timeoutInSeconds <= 0) ? 0 : timeoutInSeconds * 10000; !mProcess.HasExited && !progress.Abort && (timeoutTicks == 0 || (timeoutTicks > 0 && stop_watch.Peek() < timeoutTicks)); Thread.Sleep(10)) ;
							// The reader threads are joined before the exit code is read, so every
							// chunk has gone to the handlers before the method returns.
							if (mProcess.HasExited) {
								stdoutThread.Join();
								stdoutThread = null;
								stderrThread.Join();
								stderrThread = null;
								exitCode = mProcess.ExitCode;
							} else {
								// Reached on abort or timeout: the readers are aborted, and then
								// the child and its descendants are killed.
								stdoutThread.Abort();
								stdoutThread = null;
								stderrThread.Abort();
								stderrThread = null;
								KillProcessTree(BuildProcessTree(), mProcess);
								// A timeout is logged only when the user did not abort, so an
								// abort stays silent.
								if (!progress.Abort) {
									Logging.Log.User.Error(Resources.Messages.ExecuteTimedOutFormat(command, arguments));
								}
							}
						}
					} catch (OutOfMemoryException) {
						// OutOfMemoryException propagates. Every other exception is logged, with
						// each message in its inner-exception chain, and the method returns -1.
						throw;
					} catch (Exception exception) {
						Logging.Log.User.Error(Resources.Messages.ExecuteFailureFormat(command, arguments));
						for (Exception innerException = exception;
							innerException != null;
							innerException = innerException.InnerException) {
							Logging.Log.User.Error(innerException.Message);
						}
					} finally {
						// The thread fields are still set here only if an exception happened after
						// the threads started. The child is killed if it is still running, then
						// always closed and cleared from mProcess.
						if (stdoutThread != null) {
							stdoutThread.Abort();
							stdoutThread = null;
						}
						if (stderrThread != null) {
							stderrThread.Abort();
							stderrThread = null;
						}
						if (mProcess != null) {
							try {
								if (!mProcess.HasExited) {
									KillProcessTree(BuildProcessTree(), mProcess);
								}
							} catch (Exception) {
							}
							mProcess.Close();
							mProcess.Dispose();
							mProcess = null;
						}
					}
				}
			}

			return exitCode;
		}

		// WW-37873 This method is exactly like ExecuteCommandWithStringArguments but redirects stdout and stderr to files
		public int ExecuteCommandWithStringArgumentsNoReturn(Logging.IProgress progress, System.Int64 timeoutInSeconds, string workingDirectoryPath, string targetLogFilePath, string command, string arguments) {
			// Same flow as ExecuteCommandWithStringArguments, including the exit code or -1
			// result, but output goes to the AppendToFile events together with targetLogFilePath.
			int exitCode = -1;

			lock (mSyncRoot) {
				if (!progress.Abort) {
					Thread outputThread = null;
					Thread errorThread = null;
					try {
						mProcess = new Process();
						mProcess.StartInfo = new ProcessStartInfo();
						mProcess.StartInfo.FileName = command;
						mProcess.StartInfo.Arguments = arguments;
						SetProcessStartInfo(mProcess.StartInfo);
						if (LongPathIO.DirectoryExists(workingDirectoryPath)) {
							mProcess.StartInfo.WorkingDirectory = workingDirectoryPath;
						}
						Logging.Log.User.Info(Resources.Messages.ExecuteFormat(command, arguments));

						if (mProcess.Start()) {
							// create the stdio reading threads

							mOutputFilePath = targetLogFilePath;

							// mOutputFilePath was set just above, before these threads start, so
							// every file handler call sees the path for this run.
							outputThread = new Thread(ReadStandardOutputToFile);
							outputThread.Start();
							errorThread = new Thread(ReadStandardErrorToFile);
							errorThread.Start();
							Org.Mentalis.Utilities.StopWatch stop_watch = new Org.Mentalis.Utilities.StopWatch();
							stop_watch.Reset();
							for (Int64 max_time = (timeoutInSeconds <= 0) ? 0 : timeoutInSeconds * 10000; 
								!mProcess.HasExited && !progress.Abort && (max_time == 0 || (max_time > 0 && stop_watch.Peek() < max_time)); 
								Thread.Sleep(10)) ;
							if (mProcess.HasExited) {
								outputThread.Join();
								outputThread = null;
								errorThread.Join();
								errorThread = null;
								exitCode = mProcess.ExitCode;
							} else {
								outputThread.Abort();
								outputThread = null;
								errorThread.Abort();
								errorThread = null;
								KillProcessTree(BuildProcessTree(), mProcess);
								if (!progress.Abort) {
									Logging.Log.User.Error(Resources.Messages.ExecuteTimedOutFormat(command, arguments));
								}
							}
						}
					} catch (OutOfMemoryException) {
						throw;
					} catch (Exception exception) {
						Logging.Log.User.Error(Resources.Messages.ExecuteFailureFormat(command, arguments));
						for (Exception innerException = exception;
							innerException != null;
							innerException = innerException.InnerException) {
							Logging.Log.User.Error(innerException.Message);
						}
					} finally {
						if (outputThread != null) {
							outputThread.Abort();
							outputThread = null;
						}
						if (errorThread != null) {
							errorThread.Abort();
							errorThread = null;
						}
						if (mProcess != null) {
							try {
								if (!mProcess.HasExited) {
									KillProcessTree(BuildProcessTree(), mProcess);
								}
							} catch (Exception) {
							}
							mProcess.Close();
							mProcess.Dispose();
							mProcess = null;
						}
					}
				}
			}

			return exitCode;
		}

		/// <summary>
		/// Wraps each argument in double quotes, after CommandSplitter escaping, behind a leading
		/// space. For two arguments a and b this gives ` "a" "b"` (using their escaped forms); with
		/// no arguments it gives an empty string.
		/// </summary>
		public int ExecuteCommandWithArguments(Logging.IProgress progress, System.Int64 timeoutInSeconds, string workingDirectoryPath, string command, params string[] arguments) {
			// this is the only place we need to escape quotes in the argument list ...
			System.Text.StringBuilder escapedArguments = GetEscapedArgumentsBuffer();
			// The thread-static builder is reused, so it is emptied before use. ToString is taken
			// before the run starts.
			escapedArguments.Length = 0;
			for (int i = 0; i < arguments.Length; i++)
            {
				escapedArguments.AppendFormat(@" ""{0}""", CommandSplitter.EscapeQuotedArgument(arguments[i]));
			}
			return ExecuteCommandWithStringArguments(progress, timeoutInSeconds, workingDirectoryPath, command, escapedArguments.ToString());
		}

		/// <summary>
		/// Splits a full command line: the first token becomes the command, and the remaining Count
		/// - 1 tokens are rejoined by GetArgsRange.
		/// </summary>
		public int ExecuteCommandLine(Logging.IProgress progress, System.Int64 timeoutInSeconds, string workingDirectoryPath, string commandLine) {
			CommandSplitter commandSplitter = new CommandSplitter(commandLine);
			string command;
			string arguments;
			if (commandSplitter.Count > 0) {
				command = commandSplitter[0];
				arguments = commandSplitter.GetArgsRange(1, commandSplitter.Count - 1);
			} else {
				// An empty command makes Process.Start throw; the error is caught, logged, and the
				// method returns -1.
				command = string.Empty;
				arguments = string.Empty;
			}
			return ExecuteCommandWithStringArguments(progress, timeoutInSeconds, workingDirectoryPath, command, arguments);
		}

		/// <summary>
		/// The child of the current run. It is set only inside a locked Execute call and is null
		/// before and after.
		/// </summary>
		private Process mProcess;
		/// <summary>
		/// Not reset after a run, so it keeps the last target path until the next file run sets it.
		/// </summary>
		private string mOutputFilePath;
	}
}
