namespace SyveTia.Publish.Core.Project
{
	using System;
	using System.Text;
	using System.IO;
	using System.Xml.XPath;
	using System.Xml.Xsl;
	using SyveTia.Common;
	using SyveTia.Common.IO.Path;
	using SyveTia.Common.Util;
	using SyveTia.Publish.Core.Common;
	using SyveTia.Publish.Core.Resources;

	internal static class ProjectConversionHelper
	{
		/// <summary>
		/// Overwrites any earlier ".bk" copy next to the project, so only the most recent
		/// pre-conversion state is kept.
		/// </summary>
		private static string BackupProjectFile(string projectFile)
		{
			string backupPath = projectFile + ".bk";
			LongPathIO.CopyFile(projectFile, backupPath, true);
			return backupPath;
		}

		public static bool Convert(string projectFile, Version projectVersion)
		{
			bool converted = false;
			// Convert 1.0 project file into a 2.0 project file
			if (VersionComparer.Default.Compare(projectVersion, new Version(1, 0, 0, 0)) == 0)
			{
				string backupPath = BackupProjectFile(projectFile);
				// The transform rewrites the file in place, which fails on a read-only file.
				FileUtil.UnsetReadOnly(projectFile);
				// If converted then success
				if (Convert1_0(projectFile))
				{
					converted = true;
				}
				// If not successful then copy backup back to path
				else
				{
					if (LongPathIO.FileExists(projectFile))
					{
						LongPathIO.DeleteFile(projectFile);
					}
					LongPathIO.MoveFile(backupPath, projectFile);
				}
			}

			return converted;
		}

		static private bool Convert1_0(string projectFile)
		{
			bool converted = false;
			// The stylesheet is written to a temporary file and removed in the finally block
			// whether or not the transform succeeds.
			string templatePath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
			try
			{
				// Cannot save XSLT to the embedded assembly becasue it can only
				// operate on a standard FileStream not a MemoryStream
				// or else we could have just used that
				LongPathIO.WriteAllText(templatePath, ConversionTemplates.Convert1_0, Encoding.UTF8);

				// The whole source is read into memory before the output stream truncates the same
				// file with FileMode.Create.
				XPathDocument doc = new XPathDocument(projectFile);
				XslCompiledTransform xsl = new XslCompiledTransform();
				xsl.Load(templatePath);

				using (FileStream outStream = new FileStream(projectFile, FileMode.Create, FileAccess.ReadWrite))
				{
					// Transoform takes the source file, runs through the
					// XSL and writes then new format into the out stream
					xsl.Transform(doc, null, outStream);
				}

				// Move the format folder to targets
				string projectDir = FileUtil.GetDirectoryName(projectFile);
				string friendlyFormatsDirPath = System.IO.Path.Combine(projectDir, "Formats");
				string targetsDirPath = System.IO.Path.Combine(projectDir, Globals.TargetsFolderName);

				if (LongPathIO.DirectoryExists(friendlyFormatsDirPath))
				{
					LongPathIO.MoveDirectory(friendlyFormatsDirPath, targetsDirPath);
				}

				converted = true;
			}
			catch (Exception)
			{
				converted = false;
			}
			finally
			{
				if (LongPathIO.FileExists(templatePath))
				{
					LongPathIO.DeleteFile(templatePath);
				}
			}

			return converted;
		}
	}
}
