/*
 * Hosts the start page as a document: a recent-projects grid, a grid of quick links, a feed grid,
 * and buttons that open or create a project. The constructor fills the name-and-version header and
 * wires the hover and click events. OnLoad registers the panel with a status display found through
 * its site before base.OnLoad raises Load, whose handler fills the three grids. The feed completes
 * later through a callback moved onto the UI thread. Hovering a row sends its path or link to the
 * status display, clicking opens the project or launches the link, and Dispose unregisters from
 * the status display.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;

using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;
using SyveTia.Common.Util;
using SyveTia.Common.WinUI;
using SyveTia.Common.WinUI.Util;
using SyveTia.License;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;

namespace SyveTia.Publish.UserInterface.Controls
{
	/// <summary>
	/// StartPagePanel is the start page. It can be customized
	/// via a feed reader section and
	/// a lists of previously-opened projects.
	/// </summary>
	public partial class StartPagePanel : System.Windows.Forms.UserControl, IDocumentUI, IStatusReporter
	{
		/// <summary>
		/// Fore colour of the even-indexed feed rows set in LoadFeedMethod.
		/// </summary>
		readonly static private Color SyveTiaGray = Color.FromArgb(34, 34, 34);
		readonly static private Color SyveTiaOrange = Color.FromArgb(246, 147, 34);

        /// <summary>
        /// Returned by Key, so the host can tell this document apart from project documents.
        /// </summary>
        readonly static public string PanelKey = "{ePublisherStartPage}";
        /// <summary>
        /// Found through the site in OnLoad and kept so Dispose can unregister the panel; stays
        /// null when the site offers no status display.
        /// </summary>
        private IStatusDisplay mStatusDisplay;

        #region Infragistics Controls

		private Infragistics.Win.UltraWinGrid.UltraGrid mGrid;
		private Infragistics.Win.Misc.UltraButton mOpenProjectButton;
		private Infragistics.Win.Misc.UltraButton mNewProjectButton;
        private Infragistics.Win.UltraWinGrid.UltraGrid mFeedReader;
        /// <summary>
        /// Holds the feed between LoadFeed starting the load and LoadFeedMethod binding it to
        /// mFeedReader.
        /// </summary>
        private SyveTiaFeedReader mFeedReaderData;
        private System.Windows.Forms.Label mApplicationNameLabel;
        private System.Windows.Forms.PictureBox mApplicationIcon;
        private System.Windows.Forms.Panel panel1;
        private Infragistics.Win.UltraWinGrid.UltraGrid mAtAGlance;
        private ProjectWindow mProjectWindow;

		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        // Set user agent for feed reader
        const Int32 URLMON_OPTION_USERAGENT = 0x10000001;
        const Int32 URLMON_OPTION_USERAGENT_REFRESH = 0x10000002;
        /// <summary>
        /// Windows session option call; LoadFeed passes the refresh option with no buffer and zero
        /// length.
        /// </summary>
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        private static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);

		public StartPagePanel(ProjectWindow window)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            mProjectWindow = window;

            // Application name and version in label
            string[] Version = Application.ProductVersion.Split('.');
            // Keeps at most the first three dotted parts, so a product version of 12.3.4.5678
            // shows as 12.3.4; a shorter version is kept whole.
            string[] ShorterVersion = Version.Take(3).ToArray();
            string productVersion = string.Join(".", ShorterVersion);

            // Uses the icon Windows associates with the running executable, so the header matches
            // the application's own icon.
            mApplicationIcon.Image = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath).ToBitmap();;
            mApplicationNameLabel.Text = string.Format("{0} {1}", PublisherApplication.Application.ApplicationName, productVersion);

            // 
            // SyveTia @ a glance
            //
            mAtAGlance.MouseEnterElement += new UIElementEventHandler(AtAGlance_MouseEnterElement);
            // mGrid gets its hover and click handlers in InitializeComponent; the other two grids
            // get theirs here.
            mAtAGlance.MouseLeaveElement += new UIElementEventHandler(AtAGlance_MouseLeaveElement);
            mAtAGlance.Click += new EventHandler(AtAGlance_Click);

            //
            // Setup FeedReader (web browser) events
            //
            mFeedReader.InitializeRow += new InitializeRowEventHandler(FeedReader_InitializeRow);
            mFeedReader.MouseEnterElement += new UIElementEventHandler(FeedReader_MouseEnterElement);
            mFeedReader.MouseLeaveElement += new UIElementEventHandler(FeedReader_MouseLeaveElement);
            mFeedReader.Click += new EventHandler(FeedReader_Click);

            // This will remove the halo around active cells and rows in the grid.
            mGrid.DrawFilter = new NoFocusRectDrawFilter();
            mFeedReader.DrawFilter = new NoFocusRectDrawFilter();
		}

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

                // The parent component is responsible for disposing the
                // status display, but we need to hand the service back
                // to the parent before it gets disposed.
                if (mStatusDisplay != null)
                    mStatusDisplay.RemoveStatusReporter(this, mGrid);
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPagePanel));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            this.mGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.mOpenProjectButton = new Infragistics.Win.Misc.UltraButton();
            this.mNewProjectButton = new Infragistics.Win.Misc.UltraButton();
            this.mFeedReader = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.mApplicationNameLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mApplicationIcon = new System.Windows.Forms.PictureBox();
            this.mAtAGlance = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFeedReader)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mApplicationIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mAtAGlance)).BeginInit();
            this.SuspendLayout();
            // 
            // mGrid
            // 
            resources.ApplyResources(this.mGrid, "mGrid");
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            appearance1.FontData.Name = resources.GetString("resource.Name");
            appearance1.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance1, "appearance1");
            this.mGrid.DisplayLayout.Appearance = appearance1;
            this.mGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.mGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded1;
            this.mGrid.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Rounded1;
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(180)))), ((int)(((byte)(97)))));
            appearance2.BackHatchStyle = Infragistics.Win.BackHatchStyle.None;
            appearance2.BorderColor = System.Drawing.Color.Transparent;
            appearance2.BorderColor3DBase = System.Drawing.Color.Transparent;
            appearance2.FontData.BoldAsString = resources.GetString("resource.BoldAsString1");
            appearance2.FontData.Name = resources.GetString("resource.Name1");
            appearance2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mGrid.DisplayLayout.CaptionAppearance = appearance2;
            this.mGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.mGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.mGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            this.mGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.mGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.mGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.mGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.mGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.mGrid.DisplayLayout.Override.RowAlternateAppearance = appearance3;
            this.mGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.mGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            scrollBarLook1.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.mGrid.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.mGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.mGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.mGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.mGrid.Name = "mGrid";
            this.mGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mGrid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.Grid_InitializeRow);
            this.mGrid.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.MouseEnterElement);
            this.mGrid.MouseLeaveElement += new Infragistics.Win.UIElementEventHandler(this.MouseLeaveElement);
            this.mGrid.Click += new System.EventHandler(this.Grid_Click);
            // 
            // mOpenProjectButton
            // 
            resources.ApplyResources(this.mOpenProjectButton, "mOpenProjectButton");
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(147)))), ((int)(((byte)(34)))));
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BorderColor = System.Drawing.Color.Black;
            appearance4.BorderColor3DBase = System.Drawing.Color.Black;
            appearance4.FontData.BoldAsString = resources.GetString("resource.BoldAsString2");
            appearance4.ForeColor = System.Drawing.Color.White;
            this.mOpenProjectButton.Appearance = appearance4;
            this.mOpenProjectButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.mOpenProjectButton.Cursor = Cursors.Hand;
            this.mOpenProjectButton.Name = "mOpenProjectButton";
            this.mOpenProjectButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mOpenProjectButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mNewProjectButton
            // 
            resources.ApplyResources(this.mNewProjectButton, "mNewProjectButton");
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(147)))), ((int)(((byte)(34)))));
            appearance5.BackColor2 = System.Drawing.SystemColors.Control;
            appearance5.BorderColor = System.Drawing.Color.Black;
            appearance5.BorderColor3DBase = System.Drawing.Color.Black;
            appearance5.FontData.BoldAsString = resources.GetString("resource.BoldAsString3");
            appearance5.ForeColor = System.Drawing.Color.White;
            this.mNewProjectButton.Appearance = appearance5;
            this.mNewProjectButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.mNewProjectButton.Cursor = Cursors.Hand;
            this.mNewProjectButton.Name = "mNewProjectButton";
            this.mNewProjectButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mNewProjectButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mFeedReader
            // 
            resources.ApplyResources(this.mFeedReader, "mFeedReader");
            appearance6.BackColor = System.Drawing.Color.White;
            appearance6.FontData.Name = resources.GetString("resource.Name2");
            appearance6.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance6, "appearance6");
            this.mFeedReader.DisplayLayout.Appearance = appearance6;
            this.mFeedReader.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.mFeedReader.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded1;
            this.mFeedReader.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Rounded1;
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(180)))), ((int)(((byte)(97)))));
            appearance7.BackHatchStyle = Infragistics.Win.BackHatchStyle.None;
            appearance7.BorderColor = System.Drawing.Color.Transparent;
            appearance7.BorderColor3DBase = System.Drawing.Color.Transparent;
            appearance7.FontData.BoldAsString = resources.GetString("resource.BoldAsString4");
            appearance7.FontData.Name = resources.GetString("resource.Name3");
            appearance7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mFeedReader.DisplayLayout.CaptionAppearance = appearance7;
            this.mFeedReader.DisplayLayout.MaxRowScrollRegions = 1;
            this.mFeedReader.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.mFeedReader.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            this.mFeedReader.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.mFeedReader.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.mFeedReader.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.mFeedReader.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.mFeedReader.DisplayLayout.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.None;
            this.mFeedReader.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.mFeedReader.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.mFeedReader.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.mFeedReader.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.mFeedReader.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mFeedReader.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mFeedReader.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            scrollBarLook2.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.mFeedReader.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.mFeedReader.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.mFeedReader.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.mFeedReader.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.mFeedReader.Name = "mFeedReader";
            this.mFeedReader.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // mApplicationNameLabel
            // 
            resources.ApplyResources(this.mApplicationNameLabel, "mApplicationNameLabel");
            this.mApplicationNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.mApplicationNameLabel.ForeColor = System.Drawing.Color.Black;
            this.mApplicationNameLabel.Name = "mApplicationNameLabel";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.mApplicationIcon);
            this.panel1.Controls.Add(this.mApplicationNameLabel);
            this.panel1.Name = "panel1";
            // 
            // mApplicationIcon
            // 
            this.mApplicationIcon.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mApplicationIcon, "mApplicationIcon");
            this.mApplicationIcon.Name = "mApplicationIcon";
            this.mApplicationIcon.TabStop = false;
            // 
            // mAtAGlance
            // 
            appearance8.BackColor = System.Drawing.Color.White;
            appearance8.FontData.BoldAsString = resources.GetString("resource.BoldAsString5");
            appearance8.FontData.Name = resources.GetString("resource.Name4");
            appearance8.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance8, "appearance8");
            this.mAtAGlance.DisplayLayout.Appearance = appearance8;
            this.mAtAGlance.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.mAtAGlance.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded1;
            this.mAtAGlance.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Rounded1;
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(180)))), ((int)(((byte)(97)))));
            appearance9.BackHatchStyle = Infragistics.Win.BackHatchStyle.None;
            appearance9.BorderColor = System.Drawing.Color.Transparent;
            appearance9.BorderColor3DBase = System.Drawing.Color.Transparent;
            appearance9.FontData.BoldAsString = resources.GetString("resource.BoldAsString6");
            appearance9.FontData.Name = resources.GetString("resource.Name5");
            appearance9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mAtAGlance.DisplayLayout.CaptionAppearance = appearance9;
            this.mAtAGlance.DisplayLayout.MaxRowScrollRegions = 1;
            this.mAtAGlance.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.mAtAGlance.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            this.mAtAGlance.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.mAtAGlance.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.mAtAGlance.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.mAtAGlance.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.mAtAGlance.DisplayLayout.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.None;
            this.mAtAGlance.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.mAtAGlance.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.mAtAGlance.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.mAtAGlance.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.mAtAGlance.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mAtAGlance.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mAtAGlance.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            scrollBarLook3.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.mAtAGlance.DisplayLayout.ScrollBarLook = scrollBarLook3;
            this.mAtAGlance.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.mAtAGlance.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.mAtAGlance.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            resources.ApplyResources(this.mAtAGlance, "mAtAGlance");
            this.mAtAGlance.Name = "mAtAGlance";
            this.mAtAGlance.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // StartPagePanel
            // 
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.mAtAGlance);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.mFeedReader);
            this.Controls.Add(this.mOpenProjectButton);
            this.Controls.Add(this.mGrid);
            this.Controls.Add(this.mNewProjectButton);
            this.Name = "StartPagePanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.StartPagePanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFeedReader)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mApplicationIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mAtAGlance)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion 

		// IDocumentUI

		public string DisplayText
		{
			// Tab text for the document, taken from the localized strings.
			get { return Strings.StartPage; }
		}

		public string Path
		{
            // The start page is backed by no file, so it has no path.
            get { return String.Empty; }
		}

		public string Key
		{
			get { return PanelKey; }
		}

		#region IDocumentUI Members

		System.Windows.Forms.Control IDocumentUI.Control
		{
			get { return this; }
		}

		/// <summary>
		/// Activates the whole form that contains the panel.
		/// </summary>
		void IDocumentUI.Activate()
		{
			FindForm().Activate();
		}

		void IDocumentUI.Focus()
		{
			Focus();
		}

		bool IDocumentUI.Close()
		{
			// Closes the containing form, not only this panel, and reports the close as done.
			FindForm().Close();
			return true;
		}

		#endregion

        #region IStatusReporter members
        private event StatusChangedHandler mStatusChangedEvent;

        /// <summary>
        /// Subscriptions go to a private event so OnStatusChanged can raise it from inside the
        /// class.
        /// </summary>
        event StatusChangedHandler IStatusReporter.StatusChanged
        {
            add { mStatusChangedEvent += value; }
            remove { mStatusChangedEvent -= value; }
        }
        #endregion
        
        protected override void OnLoad(EventArgs e)
        {
            // Painting off-screen first avoids flicker when the grids redraw.
            DoubleBuffered = true;

            // see if we have a status reporting service.
            mStatusDisplay = ControlHelper.GetServiceBySite<IStatusDisplay>(this);

            // Registered against mGrid, the same control OnStatusChanged passes as sender and
            // Dispose passes when unregistering.
            if (mStatusDisplay != null)
                mStatusDisplay.AddStatusReporter(this, mGrid);

            // Called last because it raises Load, so the status display is already known when
            // StartPagePanel_Load fills the grids.
            base.OnLoad(e);
        }


		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			System.Drawing.Drawing2D.GraphicsState gs = e.Graphics.Save();
			e.Graphics.Restore(gs);
		}
		// protected
        protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
		}
		// private
        private void LoadProjects()
		{
            RecentProjectList recentProjects = SyveTiaContainerApplication.GetService<RecentProjectList>();
            recentProjects.Validate();                 // update the list.
			mGrid.SetDataBinding(recentProjects, "");
			if(recentProjects != null)
			{
				// Path and Exists stay on the bound objects for hover status, icons and opening,
				// but are not shown; with headers hidden, each row shows only the remaining
				// columns.
				mGrid.DisplayLayout.Bands[0].Columns["Path"].Hidden = true;
                mGrid.DisplayLayout.Bands[0].Columns["Exists"].Hidden = true;
				mGrid.DisplayLayout.Bands[0].ColHeadersVisible = false;
			}
		}

        private void LoadAtAGlance()
        {
            AtAGlance atAGlance = new AtAGlance();
            // The grid's Text is its caption.
            mAtAGlance.Text = PublisherApplication.Application.AtAGlanceName;
            atAGlance.Load(PublisherApplication.Application.AtAGlanceLinks);
            mAtAGlance.SetDataBinding(atAGlance, "");
            if (atAGlance != null)
            {
                // The link is hidden but still read on hover and click.
                mAtAGlance.DisplayLayout.Bands[0].Columns["LinkUri"].Hidden = true;
                mAtAGlance.DisplayLayout.Bands[0].ColHeadersVisible = false;
            }
        }

		private void LoadFeed()
		{
            // Update user agent for feed reader
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                UrlMkSetSessionOption(URLMON_OPTION_USERAGENT_REFRESH, null, 0, 0);

            mFeedReader.Text = PublisherApplication.Application.FeedReaderName;
            ISyveTiaLicensedApplication lic = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();

            mFeedReaderData = new SyveTiaFeedReader(PublisherApplication.Application.FeedLink);
            // Load returns before the feed arrives; LoadFeedMethod is the callback and may run on
            // another thread.
            mFeedReaderData.Load(LoadFeedMethod);
		}

		/// <summary>
		/// Callback function
		/// </summary>
		private void LoadFeedMethod()
		{
			// we have to post the feed request back to the UI thread
			// because BeginInvoke requires window handle access
            if (InvokeRequired)
            {
                // Queues this same method on the UI thread and returns, so binding and styling run
                // only once, on the thread that owns the grid.
                BeginInvoke(new MethodInvoker(LoadFeedMethod));
                return;
            }

            // A failure here, such as the bound list lacking a Text or LinkUri column, skips the
            // rest of the styling and leaves the grid as far as it got.
            try
            {
                mFeedReader.SetDataBinding(mFeedReaderData, "");

                if (mFeedReaderData != null)
                {
                    mFeedReader.DisplayLayout.Override.RowSizing = RowSizing.AutoFixed;            // don't resize rows
                    mFeedReader.DisplayLayout.Bands[0].Columns["Text"].CellMultiLine = DefaultableBoolean.True;

                    mFeedReader.DisplayLayout.Bands[0].Columns["LinkUri"].Hidden = true;

                    mFeedReader.DisplayLayout.Bands[0].ColHeadersVisible = false;

                    // Rows are styled by index parity: rows 0, 2, 4 are bold and gray, while rows
                    // 1, 3, 5 keep their full multi-line text, get 15 pixels of space after them
                    // and are sized to that text.
                    for (int i = 0; i < mFeedReader.Rows.Count; ++i)
                    {
                        UltraGridRow row = mFeedReader.Rows[i];

                        if (i % 2 == 0)
                        {
                            row.Appearance.FontData.Bold = DefaultableBoolean.True;
                            row.Appearance.ForeColor = SyveTiaGray;
                        }
                        else
                        {
                            row.Appearance.TextTrimming = TextTrimming.None;
                            row.RowSpacingAfter = 15;
                            row.PerformAutoSize();
                        }
                    }
                }
            }
            catch 
            {
                // do nothing
            }
    	}
       	/// <summary>
       	/// The quick links and recent projects are filled at once; the feed is only started here
       	/// and fills in when its callback runs.
       	/// </summary>
       	private void StartPagePanel_Load(object sender, System.EventArgs e)
		{
            LoadAtAGlance();
			LoadProjects();
			LoadFeed();
		}

		/// <summary>
		/// Both buttons share this handler and the sender tells them apart; each runs a command
		/// looked up by name, and a missing command manager or command makes the click do nothing.
		/// </summary>
		private void Button_Click(object sender, System.EventArgs e)
		{
            ICommandManager manager = ControlHelper.GetServiceBySite<ICommandManager>(this);
			if(manager != null)
			{
				if(sender == mOpenProjectButton)
				{
					ICommand command = manager.Commands["Open"];
					if(command != null)
						command.Execute();
				}
				else if(sender == mNewProjectButton)
				{
                    ICommand command = manager.Commands["New Project"];
					if(command != null)
						command.Execute();
				}
			}
		}

        /// <summary>
        /// The sender is always mGrid, whichever grid was hovered, matching the control passed to
        /// AddStatusReporter.
        /// </summary>
        private void OnStatusChanged(string status)
        {
            if (mStatusChangedEvent != null)
            {
                // raise
                StatusChangedEventArgs e = new StatusChangedEventArgs(status);
                mStatusChangedEvent(mGrid, e);
            }
        }

		/// <summary>
		/// Row selection is turned off, so the clicked row is the last one the pointer entered
		/// rather than a selected row.
		/// </summary>
		private void Grid_Click(object sender, System.EventArgs e)
		{
            UltraGridRow row = UltraGridUtil.GetLastEnteredRow(mGrid);
			if(row != null)
			{
				// Open a project
                SyveTiaContainerApplication.GetService<GuiProjectService>().OpenProject((row.ListObject as RecentProject).Path);

				// Reload list
                RecentProjectList recentProjects = SyveTiaContainerApplication.GetService<RecentProjectList>();
                // After opening, the list is validated again and rebound so changes to the recent
                // projects show at once.
                recentProjects.Validate();
				mGrid.Rows.Refresh(RefreshRow.ReloadData);
				mGrid.SetDataBinding(recentProjects, "");
			}
		}

		/// <summary>
		/// Runs for each row as it is bound and sets the shell's small icon for the project file's
		/// extension.
		/// </summary>
		private void Grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			// Assumes the ListObject of the row is a RecentProject.
            Image icon = ImageListManager.GetFileIcon(
                System.IO.Path.GetExtension((e.Row.ListObject as RecentProject).Path),
                IconSize.Small);
			e.Row.Appearance.Image = icon;
		}

        private void FeedReader_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
        }

        /// <summary>
        /// Does nothing when no row was entered, the row is not a FeedItem, its link is empty, or
        /// the link is not an http or https address.
        /// </summary>
        private void FeedReader_Click(object sender, System.EventArgs e)
	    {
            UltraGridRow row = UltraGridUtil.GetLastEnteredRow(mFeedReader);
            if (row == null)
                return;

            FeedItem item = row.ListObject as FeedItem;
            if ((item == null) || (item.LinkUri == String.Empty))
                return;

            if (!IsWebUri(item.LinkUri))
                return;

            Launch(item.LinkUri);
	    }

        // Feed items link to web pages only
        private static Boolean IsWebUri(String uri)
        {
            // A relative path fails to parse and a file: URI has the wrong scheme, so both give
            // false.
            Uri parsed;
            if (!Uri.TryCreate(uri, UriKind.Absolute, out parsed))
                return false;
            return parsed.Scheme == Uri.UriSchemeHttp || parsed.Scheme == Uri.UriSchemeHttps;
        }

        // Launch a URL in the current web browser
        private Boolean Launch(String uri)
        {
            // Returns false when ShellOpen.Start throws and true when it returns.
            Boolean result = false;
            try
            {
                SyveTia.Common.Windows.ShellOpen.Start(uri);
                result = true;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Any non-empty link of an AtAGlanceItem row goes straight to Launch.
        /// </summary>
        private void AtAGlance_Click(object sender, System.EventArgs e)
        {
            UltraGridRow row = UltraGridUtil.GetLastEnteredRow(mAtAGlance);
            if (row == null)
                return;

            AtAGlanceItem item = row.ListObject as AtAGlanceItem;
            if ((item == null) || (item.LinkUri == String.Empty))
                return;

            Launch(item.LinkUri);
        }
	}
}
