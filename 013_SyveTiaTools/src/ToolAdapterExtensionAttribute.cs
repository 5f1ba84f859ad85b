using System;
using System.Text;
using System.Collections.Specialized;
using SyveTia.Tools;

namespace SyveTia.Tools
{
	// ------------------------------------------------------------------------
	/// <summary>
	/// Attribute to indicate a file type handled by a ToolAdapter
	/// </summary>
	/// <remarks>At least one ToolAdapterExtension attribute is required to make a ToolAdapter be usable in any context</remarks>
	[AttributeUsage(AttributeTargets.Class, Inherited=false, AllowMultiple=true)]
	public class ToolAdapterExtensionAttribute : System.Attribute
	{
		// --------------------------------------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="extensions">Semi-colon separated list of file extension(s) of file the ToolAdapter is able to handle</param>
		/// <param name="labelResourceID">String identifier in resources of this particular file type </param>
		public ToolAdapterExtensionAttribute(String extensions, String labelResourceID)
		{
			mExtensions = new StringCollection();
			// Only the whole string is trimmed, so spaces around a semicolon stay inside the
			// extensions and end up in the filter.
			extensions = extensions.Trim();
			// An empty or trailing segment becomes an empty extension, which yields a bare "*"
			// pattern below.
			mExtensions.AddRange(extensions.Split(';'));

			// A missing resource identifier is handled entirely by the resource lookup; nothing
			// here guards the label.
			String label = SyveTia.Tools.Resources.GetString(labelResourceID);

			StringBuilder buffer = new StringBuilder();
			for(int i = 0; i < mExtensions.Count; ++i)
			{
				if(i > 0)
				{
					buffer.Append(";");
				}
				// Extensions are expected to include their dot: ".doc;.rtf" becomes "*.doc;*.rtf".
				buffer.AppendFormat("*{0}", mExtensions[i]);
			}

			StringBuilder filterBuffer = new StringBuilder();
			filterBuffer.Append(label);
			// Produces the dialog pair "label (patterns)|patterns", e.g. "Word
			// (*.doc;*.rtf)|*.doc;*.rtf".
			filterBuffer.AppendFormat(" ({0})|{0}", buffer);
			mFilterString = filterBuffer.ToString();
		}

		/// <summary>
		/// Storage for file extension(s)
		/// </summary>
		private StringCollection mExtensions;

		/// <summary>
		/// File extension(s) of files the ToolAdapter is able to handle
		/// </summary>
		public StringCollection Extensions
		{
			get { return mExtensions; }
		}

		/// <summary>
		/// String for use in file dialogs such as SaveFileDialog or LoadFileDialog
		/// </summary>
		private String mFilterString;

		/// <summary>
		/// String for use in file dialogs such as SaveFileDialog or LoadFileDialog
		/// </summary>
		public String Filter
		{
			get { return mFilterString; }
		}
	}
}
