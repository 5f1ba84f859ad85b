using System;

namespace SyveTia.Tools
{
	// ------------------------------------------------------------------------
	/// <summary>
	/// Attribute to mark a ToolAdapter as having xref capabilities
	/// </summary>
	/// <remarks>Without this attribute the ToolAdapter will not be considered to have xref capabilities</remarks>
	[AttributeUsage(AttributeTargets.Class, Inherited=false, AllowMultiple=false)]
	public class XRefOptionsAttribute : Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="allowsOrdering">Whether the client can change the order of the xref replacements</param>
		/// <param name="allowsKeyEdit">Whether the client can change the markers used for the xref replacements</param>
		public XRefOptionsAttribute(bool allowsOrdering, bool allowsKeyEdit)
		{
			// Both flags are readonly, so the options fixed in the attribute declaration cannot
			// change at run time.
			mAllowsOrdering = allowsOrdering;
			mAllowsKeyEdit = allowsKeyEdit;
		}

		/// <summary>
		/// Whether the client can change the order of the replacements
		/// </summary>
		private readonly bool mAllowsOrdering;

		/// <summary>
		/// Whether the client can change the order of the replacements
		/// </summary>
		public bool AllowsOrdering
		{
			// Readers check this together with the attribute's presence; a class without the
			// attribute has no xref capabilities at all.
			get { return mAllowsOrdering; }
		}

		/// <summary>
		/// Whether the client can change the markers used for the xref replacements
		/// </summary>
		private readonly bool mAllowsKeyEdit;

		/// <summary>
		/// Whether the client can change the markers used for the replacements
		/// </summary>
		public bool AllowsKeyEdit
		{
			get { return mAllowsKeyEdit; }
		}
	}
}
