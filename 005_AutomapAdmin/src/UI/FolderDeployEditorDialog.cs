/*
 * Runs a dialog for entering a deploy name and a folder path, optionally pre-filled from an
 * existing entry. The constructors chain so that every one builds the controls, the settings
 * overload adds the collection used for duplicate-name checks, and the edit overload also
 * remembers the starting name. ValidateData checks both fields, showing or clearing an error icon
 * on each, and reports whether all of them passed; DeployName and Path expose what the user
 * entered.
 */
using System;
using System.Text;

using System.Windows.Forms;

using SyveTia.Publish.Core.Deployment;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;

using UiCommon = SyveTia.Common.InfragisticsNA;

namespace AutomapAdmin.UI
{
    public partial class FolderDeployEditorDialog : BaseDialog
    {
        /// <summary>
        /// Starting name of the entry being edited, or empty for a new one; lets an unchanged name
        /// pass the duplicate check.
        /// </summary>
        private string mOrigName;

        /// <summary>
        /// Null when the parameterless constructor is used, which turns off the duplicate-name
        /// check.
        /// </summary>
        private readonly DeploySettingCollection mSettings;

        public string DeployName
        {
            get { return mDeployNameTextEdit.Text; }
        }

        public string Path
        {
            get { return mPathTextEdit.Path; }
        }

        /// <summary>
        /// Construct the Dialog
        /// </summary>
        public FolderDeployEditorDialog( ) : base( )
        {
            InitializeComponent( );

            mOrigName = string.Empty;
        }

        /// <summary>
        /// Construct the Dialog and pass in the existing settings to check against for duplicates.
        /// </summary>
        public FolderDeployEditorDialog( DeploySettingCollection settings ) : this( )
        {
            mSettings = settings;
        }

        /// <summary>
        /// Construct the Dialog, supplying the deploy name and settings
        /// that are the contents of an existing task.
        /// </summary>
        public FolderDeployEditorDialog( string deployName, string path, DeploySettingCollection settings )
            : this( settings )
        {
            mOrigName = deployName;
            mDeployNameTextEdit.Text = mOrigName;
            mPathTextEdit.Path = path;
        }

        protected override void OnLoad( EventArgs e )
        {
            // Replaces the title loaded from resources by InitializeComponent.
            this.Text = ResourceHelper.GetString( ResourceHelper.Strings.FolderDeployEditor );

            base.OnLoad( e );
        }

        /// <summary>
        /// Validates that the fields contain valid data.
        /// </summary>
        protected override bool ValidateData( )
        {
            // Every check runs even after one fails, so all bad fields get their icon at once.
            bool valid = true;

            if ( FileUtil.IsPathValid( mPathTextEdit.Path ) == false )
            {
                mErrorProvider.SetError( mPathTextEdit, ResourceHelper.GetErrorAlert( ResourceHelper.ErrorsAndAlerts.InvalidPath ) );
                valid = false;
            }
            else
            {
                // Clearing matters: without it a corrected field would keep its earlier error
                // icon.
                mErrorProvider.SetError( mPathTextEdit, string.Empty );
            }

            // Editing "Docs" and keeping "Docs" passes even though the collection holds that key,
            // while renaming to another existing key fails.
            string deployName = mDeployNameTextEdit.Text;
            // Whitespace-only names fail, but the untrimmed text is what gets looked up in the
            // settings.
            if ( deployName.Trim( ).Length == 0 )
            {
                mErrorProvider.SetError( mDeployNameTextEdit, ResourceHelper.GetErrorAlert( ResourceHelper.ErrorsAndAlerts.InvalidDeploySettingName ) );
                valid = false;
            }
            else if ( deployName != mOrigName && mSettings != null && mSettings.ContainsKey( deployName ) )
            {
                mErrorProvider.SetError( mDeployNameTextEdit, ResourceHelper.GetErrorAlert( ResourceHelper.ErrorsAndAlerts.DuplicateDeploySettingName ) );
                valid = false;
            }
            else
            {
                mErrorProvider.SetError( mDeployNameTextEdit, string.Empty );
            }

            return valid;
        }

    }
}
