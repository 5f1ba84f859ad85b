/*
 * Hosts WizardPageBase pages as tabs of a wizard-style tab control and runs Previous, Next and
 * Cancel through one click handler. Each tab's Tag holds its page, and navigation, title and
 * removal all find the page through that Tag. Moving either way first calls the current page's
 * Validate with the form's ErrorProvider. Next on the last visible tab calls OnFinish, sets
 * DialogResult.OK and closes. UpdateControls refreshes the buttons and title after loading and
 * after each navigation, and OnLoad selects the first visible tab.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using System.Collections.Generic;

namespace SyveTia.Common.InfragisticsNA.Controls
{
    /// <summary>
    /// Form that hosts wizard pages in a tab control.
    /// </summary>
    public class WizardForm : System.Windows.Forms.Form, IWizard
    {
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        protected UltraGroupBox ultraGroupBox1;
        protected UltraButton mCancelButton;
        protected UltraButton mNextButton;
        private UltraLabel mTitleLabel;
        protected UltraTabControl mTabControl;
        protected UltraButton mPreviousButton;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private UltraGroupBox ultraGroupBox2;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public ErrorProvider ErrorProvider { get { return mErrorProvider; } }
        /// <summary>
        /// True when the selected tab is the last visible one; with three visible tabs,
        /// VisibleIndex 2 equals 3 - 1.
        /// </summary>
        public bool OnLastPage { get { return mTabControl.VisibleTabs.Count > 0 && mTabControl.SelectedTab.VisibleIndex == mTabControl.VisibleTabs.Count - 1; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public WizardForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardForm));
            this.mTitleLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
            this.mNextButton = new Infragistics.Win.Misc.UltraButton();
            this.mPreviousButton = new Infragistics.Win.Misc.UltraButton();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
            this.mTabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTitleLabel
            // 
            appearance3.FontData.Name = resources.GetString("resource.Name");
            appearance3.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.mTitleLabel.Appearance = appearance3;
            resources.ApplyResources(this.mTitleLabel, "mTitleLabel");
            this.mTitleLabel.Name = "mTitleLabel";
            // 
            // mTabControl
            // 
            this.mTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            resources.ApplyResources(this.mTabControl, "mTabControl");
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.mTabControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RectangularSolid;
            this.ultraGroupBox1.Controls.Add(this.mCancelButton);
            this.ultraGroupBox1.Controls.Add(this.mNextButton);
            this.ultraGroupBox1.Controls.Add(this.mPreviousButton);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.SupportThemes = false;
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mNextButton
            // 
            resources.ApplyResources(this.mNextButton, "mNextButton");
            this.mNextButton.Name = "mNextButton";
            this.mNextButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mPreviousButton
            // 
            resources.ApplyResources(this.mPreviousButton, "mPreviousButton");
            this.mPreviousButton.Name = "mPreviousButton";
            this.mPreviousButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.ContainerControl = this;
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RectangularSolid;
            this.ultraGroupBox2.ContentPadding.Bottom = 2;
            this.ultraGroupBox2.Controls.Add(this.mTitleLabel);
            resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
            this.ultraGroupBox2.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.OutsideTopRightCorner;
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.SupportThemes = false;
            // 
            // WizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mTabControl);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.ultraGroupBox2);
            this.Name = "WizardForm";
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
            this.mTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Standard methods


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        protected override void OnLoad(EventArgs e)
        {
            if (mTabControl.VisibleTabs.Count > 0)
            {
                // The first tab is selected, then focus moves to its page, or to the tab page
                // itself when the Tag is not a WizardPageBase.
                mTabControl.VisibleTabs[0].Selected = true;
                WizardPageBase page = mTabControl.VisibleTabs[0].Tag as WizardPageBase;
                if (null != page)
                {
                    page.Select();
                }
                else
                {
                    mTabControl.VisibleTabs[0].TabPage.Select();
                }
            }
            // Runs before base.OnLoad, so Load event handlers already see the button state and
            // title for the first page.
            UpdateControls();
            base.OnLoad(e);
        }
        #endregion

        #region Private methods

        private void ButtonClick(object sender, EventArgs e)
        {
            // With no selected tab, every button does nothing, Cancel included.
            if (null == mTabControl.SelectedTab)
                return;

            WizardPageBase page = mTabControl.SelectedTab.Tag as WizardPageBase;

            if (mNextButton == sender)
            {
                // A tab without a page skips validation; if validation fails, the wizard stays on
                // the current page.
                if (null == page || page.Validate(mErrorProvider))
                {
                    if (OnLastPage)
                    {
                        // OnFinish runs while the form is still open, before the dialog result is
                        // set and the form closes.
                        OnFinish();
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                    {
                        mTabControl.PerformAction(UltraTabControlAction.SelectNextVisibleTab);
                    }
                }
                UpdateControls();
            }
            else if (mPreviousButton == sender)
            {
                // Going back also requires the current page to validate.
                if (null == page || page.Validate(mErrorProvider))
                {
                    mTabControl.PerformAction(UltraTabControlAction.SelectPreviousVisibleTab);
                }
                UpdateControls();
            }
            else if (mCancelButton == sender)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void UpdateControls()
        {
            if (null != mTabControl.SelectedTab)
            {
                WizardPageBase page = mTabControl.SelectedTab.Tag as WizardPageBase;
                if (null != page)
                {
                    // Previous is disabled on the first visible tab and hidden when only one tab
                    // is visible. Its state is reset here on each navigation. None of this runs
                    // unless the selected tab's Tag is a WizardPageBase.
                    mPreviousButton.Enabled = mTabControl.SelectedTab.VisibleIndex != 0;
                    mPreviousButton.Visible = mTabControl.VisibleTabs.Count > 1;
                    // Next shows the Finish text on the last visible tab and the Next text on
                    // every other tab.
                    mNextButton.Text = OnLastPage ? SyveTia.Common.InfragisticsNA.Resources.Strings.Finish : SyveTia.Common.InfragisticsNA.Resources.Strings.Next;
                    mTitleLabel.Text = page.Title;
                }
            }
        }

        /// <summary>
        /// Called before the wizard closes with OK; the base version does nothing, and subclasses
        /// override it to act on the collected data.
        /// </summary>
        protected virtual void OnFinish()
        {
        }
        #endregion

        #region IWizard Implementation
        /// <summary>
        /// Gets or sets the title of the wizard
        /// </summary>
        public string WizardTitle
        {
            get
            {
                return Text;
            }
            set
            {
                // The wizard title is the form's caption.
                Text = value;
            }
        }

        /// <summary>
        /// Gets the visible page.
        /// </summary>
        public WizardPageBase SelectedPage
        {
            get
            {
                WizardPageBase value = null;
                UltraTab selectedTab = mTabControl.SelectedTab;
                if (null != selectedTab)
                {
                    value = selectedTab.Tag as WizardPageBase;
                }
                return value;
            }
        }

        /// <summary>
        /// Adds a new wizard page
        /// </summary>
        /// <param name="page"></param>
        public void AddPage(WizardPageBase page)
        {
            // Appends after all existing tabs, visible or not.
            InsertPage(mTabControl.Tabs.Count, page);
        }

        public void InsertPage(int index, WizardPageBase page)
        {
            // The Tag set below is the link that SelectedPage, ButtonClick, UpdateControls and
            // GetPageIndex use to find the page.
            UltraTab tab = mTabControl.Tabs.Insert(index);
            tab.TabPage.Controls.Add(page);
            tab.TabPage.Padding = new Padding(2);
            tab.Tag = page;
            page.Dock = DockStyle.Fill;
            page.TabIndex = 0;
        }
        
        /// <summary>
        /// Removes a wizard page.
        /// </summary>
        /// <param name="page"></param>
        public void RemovePage(WizardPageBase page)
        {
            // A page not found in any tab is ignored.
            int index = GetPageIndex(page);
            if (index >= 0)
            {
                UltraTab tab = mTabControl.Tabs[index];
                // The page is detached first, then the tab is removed and disposed; the page
                // itself is not disposed here.
                tab.TabPage.Controls.Remove(page);
                mTabControl.Tabs.RemoveAt(index);
                tab.Dispose();
            }
        }

        /// <summary>
        /// Enables/Disables the next button
        /// </summary>
        /// <param name="enabled"></param>
        public void EnableNext(bool enabled)
        {
            // UpdateControls never changes Next's Enabled state, so this setting lasts across
            // navigation.
            mNextButton.Enabled = enabled;
        }

        /// <summary>
        /// Enables/Disables the previous button
        /// </summary>
        /// <param name="enabled"></param>
        public void EnablePrevious(bool enabled)
        {
            // UpdateControls resets Previous's Enabled state whenever the selected tab holds a
            // page, so this setting holds only until the next navigation.
            mPreviousButton.Enabled = enabled;
        }
        #endregion

        #region Private methods
        private int GetPageIndex(WizardPageBase page)
        {
            // Compares the page to each Tag by reference and returns the tab's index in Tabs,
            // which counts hidden tabs too. Returns -1 when no tab holds the page.
            int retVal = -1;
            foreach (UltraTab tab in mTabControl.Tabs)
            {
                if (tab.Tag == page)
                {
                    retVal = tab.Index;
                    break;
                }
            }
            return retVal;
        }
        #endregion
    }
}
