using System.Text.RegularExpressions;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// The list numbering of a paragraph format, read from its PgfNumFormat. Each building block in
	/// angle brackets (for example "&lt;n+\&gt;" or "&lt;R =1\&gt;") is one counter level; Level is the
	/// position of the counter that is incremented (the one with "+", else the last one), and Type the
	/// CSS list style of that counter: n decimal, r/R lower/upper-roman, a/A lower/upper-alpha.
	/// A format without a counter has level 0 and type "none".
	/// </summary>
	public class ListStyle
	{
		private static readonly Regex smCounter = new Regex(@"<\s*([nrRaA])\s*([^>]*)>");

		public ListStyle(string tag, string pgfNumFormat)
		{
			mTag = tag;
			mLevel = 0;
			mType = "none";

			MatchCollection counters = smCounter.Matches(pgfNumFormat ?? string.Empty);
			int index = 0;
			foreach (Match counter in counters)
			{
				index++;
				bool incremented = counter.Groups[2].Value.IndexOf('+') >= 0;
				if (incremented || index == counters.Count)
				{
					mLevel = index;
					mType = ToType(counter.Groups[1].Value);
					if (incremented)
					{
						break;
					}
				}
			}
		}

		private static string ToType(string counter)
		{
			switch (counter)
			{
				case "r": return "lower-roman";
				case "R": return "upper-roman";
				case "a": return "lower-alpha";
				case "A": return "upper-alpha";
				default: return "decimal";
			}
		}

		/// <summary>
		/// Gets the paragraph tag, the key of the list style.
		/// </summary>
		public string Tag
		{
			get { return mTag; }
		}

		public int Level
		{
			get { return mLevel; }
		}

		public string Type
		{
			get { return mType; }
		}

		private string mTag;
		private int mLevel;
		private string mType;
	}
}
