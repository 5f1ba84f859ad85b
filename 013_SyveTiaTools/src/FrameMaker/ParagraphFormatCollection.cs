using System.Collections.Generic;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// The paragraph formats of a PgfCatalog, by tag; the first format with a tag wins.
	/// </summary>
	internal class ParagraphFormatCollection
	{
		private Dictionary<string, ParagraphFormat> m_Formats = new Dictionary<string, ParagraphFormat>();

		internal void Add(ParagraphFormat paragraphFormat)
		{
			if (!m_Formats.ContainsKey(paragraphFormat.PgfTag))
			{
				m_Formats.Add(paragraphFormat.PgfTag, paragraphFormat);
			}
		}

		internal void Clear()
		{
			m_Formats.Clear();
		}

		/// <summary>
		/// Gets the format with the given tag, or null.
		/// </summary>
		internal ParagraphFormat GetNamedParagraphFormat(string tag)
		{
			ParagraphFormat paragraphFormat;
			return m_Formats.TryGetValue(tag, out paragraphFormat) ? paragraphFormat : null;
		}
	}
}
