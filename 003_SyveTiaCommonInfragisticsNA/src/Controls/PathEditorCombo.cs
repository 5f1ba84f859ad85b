using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common;


namespace SyveTia.Common.InfragisticsNA.Controls
{
	/// <summary>
	/// Text editor whose drop-down shows an explorer tree; choosing a node writes
	/// GetSelectedPath(StoreAsAbsolutePath) into Value.
	/// </summary>
	public class PathEditorCombo : Infragistics.Win.UltraWinEditors.UltraTextEditor
	{
		#region EditComboPath member variables

		private const string PathTreeKey = "PathTree";
		private string mRootPath;
		private bool mStoreAsAbsolutePath;

		private DropDownEditorButton mDropDownButton;
		private UltraExplorerTree mPathTree;

		#endregion

		#region EditComboPublic properties

		[DefaultValue(true)]
		public bool StoreAsAbsolutePath
		{
			get
			{
				return mStoreAsAbsolutePath;
			}

			set
			{
				mStoreAsAbsolutePath = value;
			}
		}

		#endregion

		#region EditComboConstructors

		public PathEditorCombo()
		{
			this.AlwaysInEditMode = false;
			mRootPath = String.Empty;
			mStoreAsAbsolutePath = true;
		}

		#endregion

		#region EditComboRoot path property

		public string RootPath
		{
			get
			{
				return mRootPath;
			}
			set
			{
				mRootPath = value;
				// Before the handle exists there is no tree; the stored value is applied when the
				// tree is built.
				if (mPathTree != null)
				{
					mPathTree.RootPath = mRootPath;
				}
			}
		}
		#endregion

		#region EditComboTree control generation

		private void CreateTreeControl()
		{
			// do the following during design we'll crash
			if (this.DesignMode)
			{
				return;
			}

			// The key lookup keeps a second drop-down button from being added when the handle is
			// created again.
			if (-1 == this.ButtonsRight.IndexOf(PathTreeKey))
			{
				mDropDownButton = new DropDownEditorButton(PathTreeKey);
				this.ButtonsRight.Add(mDropDownButton);
			}

			//
			// create explorer tree control
			//
			mPathTree = new UltraExplorerTree();
			mPathTree.Visible = false;
			mPathTree.Size = new Size(180, 200);
			mPathTree.AfterSelect += new AfterNodeSelectEventHandler(ExplorerTree_AfterSelect);
			mPathTree.Click += new EventHandler(ExplorerTree_Click);
			mPathTree.KeyDown += new System.Windows.Forms.KeyEventHandler(ExplorerTree_KeyDown);
			mPathTree.RootPath = mRootPath;

			mPathTree.Width = this.Width;

			Controls.Add(mPathTree);
			mDropDownButton.Control = mPathTree;
		}

		#endregion

		#region EditComboSizing

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			if (mPathTree != null)
			{
				mPathTree.Width = this.Width;
			}
		}

		#endregion

		#region EditComboCleanup

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// dispose of the information in the child tree carefully since it's not really
				// part of our control structure even though it's a child of us
				if (mPathTree != null)
				{
					mPathTree.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region EditComboEventHander overrides

		protected override void OnHandleCreated(System.EventArgs e)
		{
			base.OnHandleCreated(e);
			this.CreateTreeControl();
		}

		/// <summary>
		/// F4 or Alt+Down toggles the list; Keys.Back | Keys.Space is 8 | 32 = 40, the value of
		/// Keys.Down. The key is marked handled even when no button exists yet.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// this mirrors functionality in infragistics combobox
			if (Keys.F4 == e.KeyData
				|| (Keys.Back | Keys.Space | Keys.Alt) == e.KeyData)
			{
				if (mDropDownButton != null)
				{
					if (mDropDownButton.IsDroppedDown)
					{
						mDropDownButton.CloseUp();
					}
					else
					{
						mDropDownButton.DropDown();
					}
				}

				// we've handled the fkey, never pass it to the window for handling
				e.Handled = true;
			}

			base.OnKeyDown(e);
		}
		#endregion

		#region EditComboTree handler functions

		private void ExplorerTree_AfterSelect(object sender, SelectEventArgs e)
		{
			// Selection changes while the list is closed do not touch Value.
			if (mDropDownButton != null && mDropDownButton.IsDroppedDown)
			{
				this.Value = mPathTree.GetSelectedPath(mStoreAsAbsolutePath);
			}
		}

		private void ExplorerTree_Click(object sender, EventArgs e)
		{
			// find out if the user selected the root of the tree control. must do this
			// ourselves because the selected node doesn't change when that happens
			Point mousePosition = System.Windows.Forms.Control.MousePosition;
			mousePosition = mPathTree.PointToClient(mousePosition);

			UltraTreeNode node = mPathTree.GetNodeFromPoint(mousePosition);

			// Clicks on empty space leave the list open.
			if (node != null)
			{
				// close the dropdown list
				mDropDownButton.CloseUp();
			}
		}

		private void ExplorerTree_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape closes the list the same way as Enter; a value chosen while the list was open
			// is not undone.
			if (Keys.Escape == e.KeyData
				|| Keys.Enter == e.KeyData
				|| Keys.Return == e.KeyData)
			{
				if (mDropDownButton != null)
				{
					// close the dropdown box
					mDropDownButton.CloseUp();
				}
			}
		}

		#endregion
	}
}
