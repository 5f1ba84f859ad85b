using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common.IO.Path;
using SyveTia.Common.Logging;
using SyveTia.Common.Resources;

namespace SyveTia.Common.Xml.Files
{
	/// <summary>
	/// Collection of all the files.
	/// </summary>
	public class Files : IFiles
	{
		//
		// object used to lock this class's data structures only.
		//
		private readonly object mSyncRoot = new object();
		private Dictionary<string, IFile> mHash;
		private Version mVersion;

		public Files()
		{
			// initial members
			mHash = new Dictionary<string, IFile>(StringComparer.Ordinal);
			mVersion = new Version("1.0");
		}

		public object SyncRoot
		{
			get { return mSyncRoot; }
		}

		public Version Version
		{
			get { return mVersion; }
		}

		#region IEnumerable Members

		public int Count
		{
			get
			{
				lock (SyncRoot)
				{
					return mHash.Count;
				}
			}
		}

		public IFile this[string path]
		{
			get
			{
				lock (SyncRoot)
				{
					return mHash[path];
				}
			}
		}

		public IEnumerator<IFile> GetEnumerator()
		{
			lock (SyncRoot)
			{
				return new List<IFile>(mHash.Values).GetEnumerator();
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		public void Clear()
		{
			lock (SyncRoot)
			{
				mHash.Clear();
			}
		}

		public bool Contains(string path)
		{
			lock (SyncRoot)
			{
				return mHash.ContainsKey(path);
			}
		}

		#region Read/Write functions... for internal use

		private void Deserialize(XPathNavigator navigator)
		{
			try
			{
				// parse the childnodes to get the dependencies
				string version = navigator.GetAttribute(FileInfoElements.Version, string.Empty);
				// A missing attribute gives an empty string and leaves the default version 1.0.
				if (version != string.Empty)
				{
					try
					{
						mVersion = new Version(version);
					}
					catch(ArgumentException)
					{
						// the Version parsing above can throw an exception if
						// the version string is not well formatted, e.g. a plain
						// integer; handle that case below.
						try
						{
							// Handles a bare integer such as "3", which Version rejects; it
							// becomes 3.0. Zero, negatives and non-numbers keep the default.
							int intVersion = System.Convert.ToInt32(version);
							if (intVersion > 0)
							{
								mVersion = new Version($"{intVersion}.0");
							}
						}
						catch
						{
						    // ok, we give up, just use the hard defaults.
						}
					}
				}

				// get the project node
				XPathNodeIterator iterator = navigator.Select(FileInfoElements.ChildFileElementsExpression);

				while (iterator.MoveNext())
				{
					// select the file node
					File fileinfo = new File(this);
					fileinfo.Deserialize(iterator.Current);

					// A later entry with the same path silently replaces an earlier one.
					mHash[fileinfo.Path] = fileinfo;
				}
			}
			catch (OutOfMemoryException)
			{
				// Out-of-memory is rethrown; any other failure only logs a warning, leaving
				// whatever entries were read before the error.
				throw;
			}
			catch
			{
				Log.User.Warn(Messages.ErrorLoadingFileInfo);
			}
		}

		private void Serialize(XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement(FileInfoElements.Files, FileInfoElements.Namespace);

			xmlWriter.WriteAttributeString(FileInfoElements.Version, string.Empty, mVersion.ToString());

			// The cast requires entries to be File instances, which AddFile, Merge and Deserialize
			// always create.
			foreach (File file in this)
			{
				file.Serialize(xmlWriter);
			}

			xmlWriter.WriteEndElement(); // </Files>
		}

		public void Read(TextReader reader)
		{
			using (XmlReader xmlReader = XmlReader.Create(reader))
			{
				// load the file info complex
				XPathDocument xmldoc = new XPathDocument(xmlReader);

				// get the root node
				XPathNodeIterator iterator = xmldoc.CreateNavigator().Select(
					FileInfoElements.RootFilesElementExpression);

				if (iterator.MoveNext())
				{
					Deserialize(iterator.Current);
				}
			}
		}

		public void Write(TextWriter writer)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			// The caller owns the TextWriter, so disposing the XmlWriter must not close it.
			settings.CloseOutput = false;
			settings.Indent = true;

			using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
			{
				xmlWriter.WriteStartDocument();
				Serialize(xmlWriter);
				xmlWriter.WriteEndDocument();
			}
		}

		public XPathDocument SerializeToXPathDocument()
		{
			XPathDocument doc;

			// Written to a temp file and read back so the document is a fresh snapshot independent
			// of later changes to this collection.
			string path = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

			using (FileStream stream = new FileStream(path, FileMode.Create))
			{
				using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
				{
					Write(writer);
				}
			}
			using (FileStream stream = new FileStream(path, FileMode.Open))
			{
				using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
				{
					doc = new XPathDocument(reader);
				}
			}
			// The temp file is not removed if writing or reading threw.
			if (LongPathIO.FileExists(path))
			{
				LongPathIO.DeleteFile(path);
			}

			return doc;
		}
		#endregion

		public void AddFile(
			string path,
			string displayName,
			string type,
			string checksum,
			string projectchecksum,
			string groupID,
			string documentID,
			string pipeline,
			string actionchecksum,
			string category,
			string use,
			string deploy)
		{
			lock (SyncRoot)
			{
				// check if the same path exists already
				// if it does, write a warning to the log
				if (mHash.ContainsKey(path))
				{
					// A duplicate only produces a warning; the new entry replaces the old one,
					// dropping its dependencies.
					SyveTia.Common.Logging.Log.User.Warn(Messages.DuplicateFileDetectedFormat(path));
				}

				// add the file
				IFile fileinfo = new File(this, path, displayName, type, checksum, projectchecksum,
					groupID, documentID, pipeline, actionchecksum, category, use, deploy);
				mHash[fileinfo.Path] = fileinfo;
			}

		}

		public void RemoveFile(string path)
		{
			lock (SyncRoot)
			{
				// remove the specified file from the list, if it's 
				// there already
				if (mHash.ContainsKey(path))
				{
					mHash.Remove(path);
				}
			}
		}

		public void SetPipeline(string pipeline)
		{
			lock (SyncRoot)
			{
				// Enumerates while the lock is held; the lock is reentrant so the enumerator's own
				// lock does not deadlock.
				foreach (IFile file in this)
				{
					((File)file).SetPipeline(pipeline);
				}
			}
		}

		public void Merge(Files files)
		{
			lock (SyncRoot)
			{
				// merge the files info passed into this file info, the
				// order of this operation in the case of file names 
				// collision is that the file in argument list will take
				// precedence
				foreach (File file in files)
				{
					// Contains and the indexer take the same lock again, which is allowed because
					// Monitor locks are reentrant.
					if (Contains(file.Path))
					{
						// The existing entry is updated in place, so references to it held
						// elsewhere see the merged values.
						this[file.Path].SetTo(file);
					}
					else
					{
						File newFile = new File(this);
						newFile.SetTo(file);

						mHash[newFile.Path] = newFile;
						// SetTo already copied the dependencies, so this repeats the same copy;
						// Dependencies.SetTo clears first, leaving no duplicates.
						newFile.Dependencies.SetTo(file.Dependencies);
					}
				}
			}
		}
	}
}
