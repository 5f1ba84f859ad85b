using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;

namespace SyveTia.Common.InfragisticsNA.DockManager
{
	public static class DockManagerUtils
	{
        /// <summary>
        /// Sets the text caption of the DockableControlPane caption bar
        /// </summary>
        /// <param name="pane">String that contains the key identifier for the pane.</param>
		public static void SetDockablePainCaption(UltraDockManager dockManager, string pane, string text)
		{
            // Nothing changes when no pane has that key.
            DockableControlPane controlPane = GetDockablePane(dockManager, pane);
			if (controlPane != null)
            {
                controlPane.Text = text;
            }
		}

        public static DockableControlPane GetDockablePane(UltraDockManager dockManager, string key)
		{
			DockableControlPane controlPane = null;
			// An unknown key returns null instead of being used as an index.
			if (dockManager.ControlPanes.Exists(key))
			{
				controlPane = dockManager.ControlPanes[key];
			}
			return controlPane;
		}

        /// <summary>
        /// Displays the DockableControlPane and the contents inside the pane.
        /// </summary>
        /// <param name="key">Sting that contains the key identifier for the pane. </param>
		public static void DisplayDockedPane(UltraDockManager dockManager, string key)
		{
            DockableControlPane controlPane = GetDockablePane(dockManager, key);
			if (controlPane != null)
			{
				// A closed pane is only reopened; the docked and floating branches are skipped for
				// it.
				if (controlPane.Closed)
				{
					controlPane.Closed = false;
				}
				else if (controlPane.DockedState == DockedState.Docked)
				{
					if (!controlPane.IsVisible)
					{
						// Make sure that the flyout preview will display.
						var screenPoint = controlPane.DockAreaPane.FloatingLocation;
						// FromPoint returns the nearest screen, so a point off every monitor fails
						// Contains and the location is reset.
						var destinationScreen = Screen.FromPoint(screenPoint);
						var workingScreenRect = destinationScreen.WorkingArea;
						if (!workingScreenRect.Contains(screenPoint))
							controlPane.DockAreaPane.ResetFloatingLocation();

						// Make visible.
						controlPane.Show();
					}
				}
				else if (controlPane.DockedState == DockedState.Floating)
				{
					// Unpinned floating panes fly out without pinning; pinned ones only get
					// activated.
					if (!controlPane.Pinned)
					{
						// Flyout w/o pinning.
						controlPane.Flyout(false, true);
					}
				}
				// Runs in every branch, including after a closed pane is reopened.
				controlPane.Activate();
			}
		}
	}
}
