namespace SyveTia.Tools.FrameMaker
{
    /// <summary>Represents a cross-reference format.</summary>
    public class XRef
    {
		private string mName;
		private string mDefinition;
        private uint mFrameId;

        /// <summary>
        /// Name and FrameId are fixed at construction; only Definition can change later.
        /// </summary>
        public XRef(string name, uint frameId, string definition)
        {
            mName = name;
            mFrameId = frameId;
            mDefinition = definition;
        }

        /// <summary>Gets the name of this cross-reference format
        /// format.</summary>
		public string Name
		{
			// XRefCollection's key lookups match on this value, and because it cannot change,
			// lookups stay valid after an element is added.
			get { return mName; }
        }

        /// <summary>Gets the frame ID of this cross-reference
        /// format.</summary>
        /// <remarks>The frame ID is the unique number assigned to the
        /// cross-reference format by the FrameMaker
        /// application.</remarks>
        public uint FrameId
        {
            get { return mFrameId; }
        }

        /// <summary>Gets the current definition of this
        /// cross-reference format.</summary>
		public string Definition
		{
            set { mDefinition = value; }
			get { return mDefinition; }
		}
	}
}
