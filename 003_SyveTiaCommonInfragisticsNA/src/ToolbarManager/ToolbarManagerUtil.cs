/*
 * Looks up toolbar tools by key, returning null instead of indexing a missing key, and maps a tool
 * back to its root tool.
 */
using Infragistics.Win.UltraWinToolbars;

namespace SyveTia.Common.InfragisticsNA.ToolbarManager
{
	public static class ToolbarManagerUtil
	{
        public static ToolBase GetTool(UltraToolbarsManager toolbarManager, string toolKey)
		{
			ToolBase tool = null;
			if (toolbarManager.Tools.IndexOf(toolKey) >= 0)
			{
                tool = toolbarManager.Tools[toolKey];
			}
			return tool;
		}

        public static ToolBase GetRootTool(UltraToolbarsManager toolbarManager, ToolBase tool)
		{
			ToolBase rootTool = null;
			if (tool != null)
            {
                // Re-indexes the tool's own manager by the tool's key, so the result comes from
                // that manager's Tools collection.
                rootTool = tool.ToolbarsManager.Tools[tool.Key];
            }
			return rootTool;
		}
    }
}
