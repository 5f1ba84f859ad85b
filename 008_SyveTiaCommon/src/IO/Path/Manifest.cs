/*
 * Holds ManifestEntry records keyed by path, with case ignored. Entries are added from single
 * paths or from recursive directory scans, and each path can be stored relative to the manifest
 * file. Union, Intersection, Difference and Modified each build a new manifest: the first three
 * compare keys only, while Modified also compares entry contents. The manifest reads and writes
 * itself as a Manifest element holding Entry children through IXmlSerializable. The parameterless
 * SaveAsXml and LoadAsXml use File.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace SyveTia.Common.IO.Path
{
	[Serializable]
	[XmlRoot ("Manifest")]
	[DebuggerDisplay ("Count = {Count}")]
	public class Manifest : KeyedCollection<string, ManifestEntry>, IXmlSerializable
	{
		#region Fields
		/// <summary>
		/// This flag is set in the constructor and applies only to entries created through
		/// Add(string) or AddDirectory. Entries passed in through the inherited Add(ManifestEntry)
		/// are stored unchanged.
		/// </summary>
		private bool m_MakeEntriesRelative;
		private string m_File = string.Empty;

		private static class Elements
		{
			public const string Version = "version";
		}
		#endregion

		#region Properties
		public string File {
			get {
				return m_File;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Results of the set operations are built with this constructor, so they have an empty
		/// File and never make entries relative.
		/// </summary>
		public Manifest ()
			: base (StringComparer.OrdinalIgnoreCase)
		{
			// allow XML Serializer to create instances
			m_MakeEntriesRelative = false;
			m_File = string.Empty;
		}

		public Manifest (string manifestFile, bool makeRelative)
			: base (StringComparer.OrdinalIgnoreCase)
		{
			m_MakeEntriesRelative = makeRelative;
			// File is resolved to an absolute path once, at construction, against the current
			// directory as it is at that moment.
			m_File = FileUtil.GetAbsoluteFrom (manifestFile, System.Environment.CurrentDirectory, FileAttributes.Directory);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Builds an entry from the path and adds it. A key that is already present, compared
		/// without case after any relative conversion, makes the keyed collection throw
		/// ArgumentException.
		/// </summary>
		public new void Add (string path)
		{
			AddEntry (path);
		}

		/// <summary>
		/// Throws DirectoryNotFoundException only for a missing root. Each directory's files are
		/// added before its subdirectories are descended. Subdirectories are always searched, but
		/// they are added as entries only when addDirectories is true.
		/// </summary>
		public void AddDirectory (string sourcePath, bool addDirectories)
		{
			if (!LongPathIO.DirectoryExists (sourcePath)) {
				throw new DirectoryNotFoundException (sourcePath);
			}

			foreach (string filePath in LongPathIO.GetFiles (sourcePath)) {
				AddEntry (filePath);
			}
			foreach (string directoryPath in LongPathIO.GetDirectories (sourcePath)) {
				if (addDirectories) {
					AddEntry (directoryPath);
				}
				AddDirectory (directoryPath, addDirectories);
			}
		}

		/// <summary>
		/// Making the path relative happens before the entry is added, so the stored key is the
		/// relative path.
		/// </summary>
		private void AddEntry (string path)
		{
			ManifestEntry manifestEntry = new ManifestEntry (path);
			if (m_MakeEntriesRelative) {
				manifestEntry.MakeRelativeTo (File);
			}

			Add (manifestEntry);
		}
		#endregion

		#region Operations
		/// <summary>
		/// Entries of this manifest come first. Entries of the other manifest are added only when
		/// their key is missing, so on a shared key this side's entry wins. The same entry objects
		/// are added, not new ones.
		/// </summary>
		public Manifest Union (Manifest manifest)
		{
			Manifest union = new Manifest ();

			foreach (ManifestEntry item in this) {
				union.Add (item);
			}

			foreach (ManifestEntry item in manifest) {
				if (!union.Contains (GetKeyForItem (item))) {
					union.Add (item);
				}
			}

			return union;
		}

		/// <summary>
		/// Keeps the entries of this manifest whose keys also appear in the other manifest.
		/// </summary>
		public Manifest Intersection (Manifest manifest)
		{
			Manifest intersection = new Manifest ();

			foreach (ManifestEntry item in this) {
				if (manifest.Contains (GetKeyForItem (item))) {
					intersection.Add (item);
				}
			}

			return intersection;
		}

		/// <summary>
		/// Keeps the entries of this manifest whose keys do not appear in the other manifest.
		/// </summary>
		public Manifest Difference (Manifest manifest)
		{
			Manifest difference = new Manifest ();

			foreach (ManifestEntry item in this) {
				if (!manifest.Contains (GetKeyForItem (item))) {
					difference.Add (item);
				}
			}

			return difference;
		}

		/// <summary>
		/// Returns this side's entry for each shared key whose entries are not Equal. Because the
		/// path comparison ignores case, in practice the difference lies in write time or checksum.
		/// </summary>
		public Manifest Modified (Manifest manifest)
		{
			Manifest modified = new Manifest ();

			foreach (ManifestEntry item in this) {
				string key = GetKeyForItem (item);
				if (manifest.Contains (key)) {
					ManifestEntry thatEntry = manifest[key];
					if (!item.Equals (thatEntry)) {
						modified.Add (item);
					}
				}
			}

			return modified;
		}
		#endregion

		#region Protected Methods
		protected override string GetKeyForItem (ManifestEntry item)
		{
			return item.Path;
		}
		#endregion

		#region Operations (Xml)
		public void SaveAsXml ()
		{
			SaveAsXml (File);
		}

		public void LoadAsXml ()
		{
			LoadAsXml (File);
		}

		public void SaveAsXml (string path)
		{
			// FileMode.Create truncates an existing file, so the saved manifest replaces its
			// previous contents.
			using (FileStream fileStream = new FileStream (path, FileMode.Create)) {
				using (XmlTextWriter writer = new XmlTextWriter (fileStream, System.Text.Encoding.UTF8)) {
					XmlSerializer serializer = new XmlSerializer (typeof (Manifest));
					writer.Formatting = Formatting.Indented;
					serializer.Serialize (writer, this);
					writer.Close ();
				}
			}
		}

		public void LoadAsXml (string path)
		{
			// The collection is cleared before the file is opened, so a failed open leaves the
			// manifest empty. File is updated only after the read succeeds.
			Clear ();
			using (FileStream fileStream = new FileStream (path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
				using (XmlTextReader reader = new XmlTextReader (fileStream)) {
					// With no resolver, the reader does not fetch external resources named in the
					// document.
					reader.XmlResolver = null;
					ReadXml (reader);
					reader.Close ();
					m_File = path;
				}
			}
		}

		/// <summary>
		/// The count is read once before the loop, so the action must not add entries to the
		/// manifest or remove them from it.
		/// </summary>
		public void ForEach (Action<ManifestEntry> action)
		{
			System.Collections.Generic.IList<ManifestEntry> items = this.Items;
			int count = items.Count;

			for (int index = 0; index < count; index++) {
				action (items[index]);
			}
		}
		#endregion

		#region IXmlSerializable Members
		public XmlSchema GetSchema ()
		{
			return null;
		}

		/// <summary>
		/// Reads the Manifest start element and then handles each child. The version attribute is
		/// not checked. Entries whose Path is empty are dropped, and a duplicate path throws from
		/// Add.
		/// </summary>
		public void ReadXml (XmlReader reader)
		{
			reader.MoveToContent ();
			reader.ReadStartElement ("Manifest");
			reader.MoveToContent ();

			while (reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement) {
				// Anything but an Entry element is stepped over, as the entry reader leaves it unread.
				if (reader.NodeType != XmlNodeType.Element || reader.Name != "Entry") {
					reader.Skip ();
					reader.MoveToContent ();
					continue;
				}

				ManifestEntry newEntry = new ManifestEntry ();

				newEntry.ReadXml (reader);
				if (newEntry.Path.Length > 0) {
					Add (newEntry);
				}
				reader.MoveToContent ();
			}

			// An empty <Manifest/> element leaves no end element to read, so the end element is
			// consumed only when it is actually there.
			if (reader.NodeType == XmlNodeType.EndElement) {
				reader.ReadEndElement ();
			}
		}

		/// <summary>
		/// The serializer writes the Manifest root element itself, so this method writes only the
		/// version attribute and the entries, in collection order.
		/// </summary>
		public void WriteXml (XmlWriter writer)
		{
			writer.WriteAttributeString (Elements.Version, "1.0");
			for (int index = 0; index < Count; index++) {
				this[index].WriteXml (writer);
			}
		}
		#endregion
	}
}
