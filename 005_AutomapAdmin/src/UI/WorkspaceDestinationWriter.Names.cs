using System.Collections.Generic;
using Deployment=SyveTia.Publish.Core.Deployment;

namespace AutomapAdmin.UI
{
	public static partial class WorkspaceDestinationWriter
	{
		/// <summary>
		/// The names of the destinations in settings, comma-separated, for messages.
		/// </summary>
		public static string JoinNames(Deployment.DeploySettingCollection settings)
		{
			List<string> names = new List<string>();
			if (settings != null)
			{
				foreach (string name in settings.Keys)
				{
					names.Add(name);
				}
			}
			return string.Join(", ", names.ToArray());
		}
	}
}
