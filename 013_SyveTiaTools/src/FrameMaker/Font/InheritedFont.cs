using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Tools.FrameMaker.Font
{
	/// <summary>
	/// The font properties in force inside nested character formats: the first format's
	/// properties, replaced by those of each format applied inside it, with the local overrides
	/// kept on top.
	/// </summary>
	internal class InheritedFont
	{
		private Dictionary<string, string> m_Values;

		internal InheritedFont(Font font)
		{
			m_Values = font.GetValues();
		}

		/// <summary>
		/// Applies a nested character format, then the overrides recorded so far.
		/// </summary>
		internal void Sync(Font font, Hashtable overrides)
		{
			foreach (KeyValuePair<string, string> value in font.GetValues())
			{
				m_Values[value.Key] = value.Value;
			}
			foreach (DictionaryEntry entry in overrides)
			{
				m_Values[(string)entry.Key] = (string)entry.Value;
			}
		}

		/// <summary>
		/// Applies one local override.
		/// </summary>
		internal void Update(string name, string value)
		{
			m_Values[name] = value;
		}
	}
}
