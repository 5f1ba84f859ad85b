/*
 * Shows a rule set designer as an MDI-tabbed docked pane in the project window, creating it on
 * demand and placing it beside an active preview. The pane, its dock area and the close handler
 * are created once and kept. The designer itself is disposed when the pane closes and rebuilt the
 * next time the command runs. Project changes point the designer at the window again and refresh
 * the pane title to include the project name. All layout work is deferred with BeginInvoke onto
 * the window's UI thread.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using SyveTia.Common.CommandManager;
using SyveTia.Common.Collections;
using SyveTia.Publish.UserInterface.Controls;
using Infragistics.Win.UltraWinTabbedMdi;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Commands
{
	public class StyleDesignerCommands : ICommandInvoker
	{
		private static string[] m_Commands = new string [] { "Style Designer" };
		private ProjectWindow m_ProjectWindow;
		/// <summary>
		/// Created on first display and reused afterwards; only its Control is cleared and replaced
		/// between openings.
		/// </summary>
		private DockableControlPane m_DockableControlPane;
		private RuleSetDesigner m_Designer;
		private DockAreaPane m_StyleDesignerDockArea;
		private PreviewControlRegistry mPreviewControlRegistry;
		public StyleDesignerCommands(ProjectWindow window, PreviewControlRegistry previewControlRegistry) 
		{
			m_ProjectWindow = window;
            mPreviewControlRegistry = previewControlRegistry;
			// Stays subscribed for the life of this object, so the title and designer keep in step
			// with whichever project is loaded.
			m_ProjectWindow.ProjectChanged += new EventHandler(Project_Changed);
		}
		public void DoDisplayStyleDesigner()
		{
			DisplayStyleDesigner();
		}//DoDisplayStyleDesigner(
		private void DisplayStyleDesigner()
		{
			// BeginInvoke queues the work on the window's message loop, so Execute returns before
			// the pane exists and the layout runs after pending UI messages.
			m_ProjectWindow.BeginInvoke(new System.Windows.Forms.MethodInvoker(()=>
									  {
										  // Determine if a PreviewControl is current active
										  bool previewControlIsActiveTab = false;
										  try
										  {
											  if (m_ProjectWindow.MdiManager.ActiveTab != null)
											  {
												  // Read before the designer pane is activated below,
												  // so it reflects the tab the user had in front.
												  previewControlIsActiveTab = (m_ProjectWindow.MdiManager.ActiveTab.Form is SyveTia.Publish.UserInterface.Controls.PreviewControl);
											  }
										  }
										  catch
										  {
											  // No harm done here
										  }
										  if (m_Designer == null)
										  {
											  m_Designer = new RuleSetDesigner(mPreviewControlRegistry);
											  m_Designer.Dock = DockStyle.Fill;
											  m_Designer.ProjectWindow = m_ProjectWindow;
											  if (m_DockableControlPane == null)
											  {
												  m_DockableControlPane = new DockableControlPane("Style Designer", Strings.StyleDesigner);
												  m_DockableControlPane.IsMdiChild = true;
												  m_StyleDesignerDockArea = m_ProjectWindow.DockManager.DockAreas.Add (DockedLocation.DockedLeft, "Style Designer");
												  m_StyleDesignerDockArea.Panes.Add(m_DockableControlPane);
												  m_DockableControlPane.SubObjectPropChanged += new Infragistics.Shared.SubObjectPropChangeEventHandler(DockableControlPane_SubObjectPropChanged);
												  m_DockableControlPane.Settings.TabAppearance.Image = Resources.Icons.StyleDesigner;
											  }
											  m_DockableControlPane.Control = m_Designer;
											  UpdateTitle();
										  }
										  
										  // A closed pane is reopened by clearing Closed; an open
										  // one is only brought to the front.
										  if (m_DockableControlPane.Closed)
											  m_DockableControlPane.Closed = false;
										  else
											  m_DockableControlPane.Activate();
										  

										  m_ProjectWindow.MdiManager.Orientation = Orientation.Vertical;

										  // Find the tab associated with the rule set designer
										  try
										  {
											  // Set once the designer's tab is found, ending both
											  // loops so that at most one tab is moved.
											  bool tabInvert = false;
											  foreach (var tabGroup in m_ProjectWindow.MdiManager.TabGroups)
											  {
												  if (tabInvert)
												  {
													  break;
												  }
												  foreach (var tab in tabGroup.Tabs)
												  {
													  if (tabInvert)
													  {
														  break;
													  }
													  if (tab.Form.ActiveControl == m_DockableControlPane.Control)
													  {
														  tabInvert = true;

														  // If the PreviewControl is open, move the RuleSetDesigner to the right
														  if (m_ProjectWindow.MdiManager.TabGroups.Count > 1)
														  {
															  // With two or more groups, the designer moves into
															  // the second group, TabGroups[1].
															  m_ProjectWindow.MdiManager.MoveToGroup(tab, m_ProjectWindow.MdiManager.TabGroups[1]);
														  }
														   else
														  {
															  if (previewControlIsActiveTab)
															  {
																  // With a single group and a preview in front, a new
																  // group is created after the first and sized to half
																  // the window width less 100 pixels. For example, a
																  // window 1200 wide gives (1200-100)/2 = 550.
																  m_ProjectWindow.MdiManager.MoveToNewGroup(tab, m_ProjectWindow.MdiManager.TabGroups[0], Infragistics.Win.RelativePosition.AfterParent);
																  m_ProjectWindow.MdiManager.TabGroups[1].Extent = (m_ProjectWindow.Width-100)/2;
															  }
														  }

													  }
												  }
											  }
                                          }
										  catch
										  {
											  // Not a real problem
										  }
										}));
		}

		private void DockableControlPane_SubObjectPropChanged(Infragistics.Shared.PropChangeInfo propChange)
		{
			// Only a change to the pane's own Closed property matters; other sub-object changes
			// are ignored.
			if (propChange.Source == m_DockableControlPane && 
				propChange.PropId is PropertyIds && propChange.PropId.Equals(PropertyIds.Closed))
			{
				if (m_DockableControlPane.Closed)
				{
					// Detaching the control before Dispose and setting m_Designer to null makes
					// the next DisplayStyleDesigner build a new designer for the existing pane.
					m_DockableControlPane.Control = null;
					m_Designer.Dispose();
					m_Designer = null;
				}
			}
		}
		private void Project_Changed(object sender, EventArgs e)
		{
			if (m_Designer != null)
			{
				m_Designer.ProjectWindow = m_ProjectWindow;
				UpdateTitle();                
			}
		}
		private void UpdateTitle()
		{
			// Needs m_DockableControlPane to exist; both callers reach here only after a designer
			// was created, which creates the pane first.
			if (m_ProjectWindow.Project != null)
				m_DockableControlPane.Text = string.Format("{0}: {1}",Strings.StyleDesigner, m_ProjectWindow.Project.Name);
			else
				m_DockableControlPane.Text = Strings.StyleDesigner;
		}
		#region ICommandInvoker Members
		public string[] Commands
		{
			get
			{
				return m_Commands;
			}
		}

        public void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            if (string.Equals(eventArgs.Key, "Style Designer"))
            {
                // Always enabled; other keys are left untouched.
                eventArgs.Enabled = true;
            }
        }

        public void Execute(ICommand command)
        {
            if (string.Equals(command.Key, "Style Designer"))
            {
                DisplayStyleDesigner();
            }
        }

        #endregion
    }
}
