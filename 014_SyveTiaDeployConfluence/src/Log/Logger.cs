using System;
using System.IO;
using System.Configuration;

namespace SyveTia.Deploy.Confluence.Log
{
   /// <summary>
   /// Logger class library
   /// </summary>
   public class Logger
   {
      /// <summary>
      /// Runs once before first use, so every Write can assume the log directory already exists.
      /// </summary>
      static Logger()
      {
         smSyncLock = new object();
         // The log sits under the user's temp folder, e.g.
         // %TEMP%\SyveTia\ConfluenceClient\confluence.log.
         smLogPath = Path.Combine(Path.Combine(Path.Combine(Path.GetTempPath(), "SyveTia"), "ConfluenceClient"), "confluence.log");

         string logParent = Path.GetDirectoryName(smLogPath);
         string syveTiaParent = Path.GetDirectoryName(logParent);
         // Parent first, then child, so each CreateDirectory call has an existing parent.
         if (!Directory.Exists(syveTiaParent))
         {
            Directory.CreateDirectory(syveTiaParent);
         }
         if (!Directory.Exists(logParent))
         {
            Directory.CreateDirectory(logParent);
         }
      }

      /// <summary>
      /// Log a message as [Info] lvl
      /// </summary>
      /// <param name="message">Message to log, can be any string</param>
      public static void Info(string message)
      {
         Write(message, "Info");
      }

      /// <summary>
      /// Log a message as [Warn] lvl
      /// </summary>
      /// <param name="message">Message to log, can be any string</param>
      public static void Warn(string message)
      {
         Write(message, "Warn");
      }

      /// <summary>
      /// Log a message as [Error] lvl
      /// </summary>
      /// <param name="message">Message to log, can be any string</param>
      public static void Error(string message)
      {
         Write(message, "Error");
      }

      /// <summary>
      /// Wrtie a message to the log, be sure to prefix it with log lvl
      /// </summary>
      /// <param name="message">Message to log, can be any string</param>
      private static void Write(string message, string type)
      {
         // The lock serialises appends from several threads so lines from concurrent calls do not
         // interleave within the one file.
         lock (smSyncLock)
         {
            // Only write the log when debugging of the API is switched on
            string lvl = ConfigurationSettings.AppSettings["DebugApi"];
            // Logging stays off unless the DebugApi app setting is "true" in any letter case; a
            // missing setting also means off.
            if ((null != lvl) && (lvl.ToLower() == "true"))
            {
               // The file is opened and closed on every call so nothing stays locked between
               // messages.
               using (FileStream fs = new FileStream(smLogPath, FileMode.Append))
               {
                  using (StreamWriter sw = new StreamWriter(fs))
                  {
                     string line = string.Format("{0} {1} [{2}] {3}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString(), type, message);
                     sw.WriteLine(line);
                  }
               }
            }
         }
      }

      private static object smSyncLock;
      private static string smLogPath;
   }
}
