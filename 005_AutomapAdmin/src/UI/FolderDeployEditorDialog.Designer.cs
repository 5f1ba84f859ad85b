namespace AutomapAdmin.UI
{
    partial class FolderDeployEditorDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent( )
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( FolderDeployEditorDialog ) );
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance( );
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance( );
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance( );
            this.mDeployNameTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor( );
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel( );
            this.mPathTextEdit = new SyveTia.Common.InfragisticsNA.Controls.PathEditControl( );
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel( );
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider( );
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox( );
            ( (System.ComponentModel.ISupportInitialize)( this.mDeployNameTextEdit ) ).BeginInit( );
            ( (System.ComponentModel.ISupportInitialize)( this.ultraGroupBox1 ) ).BeginInit( );
            this.ultraGroupBox1.SuspendLayout( );
            this.SuspendLayout( );
            // 
            // mCancelButton
            // 
            this.mCancelButton.Location = ( (System.Drawing.Point)( resources.GetObject( "mCancelButton.Location" ) ) );
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = ( (System.Drawing.Size)( resources.GetObject( "mCancelButton.Size" ) ) );
            this.mCancelButton.TabIndex = ( (int)( resources.GetObject( "mCancelButton.TabIndex" ) ) );
            // 
            // mOkButton
            // 
            this.mOkButton.Location = ( (System.Drawing.Point)( resources.GetObject( "mOkButton.Location" ) ) );
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.Size = ( (System.Drawing.Size)( resources.GetObject( "mOkButton.Size" ) ) );
            // 
            // mDeployNameTextEdit
            // 
            this.mDeployNameTextEdit.AccessibleDescription = resources.GetString( "mDeployNameTextEdit.AccessibleDescription" );
            this.mDeployNameTextEdit.AccessibleName = resources.GetString( "mDeployNameTextEdit.AccessibleName" );
            this.mDeployNameTextEdit.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "mDeployNameTextEdit.Anchor" ) ) );
            this.mDeployNameTextEdit.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "mDeployNameTextEdit.BackgroundImage" ) ) );
            this.mDeployNameTextEdit.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "mDeployNameTextEdit.Dock" ) ) );
            this.mDeployNameTextEdit.Enabled = ( (bool)( resources.GetObject( "mDeployNameTextEdit.Enabled" ) ) );
            this.mErrorProvider.SetError( this.mDeployNameTextEdit, resources.GetString( "mDeployNameTextEdit.Error" ) );
            this.mDeployNameTextEdit.Font = ( (System.Drawing.Font)( resources.GetObject( "mDeployNameTextEdit.Font" ) ) );
            this.mErrorProvider.SetIconAlignment( this.mDeployNameTextEdit, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "mDeployNameTextEdit.IconAlignment" ) ) ) );
            this.mErrorProvider.SetIconPadding( this.mDeployNameTextEdit, ( (int)( resources.GetObject( "mDeployNameTextEdit.IconPadding" ) ) ) );
            this.mDeployNameTextEdit.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "mDeployNameTextEdit.ImeMode" ) ) );
            this.mDeployNameTextEdit.Location = ( (System.Drawing.Point)( resources.GetObject( "mDeployNameTextEdit.Location" ) ) );
            this.mDeployNameTextEdit.Name = "mDeployNameTextEdit";
            this.mDeployNameTextEdit.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "mDeployNameTextEdit.RightToLeft" ) ) );
            this.mDeployNameTextEdit.Size = ( (System.Drawing.Size)( resources.GetObject( "mDeployNameTextEdit.Size" ) ) );
            this.mDeployNameTextEdit.TabIndex = ( (int)( resources.GetObject( "mDeployNameTextEdit.TabIndex" ) ) );
            this.mDeployNameTextEdit.Text = resources.GetString( "mDeployNameTextEdit.Text" );
            this.mDeployNameTextEdit.Visible = ( (bool)( resources.GetObject( "mDeployNameTextEdit.Visible" ) ) );
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AccessibleDescription = resources.GetString( "ultraLabel1.AccessibleDescription" );
            this.ultraLabel1.AccessibleName = resources.GetString( "ultraLabel1.AccessibleName" );
            this.ultraLabel1.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "ultraLabel1.Anchor" ) ) );
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.AutoSize = ( (bool)( resources.GetObject( "ultraLabel1.AutoSize" ) ) );
            this.ultraLabel1.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "ultraLabel1.BackgroundImage" ) ) );
            this.ultraLabel1.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "ultraLabel1.Dock" ) ) );
            this.ultraLabel1.Enabled = ( (bool)( resources.GetObject( "ultraLabel1.Enabled" ) ) );
            this.mErrorProvider.SetError( this.ultraLabel1, resources.GetString( "ultraLabel1.Error" ) );
            this.ultraLabel1.Font = ( (System.Drawing.Font)( resources.GetObject( "ultraLabel1.Font" ) ) );
            this.mErrorProvider.SetIconAlignment( this.ultraLabel1, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "ultraLabel1.IconAlignment" ) ) ) );
            this.mErrorProvider.SetIconPadding( this.ultraLabel1, ( (int)( resources.GetObject( "ultraLabel1.IconPadding" ) ) ) );
            this.ultraLabel1.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "ultraLabel1.ImeMode" ) ) );
            this.ultraLabel1.Location = ( (System.Drawing.Point)( resources.GetObject( "ultraLabel1.Location" ) ) );
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "ultraLabel1.RightToLeft" ) ) );
            this.ultraLabel1.Size = ( (System.Drawing.Size)( resources.GetObject( "ultraLabel1.Size" ) ) );
            this.ultraLabel1.TabIndex = ( (int)( resources.GetObject( "ultraLabel1.TabIndex" ) ) );
            this.ultraLabel1.Text = resources.GetString( "ultraLabel1.Text" );
            this.ultraLabel1.Visible = ( (bool)( resources.GetObject( "ultraLabel1.Visible" ) ) );
            // 
            // mPathTextEdit
            // 
            this.mPathTextEdit.AccessibleDescription = resources.GetString( "mPathTextEdit.AccessibleDescription" );
            this.mPathTextEdit.AccessibleName = resources.GetString( "mPathTextEdit.AccessibleName" );
            this.mPathTextEdit.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "mPathTextEdit.Anchor" ) ) );
            this.mPathTextEdit.AutoScroll = ( (bool)( resources.GetObject( "mPathTextEdit.AutoScroll" ) ) );
            this.mPathTextEdit.AutoScrollMargin = ( (System.Drawing.Size)( resources.GetObject( "mPathTextEdit.AutoScrollMargin" ) ) );
            this.mPathTextEdit.AutoScrollMinSize = ( (System.Drawing.Size)( resources.GetObject( "mPathTextEdit.AutoScrollMinSize" ) ) );
            this.mPathTextEdit.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "mPathTextEdit.BackgroundImage" ) ) );
            this.mPathTextEdit.BrowseButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.mPathTextEdit.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "mPathTextEdit.Dock" ) ) );
            this.mPathTextEdit.Enabled = ( (bool)( resources.GetObject( "mPathTextEdit.Enabled" ) ) );
            this.mErrorProvider.SetError( this.mPathTextEdit, resources.GetString( "mPathTextEdit.Error" ) );
            this.mPathTextEdit.Font = ( (System.Drawing.Font)( resources.GetObject( "mPathTextEdit.Font" ) ) );
            this.mErrorProvider.SetIconAlignment( this.mPathTextEdit, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "mPathTextEdit.IconAlignment" ) ) ) );
            this.mErrorProvider.SetIconPadding( this.mPathTextEdit, ( (int)( resources.GetObject( "mPathTextEdit.IconPadding" ) ) ) );
            this.mPathTextEdit.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "mPathTextEdit.ImeMode" ) ) );
            this.mPathTextEdit.Location = ( (System.Drawing.Point)( resources.GetObject( "mPathTextEdit.Location" ) ) );
            this.mPathTextEdit.Name = "mPathTextEdit";
            this.mPathTextEdit.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "mPathTextEdit.RightToLeft" ) ) );
            this.mPathTextEdit.Size = ( (System.Drawing.Size)( resources.GetObject( "mPathTextEdit.Size" ) ) );
            this.mPathTextEdit.TabIndex = ( (int)( resources.GetObject( "mPathTextEdit.TabIndex" ) ) );
            this.mPathTextEdit.TextControlAppearance = appearance2;
            this.mPathTextEdit.Visible = ( (bool)( resources.GetObject( "mPathTextEdit.Visible" ) ) );
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.AccessibleDescription = resources.GetString( "ultraLabel2.AccessibleDescription" );
            this.ultraLabel2.AccessibleName = resources.GetString( "ultraLabel2.AccessibleName" );
            this.ultraLabel2.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "ultraLabel2.Anchor" ) ) );
            appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel2.Appearance = appearance3;
            this.ultraLabel2.AutoSize = ( (bool)( resources.GetObject( "ultraLabel2.AutoSize" ) ) );
            this.ultraLabel2.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "ultraLabel2.BackgroundImage" ) ) );
            this.ultraLabel2.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "ultraLabel2.Dock" ) ) );
            this.ultraLabel2.Enabled = ( (bool)( resources.GetObject( "ultraLabel2.Enabled" ) ) );
            this.mErrorProvider.SetError( this.ultraLabel2, resources.GetString( "ultraLabel2.Error" ) );
            this.ultraLabel2.Font = ( (System.Drawing.Font)( resources.GetObject( "ultraLabel2.Font" ) ) );
            this.mErrorProvider.SetIconAlignment( this.ultraLabel2, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "ultraLabel2.IconAlignment" ) ) ) );
            this.mErrorProvider.SetIconPadding( this.ultraLabel2, ( (int)( resources.GetObject( "ultraLabel2.IconPadding" ) ) ) );
            this.ultraLabel2.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "ultraLabel2.ImeMode" ) ) );
            this.ultraLabel2.Location = ( (System.Drawing.Point)( resources.GetObject( "ultraLabel2.Location" ) ) );
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "ultraLabel2.RightToLeft" ) ) );
            this.ultraLabel2.Size = ( (System.Drawing.Size)( resources.GetObject( "ultraLabel2.Size" ) ) );
            this.ultraLabel2.TabIndex = ( (int)( resources.GetObject( "ultraLabel2.TabIndex" ) ) );
            this.ultraLabel2.Text = resources.GetString( "ultraLabel2.Text" );
            this.ultraLabel2.Visible = ( (bool)( resources.GetObject( "ultraLabel2.Visible" ) ) );
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.ContainerControl = this;
            this.mErrorProvider.Icon = ( (System.Drawing.Icon)( resources.GetObject( "mErrorProvider.Icon" ) ) );
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.AccessibleDescription = resources.GetString( "ultraGroupBox1.AccessibleDescription" );
            this.ultraGroupBox1.AccessibleName = resources.GetString( "ultraGroupBox1.AccessibleName" );
            this.ultraGroupBox1.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "ultraGroupBox1.Anchor" ) ) );
            this.ultraGroupBox1.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "ultraGroupBox1.BackgroundImage" ) ) );
            this.ultraGroupBox1.Controls.Add( this.ultraLabel1 );
            this.ultraGroupBox1.Controls.Add( this.mPathTextEdit );
            this.ultraGroupBox1.Controls.Add( this.ultraLabel2 );
            this.ultraGroupBox1.Controls.Add( this.mDeployNameTextEdit );
            this.ultraGroupBox1.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "ultraGroupBox1.Dock" ) ) );
            this.ultraGroupBox1.Enabled = ( (bool)( resources.GetObject( "ultraGroupBox1.Enabled" ) ) );
            this.mErrorProvider.SetError( this.ultraGroupBox1, resources.GetString( "ultraGroupBox1.Error" ) );
            this.ultraGroupBox1.Font = ( (System.Drawing.Font)( resources.GetObject( "ultraGroupBox1.Font" ) ) );
            this.mErrorProvider.SetIconAlignment( this.ultraGroupBox1, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "ultraGroupBox1.IconAlignment" ) ) ) );
            this.mErrorProvider.SetIconPadding( this.ultraGroupBox1, ( (int)( resources.GetObject( "ultraGroupBox1.IconPadding" ) ) ) );
            this.ultraGroupBox1.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "ultraGroupBox1.ImeMode" ) ) );
            this.ultraGroupBox1.Location = ( (System.Drawing.Point)( resources.GetObject( "ultraGroupBox1.Location" ) ) );
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "ultraGroupBox1.RightToLeft" ) ) );
            this.ultraGroupBox1.Size = ( (System.Drawing.Size)( resources.GetObject( "ultraGroupBox1.Size" ) ) );
            this.ultraGroupBox1.SupportThemes = false;
            this.ultraGroupBox1.TabIndex = ( (int)( resources.GetObject( "ultraGroupBox1.TabIndex" ) ) );
            this.ultraGroupBox1.Text = resources.GetString( "ultraGroupBox1.Text" );
            this.ultraGroupBox1.Visible = ( (bool)( resources.GetObject( "ultraGroupBox1.Visible" ) ) );
            // 
            // FolderDeployEditorDialog
            // 
            this.AccessibleDescription = resources.GetString( "$this.AccessibleDescription" );
            this.AccessibleName = resources.GetString( "$this.AccessibleName" );
            this.AutoScaleBaseSize = ( (System.Drawing.Size)( resources.GetObject( "$this.AutoScaleBaseSize" ) ) );
            this.AutoScroll = ( (bool)( resources.GetObject( "$this.AutoScroll" ) ) );
            this.AutoScrollMargin = ( (System.Drawing.Size)( resources.GetObject( "$this.AutoScrollMargin" ) ) );
            this.AutoScrollMinSize = ( (System.Drawing.Size)( resources.GetObject( "$this.AutoScrollMinSize" ) ) );
            this.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "$this.BackgroundImage" ) ) );
            this.ClientSize = ( (System.Drawing.Size)( resources.GetObject( "$this.ClientSize" ) ) );
            this.Controls.Add( this.ultraGroupBox1 );
            this.Enabled = ( (bool)( resources.GetObject( "$this.Enabled" ) ) );
            this.Font = ( (System.Drawing.Font)( resources.GetObject( "$this.Font" ) ) );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "$this.ImeMode" ) ) );
            this.Location = ( (System.Drawing.Point)( resources.GetObject( "$this.Location" ) ) );
            this.MaximizeBox = false;
            this.MaximumSize = ( (System.Drawing.Size)( resources.GetObject( "$this.MaximumSize" ) ) );
            this.MinimizeBox = false;
            this.MinimumSize = ( (System.Drawing.Size)( resources.GetObject( "$this.MinimumSize" ) ) );
            this.Name = "FolderDeployEditorDialog";
            this.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "$this.RightToLeft" ) ) );
            this.StartPosition = ( (System.Windows.Forms.FormStartPosition)( resources.GetObject( "$this.StartPosition" ) ) );
            this.Text = resources.GetString( "$this.Text" );
            this.Controls.SetChildIndex( this.mOkButton, 0 );
            this.Controls.SetChildIndex( this.ultraGroupBox1, 0 );
            this.Controls.SetChildIndex( this.mCancelButton, 0 );
            ( (System.ComponentModel.ISupportInitialize)( this.mDeployNameTextEdit ) ).EndInit( );
            ( (System.ComponentModel.ISupportInitialize)( this.ultraGroupBox1 ) ).EndInit( );
            this.ultraGroupBox1.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        #endregion

        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mDeployNameTextEdit;
        private SyveTia.Common.InfragisticsNA.Controls.PathEditControl mPathTextEdit;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
    }
}
