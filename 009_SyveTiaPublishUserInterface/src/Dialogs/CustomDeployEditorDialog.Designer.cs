namespace SyveTia.Publish.UserInterface.Dialogs
{
	partial class CustomDeployEditorDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox mDeployNameTextEdit;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button mEditConfiguration;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ErrorProvider mErrorProvider;


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			this.mDeployNameTextEdit = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.mEditConfiguration = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// mCancelButton
			// 
			this.mCancelButton.Location = new System.Drawing.Point(147, 97);
			this.mCancelButton.TabIndex = 3;
			// 
			// mOKButton
			// 
			this.mOKButton.Location = new System.Drawing.Point(66, 97);
			this.mOKButton.TabIndex = 2;
			// 
			// mHelpButton
			// 
			this.mHelpButton.Enabled = false;
			this.mHelpButton.Location = new System.Drawing.Point(12, 97);
			this.mHelpButton.Visible = false;
			// 
			// mDeployNameTextEdit
			// 
			this.mDeployNameTextEdit.Location = new System.Drawing.Point(96, 22);
			this.mDeployNameTextEdit.Name = "mDeployNameTextEdit";
			this.mDeployNameTextEdit.Size = new System.Drawing.Size(122, 21);
			this.mDeployNameTextEdit.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Name:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mEditConfiguration
			// 
			this.mEditConfiguration.Location = new System.Drawing.Point(143, 49);
			this.mEditConfiguration.Name = "mEditConfiguration";
			this.mEditConfiguration.Size = new System.Drawing.Size(75, 23);
			this.mEditConfiguration.TabIndex = 1;
			this.mEditConfiguration.Text = "Edit...";
			this.mEditConfiguration.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 54);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(76, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Configuration:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mErrorProvider
			// 
			this.mErrorProvider.ContainerControl = this;
			// 
			// CustomDeployEditorDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.ClientSize = new System.Drawing.Size(234, 132);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mDeployNameTextEdit);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.mEditConfiguration);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "CustomDeployEditorDialog";
			this.Text = "Deployment Configuration";
			this.Controls.SetChildIndex(this.mOKButton, 0);
			this.Controls.SetChildIndex(this.mEditConfiguration, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.mHelpButton, 0);
			this.Controls.SetChildIndex(this.mDeployNameTextEdit, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
