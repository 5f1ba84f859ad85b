using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// The cross-reference map written next to a working document (FrameUtils.GetXRefMapFileName):
	/// one XRef element with srcFile and srcText attributes per cross-reference. XRefHash maps
	/// "fileName:srcText" and "srcText" to the source file; the first entry for a key wins.
	/// </summary>
	internal class XRefMap
	{
		private const string XRefMapNamespace = "urn:SyveTia-FrameMaker-XRefMap";

		private Dictionary<string, string> m_XRefHash = new Dictionary<string, string>();

		internal Dictionary<string, string> XRefHash
		{
			get { return m_XRefHash; }
		}

		/// <summary>
		/// Reads the map file. A missing file leaves the map empty.
		/// </summary>
		internal void Deserialize(string path)
		{
			m_XRefHash.Clear();
			if (!File.Exists(path))
			{
				return;
			}

			XmlDocument document = new XmlDocument();
			document.Load(path);
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(document.NameTable);
			namespaceManager.AddNamespace("map", XRefMapNamespace);
			foreach (XmlElement xref in document.SelectNodes("/map:XRefMap/map:XRef", namespaceManager))
			{
				string srcFile = xref.GetAttribute("srcFile");
				string srcText = xref.GetAttribute("srcText");
				if (srcText == String.Empty)
				{
					continue;
				}
				string fileName = String.Empty;
				try { fileName = Path.GetFileName(srcFile); }
				catch { }
				string filenameANDReference = fileName + ":" + srcText;
				if (!m_XRefHash.ContainsKey(filenameANDReference))
				{
					m_XRefHash.Add(filenameANDReference, srcFile);
				}
				if (!m_XRefHash.ContainsKey(srcText))
				{
					m_XRefHash.Add(srcText, srcFile);
				}
			}
		}
	}
}
