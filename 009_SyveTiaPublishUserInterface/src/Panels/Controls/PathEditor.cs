using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using SyveTia.Common.InfragisticsNA.Controls;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	/// <summary>
	/// A text editor with a dropdown tree for picking a file or folder path.
	/// </summary>
	public class PathEditor : Infragistics.Win.UltraWinEditors.UltraTextEditor
	{
		private System.ComponentModel.Container components = null;
		private UltraExplorerTree mExplorerTree;
		/// <summary>
		/// One key names the dropdown button for adding it, looking it up, and recognising it in
		/// the drop-down event.
		/// </summary>
		private const string FolderTreeKey = "FolderTree";
		private string[] mFileFilter;

		#region Properties

		/// <summary>
		/// Indicates to the tree whether to display files, or only folders.
		/// </summary>
		[ 
		Category("Path Editor"),
		DefaultValue(true)
		]
		public bool DisplayFiles
		{
			get 
			{
				return mExplorerTree != null ? mExplorerTree.DisplayFiles : mDisplayFiles;
			}
			set
			{	
				mDisplayFiles = value;
				if(mExplorerTree != null)
				{
					mExplorerTree.DisplayFiles = value;
				}
			}
		}

		/// <summary>
		/// Sets the root path for the UltraTextEditor object
		/// </summary>
		[
		Category("Path Editor"),
		DefaultValue("")
		]
		public string RootPath
		{
			get
			{
				return mRootPath;
			}
			set
			{
				// The tree exists only after the handle is created. CreateTreeControl applies the
				// stored path then, so setting this earlier is not lost.
				mRootPath = value;
				if(mExplorerTree != null)
				{
					mExplorerTree.RootPath = value;
				}
			}
		}

		/// <summary>
		/// Returns an array of valid file extension strings that will be looked for in the tree.
		/// </summary>
		[ 
		Category("Path Editor"),
		DefaultValue((string)null)
		]
		public string[] FileFilter
		{
			get {return mFileFilter;}
			set {mFileFilter = value;}
		}
		#endregion Properties

		#region Member Variables
		
		private string mRootPath = string.Empty;
		private bool mDisplayFiles = true;

		#endregion Member Variables

		#region Methods
		
		#region Constructor
		
		/// <summary>
		/// Initializes an instance of <see cref="PathEditor"/>
		/// </summary>
		public PathEditor()
		{
			InitializeComponent();
		}

		#endregion Constructor

		#region Overrides

		/// <summary>
		/// Called when the object is beging disposed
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

			if(mExplorerTree != null)
			{
				mExplorerTree.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// After the control has been created, this attaches the dropdown button.
		/// </summary>
		protected override void OnEndInit()
		{
			base.OnEndInit ();
			// The button is added only at run time and only once. The IndexOf check keeps a
			// repeated EndInit from adding a duplicate.
			if(!this.DesignMode && this.ButtonsRight.IndexOf(FolderTreeKey) == -1)
			{
				DropDownEditorButton button = new DropDownEditorButton(FolderTreeKey);
				button.Key = FolderTreeKey;
				this.ButtonsRight.Add(button);
			}
		}

		/// <summary>
		/// Called before the tree drops down.  Used here as a way to provide a fresh view of the tree.
		/// </summary>
		protected override void OnBeforeEditorButtonDropDown(Infragistics.Win.UltraWinEditors.BeforeEditorButtonDropDownEventArgs e)
		{
			base.OnBeforeEditorButtonDropDown (e);

			// Each drop-down widens the tree to the editor's width and reloads it, so folder
			// changes show. The current text is selected as the starting point.
			if(!e.Cancel && e.Button.Key == FolderTreeKey)
			{
				((DropDownEditorButton)e.Button).Control.Width = this.Width;

				UltraExplorerTree tree = ((DropDownEditorButton)e.Button).Control as UltraExplorerTree;
				if(tree != null)
				{
					tree.Reload();
					tree.SelectPath(e.Button.Editor.CurrentEditText);
				}
			}
		}

		/// <summary>
		/// Called when the handle is created for the control, we currently use it to create the tree control.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			// The tree is built here because CreateTreeControl needs the dropdown button that
			// OnEndInit adds.
			CreateTreeControl();
		}

		/// <summary>
		/// Called when an editor is created.
		/// </summary>
		protected override void OnEditorCreated(Infragistics.Win.EmbeddableEditorBase editor, bool controlEditor)
		{
			base.OnEditorCreated (editor, controlEditor);
		}

		/// <summary>
		/// Intercepts the key strokes to provide shortcut keys for toggling the dropdown.
		/// </summary>
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			//toggle the dropdown based on an alt-down, or F4
			if(e.KeyData == Keys.F4 || e.KeyData == (Keys.Back | Keys.Alt | Keys.Space))
			{
				Infragistics.Win.UltraWinEditors.DropDownEditorButton button = this.ButtonsRight[FolderTreeKey] as Infragistics.Win.UltraWinEditors.DropDownEditorButton;
				if(button != null)
				{
					if(button.IsDroppedDown)
						button.CloseUp();
					else
						button.DropDown();
				}
				// The key is consumed even when no button is found.
				e.Handled = true;
			}
			base.OnKeyDown (e);
		}
		#endregion Overrides

		#region Private Methods

		/// <summary>
		/// Creates the control, attaches the events and adds it to the dropdown button.  Used in OnHandleCreate because it just looks for a dropdown button.
		/// </summary>
		private void CreateTreeControl()
		{
			// With no dropdown button, for example in design mode, no tree is created and
			// mExplorerTree stays null.
			if(this.ButtonsRight.IndexOf(FolderTreeKey) >= 0)
			{
				this.mExplorerTree = new UltraExplorerTree();
				// The tree stays hidden until the button drops it down.
				this.mExplorerTree.Visible = false;
				this.mExplorerTree.Size = new System.Drawing.Size(200, 250);
				this.mExplorerTree.SelectedPathChanged += new SyveTia.Common.InfragisticsNA.Controls.SelectedPathChangedEventHandler(this.ExplorerTree_SelectedPathChanged);
				// The filter is copied only at creation, so a later FileFilter change does not
				// reach the tree.
				this.mExplorerTree.FileFilter = mFileFilter;
				this.mExplorerTree.DisplayFiles = mDisplayFiles;
				this.Controls.Add(this.mExplorerTree);
				((Infragistics.Win.UltraWinEditors.DropDownEditorButton)this.ButtonsRight[FolderTreeKey]).Control = this.mExplorerTree;
				this.mExplorerTree.RootPath = mRootPath;
			}
		}
		#endregion Private Methods

		#endregion Methods

		#region Event Handlers

		/// <summary>
		/// Handles the selected path change event on the tree
		/// </summary>
		private void ExplorerTree_SelectedPathChanged(object sender, SyveTia.Common.InfragisticsNA.Controls.SelectedPathChangedEventArgs args)
		{
			// FromControl returns the button hosting the tree, or null if the tree is not
			// attached.
			Infragistics.Win.UltraWinEditors.DropDownEditorButton buttonToCloseUp = 
				(Infragistics.Win.UltraWinEditors.DropDownEditorButton.FromControl(this.mExplorerTree));

			if (buttonToCloseUp != null) 
			{
				// Writing the editor's Value updates the text. The dropdown then closes after
				// every selection.
				buttonToCloseUp.Editor.Value = this.mExplorerTree.GetSelectedPath(!this.mExplorerTree.IsRootPathDeclared);
				buttonToCloseUp.CloseUp();
			}
		}
		
		#endregion
	}
}
