/*
 * Wizard form that hosts the stationery page and, optionally, the reports page; both share one
 * StationerySelectionWizardData exposed through Data. The constructors only create the data,
 * optionally seeded with a stationery path. Pages are added in OnLoad, so ShowReports must be set
 * before the form loads. The window size is stored under "ExpressStationeryWizard": it is read on
 * load and saved on close.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.Express.UserInterface.Wizard
{
	public class StationerySelectionWizard : WizardForm
	{
		#region Constructors
		public StationerySelectionWizard() : base()
		{
			m_DisplayReports = false;
			m_Data = new StationerySelectionWizardData();
			InitializeComponent();
		}

		public StationerySelectionWizard(string stationeryPath) : base()
		{
			m_DisplayReports = false;
			m_Data = new StationerySelectionWizardData(stationeryPath);
			InitializeComponent();
		}
		#endregion

		#region Events
		protected override void OnLoad(EventArgs e)
		{
			// The stationery page is added before DisplayReports, so the reports page always comes
			// after it.
			WizardPageBase firstPage = new StationerySelectionPage(m_Data);
			AddPage(firstPage);
			DisplayReports(m_DisplayReports);

			// The current Bounds is the fallback when nothing is saved; only the size is applied,
			// not the location.
			Rectangle rect = GuiPreferences.Preferences.GetProperty("ExpressStationeryWizard", this.Bounds);
			this.Size = rect.Size;
			// The icon is extracted from the entry assembly's file, and Dispose releases it.
			Icon = Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location);
			base.OnLoad (e);
		}

		protected override void OnClosed(EventArgs e)
		{
			GuiPreferences.Preferences.SetRectangle("ExpressStationeryWizard", this.Bounds);
			base.OnClosed(e);
		}

		/// <summary>
		/// True reuses the existing page or creates one. False removes the page, disposes it and
		/// nulls the field, so a later true builds a fresh page.
		/// </summary>
		protected void DisplayReports(bool display)
		{
			if (display)
			{
				if (m_ReportsPage != null)
					AddPage(m_ReportsPage);
				else
				{
					m_ReportsPage = new ReportSelectionPage(m_Data);
					AddPage(m_ReportsPage);
				}
			}
			else
			{
				if (m_ReportsPage != null)
				{
					RemovePage(m_ReportsPage);
					m_ReportsPage.Dispose();
					m_ReportsPage = null;
				}
			}
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			DisplayHelp();
			// Marked handled so the request is not passed further up.
			hevent.Handled = true;
			base.OnHelpRequested(hevent);
		}

		private void Help_Click(object sender, EventArgs e)
		{
			DisplayHelp();
		}

		private void DisplayHelp()
		{
			ISyveTiaHelp help =
				SyveTiaContainerApplication.GetService<ISyveTiaApplication>().Help;
			if (help != null)
			{
				// The topic follows the ShowReports flag, not the page currently shown.
				string helpTopicName = m_DisplayReports ? "temp_reports" : "temp_output";
				help.GetHelp(helpTopicName);
			}
		}
		#endregion

		#region Properties
		private StationerySelectionWizardData m_Data;
		public StationerySelectionWizardData Data
		{
			get
			{
				return m_Data;
			}
		}

		/// <summary>
		/// Read by OnLoad and DisplayHelp; the setter itself adds or removes no page.
		/// </summary>
		bool m_DisplayReports;
		[System.ComponentModel.DefaultValue(false)]
		public bool ShowReports
		{
			get
			{
				return m_DisplayReports;
			}
			set
			{
				m_DisplayReports = value;
			}
		}
		#endregion

		#region Required designer variable.
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ReportSelectionPage m_ReportsPage;
		protected Infragistics.Win.Misc.UltraButton mHelpButton;
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Releases the icon created in OnLoad.
				Icon.Dispose();
				Icon = null;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StationerySelectionWizard));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.mHelpButton = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Controls.Add(this.mHelpButton);
			resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
			this.ultraGroupBox1.Controls.SetChildIndex(this.mPreviousButton, 0);
			this.ultraGroupBox1.Controls.SetChildIndex(this.mNextButton, 0);
			this.ultraGroupBox1.Controls.SetChildIndex(this.mCancelButton, 0);
			this.ultraGroupBox1.Controls.SetChildIndex(this.mHelpButton, 0);
			// 
			// mCancelButton
			// 
			resources.ApplyResources(this.mCancelButton, "mCancelButton");
			// 
			// mNextButton
			// 
			resources.ApplyResources(this.mNextButton, "mNextButton");
			// 
			// mTabControl
			// 
			resources.ApplyResources(this.mTabControl, "mTabControl");
			// 
			// 
			// 
			this.mTabControl.TabPageMargins.ForceSerialization = true;
			// 
			// mPreviousButton
			// 
			resources.ApplyResources(this.mPreviousButton, "mPreviousButton");
			// 
			// mHelpButton
			// 
			resources.ApplyResources(this.mHelpButton, "mHelpButton");
			appearance1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance1.BackColor2 = System.Drawing.SystemColors.Control;
			appearance1.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.mHelpButton.Appearance = appearance1;
			this.mHelpButton.BackColor = System.Drawing.Color.Transparent;
			this.mHelpButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
			this.mHelpButton.Name = "mHelpButton";
			this.mHelpButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.mHelpButton.Click += new System.EventHandler(this.Help_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StationerySelectionWizard";
			this.WizardTitle = "New Project Wizard";
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
