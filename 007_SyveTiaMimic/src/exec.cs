/*
 * Runs one child process at a time with redirected standard output and error, and streams both
 * through AppendOutputEvent and AppendErrorEvent. ExecuteCommandWithArguments quotes each argument
 * and calls ExecuteCommandWithStringArguments, which starts the process under mSyncRoot. That
 * method starts one background reader thread per stream and waits for the exit. mProcess and
 * mStopReading are shared between the executing thread, the reader threads and
 * HandleCancelKeyPress. To stop a child, a parent-to-children map is built from a WMI snapshot,
 * and the tree is killed depth first, deepest descendants before the process itself.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using System.Management;

namespace SyveTia.Mimic
{
  public class Exec
  {
    private const int SIZE_OF_BUFFER = 8192;

    /// <summary>
    /// ThreadStatic gives each thread its own buffers, so the two reader threads never share a char
    /// array; field initializers would run on one thread only, hence the lazy getters.
    /// </summary>
    [ThreadStatic] private static StringBuilder smEscapedArgumentsBuffer;
    [ThreadStatic] private static char[] smCharArray;

    // Bounded ten-second wait for each stream reading thread join.
    private const int DrainTimeoutMilliseconds = 10000;

    private Process mProcess;
    /// <summary>
    /// Volatile so that reader threads see a stop request written by the executing thread.
    /// </summary>
    private volatile bool mStopReading;

    /// <summary>
    /// ReadStandardOutput and ReadStandardError pass the delegate's current value, so handlers
    /// added after reading has started are not called for that run.
    /// </summary>
    private event AppendHandler mAppendOutput;
    private event AppendHandler mAppendError;

    private readonly object mSyncRoot = new object();

    public object SyncRoot
    {
      get { return mSyncRoot; }
    }

    public Exec()
    {
      mProcess = null;
      mStopReading = false;
    }

    public delegate void AppendHandler(char[] buffer,
                                       int bufferLength);

    public event AppendHandler AppendOutputEvent
    {
      add
      {
        mAppendOutput += value;
      }
      remove
      {
        mAppendOutput -= value;
      }
    }

    public event AppendHandler AppendErrorEvent
    {
      add
      {
        mAppendError += value;
      }
      remove
      {
        mAppendError -= value;
      }
    }

    /// <summary>
    /// Forwards chunks while the process runs, sleeping 1 ms between reads, then drains what
    /// remains until EndOfStream. Read returning 0 means end of stream and ends either loop. The
    /// buffer is reused for every chunk, so handlers must consume it before returning. Exceptions
    /// end the thread quietly.
    /// </summary>
    private void ReadBuffer(StreamReader streamReader,
                            AppendHandler appendHandler)
    {
      // Copied once, so the loops keep the same Process even after the finally block clears
      // mProcess.
      Process process = mProcess;
      char[] buffer = GetCharArray();
      try
      {
        while (process != null && !process.HasExited && !mStopReading)
        {
          int bytesRead = streamReader.Read(buffer, 0, buffer.Length);
          if (bytesRead <= 0) break;
          if (appendHandler != null) appendHandler.Invoke(buffer, bytesRead);
          Thread.Sleep(1);
        }
        while (!mStopReading && !streamReader.EndOfStream)
        {
          int bytesRead = streamReader.Read(buffer, 0, buffer.Length);
          if (bytesRead <= 0) break;
          if (appendHandler != null) appendHandler.Invoke(buffer, bytesRead);
        }
      }
      catch
      {
      }
    }

    private void ReadStandardOutput()
    {
      // The stream is read even with no subscriber, so a child writing a lot of output cannot
      // block on a full pipe.
      if (mProcess != null)
      {
        ReadBuffer(mProcess.StandardOutput, mAppendOutput);
      }
    }

    private void ReadStandardError()
    {
      if (mProcess != null)
      {
        ReadBuffer(mProcess.StandardError, mAppendError);
      }
    }

    /// <summary>
    /// Exceptions are swallowed because this runs inside the console's Ctrl+C handler, and the
    /// process may exit between the check and the kill.
    /// </summary>
    public void HandleCancelKeyPress(object sender,
                                     ConsoleCancelEventArgs eventArgs)
    {
      try
      {
        if (mProcess != null && !mProcess.HasExited)
        {
          KillProcessTree(BuildProcessTree(), mProcess);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Holds mSyncRoot for the whole run, so concurrent calls queue up. Returns the exit code, or
    /// -1 if starting or waiting throws; the messages of the exception and each inner exception go
    /// to standard error.
    /// </summary>
    public int ExecuteCommandWithStringArguments(string workingDirectoryPath,
                                                 string command,
                                                 string arguments)
    {
      int retcode = -1;

      // NOTE: In this version only one process can be executed at a time.  To change this
      //       behavior a new mechanism for keeping track of processes and their corresponding
      //       input and output streaming threads will have to be implemented.
      lock (mSyncRoot)
      {
        Thread standardOutputThread = null;

        Thread standardErrorThread = null;

        try
        {
          mProcess = new Process();

          // Reset because the previous run's finally block leaves it true, which would make the
          // new readers stop at once.
          mStopReading = false;

          mProcess.StartInfo = new ProcessStartInfo();

          mProcess.StartInfo.FileName = command;
          mProcess.StartInfo.Arguments = arguments;

          mProcess.StartInfo.UseShellExecute = false;

          mProcess.StartInfo.RedirectStandardOutput = true;
          mProcess.StartInfo.RedirectStandardError = true;

          // Child output is decoded as BOM-less UTF-8, the same encoding Program uses for its own
          // output.
          mProcess.StartInfo.StandardOutputEncoding = new UTF8Encoding(false);
          mProcess.StartInfo.StandardErrorEncoding = new UTF8Encoding(false);

          mProcess.StartInfo.CreateNoWindow = true;
          mProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

          // Missing directories are skipped, so the child then inherits this process's current
          // directory.
          if (Directory.Exists(workingDirectoryPath))
          {
            mProcess.StartInfo.WorkingDirectory = workingDirectoryPath;
          }

          if (mProcess.Start())
          {
            standardOutputThread = new Thread(new ThreadStart(ReadStandardOutput));

            standardOutputThread.IsBackground = true;
            standardOutputThread.Start();

            standardErrorThread = new Thread(new ThreadStart(ReadStandardError));

            standardErrorThread.IsBackground = true;
            standardErrorThread.Start();

            mProcess.WaitForExit();

            if(mProcess.HasExited)
            {
              retcode = mProcess.ExitCode;

              // Each join is bounded, so a reader still blocked in Read delays the return by at
              // most ten seconds per stream.
              standardOutputThread.Join(DrainTimeoutMilliseconds);
              standardOutputThread = null;
              standardErrorThread.Join(DrainTimeoutMilliseconds);
              standardErrorThread = null;
            }
            else
            {
              // Runs only if WaitForExit returns while HasExited is false; the stop flag is set
              // after the kill so the readers end instead of draining.
              KillProcessTree(BuildProcessTree(), mProcess);

              mStopReading = true;

              standardOutputThread.Join(DrainTimeoutMilliseconds);
              standardOutputThread = null;
              standardErrorThread.Join(DrainTimeoutMilliseconds);
              standardErrorThread = null;
            }
          }
        }
        catch (OutOfMemoryException)
        {
          throw;
        }
        catch (Exception exception)
        {
          for (Exception current = exception; current != null; current = current.InnerException)
          {
            Console.Error.WriteLine(current.Message);
          }
        }
        finally
        {
          // Kills anything still running, then disposes the Process and clears mProcess so
          // HandleCancelKeyPress sees no running child.
          mStopReading = true;
          standardOutputThread = null;
          standardErrorThread = null;

          if (mProcess != null)
          {
            try
            {
              if (!mProcess.HasExited)
              {
                KillProcessTree(BuildProcessTree(), mProcess);
              }
            }
            catch
            {
            }

            mProcess.Close();
            mProcess.Dispose();
            mProcess = null;
          }
        }
      }

      return retcode;
    }

    public int ExecuteCommandWithArguments(string workingDirectoryPath,
                                           string command,
                                           params string[] arguments)
    {
      // NOTE: This is necessary to avoid the Process class treating command line arguments as a
      //       single argument when a space is present and the argument is not enclosed in double
      //       quotes.  This change makes the ExecuteCommandWithArguments behave as if it was 
      //       invoked from a shell such as bash or the Windows command prompt.

      StringBuilder escapedArguments = GetEscapedArgumentsBuffer();

      escapedArguments.Length = 0;

      for (int index = 0; index < arguments.Length; index++)
      {
        AppendEscapedArgument(escapedArguments, arguments[index]);
      }

      return ExecuteCommandWithStringArguments(workingDirectoryPath, command, escapedArguments.ToString());
    }

    /// <summary>
    /// Wraps the argument in quotes after a leading space. Backslashes are doubled only before a
    /// quote or at the end, and a quote becomes backslash-quote. Example: a"b\ gives a, then 0*2+1
    /// = 1 backslash and the quote, then b; the trailing backslash is counted and doubled, so the
    /// output is space, quote, a\"b\\, quote. An empty argument becomes a space and two quotes, so
    /// it is not lost.
    /// </summary>
    private static void AppendEscapedArgument(StringBuilder buffer, string argument)
    {
      buffer.Append(" \"");
      int backslashes = 0;
      foreach (char character in argument)
      {
        if (character == '\\')
        {
          backslashes++;
          continue;
        }
        buffer.Append('\\', character == '"' ? backslashes * 2 + 1 : backslashes);
        backslashes = 0;
        buffer.Append(character);
      }
      buffer.Append('\\', backslashes * 2);
      buffer.Append('"');
    }

    /// <summary>
    /// Reused per thread; the caller clears it with Length = 0 before each use.
    /// </summary>
    private static StringBuilder GetEscapedArgumentsBuffer()
    {
      if (smEscapedArgumentsBuffer == null)
      {
        smEscapedArgumentsBuffer = new StringBuilder(SIZE_OF_BUFFER * 1);
      }
      return smEscapedArgumentsBuffer;
    }

    private static char[] GetCharArray()
    {
      if (smCharArray == null)
      {
        smCharArray = new char[SIZE_OF_BUFFER];
      }
      return smCharArray;
    }

    /// <summary>
    /// Maps each process ID to its parent ID through WMI's Win32_Process class. Any failure returns
    /// whatever was collected, possibly nothing.
    /// </summary>
    private static Dictionary<int, int> GetParentProcessIds()
    {
      Dictionary<int, int> result = new Dictionary<int, int>();
      try
      {
        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT ProcessId, ParentProcessId FROM Win32_Process"))
        using (ManagementObjectCollection processes = searcher.Get())
        {
          foreach (ManagementBaseObject processInfo in processes)
          {
            using (processInfo)
            {
              object processId = processInfo["ProcessId"];
              object parentProcessId = processInfo["ParentProcessId"];

              if (processId != null && parentProcessId != null)
              {
                result[Convert.ToInt32(processId)] = Convert.ToInt32(parentProcessId);
              }
            }
          }
        }
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// Every process in the snapshot gets a list of its children, and parent ID 0 is skipped. If
    /// the WMI map is empty, each list stays empty and a kill reaches only the root process.
    /// </summary>
    private static Dictionary<int, List<Process>> BuildProcessTree()
    {
      Dictionary<int, List<Process>> result = new Dictionary<int, List<Process>>();
      try
      {
        Dictionary<int, int> parentProcessIds = GetParentProcessIds();
        Process[] processes = Process.GetProcesses();
        foreach (Process process in processes)
        {
          if (!result.ContainsKey(process.Id))
          {
            result.Add(process.Id, new List<Process>());
          }
          int parentId;
          if (parentProcessIds.TryGetValue(process.Id, out parentId) && parentId != 0)
          {
            if (!result.ContainsKey(parentId))
            {
              result.Add(parentId, new List<Process>());
            }
            result[parentId].Add(process);
          }
        }
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// Removing the entry before recursing visits each ID at most once. Example: root 100 with
    /// child 200 and grandchild 300 kills 300, then 200, then 100. A process missing from the map
    /// is not killed.
    /// </summary>
    private static void KillProcessTree(Dictionary<int, List<Process>> process_tree, Process process)
    {
      if (process_tree.ContainsKey(process.Id))
      {
        List<Process> children = process_tree[process.Id];
        process_tree.Remove(process.Id);
        foreach (Process child in children)
        {
          KillProcessTree(process_tree, child);
        }
        try
        {
          process.Kill();
        }
        catch
        {
        }
      }
    }
  }
}
