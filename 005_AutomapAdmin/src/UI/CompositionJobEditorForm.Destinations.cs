using System;
using System.Collections.Generic;
using SyveTia.Publish.Core.Deployment;

namespace AutomapAdmin.UI
{
	public partial class CompositionJobEditorForm
	{
		//*********************************************************************
		/// <summary>
		/// Adds one destination source to the shared-target combo, skipping the
		/// names an earlier source already added. A null label shows the bare
		/// name; the inline label takes the name, the local one the computer
		/// and the name.
		/// </summary>
		private void AddDestinationItems(DeploySettingCollection settings, List<string> added,
			string label, bool inline)
		{
			if (settings == null)
				return;

			foreach (string name in settings.Keys)
			{
				if (added.Contains(name))
					continue;
				added.Add(name);

				string text;
				if (label == null)
					text = name;
				else if (inline)
					text = string.Format(label, name);
				else
					text = string.Format(label, Environment.MachineName, name);

				mSharedTargetCombo.Items.Add(new SharedDestinationItem(name, text, inline));
			}
		}
	}
}
