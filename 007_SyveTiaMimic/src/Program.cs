/*
 * Runs the executable named by the MimicExecutable app setting, which sits in the same directory
 * as this assembly, and passes it this process's own arguments. It copies the child's standard
 * output and error to this console and returns the child's exit code. Main starts the child on a
 * worker thread, so the Ctrl+C handler can still kill the child tree while the main thread waits
 * in Join. ConfigureConsole records the console encoding and input mode before changing them.
 * RestoreConsole puts them back both from Main's finally block and from ProcessExit.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Threading;
using System.Configuration;
using System.Runtime.InteropServices;

namespace SyveTia.Mimic
{
  class Program
  {
    /// <summary>
    /// Win32 identifier passed to GetStdHandle to get the standard input handle.
    /// </summary>
    private const int STD_INPUT_HANDLE = -10;

    // Preserve user console selection: quick edit pauses console output when selecting text,
    // and extended flags must be set when toggling quick edit.
    private const uint ENABLE_QUICK_EDIT_MODE = 0x0040;
    private const uint ENABLE_EXTENDED_FLAGS = 0x0080;

    // Bounded wait for the worker thread after a cancel request.
    private const int CancelTimeoutMilliseconds = 10000;

    /// <summary>
    /// Written by ConfigureConsole and read by RestoreConsole; this flag lets only the first of the
    /// two restore paths reapply the saved input mode.
    /// </summary>
    private static bool smConsoleModeSaved;
    private static IntPtr smConsoleInputHandle;
    private static uint smConsoleMode;
    /// <summary>
    /// Stays null when output is redirected or the encoding change failed, which tells
    /// RestoreConsole not to touch OutputEncoding.
    /// </summary>
    private static Encoding smConsoleOutputEncoding;

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern IntPtr GetStdHandle(int stdHandle);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool GetConsoleMode(IntPtr consoleHandle, out uint mode);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool SetConsoleMode(IntPtr consoleHandle, uint mode);

    private static int Main(string[] args)
    {
      // Captured by the worker delegate; it stays -1 unless ExecuteCommandWithArguments returns a
      // value.
      int retcode = -1;

      ConfigureConsole();

      Exec exec = new Exec();

      string workingDirectoryPath = Directory.GetCurrentDirectory();

      FileInfo thisExecutable = new FileInfo(Assembly.GetExecutingAssembly().Location);

      string mimicFileName = System.Configuration.ConfigurationManager.AppSettings["MimicExecutable"];

      // The setting is resolved against the directory holding this assembly, not the current
      // directory, so the tool works from any working directory.
      FileInfo mimickedExecutable = new FileInfo(Path.Combine(thisExecutable.Directory.FullName, mimicFileName));

      string command = mimickedExecutable.FullName;

      // Passed through unchanged; Exec re-quotes each element so arguments containing spaces reach
      // the child intact.
      string[] arguments = args;

      Exec.AppendHandler appendOutputHandler = new Exec.AppendHandler(AppendOutputHandler);
      Exec.AppendHandler appendErrorHandler = new Exec.AppendHandler(AppendErrorHandler);

      exec.AppendOutputEvent += appendOutputHandler;
      exec.AppendErrorEvent += appendErrorHandler;

      // The child wrapper must run off the main thread so that the main thread's Console.CancelKeyPress
      // handler can run independently as the child blocks.

      ThreadStart invokeThreadStart = delegate()
      {
        retcode = exec.ExecuteCommandWithArguments(workingDirectoryPath, command, arguments);
      };
      Thread invokeThread = new Thread(invokeThreadStart);

      // Acts only while the worker runs: it kills the child tree, then waits at most ten seconds
      // for the worker. Cancel is never set, so the default Ctrl+C termination of this process
      // still follows.
      Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs eventArgs)
      {
        if (invokeThread.IsAlive)
        {
          exec.HandleCancelKeyPress(sender, eventArgs);
          invokeThread.Join(CancelTimeoutMilliseconds);
        }
      };

      try
      {
        invokeThread.Start();
        invokeThread.Join();
      }
      finally
      {
        // Unsubscribed before the console is restored, so no late chunk is written after the
        // encoding is switched back.
        exec.AppendOutputEvent -= appendOutputHandler;
        exec.AppendErrorEvent -= appendErrorHandler;
        RestoreConsole();
      }

      return retcode;
    }

    /// <summary>
    /// Called on Exec's stdout reader thread with a buffer that is reused, so the chunk is written
    /// before returning.
    /// </summary>
    private static void AppendOutputHandler(char[] buffer,
                                            int bufferLength)
    {
      Console.Out.Write(buffer, 0, bufferLength);
    }

    private static void AppendErrorHandler(char[] buffer,
                                           int bufferLength)
    {
      Console.Error.Write(buffer, 0, bufferLength);
    }

    private static void ConfigureConsole()
    {
      // Restores the console on exit paths that never reach Main's finally block.
      AppDomain.CurrentDomain.ProcessExit += delegate(object sender, EventArgs eventArgs)
      {
        RestoreConsole();
      };

      try
      {
        // Piped output gets a BOM-less UTF-8 writer with AutoFlush, so each forwarded chunk leaves
        // at once; a real console instead has its OutputEncoding switched, and the old value is
        // kept for restoring.
        if (Console.IsOutputRedirected)
        {
          Console.SetOut(new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true });
        }
        else
        {
          smConsoleOutputEncoding = Console.OutputEncoding;
          Console.OutputEncoding = new UTF8Encoding(false);
        }

        if (Console.IsErrorRedirected)
        {
          Console.SetError(new StreamWriter(Console.OpenStandardError(), new UTF8Encoding(false)) { AutoFlush = true });
        }
      }
      catch
      {
        // Clearing the saved encoding after a failure stops RestoreConsole from applying a value
        // that was never changed.
        smConsoleOutputEncoding = null;
      }

      try
      {
        IntPtr handle = GetStdHandle(STD_INPUT_HANDLE);
        uint mode;
        // Zero and -1 (INVALID_HANDLE_VALUE) are invalid handles, and GetConsoleMode fails when
        // stdin is not a console, so a redirected stdin leaves nothing saved.
        if (handle != IntPtr.Zero && handle != new IntPtr(-1) && GetConsoleMode(handle, out mode))
        {
          smConsoleInputHandle = handle;
          smConsoleMode = mode;
          smConsoleModeSaved = true;

          // Example: saved mode 0x67 becomes 0x67 & ~0x40 = 0x27, then 0x27 | 0x80 = 0xA7.
          SetConsoleMode(handle, (mode & ~ENABLE_QUICK_EDIT_MODE) | ENABLE_EXTENDED_FLAGS);
        }
      }
      catch
      {
      }
    }

    private static void RestoreConsole()
    {
      try
      {
        if (smConsoleModeSaved)
        {
          // Cleared before restoring, so a second call from the other restore path does nothing.
          smConsoleModeSaved = false;
          SetConsoleMode(smConsoleInputHandle, smConsoleMode | ENABLE_EXTENDED_FLAGS);
        }
      }
      catch
      {
      }

      try
      {
        if (smConsoleOutputEncoding != null)
        {
          Console.OutputEncoding = smConsoleOutputEncoding;
          smConsoleOutputEncoding = null;
        }
      }
      catch
      {
      }
    }
  }
}
