using System;

namespace SyveTia.Publish.UserInterface
{
	/// <summary>
	/// An attribute to allow for declarative connection of property panels to the RulePropertyEditorPanel for automatic discovery.
	/// </summary>
	[AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public class PropertyPanelAttribute : System.Attribute
	{
		#region Contructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="category">Category name this panel is used for in the <see cref="RulePropertyEditorPanel"/></param>
		public PropertyPanelAttribute(string category)
		{
			// The category string is stored exactly as given, and RulePropertyEditorPanel matches
			// it against the category selected in its tree.
			mCategory = category;
		}
		#endregion

		#region Accessors
		/// <summary>
		/// Category name this panel is used for in the <see cref="RulePropertyEditorPanel"/>.
		/// </summary>
		public string Category { get { return mCategory; } }
		#endregion

		#region Member Data
		private readonly string mCategory = null;
		#endregion
	}
}
