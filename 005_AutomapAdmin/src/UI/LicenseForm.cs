/*
 * Shows the license keys installed for the application in a grid and lets the user add or delete
 * keys by hand, or fetch and unregister keys through the license server. The constructor captures
 * the license info path and object from the IPublisherApplication service. UpdateButtons then
 * reloads that info from disk and switches between the offline controls (key entry and deletion)
 * and the online controls (update, unregister and the server message). UpdateGrid rebuilds the
 * rows from the license collection on Load and after each change. The button handlers call
 * UpdateGrid before UpdateButtons, so the enabled state of Delete reflects the rebuilt grid and
 * its selection.
 */
namespace AutomapAdmin.UI {
    using AutomapAdmin.Resources;
    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinDataSource;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinGrid;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using SyveTia.Common;
    using SyveTia.Common.InfragisticsNA.UltraWinGrid;
    using SyveTia.Common.WinUI;
    using SyveTia.License;
    using SyveTia.Publish.Core;
    using SyveTia.Publish.UserInterface;
    using SyveTia.Publish.UserInterface.Dialogs;
    using Help = AutomapAdmin.Help;

    public class LicenseForm : BaseWindow {
        /// <summary>
        /// Names the hidden grid column that holds the license key value. An empty Key marks the
        /// placeholder row, which Grid_InitializeRow grays out and SelectedRowHasKey refuses to
        /// delete.
        /// </summary>
        private const string KeyColumn = "Key";
        private UltraLabel ultraLabel1;
        private UltraButton mOKButton;
        private UltraDataSource mDataSource;
        private UltraGrid mGrid;
        private UltraButton mDeleteKey;
        private UltraButton mAddKey;
        private UltraTextEditor mTextEdit;
        private UltraLabel mKeyLabel;
        private UltraButton mHelpButton;
        private Label mUpdateMessageLabel;
        private TextBox mUpdateMessageTextBox;
        private UltraButton mUpdateButton;
        private UltraButton mInfoButton;
        private UltraButton mUnregisterButton;
        private Label mContractLabel;
        private Label mStatusLabel;
        private Label mStatusDetailLabel;
        private IContainer components;
        private string mLicenseInfoFilePath;
        private SyveTiaLicenseInfo mLicenseInfo;
        /// <summary>
        /// Captured in the constructor after InitializeComponent, so UpdateButtons can restore the
        /// normal color after a pink warning has been shown.
        /// </summary>
        private Color mUpdateMessageTextBoxDefaultBackColor;

        /// <summary>
        /// InitializeComponent must run first because every later line uses its controls. The
        /// default back color must be captured before UpdateButtons, which compares against it. The
        /// grid is still empty here until Load fills it, so Delete starts disabled.
        /// </summary>
        public LicenseForm() {
            InitializeComponent();

            Text = string.Format("{0} {1}", Application.ProductName, Strings.LicenseInfo);

            ultraLabel1.Text = SyveTiaLicenseStatus.HeaderText(SyveTiaContainerApplication.GetService<IPublisherApplication>().ApplicationName, Application.ProductVersion);

            mUpdateMessageLabel.Text = SyveTiaLicenseStatus.ServerMessageLabel;

            mStatusLabel.Font = new Font(mStatusLabel.Font, FontStyle.Bold);

            mLicenseInfoFilePath = SyveTiaContainerApplication.GetService<IPublisherApplication>().LicenseInfoPath;
            mLicenseInfo = SyveTiaContainerApplication.GetService<IPublisherApplication>().CreateLicenseInfo();

            mUpdateMessageTextBoxDefaultBackColor = mUpdateMessageTextBox.BackColor;

            UpdateButtons();
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn mDataSourceExpires = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Expires");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn mDataSourceKey = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Key");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn mDataSourceProduct = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Product");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand mGridBand0 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Keys", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn mGridBand0ColExpires = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Expires");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn mGridBand0ColKey = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Key");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn mGridBand0ColProduct = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Product");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.mOKButton = new Infragistics.Win.Misc.UltraButton();
            this.mDataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.mGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.mDeleteKey = new Infragistics.Win.Misc.UltraButton();
            this.mAddKey = new Infragistics.Win.Misc.UltraButton();
            this.mTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mKeyLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mHelpButton = new Infragistics.Win.Misc.UltraButton();
            this.mUpdateMessageLabel = new System.Windows.Forms.Label();
            this.mUpdateMessageTextBox = new System.Windows.Forms.TextBox();
            this.mUpdateButton = new Infragistics.Win.Misc.UltraButton();
            this.mInfoButton = new Infragistics.Win.Misc.UltraButton();
            this.mUnregisterButton = new Infragistics.Win.Misc.UltraButton();
            this.mContractLabel = new System.Windows.Forms.Label();
            this.mStatusLabel = new System.Windows.Forms.Label();
            this.mStatusDetailLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.mDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            appearance7.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance7.BackColor2 = System.Drawing.SystemColors.Control;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalTop;
            appearance7.FontData.Name = resources.GetString("resource.Name");
            appearance7.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance7.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance7;
            this.ultraLabel1.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // mOKButton
            // 
            resources.ApplyResources(this.mOKButton, "mOKButton");
            appearance5.FontData.Name = resources.GetString("resource.Name1");
            this.mOKButton.Appearance = appearance5;
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mDataSource
            // 
            mDataSourceExpires.DefaultValue = "";
            mDataSourceKey.DefaultValue = "";
            mDataSourceProduct.DefaultValue = "";
            this.mDataSource.Band.Columns.AddRange(new object[] {
            mDataSourceExpires,
            mDataSourceKey,
            mDataSourceProduct});
            this.mDataSource.Band.Key = "Keys";
            // 
            // mGrid
            // 
            resources.ApplyResources(this.mGrid, "mGrid");
            this.mGrid.DataMember = "Keys";
            this.mGrid.DataSource = this.mDataSource;
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.FontData.Name = resources.GetString("resource.Name2");
            this.mGrid.DisplayLayout.Appearance = appearance1;
            this.mGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance8.TextHAlign = Infragistics.Win.HAlign.Left;
            mGridBand0ColExpires.Header.Appearance = appearance8;
            mGridBand0ColExpires.Header.VisiblePosition = 1;
            mGridBand0ColExpires.Width = 136;
            appearance4.TextHAlign = Infragistics.Win.HAlign.Left;
            mGridBand0ColKey.Header.Appearance = appearance4;
            mGridBand0ColKey.Header.VisiblePosition = 2;
            mGridBand0ColKey.Hidden = true;
            mGridBand0ColKey.Width = 209;
            appearance9.TextHAlign = Infragistics.Win.HAlign.Left;
            mGridBand0ColProduct.Header.Appearance = appearance9;
            mGridBand0ColProduct.Header.VisiblePosition = 0;
            mGridBand0ColProduct.Width = 391;
            mGridBand0.Columns.AddRange(new object[] {
            mGridBand0ColExpires,
            mGridBand0ColKey,
            mGridBand0ColProduct});
            this.mGrid.DisplayLayout.BandsSerializer.Add(mGridBand0);
            this.mGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.mGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.mGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.mGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.mGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.mGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.mGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.mGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.mGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.mGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.mGrid.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            appearance3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mGrid.DisplayLayout.Override.RowAlternateAppearance = appearance3;
            this.mGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.mGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.mGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.mGrid.Name = "mGrid";
            this.mGrid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.Grid_InitializeRow);
            this.mGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.Grid_AfterSelectChange);
            // 
            // mDeleteKey
            // 
            resources.ApplyResources(this.mDeleteKey, "mDeleteKey");
            appearance10.FontData.Name = resources.GetString("resource.Name3");
            this.mDeleteKey.Appearance = appearance10;
            this.mDeleteKey.Name = "mDeleteKey";
            this.mDeleteKey.Click += new System.EventHandler(this.Button_Click);
            // 
            // mAddKey
            // 
            resources.ApplyResources(this.mAddKey, "mAddKey");
            appearance6.FontData.Name = resources.GetString("resource.Name4");
            this.mAddKey.Appearance = appearance6;
            this.mAddKey.Name = "mAddKey";
            this.mAddKey.Click += new System.EventHandler(this.Button_Click);
            // 
            // mTextEdit
            // 
            this.mTextEdit.AlwaysInEditMode = true;
            resources.ApplyResources(this.mTextEdit, "mTextEdit");
            appearance2.FontData.Name = resources.GetString("resource.Name5");
            this.mTextEdit.Appearance = appearance2;
            this.mTextEdit.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.mTextEdit.Name = "mTextEdit";
            this.mTextEdit.ValueChanged += new System.EventHandler(this.KeyTextEdit_ValueChanged);
            // 
            // mKeyLabel
            // 
            resources.ApplyResources(this.mKeyLabel, "mKeyLabel");
            appearance15.FontData.Name = resources.GetString("resource.Name6");
            appearance15.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.mKeyLabel.Appearance = appearance15;
            this.mKeyLabel.Name = "mKeyLabel";
            // 
            // mHelpButton
            // 
            resources.ApplyResources(this.mHelpButton, "mHelpButton");
            appearance17.Image = resources.GetObject("appearance12.Image");
            appearance17.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance17.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mHelpButton.Appearance = appearance17;
            this.mHelpButton.CausesValidation = false;
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // mUpdateMessageLabel
            // 
            resources.ApplyResources(this.mUpdateMessageLabel, "mUpdateMessageLabel");
            this.mUpdateMessageLabel.Name = "mUpdateMessageLabel";
            // 
            // mUpdateMessageTextBox
            // 
            resources.ApplyResources(this.mUpdateMessageTextBox, "mUpdateMessageTextBox");
            this.mUpdateMessageTextBox.Name = "mUpdateMessageTextBox";
            this.mUpdateMessageTextBox.ReadOnly = true;
            // 
            // mUpdateButton
            // 
            resources.ApplyResources(this.mUpdateButton, "mUpdateButton");
            appearance12.FontData.Name = resources.GetString("resource.Name7");
            this.mUpdateButton.Appearance = appearance12;
            this.mUpdateButton.Name = "mUpdateButton";
            this.mUpdateButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mInfoButton
            // 
            resources.ApplyResources(this.mInfoButton, "mInfoButton");
            appearance13.FontData.Name = resources.GetString("resource.Name8");
            this.mInfoButton.Appearance = appearance13;
            this.mInfoButton.Name = "mInfoButton";
            this.mInfoButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mUnregisterButton
            // 
            resources.ApplyResources(this.mUnregisterButton, "mUnregisterButton");
            appearance11.FontData.Name = resources.GetString("resource.Name9");
            this.mUnregisterButton.Appearance = appearance11;
            this.mUnregisterButton.Name = "mUnregisterButton";
            this.mUnregisterButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mContractLabel
            // 
            resources.ApplyResources(this.mContractLabel, "mContractLabel");
            this.mContractLabel.Name = "mContractLabel";
            // 
            // mStatusLabel
            // 
            resources.ApplyResources(this.mStatusLabel, "mStatusLabel");
            this.mStatusLabel.Name = "mStatusLabel";
            // 
            // mStatusDetailLabel
            // 
            resources.ApplyResources(this.mStatusDetailLabel, "mStatusDetailLabel");
            this.mStatusDetailLabel.Name = "mStatusDetailLabel";
            // 
            // LicenseForm
            // 
            this.AcceptButton = this.mOKButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.mOKButton;
            this.Controls.Add(this.mStatusDetailLabel);
            this.Controls.Add(this.mStatusLabel);
            this.Controls.Add(this.mContractLabel);
            this.Controls.Add(this.mUnregisterButton);
            this.Controls.Add(this.mUpdateButton);
            this.Controls.Add(this.mInfoButton);
            this.Controls.Add(this.mUpdateMessageLabel);
            this.Controls.Add(this.mUpdateMessageTextBox);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mKeyLabel);
            this.Controls.Add(this.mTextEdit);
            this.Controls.Add(this.mDeleteKey);
            this.Controls.Add(this.mGrid);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.mAddKey);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.LicenseForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mDataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTextEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Reloads the license info from its file when the file exists. A failing Load is
        /// swallowed, and the values already in mLicenseInfo are used.
        /// </summary>
        private void UpdateButtons() {
            Color mUpdateMessageTextBoxBackColor = mUpdateMessageTextBoxDefaultBackColor;

            if(LongPathIO.FileExists(mLicenseInfoFilePath)) {
                try {
                    mLicenseInfo.Load(mLicenseInfoFilePath);
                }
                catch {
                }
            }

            bool online = mLicenseInfo.Online;
            bool offline = !mLicenseInfo.Online;

            mKeyLabel.Enabled = offline;
            mKeyLabel.Visible = offline;
            mAddKey.Enabled = offline;
            mAddKey.Visible = offline;
            mTextEdit.Enabled = offline;
            mTextEdit.Visible = offline;
            // Deletion needs offline mode and a selected row with a non-empty Key, so the
            // placeholder row can never be deleted.
            mDeleteKey.Enabled = offline && SelectedRowHasKey();
            mDeleteKey.Visible = offline;
            // The conditional reduces to Online && ValidLocation.
            mUnregisterButton.Enabled = (mLicenseInfo.Online && mLicenseInfo.ValidLocation) ? online : false;
            mUnregisterButton.Visible = online;
            mUpdateMessageLabel.Enabled = online;
            mUpdateMessageLabel.Visible = online;
            // Update is enabled only while online with valid user info.
            mUpdateButton.Enabled = (mLicenseInfo.ValidUserInfo) ? online : false;
            mUpdateButton.Visible = online;
            mUpdateMessageTextBox.Enabled = online;
            mUpdateMessageTextBox.Visible = online;

            string message = string.Empty;
            SyveTiaLicensePayload payload = null;
            // The payload is read only when online. A missing file or a throwing constructor
            // leaves the message empty and the payload null, and that null is still passed to
            // UpdateStatus.
            if(online) {
                string path = SyveTiaContainerApplication.GetService<IPublisherApplication>().LicensePayloadPath;
                if(LongPathIO.FileExists(path)) {
                    try {
                        payload = new SyveTiaLicensePayload(path);
                        message = payload.Message;
                        if(!payload.Active) {
                            // An inactive payload turns the message box light pink. Otherwise the
                            // default color captured in the constructor is applied.
                            mUpdateMessageTextBoxBackColor = Color.LightPink;
                        }
                    }
                    catch {
                    }
                }
            }

            mUpdateMessageTextBox.Text = message;
            if(mUpdateMessageTextBox.BackColor != mUpdateMessageTextBoxBackColor) {
                mUpdateMessageTextBox.BackColor = mUpdateMessageTextBoxBackColor;
            }

            UpdateStatus(payload);
        }

        /// <summary>
        /// The contract label comes from the group ID, and the status text comes from
        /// SyveTiaLicenseStatus built from the licensed-application service, the version directory
        /// name, the license info and the payload, which may be null. Unlicensed status is drawn in
        /// dark red.
        /// </summary>
        private void UpdateStatus(SyveTiaLicensePayload payload) {
            mContractLabel.Text = SyveTiaLicenseStatus.ContractIDText(mLicenseInfo.GroupID);

            SyveTiaLicenseStatus status = SyveTiaLicenseStatus.Create(
                SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>(),
                SyveTiaContainerApplication.GetService<IPublisherApplication>().VersionDirectoryName,
                mLicenseInfo,
                payload
            );

            mStatusLabel.Text = status.StatusText;
            mStatusLabel.ForeColor = status.IsLicensed ? SystemColors.ControlText : Color.DarkRed;
            mStatusDetailLabel.Text = status.DetailText;
        }

        /// <summary>
        /// One handler serves OK, Delete, Add, Unregister, Update and Info, and dispatches by
        /// comparing the sender with each button field.
        /// </summary>
        private void Button_Click(object sender, EventArgs e) {
            if(sender == mOKButton)    {
                // A key typed but not yet added is added first. AddKey also returns true when
                // there is nothing to add, so only a failed add keeps the result from becoming OK.
                if(AddKey()) {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            else if(sender == mDeleteKey) {
                // The key is removed from the license collection and the licensed state is
                // refreshed before the grid row is deleted without a prompt.
                if(mGrid.Selected.Rows.Count > 0) {
                    string key = mGrid.Selected.Rows[0].Cells[KeyColumn].Text;
                    if(string.IsNullOrEmpty(key) == false) {
                        SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().GetLicenseCollection().RemoveLicense(key);
                        PublisherApplication.Application.UpdateLicensed();
                        UltraGridRow row = mGrid.Selected.Rows[0];
                        int index = row.Index;
                        row.Delete(false);
                        // Deleting the last row leaves an empty grid, so UpdateGrid refills it
                        // with the placeholder row. Otherwise the same index is reselected, which
                        // selects the row that moved up into the deleted row's place.
                        if(mGrid.Rows.Count == 0) {
                            UpdateGrid();
                        }
                        else {
                            UltraGridUtil.SelectGridItem(mGrid, index);
                        }
                        UpdateButtons();
                    }
                }
            }
            else if(sender == mAddKey) {
                AddKey();
            }
            else if(sender == mUnregisterButton) {
                // Unregister, Update and Info can each change the keys and the license info file,
                // so each rebuilds the grid, resizes the columns and re-evaluates the buttons.
                LicenseClientUI.Unregister(this);
                UpdateGrid();
                UltraGridUtil.AutoSizeColumns(mGrid);
                UpdateButtons();
            }
            else if(sender == mUpdateButton) {
                LicenseClientUI.GetKeys(this);
                UpdateGrid();
                UltraGridUtil.AutoSizeColumns(mGrid);
                UpdateButtons();
            }
            else if(sender == mInfoButton) {
                using(LicensingInfoForm f = new LicensingInfoForm()) {
                    if(f.ShowDialog(this) == DialogResult.OK) {
                        LicenseClientUI.GetKeys(this);
                        UpdateGrid();
                        UltraGridUtil.AutoSizeColumns(mGrid);
                        UpdateButtons();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the editor is disabled or blank, or when the key is added. If
        /// AddLicense throws, the message is shown, false is returned and the text is left in place
        /// for correction. After a successful add the grid is rebuilt and its last row is selected.
        /// Columns are auto-sized only when exactly one row remains, for example when the first key
        /// replaces the placeholder.
        /// </summary>
        private bool AddKey() {
            bool valid = true;
            if(mTextEdit.Enabled && mTextEdit.Text.Trim().Length > 0) {
                try {
                    SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().GetLicenseCollection().AddLicense(PublisherApplication.Application, string.Empty, mTextEdit.Text);
                    PublisherApplication.Application.UpdateLicensed();
                    UpdateGrid();
                    UltraGridUtil.SelectGridItem(mGrid, (mGrid.Rows.Count - 1));
                    mTextEdit.Text = string.Empty;
                    if(mGrid.Rows.Count == 1) {
                        UltraGridUtil.AutoSizeColumns(mGrid);
                    }
                    UpdateButtons();
                }
                catch(Exception err) {
                    MessageBoxUtil.Show(this, err.Message, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// The grid is filled here rather than in the constructor.
        /// </summary>
        private void LicenseForm_Load(object sender, EventArgs e) {
            UpdateGrid();
            UltraGridUtil.AutoSizeColumns(mGrid);
        }

        /// <summary>
        /// Rebuilds every row from the license collection. The values are passed in the data
        /// source's column order: Expires, Key, Product. A temporary key shows Expired, or its
        /// expiration date in the short "d" format of the current culture. Any other key shows
        /// Unlimited.
        /// </summary>
        private void UpdateGrid() {
            mDataSource.Rows.Clear();
            foreach(ISyveTiaLicense previousLicense in SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().GetLicenseCollection()) {
                string expires;
                if(previousLicense.IsTemporary) {
                    if(previousLicense.IsExpired) {
                        expires = Strings.Expired;
                    }
                    else {
                        expires = previousLicense.ExpirationDate.ToString("d");
                    }
                }
                else {
                    expires = Strings.Unlimited;
                }

                // The plugin name looked up by PluginID is used, falling back to KeyName when that
                // name is null or empty. Evaluation keys are then wrapped by
                // EvaluationLicenseFormat.
                string product = PublisherApplication.Application.GetPluginName(previousLicense.PluginID);
                if(string.IsNullOrEmpty(product)) {
                    product = previousLicense.KeyName;
                }
                if(previousLicense.IsEvaluationKey) {
                    product = Strings.EvaluationLicenseFormat(product);
                }
                mDataSource.Rows.Add(new object[] { expires, previousLicense.KeyValue, product });

            }
            // When the collection is empty, a single row with an empty Key and a message is added
            // instead, so the grid is never blank.
            if(mDataSource.Rows.Count == 0) {
                mDataSource.Rows.Add(new object[] { string.Empty, string.Empty, SyveTiaLicenseStatus.NoLicenseKeysForVersion });
            }
        }

        /// <summary>
        /// Only the placeholder row has an empty Key, so this grays it out.
        /// </summary>
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e) {
            if(string.IsNullOrEmpty(e.Row.Cells[KeyColumn].Text)) {
                e.Row.Appearance.ForeColor = SystemColors.GrayText;
            }
        }

        private bool SelectedRowHasKey() {
            return (mGrid.Selected.Rows.Count > 0) && (!string.IsNullOrEmpty(mGrid.Selected.Rows[0].Cells[KeyColumn].Text));
        }

        /// <summary>
        /// Enables Delete from the selection alone. Whether Delete is visible at all is set by
        /// UpdateButtons.
        /// </summary>
        private void Grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e) {
            mDeleteKey.Enabled = SelectedRowHasKey();
        }

        /// <summary>
        /// Add is enabled only when the trimmed text is non-empty, matching the check in AddKey.
        /// </summary>
        private void KeyTextEdit_ValueChanged(object sender, EventArgs e) {
            mAddKey.Enabled = (mTextEdit.Text.Trim().Length > 0);
        }

        private void HelpButton_Click(object sender, EventArgs e) {
            DisplayHelp();
        }

        /// <summary>
        /// Opens the license help topic and reports the request as handled. The help button also
        /// routes through this method.
        /// </summary>
        protected override bool DisplayHelp() {
            Help.ContextHelp(Help.Topics.License);
            return true;
        }

    }
}
