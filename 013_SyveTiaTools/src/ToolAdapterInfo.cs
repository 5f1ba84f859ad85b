using System;

namespace SyveTia.Tools
{
	// ------------------------------------------------------------------------
	/// <summary>
	/// What ToolFactory learns about one adapter type: its tool name, its licensing data, the
	/// file types it handles and its cross-reference options.
	/// </summary>
	public class ToolAdapterInfo
	{
		private string mToolName;
		private string mProductName;
		private int mPluginID;
		private int mPluginVersion;
		private Type mType;
		private XRefOptionsAttribute mXRefOptions;
		private ToolAdapterExtensionAttributeCollection mExtensionAttributes;

		public ToolAdapterInfo(string toolName, string productName, int pluginID, int pluginVersion, Type type, XRefOptionsAttribute xrefOptions, ToolAdapterExtensionAttributeCollection extensionAttributes)
		{
			mToolName = toolName;
			mProductName = productName;
			mPluginID = pluginID;
			mPluginVersion = pluginVersion;
			mType = type;
			mXRefOptions = xrefOptions;
			mExtensionAttributes = extensionAttributes;
		}

		/// <summary>Name the adapter reports; the key of the tool in settings.</summary>
		public string ToolName
		{
			get { return mToolName; }
		}

		/// <summary>Licensed product name; empty for adapters outside the licensing scheme.</summary>
		public string ProductName
		{
			get { return mProductName; }
		}

		public int PluginID
		{
			get { return mPluginID; }
		}

		public int PluginVersion
		{
			get { return mPluginVersion; }
		}

		/// <summary>Adapter type that ToolFactory instantiates.</summary>
		public Type Type
		{
			get { return mType; }
		}

		public XRefOptionsAttribute XRefOptions
		{
			get { return mXRefOptions; }
		}

		/// <summary>File types the adapter handles, one attribute per dialog filter.</summary>
		public ToolAdapterExtensionAttributeCollection ExtensionAttributes
		{
			get { return mExtensionAttributes; }
		}
	}
}
