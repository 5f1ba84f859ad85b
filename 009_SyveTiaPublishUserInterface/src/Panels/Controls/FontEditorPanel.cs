/*
 * Edits an ordered, comma-separated list of font names. Entries come from an installed-font tree,
 * a combo box of generic family names, or a free-text box, and end up in a user tree whose node
 * keys are the font names. Value reads that tree back as text; setting Value parses text into it.
 * A font moved into the user tree is hidden in the installed tree rather than removed, and is
 * shown again when deleted. Dragging within the user tree reorders it, dragging from the installed
 * tree inserts at the drop line, and a draw filter paints that line and asks for repaints.
 */
#region Using directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using SyveTia.Common.InfragisticsNA.UltraWinTree;
using SyveTia.Publish.Core;

using SyveTia.Publish.UserInterface.Panels;
using SyveTia.Publish.UserInterface.Controls;
#endregion

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	public class FontEditorPanel : System.Windows.Forms.UserControl
	{
		private UltraGroupBox mInstalledFontsGroupBox;
		private UltraGroupBox mSelectedFonts;
		private UltraLabel ultraLabel1;
		private UltraLabel ultraLabel2;
		private UltraButton mDeleteFontButton;
		private UltraTextEditor mCustomFontTextEdit;
		private UltraComboEditor mGenericFontCombo;
		/// <summary>
		/// Installed fonts; nodes listed in the user tree stay here but are hidden.
		/// </summary>
		private FontListControl mFontListControl;
		private UltraButton mMoveInstalledButton;
		private UltraButton mMoveGenericButton;
		private UltraButton mMoveCustomButton;
		/// <summary>
		/// Built in the constructor rather than in InitializeComponent, so it is attached after the
		/// designer has created mUserFontList.
		/// </summary>
		private SyveTia.Common.InfragisticsNA.UltraWinTree.UltraTreeDragDropDrawFilter mDragDropDrawFilter;
		/// <summary>
		/// The chosen fonts in output order; each node key is the font name and is used for
		/// duplicate checks.
		/// </summary>
		private Infragistics.Win.UltraWinTree.UltraTree mUserFontList;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The setter adds to the existing entries and never clears them first.
		/// </summary>
		public string Value
		{
			get
			{
				return GetValue();
			}

			set
			{
				SetValue(value);
			}
		}

		public FontEditorPanel()
		{
			InitializeComponent();

			this.mDragDropDrawFilter = new UltraTreeDragDropDrawFilter();
			this.mDragDropDrawFilter.QueryStateAllowedForNode += new SyveTia.Common.InfragisticsNA.UltraWinTree.UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventHandler(this.DrawFilter_QueryStateAllowedForNode);
			this.mDragDropDrawFilter.Invalidate += new EventHandler(this.DrawFilter_Invalidate);
			this.mUserFontList.DrawFilter = this.mDragDropDrawFilter;
			this.mUserFontList.AfterSelect += new AfterNodeSelectEventHandler(this.UserFontList_AfterSelect);
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FontEditorPanel));
			this.mUserFontList = new Infragistics.Win.UltraWinTree.UltraTree();
			this.mInstalledFontsGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
			this.mSelectedFonts = new Infragistics.Win.Misc.UltraGroupBox();
			this.mDeleteFontButton = new Infragistics.Win.Misc.UltraButton();
			this.mGenericFontCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.mCustomFontTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.mMoveInstalledButton = new Infragistics.Win.Misc.UltraButton();
			this.mMoveGenericButton = new Infragistics.Win.Misc.UltraButton();
			this.mMoveCustomButton = new Infragistics.Win.Misc.UltraButton();
			this.mFontListControl = new SyveTia.Publish.UserInterface.Panels.Controls.FontListControl();
			((System.ComponentModel.ISupportInitialize)(this.mUserFontList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mInstalledFontsGroupBox)).BeginInit();
			this.mInstalledFontsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mSelectedFonts)).BeginInit();
			this.mSelectedFonts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mGenericFontCombo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mCustomFontTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mFontListControl)).BeginInit();
			this.SuspendLayout();
			// 
			// mUserFontList
			// 
			this.mUserFontList.AllowDrop = true;
			resources.ApplyResources(this.mUserFontList, "mUserFontList");
			this.mUserFontList.ColumnSettings.RootColumnSet = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
			this.mUserFontList.HideSelection = false;
			this.mUserFontList.Name = "mUserFontList";
			this.mUserFontList.NodeConnectorStyle = Infragistics.Win.UltraWinTree.NodeConnectorStyle.Dotted;
			this.mUserFontList.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
			this.mUserFontList.Override.TipStyleNode = Infragistics.Win.UltraWinTree.TipStyleNode.Hide;
			this.mUserFontList.ShowLines = false;
			this.mUserFontList.ShowRootLines = false;
			this.mUserFontList.SelectionDragStart += new System.EventHandler(this.UserFontList_SelectionDragStart);
			this.mUserFontList.DragLeave += new System.EventHandler(this.UserFontList_DragLeave);
			this.mUserFontList.DragEnter += new System.Windows.Forms.DragEventHandler(this.UserFontList_DragEnter);
			this.mUserFontList.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.UserFontList_QueryContinueDrag);
			this.mUserFontList.DragOver += new System.Windows.Forms.DragEventHandler(this.UserFontList_DragOver);
			this.mUserFontList.DragDrop += new System.Windows.Forms.DragEventHandler(this.UserFontList_DragDrop);
			// 
			// mInstalledFontsGroupBox
			// 
			this.mInstalledFontsGroupBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			resources.ApplyResources(this.mInstalledFontsGroupBox, "mInstalledFontsGroupBox");
			this.mInstalledFontsGroupBox.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rectangular3D;
			this.mInstalledFontsGroupBox.Controls.Add(this.mFontListControl);
			this.mInstalledFontsGroupBox.Name = "mInstalledFontsGroupBox";
			this.mInstalledFontsGroupBox.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
			// 
			// mSelectedFonts
			// 
			this.mSelectedFonts.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			resources.ApplyResources(this.mSelectedFonts, "mSelectedFonts");
			this.mSelectedFonts.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rectangular3D;
			this.mSelectedFonts.Controls.Add(this.mDeleteFontButton);
			this.mSelectedFonts.Controls.Add(this.mUserFontList);
			this.mSelectedFonts.Name = "mSelectedFonts";
			this.mSelectedFonts.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
			// 
			// mDeleteFontButton
			// 
			this.mDeleteFontButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			resources.ApplyResources(this.mDeleteFontButton, "mDeleteFontButton");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			this.mDeleteFontButton.Appearance = appearance1;
			this.mDeleteFontButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.ButtonSoft;
			this.mDeleteFontButton.Name = "mDeleteFontButton";
			this.mDeleteFontButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mGenericFontCombo
			// 
			resources.ApplyResources(this.mGenericFontCombo, "mGenericFontCombo");
			this.mGenericFontCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			valueListItem1.DataValue = "Cursive";
			resources.ApplyResources(valueListItem1, "valueListItem1");
			valueListItem2.DataValue = "Fantasy";
			resources.ApplyResources(valueListItem2, "valueListItem2");
			valueListItem3.DataValue = "Monospace";
			resources.ApplyResources(valueListItem3, "valueListItem3");
			valueListItem4.DataValue = "Sans-Serif";
			resources.ApplyResources(valueListItem4, "valueListItem4");
			valueListItem5.DataValue = "Serif";
			resources.ApplyResources(valueListItem5, "valueListItem5");
			this.mGenericFontCombo.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4,
            valueListItem5});
			this.mGenericFontCombo.Name = "mGenericFontCombo";
			// 
			// ultraLabel1
			// 
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance2;
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// ultraLabel2
			// 
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel2.Appearance = appearance3;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// mCustomFontTextEdit
			// 
			resources.ApplyResources(this.mCustomFontTextEdit, "mCustomFontTextEdit");
			this.mCustomFontTextEdit.Name = "mCustomFontTextEdit";
			// 
			// mMoveInstalledButton
			// 
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance4.ImageVAlign = Infragistics.Win.VAlign.Bottom;
			this.mMoveInstalledButton.Appearance = appearance4;
			resources.ApplyResources(this.mMoveInstalledButton, "mMoveInstalledButton");
			this.mMoveInstalledButton.Name = "mMoveInstalledButton";
			this.mMoveInstalledButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mMoveGenericButton
			// 
			resources.ApplyResources(this.mMoveGenericButton, "mMoveGenericButton");
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
			appearance5.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance5.ImageVAlign = Infragistics.Win.VAlign.Bottom;
			this.mMoveGenericButton.Appearance = appearance5;
			this.mMoveGenericButton.Name = "mMoveGenericButton";
			this.mMoveGenericButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mMoveCustomButton
			// 
			resources.ApplyResources(this.mMoveCustomButton, "mMoveCustomButton");
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
			appearance6.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance6.ImageVAlign = Infragistics.Win.VAlign.Bottom;
			this.mMoveCustomButton.Appearance = appearance6;
			this.mMoveCustomButton.Name = "mMoveCustomButton";
			this.mMoveCustomButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mFontListControl
			// 
			this.mFontListControl.ColumnSettings.RootColumnSet = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
			this.mFontListControl.HideSelection = false;
			resources.ApplyResources(this.mFontListControl, "mFontListControl");
			this.mFontListControl.Name = "mFontListControl";
			this.mFontListControl.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
			this.mFontListControl.Override.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.Never;
			this.mFontListControl.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
			this.mFontListControl.Override.TipStyleNode = Infragistics.Win.UltraWinTree.TipStyleNode.Hide;
			this.mFontListControl.ShowLines = false;
			this.mFontListControl.ShowRootLines = false;
			this.mFontListControl.DoubleClick += new System.EventHandler(this.FontList_DoubleClick);
			// 
			// FontEditorPanel
			// 
			this.Controls.Add(this.mCustomFontTextEdit);
			this.Controls.Add(this.ultraLabel2);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.mGenericFontCombo);
			this.Controls.Add(this.mSelectedFonts);
			this.Controls.Add(this.mInstalledFontsGroupBox);
			this.Controls.Add(this.mMoveInstalledButton);
			this.Controls.Add(this.mMoveGenericButton);
			this.Controls.Add(this.mMoveCustomButton);
			resources.ApplyResources(this, "$this");
			this.Name = "FontEditorPanel";
			((System.ComponentModel.ISupportInitialize)(this.mUserFontList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mInstalledFontsGroupBox)).EndInit();
			this.mInstalledFontsGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mSelectedFonts)).EndInit();
			this.mSelectedFonts.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mGenericFontCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mCustomFontTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mFontListControl)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

}
		#endregion

		/// <summary>
		/// Joins node keys in tree order with ", ", quoting any key that has a space after its
		/// first character. For example, nodes Arial, Times New Roman and Serif give "Arial, 'Times
		/// New Roman', Serif". A key whose only space is at index 0 is not quoted.
		/// </summary>
		private string GetValue()
		{
			StringBuilder value = new StringBuilder();

			foreach (UltraTreeNode node in this.mUserFontList.Nodes)
			{
				if (value.Length > 0)
				{
					value.Append(", ");
				}

				if (node.Key.IndexOf(" ") > 0)
				{
					value.AppendFormat("'{0}'", node.Key);
				}
				else
				{
					value.Append(node.Key);
				}
			}

			return value.ToString();
		}
		/// <summary>
		/// Dispatches on the sender, and each branch runs only when its source has something to add
		/// or delete. Adds are skipped when a node with the same key already exists. The custom
		/// branch checks the trimmed text but uses the untrimmed text as the key.
		/// </summary>
		private void Button_Click(object sender, EventArgs e)
		{
			if (sender == this.mMoveInstalledButton && this.mFontListControl.SelectedNodes.Count > 0)
			{
				this.MoveSelectedInstalledFonts();
			}
			else if (sender == this.mMoveGenericButton && this.mGenericFontCombo.SelectedIndex >= 0)
			{
				if (this.mUserFontList.GetNodeByKey(this.mGenericFontCombo.Value.ToString()) == null)
				{
					this.mUserFontList.Nodes.Add(
						(String) this.mGenericFontCombo.Value);
				}
			}
			else if (sender == this.mMoveCustomButton && this.mCustomFontTextEdit.Text.Trim().Length > 0)
			{
				if (this.mUserFontList.GetNodeByKey(this.mCustomFontTextEdit.Text) == null)
				{
					this.mUserFontList.Nodes.Add(this.mCustomFontTextEdit.Text);
				}
			}
			else if (sender == this.mDeleteFontButton && this.mUserFontList.SelectedNodes.Count > 0)
			{
				int lastSelectedIndex;
				// The selection is copied first because removing nodes changes SelectedNodes while
				// it would be enumerated.
				UltraTreeNode[] selection = new UltraTreeNode[this.mUserFontList.SelectedNodes.Count];
				this.mUserFontList.SelectedNodes.CopyTo(selection, 0);
				foreach (UltraTreeNode node in selection)
				{
					UltraTreeNode originalNode = this.mFontListControl.GetNodeByKey(node.Key);
					if (originalNode != null)
					{
						originalNode.Visible = true;
					}
					lastSelectedIndex = node.Index;
					node.Remove();
					// After the removal, the node now at the removed index is the one that
					// followed it, so selection moves down. It falls back to the last node when
					// the end was removed.
					this.SelectIndex(this.mUserFontList, lastSelectedIndex);
				}
			}
		}
		/// <summary>
		/// Copies the selection and clears it before moving, then selects the node after the last
		/// node in the copied order. For example, if that node was at index 5, index 6 is selected,
		/// or the last node if 6 is out of range.
		/// </summary>
		private void MoveSelectedInstalledFonts()
		{
			int lastSelectedIndex = -1;
			UltraTreeNode[] selection = new UltraTreeNode[this.mFontListControl.SelectedNodes.Count];
			this.mFontListControl.SelectedNodes.CopyTo(selection, 0);
			this.mFontListControl.SelectedNodes.Clear();

			foreach (UltraTreeNode node in selection)
			{
				this.MoveFontNodeToUserList(node);
				lastSelectedIndex = node.Index;
			}

			this.SelectIndex(this.mFontListControl, lastSelectedIndex+1);
		}
		/// <summary>
		/// Selects the node at the given index, or the last node when the index is past the end.
		/// Nothing is selected when the tree is empty.
		/// </summary>
		private void SelectIndex(UltraTree tree, int lastSelectedIndex)
		{
			UltraTreeNode nodeToSelect = null;

			//Adjust the node to active.
			if (tree.Nodes.Count > lastSelectedIndex)
			{
				nodeToSelect = tree.Nodes[lastSelectedIndex];
			}
			else if (tree.Nodes.Count > 0)
			{
				nodeToSelect = tree.Nodes[tree.Nodes.Count-1];
			}

			if (nodeToSelect != null)
			{
				tree.ActiveNode = nodeToSelect;
				nodeToSelect.Selected=true;
			}
		}
		/// <summary>
		/// The original is hidden only when a clone was actually added.
		/// </summary>
		private void MoveFontNodeToUserList(UltraTreeNode node)
		{
			if (mUserFontList.GetNodeByKey(node.Key) == null)
			{
				mUserFontList.Nodes.Add(node.Clone());
				node.Visible = false;
			}
		}
		/// <summary>
		/// Inserts the clone beside targetNode. For example, with the target at index 2, Next
		/// inserts at 3 and Previous at 2. This overload hides the original even when the key was
		/// already present.
		/// </summary>
		private void MoveFontNodeToUserList(UltraTreeNode node, UltraTreeNode targetNode, NodePosition relativePosition)
		{
			if (targetNode == null)
			{
				MoveFontNodeToUserList(node);
				return;
			}

			int pos = relativePosition == NodePosition.Next ? targetNode.Index+1 : targetNode.Index;

			if (mUserFontList.GetNodeByKey(node.Key) == null)
			{
				mUserFontList.Nodes.Insert(pos, node.Clone());
			}

			node.Visible = false;
		}
		/// <summary>
		/// Splits on commas and trims spaces and single quotes from each piece, so "Arial, 'Times
		/// New Roman'" yields Arial and Times New Roman. Empty pieces are skipped.
		/// </summary>
		private void SetValue(string newValue)
		{
			char[] whitespaceChars = new char[] {' ', '\''};
			string[]fonts = newValue.Split(new char[] {','});

			for (int i=0; i < fonts.Length; ++i)
			{
				string font = fonts[i].Trim(whitespaceChars);

				if (font != string.Empty)
				{
					//This will add the font if it's not already there.
					if (mUserFontList.GetNodeByKey(font) == null)
					{
						mUserFontList.Nodes.Add(font);
					}

					//Remove the same font from the installed list now since it is in the
					//selected fonts list.
					UltraTreeNode node = this.mFontListControl.GetNodeByKey(font);

					if (node != null)
					{
						node.Visible = false;
					}
				}
			}
		}

		/// <summary>
		/// Moves fonts only when the double-click landed on a node's text, not on blank space in
		/// the tree.
		/// </summary>
		private void FontList_DoubleClick(object sender, EventArgs e)
		{
			if (this.mFontListControl.UIElement.LastElementEntered is NodeTextUIElement)
			{
				this.MoveSelectedInstalledFonts();
			}
		}
		private void UserFontList_AfterSelect(object sender, SelectEventArgs e)
		{
			this.mDeleteFontButton.Enabled = (this.mUserFontList.SelectedNodes.Count > 0);
		}
		/// <summary>
		/// Allows only above and below drop lines, never "on" a node, and sets the edge sensitivity
		/// to half the node height, e.g. 10 for a 20-pixel node.
		/// </summary>
		private void DrawFilter_QueryStateAllowedForNode(object sender, UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventArgs e)
		{
			e.StatesAllowed = DropLinePositionEnum.Above |
				DropLinePositionEnum.Below;

			this.mDragDropDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
		}
		/// <summary>
		/// The filter raises this when the drop line changes; repainting the tree makes the new
		/// line visible.
		/// </summary>
		private void DrawFilter_Invalidate(object sender, EventArgs e)
		{
			this.mUserFontList.Invalidate();
		}
		/// <summary>
		/// The drop target is the highlighted node, or the last node when nothing is highlighted.
		/// The drop line decides whether items go before or after it. Errors are swallowed, and the
		/// highlight is always cleared so no stale line remains.
		/// </summary>
		private void UserFontList_DragDrop(object sender, DragEventArgs e)
		{
			UltraTreeNode highlightNode = this.mDragDropDrawFilter.DropHightLightNode;

			try
			{
				// A drop below all nodes thus lands after the last node, since the position
				// defaults to Next.
				if (highlightNode == null && this.mUserFontList.Nodes.Count > 0)
				{
					highlightNode = this.mUserFontList.Nodes[this.mUserFontList.Nodes.Count - 1];
				}

				//If we have a valid drop, move those fonts to positions specified.
				if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)) && e.Data.GetDataPresent(typeof(UltraTree)))
				{
					// get the nodes from the drop 
					SelectedNodesCollection nodes = (SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));
					// get the tree from the drop 
					UltraTree dropTree = e.Data.GetData(typeof(UltraTree)) as UltraTree;

					NodePosition dropPosition = NodePosition.Next;
					if (mDragDropDrawFilter.DropLinePosition == DropLinePositionEnum.Above)
					{
						dropPosition = NodePosition.Previous;
					}
			
					// highlightNode is null here only when the user tree is empty, and then
					// reordering is skipped.
					if (dropTree == this.mUserFontList && highlightNode != null)
					{
						// reposition the nodes in sorted order 
						foreach (UltraTreeNode node in nodes)
						{
							node.Reposition(highlightNode, dropPosition);
						}
					}
					else if (dropTree == this.mFontListControl)
					{
						foreach (UltraTreeNode node in nodes)
						{
							// With an empty user tree, highlightNode is null and the overload
							// appends instead of inserting.
							MoveFontNodeToUserList(node, highlightNode, dropPosition);
						}
					}
				}
			}
			catch{}
			finally
			{
				this.mDragDropDrawFilter.ClearDropHighlight();
			}
		}
		/// <summary>
		/// Pressing Escape cancels the drag and removes the drop line immediately.
		/// </summary>
		private void UserFontList_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// check to see if the user wants to escape out of this drag operation by pressing
			// escape on the keyboard and then clear the drop highlight line
			if (e.EscapePressed)
			{
				e.Action = DragAction.Cancel;
				this.mDragDropDrawFilter.ClearDropHighlight();
			}
		}
		private void UserFontList_DragEnter(object sender, DragEventArgs e)
		{
			if (sender == this || sender == this.mFontListControl)
			{
				//Only allow moving nodes.
				if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)) && e.Data.GetDataPresent(typeof(UltraTree)))
				{
					e.Effect = DragDropEffects.Move;
					return;
				}
			}

			e.Effect = DragDropEffects.None;
		}
		private void UserFontList_DragLeave(object sender, EventArgs e)
		{
			mDragDropDrawFilter.ClearDropHighlight();
		}

		/// <summary>
		/// Sorting by position before cloning keeps the dragged nodes in their on-screen order when
		/// repositioned. The tree reference travels with the data so the drop handler can tell a
		/// reorder from an insert.
		/// </summary>
		private void UserFontList_SelectionDragStart(object sender, EventArgs e)
		{
			if (this.mUserFontList.SelectedNodes.Count > 0)
			{
				//Used for dragging the fonts to a different index.
				this.mUserFontList.SelectedNodes.SortByPosition();

				SelectedNodesCollection col = (SelectedNodesCollection) this.mUserFontList.SelectedNodes.Clone();
				DataObject obj = new DataObject();

				obj.SetData(typeof(SelectedNodesCollection), col);
				obj.SetData(typeof(UltraTree), this.mUserFontList);

				this.mUserFontList.DoDragDrop(obj, DragDropEffects.Move);
			}
		}
		/// <summary>
		/// Over blank space below the nodes, the line is drawn below the last node. Over a node,
		/// the filter picks the position from the mouse point. In an empty tree, the line is
		/// cleared.
		/// </summary>
		private void UserFontList_DragOver(object sender, DragEventArgs e)
		{
			Point mousePoint = this.mUserFontList.PointToClient(new Point(e.X, e.Y));
			UltraTreeNode node = this.mUserFontList.GetNodeFromPoint(mousePoint);

			e.Effect = DragDropEffects.Move;

			if (node == null && this.mUserFontList.Nodes.Count > 0)
			{
				UltraTreeNode lastNode = this.mUserFontList.Nodes[this.mUserFontList.Nodes.Count-1];
				this.mDragDropDrawFilter.SetDropHighlightNode(lastNode, DropLinePositionEnum.Below);
			}
			else if (node != null)
			{
				this.mDragDropDrawFilter.SetDropHighlightNode(node, mousePoint);
			}
			else
			{
				this.mDragDropDrawFilter.ClearDropHighlight();
			}
		}
	}
}
