/*
 * Captures a file extension and the name of the tool that handles it, checking the extension
 * against an existing mapping collection. The tool combo lists the tools ToolFactory reports for
 * the stored extension, or every tool name when no extension is stored, and is rebuilt when
 * FileExtension is set and again in OnLoad. The list follows the stored field, so typing a
 * different extension into the text box does not change it. On OK, ValidateData marks each bad
 * field through the error provider and the result is returned to the base class.
 */
namespace SyveTia.Publish.UserInterface.Dialogs
{
    using System;
    using System.Windows.Forms;
    using SyveTia.Common;
    using SyveTia.Common.Collections;
    using SyveTia.Publish.Core;
    using SyveTia.Publish.UserInterface.Resources;
    using SyveTia.Tools;

    /// <summary>
    /// Form to capture a file extension and the tool that will convert that kind of file
    /// </summary>
    public class FileMappingForm : BaseDialog
    {
        #region Fields
        /// <summary>
        /// Last extension set through the property; it drives the combo list, while the text box
        /// may later hold something else.
        /// </summary>
        private string mFileExtension;
        /// <summary>
        /// May be null, in which case the duplicate check is skipped.
        /// </summary>
        private readonly FileMappingCollection mFileMappings;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mFileExtensionEdit;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor mToolCombo;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private System.ComponentModel.IContainer components;
        #endregion
        #region Private Methods and Properties
        #region Properties
        /// <summary>
        /// Gets or sets the file extension
        /// </summary>
        public string FileExtension
        {
            get
            {
                // Returns the live text box contents, not mFileExtension.
                return mFileExtensionEdit.Text;
            }
            set
            {
                this.mFileExtension = value;
                mFileExtensionEdit.Value = this.mFileExtension;
                // Rebuilds the combo list for the new extension at once; OnLoad rebuilds it again
                // from the same field.
                UpdateToolCombo();
            }
        }

        /// <summary>
        /// Gets or sets the tool name
        /// </summary>
        public string ToolName
        {
            get
            {
                // Returns the displayed text; with DropDown style the user can type, whereas
                // validation checks Value.
                return this.mToolCombo.Text;
            }
            set
            {
                mToolCombo.Value = value;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Construct with the existing file mappings to check for duplicates
        /// </summary>
        /// <param name="fileMappings">The existing file mappings</param>
        public FileMappingForm(FileMappingCollection fileMappings)
        {
            mFileMappings = fileMappings;
            // Empty so that, unless FileExtension is set, the combo offers every tool name.
            mFileExtension = string.Empty;
            InitializeComponent();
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
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileMappingForm));
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.mFileExtensionEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.mToolCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mFileExtensionEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mToolCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
            this.SuspendLayout();
            //
            // BaseDialog
            //
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            resources.ApplyResources(this.mOKButton, "mOKButton");
            //
            // ultraLabel1
            //
            appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance5;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            //
            // mFileExtensionEdit
            //
            resources.ApplyResources(this.mFileExtensionEdit, "mFileExtensionEdit");
            this.mFileExtensionEdit.Name = "mFileExtensionEdit";
            //
            // ultraLabel2
            //
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel2.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            //
            // mToolCombo
            //
           this.mToolCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            resources.ApplyResources(this.mToolCombo, "mToolCombo");
            this.mToolCombo.Name = "mToolCombo";
            //
            // mErrorProvider
            //
            this.mErrorProvider.ContainerControl = this;
            //
            // this
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mToolCombo);
            this.Controls.Add(this.mFileExtensionEdit);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.ultraLabel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileMappingForm";
            this.ShowIcon = false;
           this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Controls.SetChildIndex(this.ultraLabel2, 0);
            this.Controls.SetChildIndex(this.ultraLabel1, 0);
            this.Controls.SetChildIndex(this.mFileExtensionEdit, 0);
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mToolCombo, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mFileExtensionEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mToolCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Called when this control is loaded
        /// </summary>
        /// <param name="e">Event data</param>
        protected override void OnLoad(EventArgs e)
        {
            // The list is rebuilt before base.OnLoad runs.
            UpdateToolCombo();
            base.OnLoad(e);
        }

        /// <summary>
        /// Validates data and shows an error for each invalid form element
        /// </summary>
        /// <returns>true of false depending on whether any errors exist</returns>
        private bool ValidateData()
        {
            bool isValid = true;

            string extension = this.FileExtension;
            // ".txt" can pass here, while "txt" fails for lacking the leading dot.
            if (!IsValidFileExtension((extension)))
            {
                mErrorProvider.SetError(this.mFileExtensionEdit, ErrorsAndAlerts.InvalidFileExtension);
                isValid = false;
            }
            else if (this.mFileMappings != null && this.mFileMappings.ContainsKey(extension))
            {
                // Any existing key equal to the text counts as a duplicate.
                mErrorProvider.SetError(this.mFileExtensionEdit, ErrorsAndAlerts.FileExtensionExists);
                isValid = false;
            }
            else
            {
                // An empty string clears a previously shown error.
                mErrorProvider.SetError(this.mFileExtensionEdit, string.Empty);
            }

            // The tool check runs even when the extension failed, so both errors can show
            // together.
            if (this.mToolCombo.Value == null)
            {
                mErrorProvider.SetError(this.mToolCombo, ErrorsAndAlerts.SpecifyToolAdapter);
                isValid = false;
            }
            else
            {
                mErrorProvider.SetError(this.mToolCombo, string.Empty);
            }

            return isValid;
        }

        /// <summary>
        /// Determines if the given file extension passed validation
        /// </summary>
        /// <param name="extension">The extension</param>
        /// <returns>true of false</returns>
        private bool IsValidFileExtension(string extension)
        {
           // Rejects null, blank, no leading dot, or a name FileUtil refuses; the dot test is on
           // the untrimmed text, so " .doc" fails.
           return (extension != null && extension.Trim().Length > 0 &&
               extension.StartsWith(".") && FileUtil.IsValidFileName(extension));
        }

        /// <summary>
        /// This method is called by base class when the OK button in clicked
        /// </summary>
        /// <returns>true if the click is handled properly</returns>
        protected override bool OnOKClicked()
        {
            // False when any field failed, with each error already set on its control.
            if (ValidateData())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the tool combo
        /// </summary>
        private void UpdateToolCombo()
        {
            string[] toolNames = null;

            // Only a non-empty stored extension narrows the list.
            if (mFileExtension != null && mFileExtension != string.Empty)
            {
                IStringCollection toolNameCol = ToolFactory.Instance.GetToolListForExtension(
                    mFileExtension);
                // If the factory has no tools for the extension, toolNames stays null and the
                // combo is left empty.
                if (toolNameCol != null && toolNameCol.Count > 0)
                {
                    toolNames = new string[toolNameCol.Count];
                    toolNameCol.CopyTo(toolNames, 0);
                }
            }
            else
            {
                toolNames = ToolFactory.Instance.GetToolNames();
            }

            mToolCombo.Items.Clear();
            if (toolNames != null)
            {
                foreach (string item in toolNames)
                {
                    // The tool name serves as both value and display text, so Value and Text match
                    // for a picked item.
                    mToolCombo.Items.Add(item, item);
                }
            }
        }
        #endregion
        #endregion
    }
}
