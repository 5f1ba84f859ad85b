/*
 * Captures a name and folder path for a folder deployment, checking the name against an existing
 * settings collection. The constructors chain: the default one sets the title and an empty
 * original name, the second adds the collection, and the third preloads a name and path for
 * editing. On OK, IsValid checks the path with FileUtil and requires a non-blank name that no
 * other entry uses, marking failures through the error provider.
 */
namespace SyveTia.Publish.UserInterface.Dialogs
{
    using System;
    using System.Windows.Forms;
    using SyveTia.Common;
    using SyveTia.Common.InfragisticsNA.Controls;
    using SyveTia.Publish.Core;
    using SyveTia.Publish.Core.Deployment;
    using SyveTia.Publish.UserInterface.Resources;

    /// <summary>
    /// Dialog to capture the name and path of a folder deployment.
    /// </summary>
    public class FolderDeployEditorDialog : BaseDialog
    {
        #region Private Members
        /// <summary>
        /// Name the dialog opened with; keeping it unchanged skips the duplicate lookup, so an
        /// edited entry does not collide with itself.
        /// </summary>
        private string      mOrigName;
        /// <summary>
        /// Null after the default constructor, in which case names are never checked for
        /// duplicates.
        /// </summary>
        private readonly DeploySettingCollection    mSettings;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mDeployNameTextEdit;
        private PathEditControl mPathTextEdit;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the deploy name provided by the user
        /// </summary>
        public string DeployName
        {
            get
            {
                // Returned untrimmed; trimming is used only to detect a blank name.
                return mDeployNameTextEdit.Text;
            }
        }

        /// <summary>
        /// Gets the path specified by the user
        /// </summary>
        public string Path
        {
            get
            {
                return mPathTextEdit.Path;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Default constructor
        /// </summary>
        public FolderDeployEditorDialog()
        {
            InitializeComponent();
            mOrigName = string.Empty;
            // Set after InitializeComponent so it replaces the title applied from resources.
            Text = Strings.FolderDeployEditor;
        }

        /// <summary>
        /// Construct with deploy settings to validate for dups
        /// </summary>
        /// <param name="settings">The deploy settings to validate for dups</param>
        public FolderDeployEditorDialog(DeploySettingCollection settings) : this()
        {
            mSettings = settings;
        }

        /// <summary>
        /// Constructor with deploy name, path and settings collection.
        /// </summary>
        /// <param name="deployName">The deploy name</param>
        /// <param name="path">The path</param>
        /// <param name="settings">The settings collection</param>
        public FolderDeployEditorDialog(string deployName, string path,
            DeploySettingCollection settings) : this(settings)
        {
            // The chain through this(settings) and this() has already run InitializeComponent, so
            // the controls exist here.
            mOrigName = deployName;
            mDeployNameTextEdit.Text = mOrigName;
            mPathTextEdit.Path = path;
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
            base.Dispose( disposing );
        }

        /// <summary>
        /// Determines whether the contents of this form are valid
        /// </summary>
        /// <returns>true if valid</returns>
        private bool IsValid()
        {
            bool isValid = true;

            // Path and name checks both run, so both errors can show at once.
            if (!FileUtil.IsPathValid(mPathTextEdit.Path))
            {
                this.mErrorProvider.SetError(this.mPathTextEdit, ErrorsAndAlerts.InvalidPath);
                isValid = false;
            }
            else
            {
                this.mErrorProvider.SetError(this.mPathTextEdit, string.Empty);
            }

            // A name of only spaces counts as blank.
            if (this.mDeployNameTextEdit.Text.Trim().Length == 0)
            {
                this.mErrorProvider.SetError(this.mDeployNameTextEdit,
                    ErrorsAndAlerts.InvalidDeploySettingName);
                isValid = false;
            }
            else if (this.mDeployNameTextEdit.Text != this.mOrigName &&
                this.mSettings != null && this.mSettings.ContainsKey(this.mDeployNameTextEdit.Text))
            {
                // Editing "Web" and keeping "Web" skips the lookup; changing it to a name already
                // in the collection lands here, compared exactly and untrimmed.
                this.mErrorProvider.SetError(this.mDeployNameTextEdit,
                    ErrorsAndAlerts.DuplicateDeploySettingName);
                isValid = false;
            }
            else
            {
                this.mErrorProvider.SetError(this.mDeployNameTextEdit, string.Empty);
            }


            return isValid;
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// This method is required by the Windows.Forms Designer.
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderDeployEditorDialog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.mDeployNameTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.mPathTextEdit = new SyveTia.Common.InfragisticsNA.Controls.PathEditControl();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mDeployNameTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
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
            // mDeployNameTextEdit
            //
            resources.ApplyResources(this.mDeployNameTextEdit, "mDeployNameTextEdit");
            this.mDeployNameTextEdit.Name = "mDeployNameTextEdit";
            //
            // ultraLabel1
            //
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            //
            // mPathTextEdit
            //
            resources.ApplyResources(this.mPathTextEdit, "mPathTextEdit");
            this.mPathTextEdit.BrowseButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.mPathTextEdit.TextControlAppearance = appearance2;
            this.mPathTextEdit.Name = "mPathTextEdit";
            //
            // ultraLabel2
            //
            appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel2.Appearance = appearance3;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            //
            // mErrorProvider
            //
            this.mErrorProvider.ContainerControl = this;
            //
            // FolderDeployEditorDialog
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mPathTextEdit);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.mDeployNameTextEdit);
            this.Controls.Add(this.ultraLabel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FolderDeployEditorDialog";
           this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            this.Controls.SetChildIndex(this.ultraLabel2, 0);
            this.Controls.SetChildIndex(this.mDeployNameTextEdit, 0);
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.ultraLabel1, 0);
            this.Controls.SetChildIndex(this.mPathTextEdit, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mDeployNameTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Called by the base class when the OK button is clicked; validates the entered name and path.
        /// </summary>
        /// <returns>true if the contents are valid</returns>
        protected override bool OnOKClicked()
        {
            // Returns IsValid unchanged; false means at least one field now shows an error.
            return IsValid();
        }
        #endregion
    }
}
