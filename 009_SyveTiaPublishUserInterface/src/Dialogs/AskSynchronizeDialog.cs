/*
 * Prompts for a stationery file path, checks it, and hands it to a synchronize command. The
 * constructor stores the project window and the command. UpdateLayout runs on load and whenever
 * Description changes, growing the form so the label and the inner group box fit inside the main
 * box. On OK, ValidateData marks the path field through the error provider; if the path passes,
 * the dialog closes and SynchronizeProject then runs with the path. Closing re-enables the project
 * window's toolbar.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Commands;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	/// <summary>
	/// Asks for the stationery file used to synchronize the project.
	/// </summary>
	public class AskSynchronizeDialog : BaseDialog
	{
		private IContainer     components;
		private UltraGroupBox  m_MainBox;
		private UltraGroupBox  m_StationeryInfoBox;
		private PathEditControl m_StationeryPath;
		private UltraLabel     m_DescriptionLabel;
		private ProjectWindow  m_ProjectWindow;
		private UltraFlowLayoutManager m_LayoutManager;
		private ErrorProvider  m_ErrorProvider;
		private SynchronizeCommand m_SyncCommand;


		// ************************ Properties ***********************************
		public string Description
		{
			get 
			{
				return m_DescriptionLabel.Text;
			}
			set
			{
				m_DescriptionLabel.Text = value;
				// New text can widen the auto-sized label, so the form size is checked again.
				UpdateLayout();
			}
		}

		public string StationeryFile
		{
			get
			{
				return m_StationeryPath.Path;
			}
			set
			{
				m_StationeryPath.Path = value;
			}
		}

		public string Filter
		{
			get
			{
				return m_StationeryPath.FileFilter;
			}
			set
			{
				m_StationeryPath.FileFilter = value;
			}
		}

		// ************************* Constructors ********************************
		public AskSynchronizeDialog(ProjectWindow projectWindow, SynchronizeCommand mSyncCommand)
		{
			InitializeComponent();

			// Set to Auto size to avoid clipping its text
			m_DescriptionLabel.AutoSize = true;
			m_ProjectWindow = projectWindow;
			m_SyncCommand = mSyncCommand;
		}
		
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// Running here as well as in the Description setter means text set before the form is
			// shown still gets fitted.
			UpdateLayout();
		}

		// ************************** Methods ************************************
		private void UpdateLayout()
		{
			// The form only grows, never shrinks: a label Right of 420 in a 400-wide box adds 20
			// to Width.
			if (m_DescriptionLabel.Right > m_MainBox.Width)
				Width += m_DescriptionLabel.Right - m_MainBox.Width;

			// The overflow plus a 4-pixel margin is added: an inner box Bottom of 130 in a
			// 120-high main box adds 14 to Height.
			if (m_StationeryInfoBox.Bottom > m_MainBox.Height)
				Height += (m_StationeryInfoBox.Bottom - m_MainBox.Height) + 4;
		}

		private bool ValidateData()
		{
			bool isValidData = true;
			// Syntax is checked before existence, and only the first failing check sets its
			// message; a passing path clears any earlier error by setting an empty string.
			string path = m_StationeryPath.Path;
			try
			{
				if (!FileUtil.IsPathValid(path))
				{
					m_ErrorProvider.SetError(m_StationeryPath, ErrorsAndAlerts.InvalidPath);
					isValidData = false;
				}
				else if (false == LongPathIO.FileExists(path))
				{
					m_ErrorProvider.SetError(m_StationeryPath, ErrorsAndAlerts.FileDoesNotExist);
					isValidData = false;
				}
				else
					m_ErrorProvider.SetError(m_StationeryPath, string.Empty);
			}
			catch(Exception e)
			{
				m_ErrorProvider.SetError(m_StationeryPath, e.Message);
				isValidData = true;
			}
			return isValidData;
		}
		
		#region BaseDialog
		protected override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
		{
			// The request is marked handled, and the base HandleHelp is not called; the topic
			// opens docked to the project window.
			hevent.Handled = true;

			ResourceUtil.DisplayDockableHelp(m_ProjectWindow, help, HelpTopics.SyncStationery);
		}

		protected override bool OnOKClicked()
		{
			if (!ValidateData())
				return false;

			// The path is read into a local before Close, so the command gets the value taken
			// while the form is still open, and synchronization starts only after the dialog has
			// closed.
			string stationaryPath = StationeryFile;
			Close();
			m_SyncCommand.SynchronizeProject(stationaryPath);
			return true;
		}
		
		protected override void OnClosing(CancelEventArgs e)
		{
			// This runs on every close (OK, Cancel or the window's close box), and on the OK path
			// it runs before SynchronizeProject because Close is called first.
			m_ProjectWindow.ToolbarManager.Enabled = true;
			base.OnClosing (e);
		}
		#endregion BaseDialog

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AskSynchronizeDialog));
         Infragistics.Win.Appearance m_Appearance = new Infragistics.Win.Appearance();
         this.m_MainBox = new Infragistics.Win.Misc.UltraGroupBox();
         this.m_DescriptionLabel = new Infragistics.Win.Misc.UltraLabel();
         this.m_StationeryInfoBox = new Infragistics.Win.Misc.UltraGroupBox();
         this.m_StationeryPath = new SyveTia.Common.InfragisticsNA.Controls.PathEditControl();
         this.m_LayoutManager = new Infragistics.Win.Misc.UltraFlowLayoutManager(this.components);
         this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
         ((System.ComponentModel.ISupportInitialize)(this.m_MainBox)).BeginInit();
         this.m_MainBox.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.m_StationeryInfoBox)).BeginInit();
         this.m_StationeryInfoBox.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.m_LayoutManager)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
         this.SuspendLayout();
         // 
         // mCancelButton
         // 
         resources.ApplyResources(this.mCancelButton, "mCancelButton");
         // 
         // mOKButton
         // 
         resources.ApplyResources(this.mOKButton, "mOKButton");
         // 
         // mHelpButton
         // 
         resources.ApplyResources(this.mHelpButton, "mHelpButton");
         // 
         // m_MainBox
         // 
         resources.ApplyResources(this.m_MainBox, "m_MainBox");
         this.m_MainBox.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Etched;
         this.m_MainBox.Controls.Add(this.m_DescriptionLabel);
         this.m_MainBox.Controls.Add(this.m_StationeryInfoBox);
         this.m_MainBox.Name = "m_MainBox";
         // 
         // m_DescriptionLabel
         // 
         resources.ApplyResources(this.m_DescriptionLabel, "m_DescriptionLabel");
         this.m_DescriptionLabel.Name = "m_DescriptionLabel";
         // 
         // m_StationeryInfoBox
         // 
         resources.ApplyResources(this.m_StationeryInfoBox, "m_StationeryInfoBox");
         this.m_StationeryInfoBox.Controls.Add(this.m_StationeryPath);
         this.m_StationeryInfoBox.Name = "m_StationeryInfoBox";
         // 
         // m_StationeryPath
         // 
         this.m_StationeryPath.AllowFiles = true;
         resources.ApplyResources(this.m_StationeryPath, "m_StationeryPath");
         this.m_StationeryPath.BrowseButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
         this.m_StationeryPath.Name = "m_StationeryPath";
         this.m_StationeryPath.TextControlAppearance = m_Appearance;
         // 
         // m_LayoutManager
         // 
         this.m_LayoutManager.ContainerControl = this.m_MainBox;
         this.m_LayoutManager.HorizontalAlignment = Infragistics.Win.Layout.DefaultableFlowLayoutAlignment.Near;
         this.m_LayoutManager.HorizontalGap = 0;
         this.m_LayoutManager.VerticalAlignment = Infragistics.Win.Layout.DefaultableFlowLayoutAlignment.Near;
         this.m_LayoutManager.VerticalGap = 4;
         // 
         // m_ErrorProvider
         // 
         this.m_ErrorProvider.ContainerControl = this;
         // 
         // AskSynchronizeDialog
         // 
         resources.ApplyResources(this, "$this");
         this.Controls.Add(this.m_MainBox);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "AskSynchronizeDialog";
         this.Controls.SetChildIndex(this.mHelpButton, 0);
         this.Controls.SetChildIndex(this.m_MainBox, 0);
         this.Controls.SetChildIndex(this.mOKButton, 0);
         this.Controls.SetChildIndex(this.mCancelButton, 0);
         ((System.ComponentModel.ISupportInitialize)(this.m_MainBox)).EndInit();
         this.m_MainBox.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.m_StationeryInfoBox)).EndInit();
         this.m_StationeryInfoBox.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.m_LayoutManager)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
         this.ResumeLayout(false);

		}
		#endregion
	}
}
