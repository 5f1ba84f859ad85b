using SyveTia.Publish.UserInterface.Controls;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	partial class FormatTaskSelectionDialog
	{
		private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraGroupBox m_TaskGroupBox;
        private FormatTaskTree m_FormatTaskTree;
        private Infragistics.Win.Misc.UltraLabel m_Description;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatTaskSelectionDialog));
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            this.m_TaskGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.m_FormatTaskTree = new SyveTia.Publish.UserInterface.Controls.FormatTaskTree();
            this.m_Description = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.m_TaskGroupBox)).BeginInit();
            this.m_TaskGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_FormatTaskTree)).BeginInit();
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
            // m_TaskGroupBox
            // 
            resources.ApplyResources(this.m_TaskGroupBox, "m_TaskGroupBox");
            this.m_TaskGroupBox.Controls.Add(this.m_FormatTaskTree);
            this.m_TaskGroupBox.Name = "m_TaskGroupBox";
            this.m_TaskGroupBox.SupportThemes = false;
            // 
            // m_FormatTaskTree
            // 
            resources.ApplyResources(this.m_FormatTaskTree, "m_FormatTaskTree");
            this.m_FormatTaskTree.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            this.m_FormatTaskTree.Name = "m_FormatTaskTree";
            _override1.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            _override1.NodeSpacingBefore = 3;
            _override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.m_FormatTaskTree.Override = _override1;
            // 
            // m_Description
            // 
            resources.ApplyResources(this.m_Description, "m_Description");
            this.m_Description.Name = "m_Description";
            // 
            // FormatTaskSelectionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_Description);
            this.Controls.Add(this.m_TaskGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormatTaskSelectionDialog";
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            this.Controls.SetChildIndex(this.m_TaskGroupBox, 0);
            this.Controls.SetChildIndex(this.m_Description, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_TaskGroupBox)).EndInit();
            this.m_TaskGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_FormatTaskTree)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

	}
}
