using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	/// <summary>
	/// Implements a tree for all the fonts available on a system
	/// </summary>
	public class FontListControl : Infragistics.Win.UltraWinTree.UltraTree
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FontListControl"/> class.
		/// </summary>
		public FontListControl()
		{
		}

		#endregion Constructors

		#region Methods

		#region Overrides

		/// <summary>
		/// Called when the control is fully initialized
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl ();
			// Fonts load once the control exists rather than in the constructor, after the base
			// has set up the tree.
			Initialize();
		}

		/// <summary>
		/// Initializes the control state
		/// </summary>
		private void Initialize()
		{
			Override.MaxLabelHeight = 18; //150% of label font
			LoadFonts();
		}

		/// <summary>
		/// Loads the systems font array
		/// </summary>
		private void  LoadFonts()
		{
			// At design time the tree is left empty, so the designer never lists the installed
			// fonts.
			if( !DesignMode )
			{
				using(System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection())
				{
					foreach( System.Drawing.FontFamily family in fonts.Families)
					{
						UltraTreeNode node=Nodes.Add( family.Name );
						// Each node is drawn at 10 points in its own family, so the list previews
						// every font.
						node.Override.NodeAppearance.FontData.SizeInPoints = 10;
						node.Override.NodeAppearance.FontData.Name = family.Name;
					}
				}

				// Sorting is switched on once all nodes are added.
				Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
			}
		}

		/// <summary>
		/// Performing the drag/drop opeeration
		/// </summary>
		protected override void OnSelectionDragStart()
		{
			// With a selection, the drag carries a copy of the selected nodes in tree order plus
			// the source tree, and the base drag start is skipped. Without a selection, the base
			// behaviour runs.
			if( SelectedNodes.Count > 0 )
			{
				SelectedNodes.SortByPosition();
				DataObject data = new DataObject();
				data.SetData(typeof(SelectedNodesCollection), SelectedNodes.Clone());
				data.SetData(typeof(UltraTree), this);
				base.DoDragDrop(data, DragDropEffects.All);
				return;
			}
			base.OnSelectionDragStart ();
		}

		#endregion Overrides

		#endregion Methods
	}
}
