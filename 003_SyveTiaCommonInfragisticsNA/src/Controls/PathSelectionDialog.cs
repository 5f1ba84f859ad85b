/*
 * A modal dialog that wraps an explorer tree with a caption label and OK and Cancel buttons. Most
 * of its properties read and write the tree directly. The caller sets them after construction, and
 * the tree is reloaded when the form loads. After OK, the caller reads the result through Path or
 * PartialPath, which call GetSelectedPath with true and false.
 */
using Infragistics.Win.UltraWinTree;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.Misc;

namespace SyveTia.Common.InfragisticsNA.Controls
{
	public class PathSelectionDialog : System.Windows.Forms.Form
	{
		private UltraExplorerTree mExplorerTree;
		private Infragistics.Win.Misc.UltraButton mCancelButton;
		private Infragistics.Win.Misc.UltraButton mOkButton;
		private Infragistics.Win.Misc.UltraLabel mLabel;
		private System.ComponentModel.Container components;

		#region Public properties
		
		[DefaultValue("")]
		public string RootPath
		{
			get
			{
				return mExplorerTree.RootPath;
			}

			set
			{
				mExplorerTree.RootPath = value;
			}
		}

		[Browsable(false)]
		public string PartialPath
		{
			get
			{
				return mExplorerTree.GetSelectedPath(false);
			}
		}

		[Browsable(false)]
		public string Path
		{
			get
			{
				return mExplorerTree.GetSelectedPath(true);
			}
		}

		public string[] Filter
		{
			get
			{
				return mExplorerTree.FileFilter;
			}

			set
			{
				mExplorerTree.FileFilter = value;
			}
		}

		public bool DisplayFiles
		{
			get
			{
				return mExplorerTree.DisplayFiles;
			}
			set
			{
				mExplorerTree.DisplayFiles = value;
			}
		}

		/// <summary>
		/// Write-only: it sets the tree's initial selection, and the chosen result is read back
		/// through Path or PartialPath.
		/// </summary>
		public string SelectedPath
		{
			set
			{
				mExplorerTree.SelectedPath = value;
			}
		}

		public string Label
		{
			get
			{
				return mLabel.Text;
			}

			set
			{
				mLabel.Text = value;
			}
		}

		public bool AllowFolderSelection
		{
			get
			{
				return mExplorerTree.AllowFolderSelection;
			}

			set
			{
				mExplorerTree.AllowFolderSelection = value;
			}
		}
		#endregion
		
		public PathSelectionDialog()
		{
			InitializeComponent();
		}
		
		#region Component code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>		
		private void InitializeComponent()
		{
			this.mExplorerTree = new UltraExplorerTree();
			mCancelButton = new UltraButton();
			mOkButton = new UltraButton();
			mLabel = new UltraLabel();

			((System.ComponentModel.ISupportInitialize)(this.mExplorerTree)).BeginInit();
			this.SuspendLayout();
			// 
			// mExplorerTree
			// 
			this.mExplorerTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.mExplorerTree.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.mExplorerTree.FileFilter = null;
			this.mExplorerTree.Location = new System.Drawing.Point(8, 32);
			this.mExplorerTree.Name = "mExplorerTree";
			this.mExplorerTree.SelectedPath = "";
			this.mExplorerTree.Size = new System.Drawing.Size(304, 176);
			this.mExplorerTree.TabIndex = 0;
			// 
			// mCancelButton
			// 
			this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point(240, 220);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.TabIndex = 1;
			this.mCancelButton.Text = "Cancel";
			this.mCancelButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mOkButton
			// 
			this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOkButton.Location = new System.Drawing.Point(160, 220);
			this.mOkButton.Name = "mOkButton";
			this.mOkButton.TabIndex = 2;
			this.mOkButton.Text = "OK";
			this.mOkButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mLabel
			// 
			this.mLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mLabel.Location = new System.Drawing.Point(16, 8);
			this.mLabel.Name = "mLabel";
			this.mLabel.Size = new System.Drawing.Size(288, 23);
			this.mLabel.TabIndex = 3;
			// 
			// PathSelectionDialog
			// 
			this.AcceptButton = this.mOkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(320, 254);
			this.Controls.Add(this.mLabel);
			this.Controls.Add(this.mOkButton);
			this.Controls.Add(this.mCancelButton);
			this.Controls.Add(this.mExplorerTree);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PathSelectionDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Path Selection";

			((System.ComponentModel.ISupportInitialize)(this.mExplorerTree)).EndInit();
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        
		#endregion

		#region Event handlers

		protected override void OnLoad(System.EventArgs e)
		{
			// make the explorer tree reload now that we've been loaded
			base.OnLoad (e);
			// Runs after base.OnLoad, so values set on the tree before the dialog was shown are
			// used when it fills.
			mExplorerTree.Reload();
		}

		/// <summary>
		/// Cancel needs no code here, because its DialogResult of Cancel already closes the form.
		/// OK has no DialogResult in the designer code, so this handler sets it and closes.
		/// </summary>
		private void Button_Click(object sender, System.EventArgs e)
		{
			// if our OK button was clicked, accept the selection and close
			if (mOkButton == sender)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		#endregion
	}
}
