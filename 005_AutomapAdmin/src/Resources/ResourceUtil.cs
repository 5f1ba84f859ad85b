using System;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.UserInterface;
using AutomapAdmin.Resources;



namespace AutomapAdmin.Resources
{
  /// <summary> 
  /// Summary description for ResourceUtil.
  /// </summary>
  public static class ResourceUtil
  {
    /// <summary>
    /// Convert the action name to a diplay string if it exists
    /// </summary> 
    public static string GetActionDisplayString(string action)
    {
      // Starts as the action itself, so any branch that sets nothing returns the input unchanged.
      string display = action;
      if (action == SyveTia.Publish.Core.Deployment.FolderDeploySetting.ACTION)
        display = Strings.Folder;
      else if (action == SyveTia.Publish.Core.Deployment.S3DeploySetting.ACTION)
        display = "Amazon S3"; //$NON-NLS$
      else
      {
        try
        {
          // use the CustomDeployment_+name as a resource ID for display names in the appropriate 
          // language (must be in resource file in the language directory
          // Ideally a friendly display name would be defined in an optional custom deploy step 
          // or an installation could come with resource files to support their custom deploy steps
          string id = string.Format("CustomDeployment_{0}", action); //$NON-NLS$
          // A null from GetString (no CustomDeployment_ entry for the action, or no matching
          // culture) falls back to the raw action name, so unknown custom deploy steps still show
          // something.
          display = Strings.ResourceManager.GetString(id, Strings.Culture) ?? action;
        }
        catch
        {
          // Lookup failures such as a missing resource file also fall back to the action name
          // rather than stopping the caller.
          display = action;
        }
      }
      return display;
    }
  }
}
