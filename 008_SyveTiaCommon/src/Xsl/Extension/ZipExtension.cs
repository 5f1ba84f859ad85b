/*
 * Exposes zip operations to XSLT: packing a whole directory, packing or adding the files listed by
 * a node set, and extracting an archive. Every public method catches failures and logs the message
 * of the exception and of each inner exception instead of throwing, so a stylesheet sees no error.
 * Node sets are resolved to wwzip:File elements. The source attribute of each names a file on
 * disk, and the optional zip-directory attribute names the folder inside the archive. Each entry
 * is named by that folder plus the source file name.
 */
using System;
using System.Xml.XPath;
using SyveTia.Common.Logging;
using System.IO.Compression;
using System.Text;
using System.IO;

namespace SyveTia.Common.Xsl.Extension
{
	/// <summary>
	/// Provides support for Zip operations.
	/// </summary>
	public class ZipExtension
	{
		public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Zip";

		/// <summary>
		/// Joins the in-archive folder and the file name with a slash and turns backslashes into
		/// slashes: docs\img with a.png gives docs/img/a.png, and an empty folder gives just a.png.
		/// </summary>
		static string ZipEntryPath(string paramDirectoryPath, string paramFileName)
		{
			string result;
			if (paramDirectoryPath.Length > 0)
			{
				result = string.Format("{0}/{1}", paramDirectoryPath, paramFileName);
			}
			else
			{
				result = paramFileName;
			}
			result = result.Replace('\\', '/');
			return result;
		}

		/// <summary>
		/// Compiled once in the constructor and shared by every node-set call to pick the
		/// wwzip:File children of a context node.
		/// </summary>
		readonly XPathExpression mFileExpression;

		/// <summary>
		/// Constructor to define xpath strings used for extraction.
		/// </summary>
		public ZipExtension()
		{
			System.Xml.NameTable nameTable = new System.Xml.NameTable();
			
			nameTable.Add("File");

			System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(nameTable);
			nsmgr.AddNamespace("wwzip", NameSpace);
			// Binding the prefix through the namespace manager lets the compiled expression match
			// File elements in this class's namespace; without SetContext the wwzip prefix would
			// be undefined when the expression is evaluated.
			mFileExpression = XPathExpression.Compile("./wwzip:File");
			mFileExpression.SetContext(nsmgr);
		}

		/// <summary>
		/// Zip compress the currenty directory.
		/// </summary>
		/// <param name="zipFilePath">The destination Zip file.</param>
		/// <param name="directoryPath">The directory to compress.</param>
		public void ZipDirectory(string zipFilePath, string directoryPath)
		{
			ZipDirectory(true, zipFilePath, directoryPath);
		}

		/// <summary>
		/// Zip store the currenty directory.
		/// </summary>
		/// <param name="zipFilePath">The destination Zip file.</param>
		/// <param name="directoryPath">The directory to compress.</param>
		public void ZipDirectoryWithoutCompression(string zipFilePath, string directoryPath)
		{
			ZipDirectory(false, zipFilePath, directoryPath);
		}

		void ZipDirectory(bool withCompression, string zipFilePath, string directoryPath)
		{
			try
			{
				// An existing archive is deleted first because CreateFromDirectory fails when the
				// destination file already exists.
				if (LongPathIO.FileExists(zipFilePath))
				{
					FileUtil.DeleteFile(zipFilePath, true, false);
				}

				// Optimal for the compressing entry points, NoCompression for the
				// WithoutCompression variants, which store files as they are.
				CompressionLevel compressionLevel = (withCompression == true) ? CompressionLevel.Optimal : CompressionLevel.NoCompression;

				// Passing false leaves out the directory's own name, so entries are named relative
				// to its contents.
				ZipFile.CreateFromDirectory(directoryPath, zipFilePath, compressionLevel, false);
			}
			catch (Exception exception)
			{
				// Logs the paths, then the message of each exception in the inner chain, outermost
				// first.
				Log.User.Error(string.Format("ZipDirectory Exception: zipFilePath: {0}: directoryPath: {1}", zipFilePath, directoryPath));

				while (exception != null)
				{
					Log.User.Error(exception.Message);
					exception = exception.InnerException;
				}
			}
		}

		/// <summary>
		/// Zip compress the currenty set.
		/// </summary>
		/// <param name="zipFilePath">The destination Zip file.</param>
		/// <param name="nodes">The node set to compress.</param>
		public void Zip(string zipFilePath, object nodes)
		{
			Zip(true, zipFilePath, nodes);
		}

		/// <summary>
		/// Zip store the currenty set.
		/// </summary>
		/// <param name="zipFilePath">The destination Zip file.</param>
		/// <param name="nodes">The node set to compress.</param>
		public void ZipWithoutCompression(string zipFilePath, object nodes)
		{
			Zip(false, zipFilePath, nodes);
		}

		void Zip(bool withCompression, string zipFilePath, object nodes)
		{
			try
			{
				// A navigator is first narrowed to its wwzip:File children; any other object type
				// creates no archive and logs nothing.
				if (nodes is XPathNavigator)
				{
					XPathNavigator navigator = nodes as XPathNavigator;
					Zip(withCompression, zipFilePath, navigator);
				}
				else if (nodes is XPathNodeIterator)
				{
					XPathNodeIterator nodeIterator = nodes as XPathNodeIterator;
					Zip(withCompression, zipFilePath, nodeIterator);
				}
			}
			catch (Exception exception)
			{
				Log.User.Error(string.Format("Zip Exception: zipFilePath: {0}", zipFilePath));

				while (exception != null)
				{
					Log.User.Error(exception.Message);
					exception = exception.InnerException;
				}
			}
		}

		void Zip(bool withCompression, string zipFilePath, XPathNavigator navigator)
		{
			XPathNodeIterator nodes = navigator.Select(mFileExpression);

			Zip(withCompression, zipFilePath, nodes);
		}

		void Zip(bool withCompression, string zipFilePath, XPathNodeIterator nodes)
		{
			if (LongPathIO.FileExists(zipFilePath))
			{
				FileUtil.DeleteFile(zipFilePath, true, false);
			}

			using (System.IO.FileStream fileStream = new FileStream(zipFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				using (ZipArchive zipArchive = new ZipArchive(fileStream, ZipArchiveMode.Create, false, Encoding.UTF8))
				{
					CompressionLevel compressionLevel = (withCompression == true) ? CompressionLevel.Optimal : CompressionLevel.NoCompression;

					// Peeks at the first node on a clone so the caller's iterator is not advanced.
					// If that node is not named File, the set is replaced by the wwzip:File
					// children of the first node only, so a set of several container elements
					// yields just the first container's files; this name test ignores the
					// namespace.
					XPathNodeIterator tempNodes = nodes.Clone();
					if (tempNodes.MoveNext() == true)
					{
						if (tempNodes.Current.LocalName != "File")
						{
							nodes = tempNodes.Current.Select(mFileExpression);
						}
					}
					while (nodes.MoveNext())
					{
						string sourceFilePath = string.Empty;
						string sourceDirectoryPathAndFile = string.Empty;
						
						XPathNavigator attributeNavigator;
						attributeNavigator = nodes.Current.Clone();
						// Each attribute is read on a fresh clone because MoveToAttribute moves
						// the navigator onto the attribute; only attributes without a namespace
						// match.
						if (attributeNavigator.MoveToAttribute("source", ""))
						{
							sourceFilePath = attributeNavigator.Value;
						}
						attributeNavigator = nodes.Current.Clone();
						if (attributeNavigator.MoveToAttribute("zip-directory", ""))
						{
							sourceDirectoryPathAndFile = attributeNavigator.Value;
						}

						// A File element with no source or an empty one is skipped silently, while
						// a source path that does not exist only logs a warning, so one missing
						// file never stops the rest.
						if (string.IsNullOrEmpty(sourceFilePath) == false)
						{
							if (LongPathIO.FileExists(sourceFilePath) == true)
							{
								// Only the file name of the source is kept: source C:\out\a.png
								// with zip-directory img becomes entry img/a.png.
								string entryFilePath = ZipEntryPath(sourceDirectoryPathAndFile, System.IO.Path.GetFileName(sourceFilePath));
								zipArchive.CreateEntryFromFile(sourceFilePath, entryFilePath, compressionLevel);
							}
							else
							{
								Log.User.Warn(string.Format("Unable to find file: {0}", sourceFilePath));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Zip additively compress the currenty set to an existing Zip file.
		/// </summary>
		/// <param name="zipFilePath">The destination Zip file.</param>
		/// <param name="nodes">The node set to compress.</param>
		public void ZipAdd(string zipFilePath, object nodes)
		{
			ZipAdd(true, zipFilePath, nodes);
		}

		/// <summary>
		/// Zip additively store the currenty set to an existing Zip file.
		/// </summary>
		/// <param name="zipFilePath">The destination Zip file.</param>
		/// <param name="nodes">The node set to compress.</param>
		public void ZipAddWithoutCompression(string zipFilePath, object nodes)
		{
			ZipAdd(false, zipFilePath, nodes);
		}

		void ZipAdd(bool withCompression, string zipFilePath, object nodes)
		{
			try
			{
				if (nodes is XPathNavigator)
				{
					XPathNavigator navigator = nodes as XPathNavigator;
					ZipAdd(withCompression, zipFilePath, navigator);
				}
				else if (nodes is XPathNodeIterator)
				{
					XPathNodeIterator nodeIterator = nodes as XPathNodeIterator;
					ZipAdd(withCompression, zipFilePath, nodeIterator);
				}
			}
			catch (Exception exception)
			{
				Log.User.Error(string.Format("ZipAdd Exception: zipFilePath: {0}", zipFilePath));

				while (exception != null)
				{
					Log.User.Error(exception.Message);
					exception = exception.InnerException;
				}
			}
		}

		void ZipAdd(bool withCompression, string zipFilePath, XPathNavigator navigator)
		{
			XPathNodeIterator nodes = navigator.Select(mFileExpression);

			ZipAdd(withCompression, zipFilePath, nodes);
		}

		void ZipAdd(bool withCompression, string zipFilePath, XPathNodeIterator nodes)
		{
			// OpenOrCreate lets this add to an existing archive or start a new one; Update mode
			// requires a stream that can both read and write.
			using (System.IO.FileStream fileStream = new FileStream(zipFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
			{
				using (ZipArchive zipArchive = new ZipArchive(fileStream, ZipArchiveMode.Update, false, Encoding.UTF8))
				{
					CompressionLevel compressionLevel = (withCompression == true) ? CompressionLevel.Optimal : CompressionLevel.NoCompression;

					XPathNodeIterator tempNodes = nodes.Clone();
					if (tempNodes.MoveNext() == true)
					{
						if (tempNodes.Current.LocalName != "File")
						{
							nodes = tempNodes.Current.Select(mFileExpression);
						}
					}
					while (nodes.MoveNext())
					{
						string sourceFilePath = string.Empty;
						string sourceDirectoryPathAndFile = string.Empty;
						
						XPathNavigator attributeNavigator;
						attributeNavigator = nodes.Current.Clone();
						if (attributeNavigator.MoveToAttribute("source", ""))
						{
							sourceFilePath = attributeNavigator.Value;
						}
						attributeNavigator = nodes.Current.Clone();
						if (attributeNavigator.MoveToAttribute("zip-directory", ""))
						{
							sourceDirectoryPathAndFile = attributeNavigator.Value;
						}

						if (string.IsNullOrEmpty(sourceFilePath) == false)
						{
							if (LongPathIO.FileExists(sourceFilePath) == true)
							{
								string entryFilePath = ZipEntryPath(sourceDirectoryPathAndFile, System.IO.Path.GetFileName(sourceFilePath));

								// An entry already at the same path is deleted first, so adding a
								// file replaces the old copy instead of leaving two entries with
								// one name: adding img/a.png twice keeps one entry.
								ZipArchiveEntry zipArchiveEntry = zipArchive.GetEntry(entryFilePath);
								if (zipArchiveEntry != null)
								{
									zipArchiveEntry.Delete();
								}
								zipArchive.CreateEntryFromFile(sourceFilePath, entryFilePath, compressionLevel);
							}
							else
							{
								Log.User.Warn(string.Format("Unable to find file: {0}", sourceFilePath));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Zip decompress into the targetDirectory.
		/// </summary>
		/// <param name="zipFilePath">The source Zip file.</param>
		/// <param name="targetDirectory">Target directory into which to extract.</param>
		public void ZipExtract(string zipFilePath, string targetDirectory)
		{
			try
			{
				// The target directory is deleted with all its contents before extracting, so
				// files not in the archive are lost; ExtractToDirectory would also fail on files
				// that already exist.
				if (LongPathIO.DirectoryExists(targetDirectory))
				{
					LongPathIO.DeleteDirectory(targetDirectory, true);
				}

				ZipFile.ExtractToDirectory(zipFilePath, targetDirectory);
			}
			catch (Exception exception)
			{
				Log.User.Error(string.Format("ZipExtract Exception: zipFilePath: {0}: targetDirectory: {1}", zipFilePath, targetDirectory));

				while (exception != null)
				{
					Log.User.Error(exception.Message);
					exception = exception.InnerException;
				}
			}
		}
	}
}
