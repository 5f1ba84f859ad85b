namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// A paragraph format of a document: its tag, its Acrobat bookmark level and its Frame id.
	/// </summary>
	public class StyleInfo
	{
		public StyleInfo(string tag, int level, int styleId)
		{
			mName = tag;
			mLevel = level;
			mStyleId = styleId;
		}

		/// <summary>
		/// Gets the paragraph tag.
		/// </summary>
		public string Name
		{
			get { return mName; }
		}

		private string mName;
		private int mLevel;
		private int mStyleId;
	}
}
