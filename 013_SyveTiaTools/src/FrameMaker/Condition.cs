namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// A FrameMaker condition: its tag, the Frame id of its condition format and whether it is shown.
	/// The condition catalog of a MIF file fills the same class from CTag and CState.
	/// </summary>
	public class Condition
	{
		public Condition(string name, uint frameId, bool isShown)
		{
			mName = name;
			mFrameId = frameId;
			mIsVisible = isShown;
		}

		/// <summary>
		/// Gets the condition tag.
		/// </summary>
		public string Name
		{
			get { return mName; }
		}

		/// <summary>
		/// Gets the Frame id of the condition format (0 for a condition read from MIF).
		/// </summary>
		public uint FrameId
		{
			get { return mFrameId; }
		}

		/// <summary>
		/// Gets or sets whether text with this condition is shown.
		/// </summary>
		public bool IsVisible
		{
			get { return mIsVisible; }
			set { mIsVisible = value; }
		}

		/// <summary>
		/// Gets the MIF CState of the condition: true when it is shown.
		/// </summary>
		public bool CState
		{
			get { return mIsVisible; }
		}

		private string mName;
		private uint mFrameId;
		private bool mIsVisible;
	}
}
