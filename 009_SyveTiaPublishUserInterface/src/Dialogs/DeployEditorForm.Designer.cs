namespace SyveTia.Publish.UserInterface.Dialogs
{
	partial class DeployEditorForm
	{
		private System.ComponentModel.IContainer components = null;
		private SyveTia.Publish.UserInterface.Controls.DeployEditor mDeployEditor;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeployEditorForm));
			this.mDeployEditor = new SyveTia.Publish.UserInterface.Controls.DeployEditor();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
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
			// mDeployEditor
			// 
			this.mDeployEditor.BackColor = System.Drawing.SystemColors.Control;
			this.mDeployEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.mDeployEditor, "mDeployEditor");
			this.mDeployEditor.Name = "mDeployEditor";
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rectangular3D;
			this.ultraGroupBox1.ContentPadding.Top = 2;
			this.ultraGroupBox1.Controls.Add(this.mDeployEditor);
			this.ultraGroupBox1.HeaderBorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ultraGroupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeployEditorForm";
			this.Controls.SetChildIndex(this.mHelpButton, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			this.Controls.SetChildIndex(this.mOKButton, 0);
			this.Controls.SetChildIndex(this.ultraGroupBox1, 0);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
