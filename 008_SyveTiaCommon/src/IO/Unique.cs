/*
 * Hands out unique temporary file paths for the process. They live in a folder under the system
 * temp path named with the process id, and that folder is removed when the process exits. A shared
 * counter guarded by a lock supplies the file names.
 */
using System;
using System.IO;

namespace SyveTia.Common.IO
{
	public class Unique
	{
		#region Static Fields

		static object smLock = new object ();
		static int smCounter = 0;
		static string smUniqueProcessTempPath;

		#endregion

		#region Static Construction

		static Unique ()
		{
			int processId = System.Diagnostics.Process.GetCurrentProcess ().Id;
			smUniqueProcessTempPath = System.IO.Path.Combine (
				System.IO.Path.Combine (
					System.IO.Path.GetTempPath (), "SyveTia"
				),
				string.Format ("Temp.{0}", processId)
			);

			// The exit handler deletes the per-process folder, so files left behind by callers do
			// not pile up across runs.
			AppDomain.CurrentDomain.ProcessExit += new EventHandler (AppDomain_ProcessExit);
		}

		static void AppDomain_ProcessExit (object sender, EventArgs e)
		{
			FileUtil.DeleteDirectory (smUniqueProcessTempPath, true, false);
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Returns a path without creating the file, but creates the folder if it is missing. The
		/// counter grows even when folder creation throws, so a number is never handed out twice;
		/// for example, the first call yields ww1. The loop either succeeds on its first pass or
		/// rethrows.
		/// </summary>
		public static string GetUniqueTempFilePath ()
		{
			string uniqueFilePath = null;
			lock (smLock) {
				while (uniqueFilePath == null) {
					try {
						++smCounter;
						string fileName = string.Format ("ww{0}", smCounter);
						uniqueFilePath = System.IO.Path.Combine (smUniqueProcessTempPath, fileName);

						// create the path after constructing the local file path in order to create the directory
						if (!LongPathIO.DirectoryExists (smUniqueProcessTempPath)) {
							LongPathIO.CreateDirectory (smUniqueProcessTempPath);
						}
					} catch {
						uniqueFilePath = null;
						//	the folder cannot be created, so report the failure to the caller
						throw;
					}
				}
			}
			return uniqueFilePath;
		}

		#endregion
	}
}
