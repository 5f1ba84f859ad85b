/*
 * Shows the entries of a report file in a ReportsGrid, with a toolbar and a right-click menu that
 * act on the first selected entry. Setting ReportFile creates a ReportPresenter tied to the
 * current Project and the grid on first use, then passes the file to it. OnLoad subscribes to the
 * project's TargetManager GenerateComplete event so the report reloads after each generation, and
 * Dispose unsubscribes. Project must be set before the control loads and before ReportFile is
 * first assigned, because OnLoad dereferences it and the presenter receives it only when created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Common;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Reports;
using SyveTia.Publish.UserInterface.Services;

namespace SyveTia.Publish.UserInterface.Controls.Reports
{
	/// <summary>
	/// <para>
	/// Presents the user with a a list of issues and errors generated as the result of 
	/// the most recent target generation.
	/// </para>
	/// </summary>
	public class ReportsPanel : UserControl
	{
		/// <summary>
		/// Tool keys shared by the toolbar buttons, the popup menu items and the ToolClick switch;
		/// the "ExploreLocation" key is written out as a literal wherever it is used.
		/// </summary>
		private const string GoToDocumentKey = "GoToDocument";
		private const string DisplayDetailsKey = "DisplayDetails";
		private const string GoToOutputKey = "GoToOutput";

		#region Private member variables
		private IContainer components;
		private ReportsGrid m_ReportsGrid;

		private ReportPresenter m_Presenter;
		private Project m_Project;
		private string m_ReportFile;
		#endregion

		#region Infragistics controls

		private UltraToolbarsManager m_ToolbarsManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ReportsPanel_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ReportsPanel_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ReportsPanel_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ReportsPanel_Toolbars_Dock_Area_Bottom;
		#endregion

		#region Public properties

		/// <summary>
		/// Returns the report presenter for this panel.
		/// </summary>
		public IReportPresenter Presenter
		{
			get { return m_Presenter; }
		}

		/// <summary>
		/// Gets or sets the report file to display.
		/// </summary>
		public string ReportFile
		{
			get { return m_ReportFile; }
			set
			{
				m_ReportFile = value;
				// After the first assignment, the existing presenter is reused and only its
				// ReportFile changes.
				UpdatePresenter();
			}
		}

		/// <summary>
		/// Gets or sets the project the report belongs to.
		/// </summary>
		public Project Project
		{
			get { return m_Project; }
			// Reassigning Project after the presenter exists does not reach the presenter, which
			// gets the project only in its constructor.
			set { m_Project = value; }
		}
		#endregion

		public ReportsPanel()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				
				// Without this line, the TargetManager event would keep a reference to the
				// disposed panel and still call its handler.
				Project.TargetManager.GenerateComplete -= GenerateComplete;

				// Clearing m_Presenter makes any later GenerateComplete call return early.
				m_ReportsGrid.Presenter = null;
				m_Presenter = null;
			}
			base.Dispose(disposing);
		}

		protected override void OnLoad(EventArgs e)
		{
			Project.TargetManager.GenerateComplete += GenerateComplete;

			m_ReportsGrid.SelectionChanged += SelectionChanged;

			base.OnLoad(e);
		}

		private void GenerateComplete(object sender, TargetEventArgs args)
		{
			// The local copy keeps the null check and the use on the same object even if Dispose
			// clears the field in between. BeginInvoke then queues ReloadReport on the thread that
			// owns the control.
			ReportPresenter presenter = m_Presenter;
			if (presenter == null)
			{
				return;
			}
			BeginInvoke(new MethodInvoker(presenter.ReloadReport));
		}

		private void UpdatePresenter()
		{
			// The presenter is created lazily on the first ReportFile assignment, so the grid has
			// no presenter until then.
			if (m_Presenter == null)
			{
				m_Presenter = new ReportPresenter(m_Project, m_ReportFile);
				m_Presenter.ReportView = m_ReportsGrid;
			}

			m_Presenter.ReportFile = m_ReportFile;

			UpdateMenuState();
		}

		private void SelectionChanged(object sender, EventArgs e)
		{
			UpdateMenuState();
		}

		private void UpdateMenuState()
		{
			// get a count of selected items
			int count = m_ReportsGrid.SelectedItems.Count;
			ReportEntry selectedItem = null;
			if (count > 0)
			{
				selectedItem = m_ReportsGrid.SelectedItems[0];
			}
            
            // configure tool state
			ToolBase tool = m_ToolbarsManager.Tools[DisplayDetailsKey];
			// Only the first selected entry is checked. For example, an entry whose contexts are
			// {"source"} shows GoToDocument and ExploreLocation and hides the other two tools.
			// Each Visible setting mirrors its Enabled setting.
			tool.SharedProps.Enabled = (count > 0 && selectedItem.Contexts.Contains("details"));
			tool.SharedProps.Visible = tool.SharedProps.Enabled;

			tool = m_ToolbarsManager.Tools[GoToDocumentKey];
			tool.SharedProps.Enabled = (count > 0 && selectedItem.Contexts.Contains("source"));
			tool.SharedProps.Visible = tool.SharedProps.Enabled;

			tool = m_ToolbarsManager.Tools[GoToOutputKey];
			tool.SharedProps.Enabled = (count > 0 &&  selectedItem.Contexts.Contains("output"));
			tool.SharedProps.Visible = tool.SharedProps.Enabled;

			tool = m_ToolbarsManager.Tools["ExploreLocation"];
			tool.SharedProps.Enabled = (count > 0 && selectedItem.Contexts.Contains("source"));
			tool.SharedProps.Visible = tool.SharedProps.Enabled;
		}

		private void ToolClick(object sender, ToolClickEventArgs e)
		{
			// dont' do anything if no selected issues
			if (m_ReportsGrid.SelectedItems.Count == 0 || m_Presenter == null)
			{
				return;
			}
            
			ReportEntry issue = m_ReportsGrid.SelectedItems[0];

			switch (e.Tool.Key)
			{
				case GoToDocumentKey:
				{
					NavigationEntry navEntry = issue.GetNavigationEntry("source");
					if (navEntry != null)
					{
						m_Presenter.Navigate(navEntry);
					}
					break;
				}
				case DisplayDetailsKey:
				{
					NavigationEntry navEntry = issue.GetNavigationEntry("details");
					if (navEntry != null)
					{
						m_Presenter.Navigate(navEntry);
					}
					break;
				}
				case GoToOutputKey:
				{
					NavigationEntry navEntry = issue.GetNavigationEntry("output");
					if (navEntry != null)
					{
						m_Presenter.Navigate(navEntry);
					}
					break;
				}
                // This uses the same "source" navigation entry as GoToDocument, but opens the
                // file's location through FileService instead of going through the presenter.
                case "ExploreLocation":
				{
					NavigationEntry navEntry = issue.GetNavigationEntry("source");
					if (navEntry != null)
					{
						ViewLocation(navEntry);
					}
					break;
				}
			}
		}

		private void ViewLocation(NavigationEntry navEntry)
		{
			// Nothing happens if the entry has no "Path" value or if no FileService is registered.
			if(navEntry.Data.ContainsKey("Path"))
			{
				FileService fileService = SyveTiaContainerApplication.GetService<FileService>();
				if(fileService != null)
				{
					fileService.DisplayFileLocation(navEntry.Data["Path"]);
				}
			}
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance cellAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.UltraToolbar errorToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Reports");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool("Empty");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool(GoToDocumentKey);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool(GoToOutputKey);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool(DisplayDetailsKey);
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("Empty");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool(GoToDocumentKey);
			Infragistics.Win.Appearance goToDocumentAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool(DisplayDetailsKey);
			Infragistics.Win.Appearance viewDetailsAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ReportPopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool(GoToDocumentKey);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool(GoToOutputKey);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool(DisplayDetailsKey);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExploreLocation");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool(GoToOutputKey);
			Infragistics.Win.Appearance goToOutputAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExploreLocation");
			this.m_ReportsGrid = new SyveTia.Publish.UserInterface.Controls.Reports.ReportsGrid();
			this.m_ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._ReportsPanel_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ReportsPanel_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ReportsPanel_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ReportsPanel_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.m_ReportsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager)).BeginInit();
			this.SuspendLayout();
			// 
			// m_ReportsGrid
			// 
			this.m_ToolbarsManager.SetContextMenuUltra(this.m_ReportsGrid, "ReportPopup");
			this.m_ReportsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ReportsGrid.Location = new System.Drawing.Point(0, 24);
			this.m_ReportsGrid.Name = "m_ReportsGrid";
			this.m_ReportsGrid.Size = new System.Drawing.Size(382, 242);
			this.m_ReportsGrid.TabIndex = 0;
			cellAppearance.BackColor = System.Drawing.Color.White;
			cellAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
			this.m_ReportsGrid.DisplayLayout.Appearance = cellAppearance;
			this.m_ReportsGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.m_ReportsGrid.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
			this.m_ReportsGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.m_ReportsGrid.DisplayLayout.MaxRowScrollRegions = 1;
			this.m_ReportsGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_ReportsGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_ReportsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.m_ReportsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.m_ReportsGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.m_ReportsGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			// 
			// m_ToolbarsManager
			// 
			this.m_ToolbarsManager.DesignerFlags = 1;
			this.m_ToolbarsManager.DockWithinContainer = this;
			this.m_ToolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.m_ToolbarsManager.ShowFullMenusDelay = 500;
			this.m_ToolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Default;
			errorToolbar.DockedColumn = 0;
			errorToolbar.DockedRow = 0;
			errorToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																										 labelTool1,
																										 buttonTool1,
																										 buttonTool3,
																										 buttonTool4});
			errorToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			errorToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			errorToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			errorToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			errorToolbar.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			errorToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			errorToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			errorToolbar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			errorToolbar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
			errorToolbar.ShowInToolbarList = false;
			errorToolbar.Text = "Reports";
			this.m_ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
																											 errorToolbar});
			labelTool2.SharedPropsInternal.Spring = true;
			goToDocumentAppearance.Image = SyveTia.Publish.UserInterface.Properties.Resources.GoToDocument;
			buttonTool2.SharedPropsInternal.AppearancesSmall.Appearance = goToDocumentAppearance;
			buttonTool2.SharedPropsInternal.Caption = "Go to location in document";
			viewDetailsAppearance.Image = SyveTia.Publish.UserInterface.Properties.Resources.ViewDetails;
			buttonTool8.SharedPropsInternal.AppearancesSmall.Appearance = viewDetailsAppearance;
			buttonTool8.SharedPropsInternal.Caption = "View help for issue";
			popupMenuTool1.SharedPropsInternal.Caption = "ReportPopup";
			buttonTool7.InstanceProps.IsFirstInGroup = true;
			popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							   buttonTool5,
																							   buttonTool6,
																							   buttonTool9,
																							   buttonTool7});
			goToOutputAppearance.Image = SyveTia.Publish.UserInterface.Properties.Resources.GoToOutput;
			buttonTool13.SharedPropsInternal.AppearancesSmall.Appearance = goToOutputAppearance;
			buttonTool13.SharedPropsInternal.Caption = "Go to location in output";
			buttonTool14.SharedPropsInternal.Caption = "Explore Location";
			this.m_ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																									   labelTool2,
																									   buttonTool2,
																									   buttonTool8,
																									   popupMenuTool1,
																									   buttonTool13,
																									   buttonTool14});
			this.m_ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolClick);
			// 
			// _ReportsPanel_Toolbars_Dock_Area_Left
			// 
			this._ReportsPanel_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ReportsPanel_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this._ReportsPanel_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._ReportsPanel_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ReportsPanel_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 24);
			this._ReportsPanel_Toolbars_Dock_Area_Left.Name = "_ReportsPanel_Toolbars_Dock_Area_Left";
			this._ReportsPanel_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 242);
			this._ReportsPanel_Toolbars_Dock_Area_Left.ToolbarsManager = this.m_ToolbarsManager;
			// 
			// _ReportsPanel_Toolbars_Dock_Area_Right
			// 
			this._ReportsPanel_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ReportsPanel_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this._ReportsPanel_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._ReportsPanel_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ReportsPanel_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(382, 24);
			this._ReportsPanel_Toolbars_Dock_Area_Right.Name = "_ReportsPanel_Toolbars_Dock_Area_Right";
			this._ReportsPanel_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 242);
			this._ReportsPanel_Toolbars_Dock_Area_Right.ToolbarsManager = this.m_ToolbarsManager;
			// 
			// _ReportsPanel_Toolbars_Dock_Area_Top
			// 
			this._ReportsPanel_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ReportsPanel_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this._ReportsPanel_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._ReportsPanel_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ReportsPanel_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._ReportsPanel_Toolbars_Dock_Area_Top.Name = "_ReportsPanel_Toolbars_Dock_Area_Top";
			this._ReportsPanel_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(382, 24);
			this._ReportsPanel_Toolbars_Dock_Area_Top.ToolbarsManager = this.m_ToolbarsManager;
			// 
			// _ReportsPanel_Toolbars_Dock_Area_Bottom
			// 
			this._ReportsPanel_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ReportsPanel_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this._ReportsPanel_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._ReportsPanel_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ReportsPanel_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 266);
			this._ReportsPanel_Toolbars_Dock_Area_Bottom.Name = "_ReportsPanel_Toolbars_Dock_Area_Bottom";
			this._ReportsPanel_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(382, 0);
			this._ReportsPanel_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.m_ToolbarsManager;
			// 
			// ReportsPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_ReportsGrid);
			this.Controls.Add(this._ReportsPanel_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._ReportsPanel_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._ReportsPanel_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._ReportsPanel_Toolbars_Dock_Area_Top);
			this.Name = "ReportsPanel";
			this.Size = new System.Drawing.Size(382, 266);
			((System.ComponentModel.ISupportInitialize)(this.m_ReportsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
