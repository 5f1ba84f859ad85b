using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    /// <summary>
    /// Dialog base with OK, Cancel and Help buttons that all route through Button_Click.
    /// </summary>
    public class BaseDialog : BaseWindow
    {
        protected UltraButton mCancelButton;
        protected UltraButton mOKButton;
        protected UltraButton mHelpButton;

        private System.ComponentModel.Container components = null;

        public BaseDialog()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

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


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDialog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
            this.mOKButton = new Infragistics.Win.Misc.UltraButton();
            this.mHelpButton = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mOKButton
            // 
            resources.ApplyResources(this.mOKButton, "mOKButton");
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mHelpButton
            // 
            resources.ApplyResources(this.mHelpButton, "mHelpButton");
            appearance1.Image = SyveTia.Publish.UserInterface.Resources.Icons.DocumentationIcon;
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mHelpButton.Appearance = appearance1;
            this.mHelpButton.BackColor = System.Drawing.Color.Transparent;
            this.mHelpButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mHelpButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // BaseDialog
            // 
            this.AcceptButton = this.mOKButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.mCancelButton;
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Name = "BaseDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// OK and Cancel close the dialog only when their hook returns true. Help passes the
        /// current mouse position, so HandleHelp can use where the pointer is.
        /// </summary>
        private void Button_Click(object sender, System.EventArgs e)
        {
            // Method called by all of the buttons generically with the purpose of making sure
            // things get closed. This method does not, however, check whether or not the action
            // should have been performed. Thus, it does not handle validation of the OK action.
            if (sender == mOKButton) // OK
            {
                if (OnOKClicked() == true)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
            else if (sender == mCancelButton) // Cancel
            {
                if (OnCancelClicked() == true)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                }
            }
            else if (sender == mHelpButton) // Help
            {
                ISyveTiaHelp help = PublisherApplication.Application.Help;
                if (help != null)
                {
                    this.HandleHelp(help, new HelpEventArgs(Control.MousePosition));
                }
            }
        }

        /// <summary>
        /// Override to validate. Returning false keeps the dialog open and leaves DialogResult
        /// unchanged.
        /// </summary>
        protected virtual bool OnOKClicked()
        {
            return true;
        }

        protected virtual bool OnCancelClicked()
        {
            return true;
        }
    }

    /// <summary>
    /// base class for dialogs based on preference settings
    /// </summary>
    public class ApplicationPreferencesDialog : BaseDialog
    {
        protected ProjectWindow mProjectWindow;

        /// <summary>
        /// project file object for edit window to set meta data for
        /// </summary>
        public ProjectWindow ProjectWindow
        {
            get
            {
                return mProjectWindow;
            }
            set
            {
                mProjectWindow = value;
            }
        }

        /// <summary>
        /// Invoked when the form is closed
        /// </summary>
        /// <param name="e">cancel event data</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // always re-enable the menus/toolbars when this dialog closes
            if (this.ProjectWindow != null)
            {
                // When ProjectWindow is null, no toolbar state is touched.
                this.ProjectWindow.ToolbarManager.Enabled = true;
            }

            base.OnClosing(e);
        }
    }
}
