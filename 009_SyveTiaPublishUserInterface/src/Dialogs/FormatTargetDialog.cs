/*
 * Shows a dialog for naming a format target and choosing its format. The constructor stores the
 * TargetManager and fills the format combo from its factory. Callers set TargetName when editing
 * an existing target, and may set FormatInfo, before showing the dialog. On load, a new target
 * gets a default name and, if no format is chosen, the first format. OK succeeds only when
 * ValidateData passes, and errors appear beside the controls through the error provider.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using SyveTia.Common;
using SyveTia.Common.Windows;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	public class FormatTargetDialog : BaseDialog
	{
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string TargetName
		{
			// Only trailing spaces are trimmed, and only on read, so "Out  " validates and returns
			// as "Out".
			get { return mTargetNameTextEdit.Text.TrimEnd(' '); }
			set
			{
				// Recording the original name lets validation skip the duplicate check when an
				// edited target keeps its name.
				mOrigTargetName = value;
				mTargetNameTextEdit.Text = value;
			}
		}
		private string mOrigTargetName;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FormatInfo FormatInfo
		{
			get { return mFormatsCombo.FormatInfo; }
			set { mFormatsCombo.FormatInfo = value; }
		}

		/// <summary>
		/// Used to disable Format when editing a target
		/// </summary>
		public bool AllowEditFormat
		{
			set { mFormatsCombo.Enabled = value; }
		}


		public FormatTargetDialog(TargetManager targetManager)
		{ 
			mTargetManager = targetManager;
			// Null marks a new target, and Load relies on this to supply a default name.
			mOrigTargetName = null;
			// This must run before the next line because it creates the combo that the next line
			// fills.
			InitializeComponent(); 
			mFormatsCombo.Formats = targetManager.FormatFactory.GetFormatInfoCollection(); 
		} 

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}

		readonly TargetManager mTargetManager;

		#region Component Code

		private UltraLabel ultraLabel1;
		private UltraLabel ultraLabel2;
		private UltraTextEditor mTargetNameTextEdit;
		private FormatsCombo mFormatsCombo;
		private System.Windows.Forms.ErrorProvider mErrorProvider;
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatTargetDialog));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.mTargetNameTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.mFormatsCombo = new SyveTia.Publish.UserInterface.Controls.FormatsCombo();
			this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.mTargetNameTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mFormatsCombo)).BeginInit();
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
			// ultraLabel1
			// 
			appearance1.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance1;
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// mTargetNameTextEdit
			// 
			resources.ApplyResources(this.mTargetNameTextEdit, "mTargetNameTextEdit");
			this.mTargetNameTextEdit.Name = "mTargetNameTextEdit";
			this.mTargetNameTextEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TargetName_KeyPress);
			// 
			// ultraLabel2
			// 
			appearance2.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel2.Appearance = appearance2;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// mFormatsCombo
			// 
			this.mFormatsCombo.AlwaysInEditMode = true;
			appearance3.BackColor = System.Drawing.Color.White;
			this.mFormatsCombo.Appearance = appearance3;
			resources.ApplyResources(this.mFormatsCombo, "mFormatsCombo");
			this.mFormatsCombo.Name = "mFormatsCombo";
			this.mFormatsCombo.ReadOnly = true;
			this.mFormatsCombo.WordWrap = false;
			// 
			// mErrorProvider
			// 
			this.mErrorProvider.ContainerControl = this;
			// 
			// FormatTargetDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.mFormatsCombo);
			this.Controls.Add(this.mTargetNameTextEdit);
			this.Controls.Add(this.ultraLabel2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormatTargetDialog";
			this.Load += new System.EventHandler(this.FormatTargetDialog_Load);
			this.Controls.SetChildIndex(this.ultraLabel2, 0);
			this.Controls.SetChildIndex(this.mTargetNameTextEdit, 0);
			this.Controls.SetChildIndex(this.mFormatsCombo, 0);
			this.Controls.SetChildIndex(this.ultraLabel1, 0);
			this.Controls.SetChildIndex(this.mHelpButton, 0);
			this.Controls.SetChildIndex(this.mOKButton, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			((System.ComponentModel.ISupportInitialize)(this.mTargetNameTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mFormatsCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		protected override bool OnOKClicked()
		{
			return ValidateData();
		}

		private bool ValidateData()
		{
			bool success = true;
			// If the name is invalid, the duplicate check is skipped.
			if (!Target.IsValidName(this.TargetName))
			{				
				string msg = ErrorsAndAlerts.TargetNameInvalid;

				mErrorProvider.SetError(mTargetNameTextEdit, msg);

				success = false;
			}
			else if (mOrigTargetName != this.TargetName)
			{
				// This runs only for a new or changed name, so keeping an existing target's own
				// name is not reported as a duplicate.
				if (mTargetManager.FormatTargets.GetByName(this.TargetName) != null)
				{
					string msg = ErrorsAndAlerts.TargetNameExists;
					mErrorProvider.SetError(mTargetNameTextEdit, msg);

					success = false;
				}
				else
				{
					mErrorProvider.SetError(mTargetNameTextEdit, String.Empty);
				}
			}
			else
			{
				mErrorProvider.SetError(mTargetNameTextEdit, String.Empty);
			}

			// The format is checked even when the name failed, so both errors show at once.
			if (this.FormatInfo == null)
			{
				mErrorProvider.SetError(mFormatsCombo, ErrorsAndAlerts.SelectFormat);

				success = false;
			}
			else
			{
				mErrorProvider.SetError(mFormatsCombo, String.Empty);
			}

			return success;
		}

		private void TargetName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Characters not valid in a filename are swallowed with a warning beep.
			if (!FileUtil.ValidFilenameCharacter(e.KeyChar))
			{
				e.Handled = true;
				Sound.MessageBeep(Sound.MessageBeepType.Warning);
			}
		} 

		private void FormatTargetDialog_Load(object sender, System.EventArgs e)
		{
			if (mOrigTargetName == null)
			{
				// For example, with two existing targets the default name is built from 3.
				mTargetNameTextEdit.Text = Strings.DefaultTargetNameFormat(mTargetManager.FormatTargets.Count + 1);
			}

            // The count guard avoids indexing an empty format list.
            if (this.mFormatsCombo.FormatInfo == null && mFormatsCombo.Formats.Count > 0)
            {
                this.mFormatsCombo.FormatInfo = this.mFormatsCombo.Formats[0];
            }
		}



	}
}
