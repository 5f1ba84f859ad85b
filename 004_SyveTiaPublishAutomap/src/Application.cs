/*
 * Starts the command-line automap publisher: it makes redirected console streams use UTF-8,
 * handles a version request, hooks an unhandled-exception reporter, registers the command-line
 * project conversion service and runs the automap application. Any exception escaping that
 * sequence is turned into a single text made from the whole inner-exception chain, and the process
 * ends at once.
 */
using System;
using System.IO;
using System.Reflection;
using SyveTia.Common;
using SyveTia.Common.Util;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Services;
using SyveTia.Automap.Core;
using SyveTia.Publish.Core;

namespace SyveTia.Publish.Automap
{
    public class Application
    {
        [STAThread]
        private static void Main(string[] args)
        {
            if (Console.IsOutputRedirected)
            {
                // Redirected output gets a UTF-8 writer with no byte order mark, so piped or file
                // output doesn't begin with BOM bytes; AutoFlush pushes each write through
                // straight away.
                Console.SetOut(new StreamWriter(Console.OpenStandardOutput(), new System.Text.UTF8Encoding(false)) { AutoFlush = true });
            }
            if (Console.IsErrorRedirected)
            {
                Console.SetError(new StreamWriter(Console.OpenStandardError(), new System.Text.UTF8Encoding(false)) { AutoFlush = true });
            }

            try
            {
                // When this reports true, Main returns before any handler or service is
                // registered.
                if (PublisherApplication.PrintVersionAndExit(args) == true)
                    return;

                // Report any unhandled exception through the error reporter
                var applicationExceptionReporter = new ApplicationExceptionReporter("crash-reports@mailhost.example");
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(applicationExceptionReporter.OnException);

                // Registration comes before Run so the service is in place when Run starts.
                AutomapApplication.Instance.Services.AddService(typeof(IProjectConversionService), Singleton<CLIProjectConversionService>.Instance);
                AutomapApplication.Instance.Run(args);
            }
            catch (OutOfMemoryException e)
            {
                // Catch out of memory exceptions that would otherwise crash the app, 
                // so the user can see a helpful message rather than a system dialog.
                Exception ex = e;
                string FATAL_ERROR = Strings.OutOfMemory + "\n";
                FATAL_ERROR += string.Format(
                    "{0}: Low-level application exception occurred.\n",
                    Path.GetFileName(System.Reflection.Assembly.GetEntryAssembly().Location));
                // Walks the exception chain from the outermost exception inward, adding each
                // message and stack trace, until InnerException is null.
                while (ex != null)
                {
                    FATAL_ERROR += ex.Message + "\n";
                    FATAL_ERROR += ex.StackTrace;
                    ex = ex.InnerException;
                }
                // FailFast ends the process immediately with this message and runs no further
                // catch or finally blocks.
                Environment.FailFast(FATAL_ERROR);
            }
            catch (Exception e)
            {
                // Catch non-recoverable exceptions that would otherwise crash the app, 
                // with a nicer message for the error report.
                Exception ex = e;
                string FATAL_ERROR = string.Format(
                    "{0}: Low-level application exception occurred.\n",
                    Path.GetFileName(System.Reflection.Assembly.GetEntryAssembly().Location));
                while (ex != null)
                {
                    FATAL_ERROR += ex.Message + "\n";
                    FATAL_ERROR += ex.StackTrace;
                    ex = ex.InnerException;
                }
                Environment.FailFast(FATAL_ERROR);
            }
        }
    }
}
