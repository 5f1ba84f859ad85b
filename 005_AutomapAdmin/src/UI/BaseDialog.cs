using System;
using System.Windows.Forms;

using Infragistics.Win.Misc;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// Base class for dialogs with OK and Cancel buttons.
	/// </summary>
	public class BaseDialog : BaseWindow
	{
		protected Infragistics.Win.Misc.UltraButton mCancelButton;
		protected Infragistics.Win.Misc.UltraButton mOkButton;
		private System.ComponentModel.IContainer components;

		public BaseDialog()
		{
			InitializeComponent();
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDialog));
			this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
			this.mOkButton = new Infragistics.Win.Misc.UltraButton();
			this.SuspendLayout();
			// 
			// mCancelButton
			// 
			resources.ApplyResources(this.mCancelButton, "mCancelButton");
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mOkButton
			// 
			resources.ApplyResources(this.mOkButton, "mOkButton");
			this.mOkButton.Name = "mOkButton";
			this.mOkButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// BaseDialog
			// 
			this.AcceptButton = this.mOkButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.mCancelButton;
			this.Controls.Add(this.mCancelButton);
			this.Controls.Add(this.mOkButton);
			this.Name = "BaseDialog";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Handles click events generically - by calling the virutal functions OnOKClicked and
		/// OnCancelClicked in response as appropriate.
		/// </summary>
		///
		/// <param name="sender">Object sending the click event</param>
		/// <param name="e">Ignored EventArgs parameter.</param>
		private void Button_Click(object sender, EventArgs e)
		{
			// Senders are matched by reference. Any other control wired to this handler does
			// nothing.
			if (sender == mOkButton)
			{
				// The dialog stays open with its DialogResult unchanged when the hook returns
				// false.
				if (OnOKClicked() == true)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			else if (sender == mCancelButton)
			{
				if (OnCancelClicked() == true)
				{
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
		}

		/// <summary>
		/// OK button hook. Refreshes shared properties and indicates whether form may be
		/// closed.
		/// </summary>
		/// 
		/// <returns>true if the form is to be dismissed.</returns>
		/// 
		protected virtual bool OnOKClicked()
		{
			// Overrides that replace this method skip ValidateData unless they call it themselves.
			return ValidateData();
		}

		/// <summary>
		/// Cancel button hook. Indicates whether form may be closed.
		/// </summary>
		/// 
		/// <returns>true if the form is to be dismissed.</returns>
		/// 
		protected virtual bool OnCancelClicked()
		{
			return true;
		}

		/// <summary>
		/// Validates data in the form. Override to make sure data in a given dialog is valid before
		/// the user is allowed to submit.
		/// </summary>
		/// 
		/// <returns>true if the data in the dialog is valid.</returns>
		protected virtual bool ValidateData()
		{
			return true;
		}
	}
}
