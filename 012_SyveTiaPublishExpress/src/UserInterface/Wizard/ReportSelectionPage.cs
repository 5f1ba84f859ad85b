/*
 * Shows the "reports" tasks of the chosen stationery target as a checkable tree and copies the
 * checked tasks into the shared StationerySelectionWizardData. It listens to that data object.
 * When its Target changes, the page opens the stationery project through ProjectManager, finds the
 * target's format and loads that format's "reports" task group into the tree. Any check change
 * rewrites the data's Reports list, and the data subscription is removed again on dispose.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Common.WinUI;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Express.UserInterface.Wizard
{
	public class ReportSelectionPage : WizardPageBase
	{
		private readonly StationerySelectionWizardData m_StationeryData;
		private System.ComponentModel.IContainer components;
		private SyveTia.Publish.UserInterface.Controls.FormatTaskTree m_FormatTaskTree;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;

		public override string Title
		{
			get
			{
				return Strings.ReportSelection;
			}
		}

		public ReportSelectionPage(StationerySelectionWizardData stationeryData)
			: base()
		{
			m_StationeryData = stationeryData;
			// The tree reloads through this handler whenever another page changes Target.
			m_StationeryData.SubObjectPropertyChanged +=
				new SubObjectPropertyChangedEventHandler(StationeryData_PropertyChanged);

			InitializeComponent();

			// Hooked after InitializeComponent because m_FormatTaskTree is only created there.
			m_FormatTaskTree.AfterCheck +=
				new AfterNodeChangedEventHandler(FormatTaskTree_AfterCheck);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// The data object belongs to the wizard and outlives this page, which the wizard
				// disposes when reports are hidden, so the handler must be detached here.
				m_StationeryData.SubObjectPropertyChanged -=
					new SubObjectPropertyChangedEventHandler(StationeryData_PropertyChanged);
			}
			base.Dispose(disposing);
		}
		#region Event handling

		/// <summary>
		/// Only Target changes matter. An empty Target, which StationeryPath_Changed sets on every
		/// new file, returns before any project is opened.
		/// </summary>
		private void StationeryData_PropertyChanged(PropertyChangeInfo changeInfo)
		{
			if (StationerySelectionWizardData.PropertyIds.Target.Equals(changeInfo.PropertyID))
			{
				try
				{
					if (string.IsNullOrEmpty(m_StationeryData.Target))
						return;
					ProjectManager projectManager =
						SyveTiaContainerApplication.GetService<ProjectManager>();
					Core.Project.Project project = projectManager.OpenProject(m_StationeryData.Stationery, false);
					if (!string.IsNullOrEmpty(m_StationeryData.Target) && project != null)
					{
						FormatTarget target = project.TargetManager.FormatTargets[m_StationeryData.Target];
						if (target.Format != null)
						{
							// Only the group keyed "reports" is used; if it is null the tree keeps
							// its previous contents.
							Core.Format.IFormatTaskGroup taskGroup = target.Format.TaskGroups["reports"];
							if (taskGroup != null)
							{
								m_FormatTaskTree.FormatTaskList = taskGroup.Tasks;
								// The full task list is passed as the selection as well as the
								// content.
								m_FormatTaskTree.SetSelectedTasks(taskGroup.Tasks);
							}
						}
					}
				}
				catch (ProjectConversionException) { }	// Ignore
				catch (Exception ex)
				{
					MessageBoxUtil.Show(FindForm(), ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Reports is cleared and refilled from CheckedList on every check change, so it always
		/// mirrors the tree rather than accumulating entries.
		/// </summary>
		private void FormatTaskTree_AfterCheck(object sender, NodeEventArgs e)
		{
			m_StationeryData.Reports.Clear();
			m_StationeryData.Reports.AddRange(m_FormatTaskTree.CheckedList);
		}
		#endregion

		#region Initialize Component
		private void InitializeComponent()
		{
			Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.m_FormatTaskTree = new SyveTia.Publish.UserInterface.Controls.FormatTaskTree();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_FormatTaskTree)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Controls.Add(this.m_FormatTaskTree);
			this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(376, 296);
			this.ultraGroupBox1.SupportThemes = false;
			this.ultraGroupBox1.TabIndex = 1;
			this.ultraGroupBox1.Text = "Reports";
			// 
			// m_FormatTaskTree
			// 
			this.m_FormatTaskTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_FormatTaskTree.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
			this.m_FormatTaskTree.Location = new System.Drawing.Point(6, 19);
			this.m_FormatTaskTree.Name = "m_FormatTaskTree";
			_override1.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			_override1.NodeSpacingBefore = 3;
			_override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.Standard;
			this.m_FormatTaskTree.Override = _override1;
			this.m_FormatTaskTree.ShowLines = false;
			this.m_FormatTaskTree.Size = new System.Drawing.Size(364, 271);
			this.m_FormatTaskTree.TabIndex = 0;
			// 
			// ReportSelectionPage
			// 
			this.Controls.Add(this.ultraGroupBox1);
			this.Name = "ReportSelectionPage";
			this.Size = new System.Drawing.Size(376, 296);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_FormatTaskTree)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
