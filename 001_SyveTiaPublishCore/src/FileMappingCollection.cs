using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core
{
	/// <summary>
	/// Collection of File extensions to plugin associations.
	/// </summary>
	public class FileMappingCollection : KeyedObjectList<FileMapping>, IFileMappingCollection, ICloneable
	{
		/// <summary>
		/// Constructs a new FileMappingCollection instance.
		/// </summary>
		public FileMappingCollection()
			: base(StringComparer.OrdinalIgnoreCase)
		{
		}

		/// <summary>
		/// Constructs a new FileMappingCollection instance.
		/// </summary>
		/// <param name="capacity">the number of elements that the collection can initially store.</param>
		public FileMappingCollection(int capacity)
			: base(capacity, StringComparer.OrdinalIgnoreCase)
		{
		}

		#region IFileMapping members

		IFileMapping IFileMappingCollection.this[int index]
		{
			get { return base[index]; }
		}

		IFileMapping IFileMappingCollection.this[string fileExtension]
		{
			get { return this[fileExtension]; }
		}

		bool IFileMappingCollection.Contains(IFileMapping item)
		{
			return Contains((FileMapping)item);
		}

		IFileMappingCollection IFileMappingCollection.Copy()
		{
			return Copy();
		}

		int IFileMappingCollection.IndexOf(string fileExtension)
		{
			return InternalIndexOf(fileExtension);
		}

		#endregion

		#region ICloneable members
		/// <summary>
		/// Creates a new instance of FileMappingCollection with exactly the same elements
		/// as this instance.
		/// </summary>
		public virtual object Clone()
		{
			// Clone shares the same FileMapping objects with this collection, while Copy clones
			// each mapping.
			FileMappingCollection newFileMappings = new FileMappingCollection(this.Count);

			newFileMappings.AddRange(this);

			return newFileMappings;
		}
		#endregion

		/// <summary>
		/// Appends the specified collection to the end of this collection.
		/// </summary>
		/// <param name="fileMappings">the FileMappingCollection instance to append.</param>
		public void AddRange(FileMappingCollection fileMappings)
		{
			InternalAddRange(fileMappings);
		}

		/// <summary>
		/// Creates a new FileMappingCollection instance with the same elements as this instance.
		/// </summary>
		public FileMappingCollection Copy()
		{
			FileMappingCollection newFileMappings = new FileMappingCollection(this.Count);

			CopyTo(newFileMappings);

			return newFileMappings;
		}

		/// <summary>
		/// Copies the elements of the current FileMappingCollection instance
		/// into the given FileMappingCollection instance.
		/// </summary>
		public void CopyTo(FileMappingCollection copyIntoCollection)
		{
			// Clears the target first, so any mappings it held are lost even if this collection is
			// empty.
			copyIntoCollection.Clear();

			foreach (FileMapping currFileMapping in this)
			{
				// Each mapping is cloned, so later edits on the copy do not affect this
				// collection.
				copyIntoCollection.Add((FileMapping)currFileMapping.Clone());
			}
		}

		/// <summary>
		/// Serializes this instance's contents to the specified file.
		/// </summary>
		public void Serialize(string path)
		{
			// FileMode.Create truncates an existing file, so a failed write leaves it partially
			// written.
			using (FileStream stream = new FileStream(path, System.IO.FileMode.Create))
			{
				using (XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8))
				{
					writer.Formatting = System.Xml.Formatting.Indented;

					Serialize(writer);

					writer.Close();
				}
			}
		}

		/// <summary>
		/// Serializes this instance's contents to the specified XmlWriter.
		/// </summary>
		public void Serialize(XmlWriter writer)
		{
			// Writes one FileMappings element holding a FileMapping child per entry, in collection
			// order.
			writer.WriteStartElement(ProjectElements.FileMappings);

			foreach (FileMapping currFileMapping in this)
			{
				currFileMapping.Serialize(writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Deserializes the contents of the specified file to this instance.
		/// </summary>
		public void Deserialize(string path)
		{
			// A missing file leaves the collection unchanged rather than throwing.
			if (LongPathIO.FileExists(path))
			{
				// Any read or parse failure is swallowed, leaving whatever mappings were added
				// before the failure.
				try
				{
					using (FileStream stream = new FileStream(path, System.IO.FileMode.Open,  FileAccess.Read, FileShare.Read))
					{
						XPathDocument doc = new XPathDocument(stream);

						// The "//" search finds the first FileMappings element at any depth; later
						// ones are ignored.
						XPathNodeIterator iterator = doc.CreateNavigator().Select("//" + ProjectElements.FileMappings);

						if (iterator.MoveNext())
						{
							Deserialize(iterator.Current);
						}
					}
				}
				catch
				{
					//no need to display this message to user
				}
			}
		}

		/// <summary>
		/// Deserializes the contents of the specified xml navigator to this instance.
		/// </summary>
		public void Deserialize(XPathNavigator nav)
		{
			// Children are matched in the parent's namespace, so mappings in another namespace are
			// skipped.
			XPathNodeIterator iterator = nav.SelectChildren(FileMapping.FileMappingElement, nav.NamespaceURI);

			while (iterator.MoveNext())
			{
				FileMapping fm = FileMapping.Deserialize(iterator.Current);

				if (fm != null)
				{
					// Adds to the existing contents; call Clear first to replace them.
					Add(fm);
				}
			}
		}
	}
}
