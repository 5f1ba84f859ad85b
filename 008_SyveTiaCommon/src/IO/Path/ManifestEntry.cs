/*
 * Records one manifest line: a path, plus a last write time and checksum captured when the path
 * names an existing file. Directories and missing paths keep an empty checksum and
 * DateTime.MinValue. Two entries are equal when all three values match, with case ignored in the
 * strings. In XML an entry is an Entry element with Path, optional checksum and LastModified
 * children.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.IO;

namespace SyveTia.Common.IO.Path
{
	[Serializable]
	// Note the root is the entry itself.
	[XmlRoot ("Entry")]
	public sealed class ManifestEntry : IXmlSerializable
	{
		#region Fields
		string m_Path = string.Empty;
		DateTime m_LastWriteTime = DateTime.MinValue;
		string m_Checksum = string.Empty;

		static class Elements
		{
			public const string Entry			= "Entry";
			public const string Checksum		= "checksum";
			public const string Path			= "Path";
			public const string LastModified	= "LastModified";
		}
		#endregion

		#region Properties
		public string Path {
			get {
				return m_Path;
			}
		}

		public DateTime LastWriteTime {
			get {
				return m_LastWriteTime;
			}
		}

		public string Checksum {
			get {
				return m_Checksum;
			}
		}

		/// <summary>
		/// Whether an entry counts as a file is judged only by whether it has a checksum. A file
		/// entry read from XML without a checksum element therefore counts as not a file.
		/// </summary>
		public bool IsFile {
			get {
				return !string.IsNullOrEmpty (m_Checksum);
			}
		}
		#endregion

		#region Constructors
		internal ManifestEntry ()
		{
			// allow XML Serializer to create instances
		}

		/// <summary>
		/// The time and checksum are a snapshot taken at construction, and later changes to the
		/// file are not reflected.
		/// </summary>
		internal ManifestEntry (string path)
		{
			m_Path = path;
			if (LongPathIO.FileExists (path)) {
				m_LastWriteTime = LongPathIO.GetLastWriteTime (path);
				m_Checksum = FileUtil.Checksum (path);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Rewrites the stored path relative to the given path. Because the path is the manifest
		/// key, this must happen before the entry is added to a Manifest, as AddEntry does.
		/// </summary>
		internal void MakeRelativeTo (string path)
		{
			m_Path = FileUtil.RelativePath (path, FileAttributes.Normal, m_Path, FileAttributes.Normal);
		}
		#endregion

		#region object overrides
		/// <summary>
		/// A null argument or an object of another type is never equal.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (!(obj is ManifestEntry)) {
				return false;
			}

			ManifestEntry entry = obj as ManifestEntry;
			return
				this.m_LastWriteTime.Equals (entry.m_LastWriteTime) &&
				string.Compare (this.m_Checksum, entry.m_Checksum, StringComparison.OrdinalIgnoreCase) == 0 &&
				string.Compare (this.m_Path, entry.m_Path, StringComparison.OrdinalIgnoreCase) == 0;
		}

		public override int GetHashCode ()
		{
			return m_Path.GetHashCode () ^ m_LastWriteTime.GetHashCode () ^ m_Checksum.GetHashCode ();
		}
		#endregion

		#region IXmlSerializable Members
		public XmlSchema GetSchema ()
		{
			return null;
		}

		/// <summary>
		/// If the current node is not an Entry element, nothing is read. Child elements may appear
		/// in any order, and each one overwrites its field.
		/// </summary>
		public void ReadXml (XmlReader reader)
		{
			reader.MoveToContent ();
			if (reader.Name == Elements.Entry) {
				reader.ReadStartElement (Elements.Entry);
				reader.MoveToContent ();

				while (reader.NodeType != XmlNodeType.EndElement) {
					string name = reader.Name;

					// An unknown child element is skipped, so the loop always advances past it.
					switch (name) {
					case Elements.Path:
						m_Path = reader.ReadElementString (Elements.Path);
						break;
					case Elements.Checksum:
						m_Checksum = reader.ReadElementString (Elements.Checksum);
						break;
					case Elements.LastModified:
						string value = reader.ReadElementString (Elements.LastModified);
						// The value is written in UTC by WriteXml and is converted back to local
						// time here.
						m_LastWriteTime = System.Xml.XmlConvert.ToDateTime (value, XmlDateTimeSerializationMode.Local);
						break;
					default:
						reader.Skip ();
						break;
					}

					reader.MoveToContent ();
				}

				reader.ReadEndElement ();
			}
		}

		public void WriteXml (XmlWriter writer)
		{
			writer.WriteStartElement (Elements.Entry);
			writer.WriteElementString (Elements.Path, m_Path);
			if (!string.IsNullOrEmpty (m_Checksum)) {
				writer.WriteElementString (Elements.Checksum, m_Checksum);
			}
			// MinValue marks an entry with no captured write time, so no LastModified element is
			// written for it.
			if (m_LastWriteTime.CompareTo (DateTime.MinValue) != 0) {
				writer.WriteElementString (Elements.LastModified, System.Xml.XmlConvert.ToString (m_LastWriteTime, System.Xml.XmlDateTimeSerializationMode.Utc));
			}
			writer.WriteEndElement ();
		}
		#endregion
	}
}
