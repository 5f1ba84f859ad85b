/*
 * Dialog for entering a file extension and choosing the tool adapter that handles it, checked
 * against an existing FileMappingCollection. The tool combo is filled from ToolFactory: tools for
 * the extension set through FileExtension, or every tool name when none was set. ValidateData
 * flags an extension that is malformed or already mapped, and a missing adapter, each next to its
 * own field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AutomapAdmin.Resources;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core;
using SyveTia.Tools;

namespace AutomapAdmin.UI
{
	public class FileMappingForm : BaseDialog
	{
        private System.ComponentModel.IContainer components = null;
		private string mFileExtension;
        private readonly FileMappingCollection mFileMappings;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mFileExtensionEdit;
        private Infragistics.Win.Misc.UltraLabel m_AdapterLabel;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor mToolCombo;
        private System.Windows.Forms.ErrorProvider mErrorProvider;

		public string FileExtension 
		{
			// The getter reads the live editor text, but only the setter updates mFileExtension,
			// so typing a new extension does not refill the combo.
			get { return mFileExtensionEdit.Text; }
			set
			{
				mFileExtension = value;
                mFileExtensionEdit.Value = value;
				// Refills the combo right away so the tool list matches the extension that was
				// just set.
				UpdateToolCombo();
			}
		}

		public string ToolName 
		{
			get { return mToolCombo.Text; }
			set { mToolCombo.Value = value; } 
		}

		/// <summary>
		/// Constructs a new FileMappingForm object with default settings.
		/// </summary>
        public FileMappingForm(FileMappingCollection fileMappings) 
		{
            this.mFileMappings = fileMappings;
			this.mFileExtension = string.Empty;
			InitializeComponent();

            m_AdapterLabel.Text = Strings.Adapter + ":";
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if( this.components != null )
					this.components.Dispose();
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
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileMappingForm));
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.mFileExtensionEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.m_AdapterLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mToolCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mFileExtensionEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mToolCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            this.mCancelButton.Location = new System.Drawing.Point(248, 88);
            this.mCancelButton.TabIndex = 5;
            // 
            // mOkButton
            // 
            this.mOkButton.Location = new System.Drawing.Point(168, 88);
            this.mOkButton.TabIndex = 4;
            // 
            // ultraLabel1
            // 
            appearance1.TextHAlignAsString = "Right";
            appearance1.TextVAlignAsString = "Middle";
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ultraLabel1.Location = new System.Drawing.Point(24, 22);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(100, 22);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "File extension:";
            // 
            // mFileExtensionEdit
            // 
            this.mFileExtensionEdit.Location = new System.Drawing.Point(128, 22);
            this.mFileExtensionEdit.Name = "mFileExtensionEdit";
            this.mFileExtensionEdit.Size = new System.Drawing.Size(152, 21);
            this.mFileExtensionEdit.TabIndex = 1;
            // 
            // m_AdapterLabel
            // 
            appearance2.TextHAlignAsString = "Right";
            appearance2.TextVAlignAsString = "Middle";
            this.m_AdapterLabel.Appearance = appearance2;
            this.m_AdapterLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_AdapterLabel.Location = new System.Drawing.Point(24, 52);
            this.m_AdapterLabel.Name = "m_AdapterLabel";
            this.m_AdapterLabel.Size = new System.Drawing.Size(100, 21);
            this.m_AdapterLabel.TabIndex = 2;
            this.m_AdapterLabel.Text = "Adapter:";
            // 
            // mToolCombo
            // 
            this.mToolCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.mToolCombo.Location = new System.Drawing.Point(128, 52);
            this.mToolCombo.Name = "mToolCombo";
            this.mToolCombo.Size = new System.Drawing.Size(152, 21);
            this.mToolCombo.TabIndex = 3;
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.ContainerControl = this;
            this.mErrorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("mErrorProvider.Icon")));
            // 
            // FileMappingForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(336, 120);
            this.Controls.Add(this.mToolCombo);
            this.Controls.Add(this.mFileExtensionEdit);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.m_AdapterLabel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileMappingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "File Mapping Editor";
            this.Controls.SetChildIndex(this.mOkButton, 0);
            this.Controls.SetChildIndex(this.m_AdapterLabel, 0);
            this.Controls.SetChildIndex(this.ultraLabel1, 0);
            this.Controls.SetChildIndex(this.mFileExtensionEdit, 0);
            this.Controls.SetChildIndex(this.mToolCombo, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mFileExtensionEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mToolCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		#region Methods
		protected override void OnLoad(EventArgs e) 
		{
			// Fills the combo before showing the form even when FileExtension was never set;
			// mFileExtension is then empty, so every tool name is listed.
			UpdateToolCombo();
            base.OnLoad(e);
		}

        protected override bool ValidateData()
        {
            bool valid = true;
            string fileExtension = this.FileExtension;
   
            // Both fields are checked in one pass so both errors can show at once; setting an
            // empty string clears an earlier error.
            if (IsValidFileExtension(fileExtension) == false)
            {
                this.mErrorProvider.SetError(this.mFileExtensionEdit, ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.InvalidFileExtension));
                valid = false;
            }
            else if (mFileMappings != null && mFileMappings.ContainsKey(fileExtension) == true)
            {
                this.mErrorProvider.SetError(this.mFileExtensionEdit, ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.FileExtensionExists));
                valid = false;
            }
            else
            {
                this.mErrorProvider.SetError(this.mFileExtensionEdit, string.Empty);
            }

            // Tests the combo's Value rather than its text, so text typed into the drop-down
            // without a matching value can still count as no adapter chosen.
            if (this.mToolCombo.Value == null)
            {
                this.mErrorProvider.SetError(this.mToolCombo, ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.SpecifyToolAdapter));
                valid = false;
            }
            else
            {
                mErrorProvider.SetError(this.mToolCombo, string.Empty);
            }
            return valid;
        }

		private bool IsValidFileExtension(string extension) 
		{
			// ".txt" passes, while "txt", all-blank text, and " .txt" fail, since StartsWith runs
			// on the untrimmed string.
			return (extension != null && extension.Trim().Length > 0 && extension.StartsWith(".")
				&& FileUtil.IsValidFileName(extension));
		}

		private void UpdateToolCombo() 
		{
			string[] toolNames = null;
			
			if (mFileExtension != null && mFileExtension != string.Empty) 
			{
				// Used only when an extension was set; if no tools are returned, toolNames stays
				// null and the combo is left empty.
				IStringCollection tools = ToolFactory.Instance.GetToolListForExtension(mFileExtension);

				if (tools != null && tools.Count > 0) 
				{
				    toolNames = new string[tools.Count];
				    tools.CopyTo(toolNames, 0);
				}
			}
			else 
			{
				toolNames = ToolFactory.Instance.GetToolNames();
			}
			
			// Cleared before the null check, so an extension with no tools leaves no stale entries
			// behind.
			mToolCombo.Items.Clear();

			if (toolNames == null)
			{
				return;
			}

			foreach (string toolName in toolNames) 
			{
                // The tool name serves as both the stored value and the shown text, so ToolName
                // and Value hold the same string.
                mToolCombo.Items.Add(toolName, toolName);
			}
		}
		#endregion Methods
	}
}
