/*
 * Lets the user pick a stationery file, lists its targets with their format names, and writes the
 * chosen path and target name into the shared StationerySelectionWizardData. A path change clears
 * Target and the list. If the file exists, ProjectFileReader reads its targets, and when there are
 * any the first list item is selected. Incompatible or invalid project errors are not shown at
 * once; they are stored in m_FileErrorMsg and reported by Validate. The page also mirrors the
 * data's Document value into a read-only label.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinListView;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Express.Properties;

namespace SyveTia.Publish.Express.UserInterface.Wizard
{
	public class StationerySelectionPage : WizardPageBase
	{
		/// <summary>
		/// Shared with the other wizard pages; Stationery and Target are written here, and Document
		/// is read here.
		/// </summary>
		private StationerySelectionWizardData m_Data;
		/// <summary>
		/// Created at runtime in Initialze and used by AddTarget to place each format name beside
		/// its target.
		/// </summary>
		private UltraListViewSubItemColumn m_FormatColumn;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private PathEditControl m_StationeryPath;
		private Infragistics.Win.Misc.UltraLabel m_DocumentLabel;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
		private UltraListView m_TargetsListView;

		public override string Title
		{
			get
			{
				return Strings.SelectStationery;
			}
		}

		public StationerySelectionPage(StationerySelectionWizardData data)
			: base()
		{
			InitializeComponent();
			// Must follow InitializeComponent because it configures controls created there.
			Initialze(data);
		}

		#region Event Handling
		private void Initialze(StationerySelectionWizardData data)
		{
			m_Data = data;
			m_Data.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(Data_Changed);
			m_StationeryPath.FileFilter = Strings.ExpressStationeryFilter;
			m_DocumentLabel.Text = data.Document;
			m_TargetsListView.MainColumn.Text = Strings.TargetName;
			m_TargetsListView.MainColumn.ItemAppearance.Image = Properties.Resources.Target;
			m_FormatColumn =
				m_TargetsListView.SubItemColumns.Add("FormatName");
			m_FormatColumn.Text = Strings.FormatType;
			m_FormatColumn.Width = 160;
		}

		protected override void OnLoad(EventArgs e)
		{
			// Seeds the editor with the stationery path, for example one passed to the wizard's
			// path constructor; the target list itself is filled only by StationeryPath_Changed.
			m_StationeryPath.Path = m_Data.Stationery;
			base.OnLoad(e);
		}

		private void Data_Changed(PropertyChangeInfo changeInfo)
		{
			// PropertyID is type-checked before the cast, so IDs of other types are ignored
			// instead of throwing; of these, only Document is handled.
			if (changeInfo.PropertyID is StationerySelectionWizardData.PropertyIds)
			{
				switch ((StationerySelectionWizardData.PropertyIds)changeInfo.PropertyID)
				{
					case StationerySelectionWizardData.PropertyIds.Document:
						m_DocumentLabel.Text = m_Data.Document;
						break;
				}
			}
		}

		/// <summary>
		/// Checks run in order and the first failure wins, for example an existing file that failed
		/// to parse reaches the m_FileErrorMsg branch. Success clears the error with an empty
		/// string.
		/// </summary>
		public override bool Validate(ErrorProvider errorProvider)
		{
			bool valid = true;
			if (string.IsNullOrEmpty(m_Data.Stationery))
			{
				errorProvider.SetError(m_StationeryPath, Strings.SpecifyStationeryFile);
				valid = false;
			}
			else if (!FileUtil.IsPathValid(m_Data.Stationery))
			{
				errorProvider.SetError(m_StationeryPath, ErrorsAndAlerts.InvalidPath);
				valid = false;
			}
			else if (!LongPathIO.FileExists(m_Data.Stationery))
			{
				errorProvider.SetError(m_StationeryPath, ErrorsAndAlerts.FileDoesNotExist);
				valid = false;
			}
			else if (!string.IsNullOrEmpty(m_FileErrorMsg))
			{
				errorProvider.SetError(m_StationeryPath, m_FileErrorMsg);
				valid = false;
			}
			else
				errorProvider.SetError(m_StationeryPath, string.Empty);
			return valid;
		}

		/// <summary>
		/// Holds the last read error for the current path; empty means the last read succeeded or
		/// was not attempted.
		/// </summary>
		private string m_FileErrorMsg = string.Empty;
		private void StationeryPath_Changed(object sender, EventArgs e)
		{
			string stationeryPath = m_StationeryPath.Path;
			m_Data.Stationery = stationeryPath;
			// Target is reset before any read so a target from the previous file never stays
			// attached to the new one.
			m_Data.Target = string.Empty;

			// The list and stored error are cleared first so nothing from the previous file
			// survives a failed or skipped read.
			m_TargetsListView.Items.Clear();
			m_FileErrorMsg = string.Empty;
			// Invalid or missing paths skip reading entirely; Validate reports them instead.
			if (FileUtil.IsPathValid(stationeryPath) && LongPathIO.FileExists(stationeryPath))
			{
				try
				{
					ProjectFileReader reader = new ProjectFileReader(stationeryPath);
					List<TargetFormatPair> targets = reader.GetTargets();
					targets.ForEach(AddTarget);
					// With zero targets, nothing is selected and Target stays empty.
					if (targets.Count > 0)
						m_TargetsListView.SelectedItems.Add(m_TargetsListView.Items[0]);
				}
				catch (IncompatibleProjectException projectException)
				{
					m_FileErrorMsg = projectException.Message;
				}
				catch (InvalidProjectException projectException)
				{
					m_FileErrorMsg = projectException.Message;
				}
			}
		}

		private void AddTarget(TargetFormatPair formatPair)
		{
			// The target name is both the item key and its value; TargetSelectionChanged reads the
			// value back as the name.
			m_TargetsListView.Items.Add(formatPair.TargetName,
				formatPair.TargetName).SubItems[m_FormatColumn].Value
				= formatPair.FormatName;
		}

		/// <summary>
		/// e.SelectedItems holds the incoming selection, which the Single selection type limits to
		/// at most one item; an empty selection clears Target.
		/// </summary>
		private void TargetSelectionChanged(object sender, ItemSelectionChangingEventArgs e)
		{
			if (e.SelectedItems.Count > 0)
			{
				m_Data.Target = e.SelectedItems[0].Value as string;
			}
			else
				m_Data.Target = string.Empty;
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
			this.m_TargetsListView = new Infragistics.Win.UltraWinListView.UltraListView();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.m_StationeryPath = new SyveTia.Common.InfragisticsNA.Controls.PathEditControl();
			this.m_DocumentLabel = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
			this.ultraGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_TargetsListView)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded4;
			this.ultraGroupBox1.ContentPadding.Bottom = 2;
			this.ultraGroupBox1.ContentPadding.Left = 2;
			this.ultraGroupBox1.ContentPadding.Right = 2;
			this.ultraGroupBox1.ContentPadding.Top = 2;
			this.ultraGroupBox1.Controls.Add(this.ultraGroupBox2);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
			this.ultraGroupBox1.Controls.Add(this.m_StationeryPath);
			this.ultraGroupBox1.Controls.Add(this.m_DocumentLabel);
			this.ultraGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(345, 265);
			this.ultraGroupBox1.SupportThemes = false;
			this.ultraGroupBox1.TabIndex = 1;
			// 
			// ultraGroupBox2
			// 
			this.ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ultraGroupBox2.Controls.Add(this.m_TargetsListView);
			this.ultraGroupBox2.Location = new System.Drawing.Point(3, 138);
			this.ultraGroupBox2.Name = "ultraGroupBox2";
			this.ultraGroupBox2.Size = new System.Drawing.Size(338, 127);
			this.ultraGroupBox2.SupportThemes = false;
			this.ultraGroupBox2.TabIndex = 4;
			this.ultraGroupBox2.Text = "Select target to use:";
			// 
			// m_TargetsListView
			// 
			this.m_TargetsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.m_TargetsListView.Appearance = appearance1;
			this.m_TargetsListView.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
			this.m_TargetsListView.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
			this.m_TargetsListView.Location = new System.Drawing.Point(9, 18);
			this.m_TargetsListView.MainColumn.DataType = typeof(string);
			this.m_TargetsListView.MainColumn.Sorting = Infragistics.Win.UltraWinListView.Sorting.Ascending;
			this.m_TargetsListView.MainColumn.Width = 160;
			this.m_TargetsListView.Name = "m_TargetsListView";
			this.m_TargetsListView.Size = new System.Drawing.Size(323, 99);
			this.m_TargetsListView.TabIndex = 0;
			this.m_TargetsListView.Text = "ultraListView1";
			this.m_TargetsListView.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
			this.m_TargetsListView.ViewSettingsDetails.FullRowSelect = true;
			this.m_TargetsListView.ItemSelectionChanging += new Infragistics.Win.UltraWinListView.ItemSelectionChangingEventHandler(this.TargetSelectionChanged);
			// 
			// ultraLabel2
			// 
			appearance2.TextHAlign = Infragistics.Win.HAlign.Left;
			appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel2.Appearance = appearance2;
			this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.ultraLabel2.Location = new System.Drawing.Point(12, 37);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(59, 14);
			this.ultraLabel2.TabIndex = 3;
			this.ultraLabel2.Text = "Document:";
			// 
			// ultraLabel1
			// 
			appearance3.TextHAlign = Infragistics.Win.HAlign.Left;
			appearance3.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel1.Appearance = appearance3;
			this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel1.Location = new System.Drawing.Point(12, 83);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(58, 14);
			this.ultraLabel1.TabIndex = 2;
			this.ultraLabel1.Text = "Stationery:";
			// 
			// m_StationeryPath
			// 
			this.m_StationeryPath.AllowFiles = true;
			this.m_StationeryPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_StationeryPath.BackColor = System.Drawing.Color.Transparent;
			this.m_StationeryPath.BrowseButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			this.m_StationeryPath.Location = new System.Drawing.Point(12, 97);
			this.m_StationeryPath.Name = "m_StationeryPath";
			this.m_StationeryPath.Size = new System.Drawing.Size(307, 21);
			this.m_StationeryPath.TabIndex = 1;
			appearance4.TextTrimming = Infragistics.Win.TextTrimming.PathEllipsis;
			this.m_StationeryPath.TextControlAppearance = appearance4;
			this.m_StationeryPath.TextTrimming = Infragistics.Win.TextTrimming.PathEllipsis;
			this.m_StationeryPath.PathChanged += new System.EventHandler(this.StationeryPath_Changed);
			// 
			// m_DocumentLabel
			// 
			this.m_DocumentLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance5.TextHAlign = Infragistics.Win.HAlign.Left;
			appearance5.TextTrimming = Infragistics.Win.TextTrimming.PathEllipsis;
			appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.m_DocumentLabel.Appearance = appearance5;
			this.m_DocumentLabel.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.InsetSoft;
			this.m_DocumentLabel.Location = new System.Drawing.Point(12, 51);
			this.m_DocumentLabel.Name = "m_DocumentLabel";
			this.m_DocumentLabel.Size = new System.Drawing.Size(323, 21);
			this.m_DocumentLabel.TabIndex = 0;
			this.m_DocumentLabel.WrapText = false;
			// 
			// StationerySelectionPage
			// 
			this.Controls.Add(this.ultraGroupBox1);
			this.Name = "StationerySelectionPage";
			this.Size = new System.Drawing.Size(348, 268);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
			this.ultraGroupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_TargetsListView)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
