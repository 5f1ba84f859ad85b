/*
 * Lets a user list, add, edit, rename and delete named deployment settings in a grid, working on a
 * copy of the preferences' deploy settings until Save writes them out. OnLoad fills that copy and
 * adds one data-source row per entry, with the row's Tag holding the setting object, while a value
 * list turns stored action IDs into display text. A hidden toolbar manager supplies the drop-down
 * menu of Folder, S3 and Custom tools, and ConfigureDeployments shows only those the current
 * format's capabilities allow. Adding and editing go through modal dialogs; a rename replaces the
 * collection key and the row's Name cell together. Save serializes the copy and reloads the live
 * preferences from the written file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;

using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Properties;

namespace SyveTia.Publish.UserInterface.Controls
{
	public class DeployEditor : UserControl
	{
		/// <summary>
		/// The Name cell value doubles as the key of the setting in mSettings, so renames and
		/// deletes look entries up through it.
		/// </summary>
		private const string NameColumnKey = "Name";
		private const string DeployTypeColumnKey = "DeploymentType";
		/// <summary>
		/// Current format service; when it or its Format is null, only Folder and S3 are offered
		/// and custom rows cannot be edited.
		/// </summary>
		private FormatTarget mFormatTarget = null;
		/// <summary>
		/// Working copy set in OnLoad; every add, rename and delete changes only this collection
		/// until Save is called.
		/// </summary>
		private DeploySettingCollection mSettings = null;

		private UltraDataSource mDataSource;
		private UltraButton mDeleteButton;
		private UltraButton mEditButton;
		private UltraDropDownButton ultraDropDownButton1;
		private UltraToolbarsManager ultraToolbarsManager1;
		private UltraToolbarsDockArea _DeployEditor_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _DeployEditor_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _DeployEditor_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _DeployEditor_Toolbars_Dock_Area_Bottom;
		private UltraGrid mGrid;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Gets the selected element from the list.  If more then one element is selected, then
		/// this will return null.
		/// </summary>
		public string SelectedDeploymentSettings
		{
			get
			{
				string ret = null;
				// Exactly one selected row yields its name; zero or several selected rows yield
				// null.
				if(mGrid.Selected.Rows.Count == 1)
				{
                    ret = mGrid.Selected.Rows[0].Cells[NameColumnKey].Value.ToString();
				}
				return ret;
			}
		}
		#region Constructors
		public DeployEditor()
		{
			// This call is required by the Windows.Forms Designer.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer,true);
			InitializeComponent();

			// Services are only looked up at run time, so the designer can host the control
			// without the container application.
			if (!DesignMode)
			{
				mFormatTarget = SyveTiaContainerApplication.GetService<FormatTarget>();
                // Must follow InitializeComponent, because it walks the toolbar tools created
                // there.
                ConfigureDeployments();
			}
		}
		#endregion

		#region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
        mDataSource.Dispose();
      }
      base.Dispose( disposing );
    }

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// This method is required for Windows.Forms Designer support.
		/// Do not change the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeployEditor));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DeploymentType", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Descending, false);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Name");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DeploymentType");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("DeployType");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Folder");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Custom");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("S3");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("S3");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Folder");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Custom");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.mGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.mDataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.mDeleteButton = new Infragistics.Win.Misc.UltraButton();
            this.mEditButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraDropDownButton1 = new Infragistics.Win.Misc.UltraDropDownButton();
            this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._DeployEditor_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._DeployEditor_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._DeployEditor_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._DeployEditor_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // mGrid
            // 
            resources.ApplyResources(this.mGrid, "mGrid");
            this.mGrid.DataMember = "Band 0";
            this.mGrid.DataSource = this.mDataSource;
            appearance1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(appearance1, "appearance1");
            this.mGrid.DisplayLayout.Appearance = appearance1;
            this.mGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            resources.ApplyResources(appearance2, "appearance2");
            ultraGridColumn1.Header.Appearance = appearance2;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 163;
            ultraGridColumn2.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            resources.ApplyResources(appearance3, "appearance3");
            ultraGridColumn2.Header.Appearance = appearance3;
            ultraGridColumn2.Header.Caption = resources.GetString("resource.Caption");
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 174;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2});
            resources.ApplyResources(ultraGridBand1, "ultraGridBand1");
            this.mGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.mGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.mGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.mGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.mGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.mGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.mGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.mGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.mGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.mGrid.Name = "mGrid";
            this.mGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.AfterSelectChange);
            this.mGrid.DoubleClick += new System.EventHandler(this.Grid_DoubleClick);
            // 
            // mDataSource
            // 
            this.mDataSource.Band.Columns.AddRange(new object[] {
            ultraDataColumn4,
            ultraDataColumn5});
            // 
            // mDeleteButton
            // 
            resources.ApplyResources(this.mDeleteButton, "mDeleteButton");
            this.mDeleteButton.Name = "mDeleteButton";
            this.mDeleteButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mEditButton
            // 
            resources.ApplyResources(this.mEditButton, "mEditButton");
            this.mEditButton.Name = "mEditButton";
            this.mEditButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // ultraDropDownButton1
            // 
            resources.ApplyResources(this.ultraDropDownButton1, "ultraDropDownButton1");
            resources.ApplyResources(appearance4, "appearance4");
            this.ultraDropDownButton1.Appearance = appearance4;
            this.ultraDropDownButton1.Name = "ultraDropDownButton1";
            this.ultraDropDownButton1.PopupItemKey = "DeployType";
            this.ultraDropDownButton1.PopupItemProvider = this.ultraToolbarsManager1;
            this.ultraDropDownButton1.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
            resources.ApplyResources(popupMenuTool1.SharedPropsInternal, "popupMenuTool1.SharedPropsInternal");
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool5});
            popupMenuTool1.ForceApplyResources = "SharedPropsInternal";
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            buttonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance5;
            resources.ApplyResources(buttonTool4.SharedPropsInternal, "buttonTool4.SharedPropsInternal");
            buttonTool4.SharedPropsInternal.Enabled = false;
            buttonTool4.SharedPropsInternal.Visible = false;
            buttonTool4.ForceApplyResources = "SharedPropsInternal";
            appearance6.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.Deploy;
            buttonTool6.SharedPropsInternal.AppearancesSmall.Appearance = appearance6;
            resources.ApplyResources(buttonTool6.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
            buttonTool6.SharedPropsInternal.Enabled = false;
            buttonTool6.SharedPropsInternal.Visible = false;
            buttonTool6.ForceApplyResources = "SharedPropsInternal";
            buttonTool2.SharedProps.Caption = ResourceUtil.GetActionDisplayString(SyveTia.Publish.Core.Deployment.S3DeploySetting.ACTION);
            buttonTool2.SharedProps.AppearancesSmall.Appearance.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.S3Deploy;
            buttonTool3.SharedProps.Caption = ResourceUtil.GetActionDisplayString(SyveTia.Publish.Core.Deployment.S3DeploySetting.ACTION);
            buttonTool3.SharedProps.AppearancesSmall.Appearance.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.S3Deploy;
            buttonTool3.SharedProps.Enabled = false;
            buttonTool3.SharedProps.Visible = false;
            this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            buttonTool4,
            buttonTool6,
            buttonTool3});
            this.ultraToolbarsManager1.Visible = false;
            this.ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolClick);
            // 
            // _DeployEditor_Toolbars_Dock_Area_Left
            // 
            this._DeployEditor_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._DeployEditor_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._DeployEditor_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._DeployEditor_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._DeployEditor_Toolbars_Dock_Area_Left, "_DeployEditor_Toolbars_Dock_Area_Left");
            this._DeployEditor_Toolbars_Dock_Area_Left.Name = "_DeployEditor_Toolbars_Dock_Area_Left";
            this._DeployEditor_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _DeployEditor_Toolbars_Dock_Area_Right
            // 
            this._DeployEditor_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._DeployEditor_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._DeployEditor_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._DeployEditor_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._DeployEditor_Toolbars_Dock_Area_Right, "_DeployEditor_Toolbars_Dock_Area_Right");
            this._DeployEditor_Toolbars_Dock_Area_Right.Name = "_DeployEditor_Toolbars_Dock_Area_Right";
            this._DeployEditor_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _DeployEditor_Toolbars_Dock_Area_Top
            // 
            this._DeployEditor_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._DeployEditor_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._DeployEditor_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._DeployEditor_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._DeployEditor_Toolbars_Dock_Area_Top, "_DeployEditor_Toolbars_Dock_Area_Top");
            this._DeployEditor_Toolbars_Dock_Area_Top.Name = "_DeployEditor_Toolbars_Dock_Area_Top";
            this._DeployEditor_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _DeployEditor_Toolbars_Dock_Area_Bottom
            // 
            this._DeployEditor_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._DeployEditor_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._DeployEditor_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._DeployEditor_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._DeployEditor_Toolbars_Dock_Area_Bottom, "_DeployEditor_Toolbars_Dock_Area_Bottom");
            this._DeployEditor_Toolbars_Dock_Area_Bottom.Name = "_DeployEditor_Toolbars_Dock_Area_Bottom";
            this._DeployEditor_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // DeployEditor
            // 
            this.Controls.Add(this.ultraDropDownButton1);
            this.Controls.Add(this.mGrid);
            this.Controls.Add(this.mDeleteButton);
            this.Controls.Add(this.mEditButton);
            this.Controls.Add(this._DeployEditor_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._DeployEditor_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._DeployEditor_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._DeployEditor_Toolbars_Dock_Area_Top);
            this.Name = "DeployEditor";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DeployEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void ConfigureDeployments()
		{
			// Set button visibility according to the format's deployment capabilities
			System.Collections.Generic.List<string> actions;
			// With no format loaded, the built-in Folder and S3 actions are offered by default.
			if (mFormatTarget != null && mFormatTarget.Format != null)
			{
				actions = mFormatTarget.Format.Capabilities.DeploymentActions;
			}
			else
			{
				actions = new System.Collections.Generic.List<string>
				{
					FolderDeploySetting.ACTION,
					S3DeploySetting.ACTION
				};
			}

			// Visibility is set through SharedProps, so every instance of a tool key, including
			// the drop-down menu entries, follows the same setting.
			foreach (var tool in ultraToolbarsManager1.Tools.All)
			{
				var buttonTool = tool as ButtonTool;
				if (buttonTool != null)
				{
					bool visible = false;

					// Built-in actions: show if in the capability list
					if (buttonTool.Key == "Folder" && actions.Contains(FolderDeploySetting.ACTION))
						visible = true;
					else if (buttonTool.Key == "S3" && actions.Contains(S3DeploySetting.ACTION))
						visible = true;
					// Custom/format-specific actions
					else if (buttonTool.Key == "Custom" && mFormatTarget?.Format != null)
					{
						// The Custom tool takes its caption from the format's own action ID and is
						// shown only if that ID is in the capability list.
						string formatDeployAction = mFormatTarget.Format.Capabilities.DeploymentActionID;
						if (actions.Contains(formatDeployAction))
						{
							buttonTool.SharedProps.Caption = ResourceUtil.GetActionDisplayString(formatDeployAction);
							visible = true;
						}
					}

					buttonTool.SharedProps.Visible = visible;
					// Enabled mirrors Visible so a hidden tool cannot be clicked.
					buttonTool.SharedProps.Enabled = visible;
				}
			}
		}



		#region Event Handlers

		protected override void OnLoad(EventArgs e)
		{
			if (DesignMode)
			{
				return;
			}

			PublisherPreferences prefs = SyveTiaContainerApplication.GetService<PublisherPreferences>();
			// Editing a copy keeps the live preferences unchanged until Save reloads them from
			// disk.
			mSettings = prefs.DeploySettings.Copy();

			// Maps stored action IDs to display strings for the type column; the three wiki IDs
			// are displayable here although no tool in this control creates them.
			Infragistics.Win.ValueList depTypes = new Infragistics.Win.ValueList();

			depTypes.ValueListItems.Add(FolderDeploySetting.ACTION, ResourceUtil.GetActionDisplayString(FolderDeploySetting.ACTION));
			depTypes.ValueListItems.Add(S3DeploySetting.ACTION, ResourceUtil.GetActionDisplayString(S3DeploySetting.ACTION));
			depTypes.ValueListItems.Add("wiki-confluence", ResourceUtil.GetActionDisplayString("wiki-confluence"));
			depTypes.ValueListItems.Add("wiki-mediawiki", ResourceUtil.GetActionDisplayString("wiki-mediawiki"));
			depTypes.ValueListItems.Add("wiki-moinmoin", ResourceUtil.GetActionDisplayString("wiki-moinmoin"));

			mGrid.DisplayLayout.Bands[0].Columns[DeployTypeColumnKey].ValueList = depTypes;
			// Each entry is name to setting; the setting's action fills the type column.
			foreach (System.Collections.DictionaryEntry entry in mSettings)
			{
				IDeploySetting ds = (IDeploySetting)entry.Value;
				AddEntry((string)entry.Key, ds);
			}

			ComponentResourceManager resources = new ComponentResourceManager(typeof(DeployEditor));
			// Uses the "DeploymentTypeColumn" resource, or "Deployment Type" when that resource is
			// missing or empty.
			mGrid.DisplayLayout.Bands[0].Columns[DeployTypeColumnKey].Header.Caption = GetStringWithFallback(resources, "DeploymentTypeColumn", "Deployment Type");

			base.OnLoad(e);
		}

		/// <summary>
		/// Returns the fallback both when the string is null or empty and when no resource manifest
		/// can be found.
		/// </summary>
		private static string GetStringWithFallback(ComponentResourceManager resources, string key, string fallback)
		{
			try
			{
				string value = resources.GetString(key);
				return string.IsNullOrEmpty(value) ? fallback : value;
			}
			catch (System.Resources.MissingManifestResourceException)
			{
				return fallback;
			}
		}


		private int AddEntry(string key, IDeploySetting setting)
		{
			// The row stores name and action ID for display, and Tag keeps the setting object so
			// the edit methods can reach it from a grid row.
			UltraDataRow row = mDataSource.Rows.Add(new object[] { key, setting.Action });
			row.Tag = setting;
			return row.Index;
		}

		private void Button_Click(object sender, EventArgs e)
		{
			// Both buttons share this handler; the sender decides between delete and edit.
			if (mDeleteButton == sender)
			{
				DeleteSelected();
			}
			else if (mEditButton == sender)
			{
				EditSelected();
			}

		}

		public void Save()
		{
			PublisherPreferences prefs = SyveTiaContainerApplication.GetService<PublisherPreferences>();
			// Writes the copy to the preferences' path, then reloads the live settings from that
			// same file so both agree.
			mSettings.Serialize(prefs.DeploymentSettingsPath);

			prefs.DeploySettings.Load(prefs.DeploymentSettingsPath);
		}


		private void AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
		{
			// Edit needs exactly one row, delete accepts any non-empty selection.
			mEditButton.Enabled = (mGrid.Selected.Rows.Count == 1);
			mDeleteButton.Enabled = (mGrid.Selected.Rows.Count > 0);
		}

        private void EditSelected()
        {
            if (mGrid.Selected.Rows.Count == 0)
            {
                return;
            }

            // Only the first selected row is opened.
            UltraGridRow selectedRow = mGrid.Selected.Rows[0];
            EditRow(selectedRow);
        }

        private void EditRow(UltraGridRow row)
		{
			// Dispatches by action ID; an ID matching none of the three cases, such as a wiki
			// action or a custom one with no format loaded, does nothing.
			string action = (string)row.Cells[DeployTypeColumnKey].Value;
			if (action == FolderDeploySetting.ACTION)
            {
				EditFolderDeployment(row);
                return;
            }

            if (action == S3DeploySetting.ACTION)
            {
                EditS3Deployment(row);
                return;
            }

            if (mFormatTarget != null && mFormatTarget.Format != null && action == mFormatTarget.Format.Capabilities.DeploymentActionID)
            {
                EditCustomDeployment(row);
            }
        }

		/// <summary>
		/// Handles editing the folder based deploy.
		/// </summary>
		/// <param name="gridRow"></param>
		private void EditFolderDeployment(UltraGridRow gridRow)
		{
			UltraDataRow dataRow = gridRow.ListObject as UltraDataRow;
			// The old name is kept to detect a rename after the dialog closes.
			string oldName = gridRow.Cells["Name"].Value.ToString();
			IDeploySetting setting = dataRow.Tag as IDeploySetting;

			using (FolderDeployEditorDialog dlg = new FolderDeployEditorDialog(oldName, setting.Configuration, mSettings))
			{
				if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
				{
					// On OK the path is always stored; a rename also removes the old key, adds the
					// new one and updates the row's Name cell so collection and grid stay matched.
					setting.Configuration = dlg.Path;
					if (oldName != dlg.DeployName)
					{
						mSettings.Remove(oldName);
						mSettings.Add(dlg.DeployName, setting);
						dataRow["Name"] = dlg.DeployName;
					}
				}
			}

		}

		/// <summary>
		/// Edit an S3 deployment's settings.
		/// </summary>
		/// <param name="gridRow"></param>
		private void EditS3Deployment(UltraGridRow gridRow)
		{
			UltraDataRow dataRow = gridRow.ListObject as UltraDataRow;
			string deployName = gridRow.Cells["Name"].Value.ToString();
			// A Tag that is not an S3 setting yields null, and the method returns without showing
			// a dialog.
			S3DeploySetting setting = dataRow.Tag as IDeploySetting as S3DeploySetting;

			if (setting == null)
			{
				return;
			}

			using (S3DeployEditorDialog dlg = new S3DeployEditorDialog(deployName, setting, mSettings))
			{
				if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
				{
					// Each dialog field is copied onto the existing setting object, which is the
					// same instance held in mSettings.
					setting.BucketUri = dlg.BucketUri;
					setting.Region = dlg.RegionName;
					setting.ProfileName = dlg.ProfileName;
					setting.DistributionId = dlg.DistributionId;
					setting.DryRun = dlg.DryRun;
					if (deployName != dlg.DeployName)
					{
						mSettings.Remove(deployName);
						mSettings.Add(dlg.DeployName, setting);
						dataRow["Name"] = dlg.DeployName;
					}

				}
			}

		}


		private void EditCustomDeployment(UltraGridRow gridRow)
        {
            UltraDataRow dataRow = gridRow.ListObject as UltraDataRow;
            string oldName = gridRow.Cells["Name"].Value.ToString();
            IDeploySetting setting = dataRow.Tag as IDeploySetting;

			using (CustomDeployEditorDialog dlg = new CustomDeployEditorDialog(oldName, setting.Configuration, mSettings))
			{

				if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
				{
					// Same update and rename pattern as the folder case, using the dialog's
					// configuration text.
					setting.Configuration = dlg.Configuration;
					if (oldName != dlg.DeployName)
					{
						mSettings.Remove(oldName);
						mSettings.Add(dlg.DeployName, setting);
						dataRow["Name"] = dlg.DeployName;
					}
				}
			}

        }

		private void DeleteSelected()
		{
			// Index of the last selected row, used after deletion to reselect a row near the
			// removed ones.
			int lastIndex = 0;
			if (mGrid.Selected.Rows.Count > 0)
			{
				lastIndex = mGrid.Selected.Rows[mGrid.Selected.Rows.Count - 1].Index;
			}
			else
			{
				return;
			}

			// Selected rows are copied into an array first, since removing data rows also removes
			// grid rows and can change the Selected collection during the loop.
			UltraGridRow[] selectedRows = new UltraGridRow[mGrid.Selected.Rows.Count];
			for (int i = 0; i < selectedRows.Length; i++)
			{
				selectedRows[i] = mGrid.Selected.Rows[i];
			}

			foreach (UltraGridRow gridRow in selectedRows)
			{
				UltraDataRow dataRow = gridRow.ListObject as UltraDataRow;
				// The Name value is the collection key, so the setting and its row are removed
				// together.
				mSettings.Remove((string)dataRow[NameColumnKey]);
				mDataSource.Rows.Remove(dataRow);
			}

			UltraGridUtil.SelectGridItem(mGrid, lastIndex);
		}

		private void ToolClick(object sender, ToolClickEventArgs e)
		{
			// Both stay null on cancel or an unknown tool key, which leaves the collection and
			// grid unchanged.
			IDeploySetting setting = null;
			string newName = null;

			if (e.Tool.Key == "Folder")
			{
				using (FolderDeployEditorDialog dlg = new FolderDeployEditorDialog(mSettings))
				{
					DialogResult result = dlg.ShowDialog(FindForm());
					if (result == DialogResult.OK)
					{
						setting = new FolderDeploySetting();
						((FolderDeploySetting)setting).Configuration = dlg.Path;
						newName = dlg.DeployName;
					}
				}
			}
			else if (e.Tool.Key == "S3")
			{
                using (S3DeployEditorDialog dlg = new S3DeployEditorDialog(mSettings))
                {
					DialogResult result = dlg.ShowDialog(FindForm());
					if (result == DialogResult.OK)
					{
						setting = new S3DeploySetting()
						{
							BucketUri = dlg.BucketUri,
							Region = dlg.RegionName,
							ProfileName = dlg.ProfileName,
							DistributionId = dlg.DistributionId,
							DryRun = dlg.DryRun
						};
						newName = dlg.DeployName;
					}
                }

            }
			else if (e.Tool.Key == "Custom")
			{
				using (CustomDeployEditorDialog dlg = new CustomDeployEditorDialog(mSettings))
				{

					// Put up the deploy editor
					DialogResult result = dlg.ShowDialog(FindForm());
					if (result == DialogResult.OK)
					{
						newName = dlg.DeployName;


						// Custom settings carry the format's action ID; this tool is only visible
						// when a format is present.
						setting = new CustomDeploySetting(mFormatTarget.Format.Capabilities.DeploymentActionID, 
														  dlg.Configuration);

					}

				}
			}

			// New entries go into the collection and the grid, and the returned row index selects
			// the new row.
			if (newName != null && setting != null)
			{
				mSettings.Add(newName, setting);
				int idx = AddEntry(newName, setting);
				UltraGridUtil.SelectGridItem(mGrid, idx);
			}

		}

		private void Grid_DoubleClick(object sender, EventArgs e)
		{
			// A null row, for example a double-click outside any row, skips editing.
			UltraGridRow row = UltraGridUtil.GetLastEnteredRow(mGrid);
			if (row != null)
			{
				EditRow(row);
			}
		}

		private void DeployEditor_Load(object sender, EventArgs e)
		{
		}

		#endregion
	}
}
