using System;

namespace SyveTia.Tools
{
	// ------------------------------------------------------------------------
	/// <summary>
	/// Attribute to mark a class as a ToolAdapter implementation
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited=false, AllowMultiple=false)]
	public class ToolAdapterAttribute : System.Attribute
	{
		/// <summary>	Constructor	</summary>
		/// <param name="name">String to use to identify this ToolAdapter in settings, XML exchange mode, etc</param>
		public ToolAdapterAttribute(String name)
		{
			// The name is stored unchecked; a null or duplicate name is not rejected here.
			mToolName = name;
		}

		/// <summary>
		/// Storage for identifier for this ToolAdapter.  It is used in settings and XML exchange mode.
		/// </summary>
		private String mToolName;

		/// <summary>
		/// Identifier for this ToolAdapter.  It is used in settings and XML exchange mode.
		/// </summary>
		public String Name 
		{
			get { return mToolName; }
		}
	}
}
