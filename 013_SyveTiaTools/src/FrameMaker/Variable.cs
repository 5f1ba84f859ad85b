namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// Summary description for FrameVariable.
	/// </summary>
	public class Variable
	{
		/// <summary>
		/// Create a FrameMaker variable based on the QuickMap
		/// </summary>
		/// <param name="name">Variable name</param>
		/// <param name="frameId">Frame id (Frame ID) of variable</param>
		/// <param name="definition">Varible definition (Value)</param>
		public Variable( string name, uint frameId, string definition )
		{
			mName = name;
			// Stored as given; null name and definition are accepted.
			mFrameId = frameId;
			mDefinition = definition;
		}

		/// <summary>
		/// Gets the name of the variable
		/// </summary>
		public string Name
		{
			get { return mName; }
		}

		/// <summary>
		/// Gets the Frame's Linkage ID
		/// </summary>
		public uint FrameId
		{
			get { return mFrameId; }
		}

		/// <summary>
		/// Gets the definition of the variable.
		/// </summary>
		public string Definition
		{
			get { return mDefinition; }
			set { mDefinition = value; }
		}

		private string mName;
		private string mDefinition;
		private uint mFrameId;
	}
}
