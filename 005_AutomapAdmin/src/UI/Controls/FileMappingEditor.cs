/*
 * Edits a FileMappingCollection in an Infragistics grid: a read-only extension column and a tool
 * adapter column chosen from a drop-down list. The constructor builds one value list per file
 * extension from ToolFactory, plus a list of every tool name. When a row is first initialized, its
 * adapter cell gets the list keyed by that row's extension, or the all-tools list if there is
 * none. Assigning FileMappings moves the change handlers to the new collection and rebinds the
 * grid. Any change raised by the collection sets HasChanges, which is cleared only in the
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyveTia.Publish.Core;
using SyveTia.Tools;

using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Controls
{
	/// <summary>
	/// Summary description for FileMappingEditor.
	/// </summary>
	public class FileMappingEditor : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// These keys are compared with the bound column keys in Grid_InitializeLayout, and every
		/// other column is hidden, so they must match the FileMapping property names the grid binds
		/// to.
		/// </summary>
		private const string AdapterColumn = "ToolAdapterName";	
		private const string FileExtensionColumn = "FileExtension";

		/// <summary>
		/// Fallback list of every tool name, for rows whose extension has no keyed list; it is kept
		/// in a field because it has no key to look it up by.
		/// </summary>
		private ValueList mAllToolsVList;
		private bool mHasChanges;

		private FileMappingCollection mFileMappings;
		private UltraButton mDeleteButton;
		private Panel mTopPanel;
		private UltraButton mAddButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Infragistics.Win.UltraWinGrid.UltraGrid mGrid;
		/// <summary>
		/// The delegates are created once so that the same instances can be detached from an old
		/// collection in the setter and in Dispose.
		/// </summary>
		private SyveTia.Common.SubObjectPropertyChangedEventHandler mSubObjectPropertyChanged;
		private System.ComponentModel.ListChangedEventHandler mListChanged;

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public FileMappingCollection FileMappings
		{
			get{ return mFileMappings; }
			set
			{
				// Detach from the previous collection first so that its later changes no longer
				// mark this editor as changed.
				if( mFileMappings != null )
				{
					mFileMappings.SubObjectPropertyChanged -= mSubObjectPropertyChanged;
					mFileMappings.ListChanged -= mListChanged;
				}

				if( null != value )
				{
					mFileMappings = value;

					mFileMappings.SubObjectPropertyChanged += mSubObjectPropertyChanged;
					mFileMappings.ListChanged += mListChanged;
				}

				// Rebinding on every assignment makes the grid raise InitializeLayout and
				// InitializeRow again for the bound rows.
				mGrid.SetDataBinding( mFileMappings, String.Empty );
			}
		}

		/// <summary>
		/// Returns true if there are changes that have yet to be saved
		/// </summary>
		[Browsable( false )]
		public bool HasChanges
		{
			get{ return mHasChanges; }
		}
	
		public FileMappingEditor()
		{
			SetStyle( ControlStyles.UserPaint | ControlStyles.ResizeRedraw | 
													ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint |
													ControlStyles.DoubleBuffer, true);

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			mGrid.DoubleClick += new EventHandler( Grid_DoubleClick );
			mGrid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.Grid_InitializeRow);
			mGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.Grid_InitializeLayout);

			// Created in the constructor, before FileMappings can be assigned, so the setter
			// always has delegates to attach and detach.
			mSubObjectPropertyChanged = new SyveTia.Common.SubObjectPropertyChangedEventHandler( FileMappings_SubObjectPropertyChanged );
			mListChanged = new ListChangedEventHandler( FileMappings_ListChanged );

			mHasChanges = false;

			// The value lists must exist before any rows are bound, because Grid_InitializeRow
			// looks them up by extension key.
			CreateValueLists();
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
				// Detach from the collection so that its events no longer reach this disposed
				// control.
				if( mFileMappings != null )
				{
					mFileMappings.SubObjectPropertyChanged -= mSubObjectPropertyChanged;
					mFileMappings.ListChanged -= mListChanged;
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FileMappingEditor));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.mDeleteButton = new Infragistics.Win.Misc.UltraButton();
            this.mTopPanel = new System.Windows.Forms.Panel();
            this.mAddButton = new Infragistics.Win.Misc.UltraButton();
            this.mGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.mTopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // mDeleteButton
            // 
            this.mDeleteButton.AccessibleDescription = resources.GetString("mDeleteButton.AccessibleDescription");
            this.mDeleteButton.AccessibleName = resources.GetString("mDeleteButton.AccessibleName");
            this.mDeleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mDeleteButton.Anchor")));
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mDeleteButton.Appearance = appearance1;
            this.mDeleteButton.AutoSize = ((bool)(resources.GetObject("mDeleteButton.AutoSize")));
            this.mDeleteButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mDeleteButton.BackgroundImage")));
            this.mDeleteButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.mDeleteButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mDeleteButton.Dock")));
            this.mDeleteButton.Enabled = ((bool)(resources.GetObject("mDeleteButton.Enabled")));
            this.mDeleteButton.Font = ((System.Drawing.Font)(resources.GetObject("mDeleteButton.Font")));
            this.mDeleteButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mDeleteButton.ImeMode")));
            this.mDeleteButton.Location = ((System.Drawing.Point)(resources.GetObject("mDeleteButton.Location")));
            this.mDeleteButton.Name = "mDeleteButton";
            this.mDeleteButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mDeleteButton.RightToLeft")));
            this.mDeleteButton.Size = ((System.Drawing.Size)(resources.GetObject("mDeleteButton.Size")));
            this.mDeleteButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mDeleteButton.TabIndex = ((int)(resources.GetObject("mDeleteButton.TabIndex")));
            this.mDeleteButton.Text = resources.GetString("mDeleteButton.Text");
            this.mDeleteButton.Visible = ((bool)(resources.GetObject("mDeleteButton.Visible")));
            this.mDeleteButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mTopPanel
            // 
            this.mTopPanel.AccessibleDescription = resources.GetString("mTopPanel.AccessibleDescription");
            this.mTopPanel.AccessibleName = resources.GetString("mTopPanel.AccessibleName");
            this.mTopPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mTopPanel.Anchor")));
            this.mTopPanel.AutoScroll = ((bool)(resources.GetObject("mTopPanel.AutoScroll")));
            this.mTopPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("mTopPanel.AutoScrollMargin")));
            this.mTopPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("mTopPanel.AutoScrollMinSize")));
            this.mTopPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mTopPanel.BackgroundImage")));
            this.mTopPanel.Controls.Add(this.mDeleteButton);
            this.mTopPanel.Controls.Add(this.mAddButton);
            this.mTopPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mTopPanel.Dock")));
            this.mTopPanel.Enabled = ((bool)(resources.GetObject("mTopPanel.Enabled")));
            this.mTopPanel.Font = ((System.Drawing.Font)(resources.GetObject("mTopPanel.Font")));
            this.mTopPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mTopPanel.ImeMode")));
            this.mTopPanel.Location = ((System.Drawing.Point)(resources.GetObject("mTopPanel.Location")));
            this.mTopPanel.Name = "mTopPanel";
            this.mTopPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mTopPanel.RightToLeft")));
            this.mTopPanel.Size = ((System.Drawing.Size)(resources.GetObject("mTopPanel.Size")));
            this.mTopPanel.TabIndex = ((int)(resources.GetObject("mTopPanel.TabIndex")));
            this.mTopPanel.Text = resources.GetString("mTopPanel.Text");
            this.mTopPanel.Visible = ((bool)(resources.GetObject("mTopPanel.Visible")));
            // 
            // mAddButton
            // 
            this.mAddButton.AccessibleDescription = resources.GetString("mAddButton.AccessibleDescription");
            this.mAddButton.AccessibleName = resources.GetString("mAddButton.AccessibleName");
            this.mAddButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mAddButton.Anchor")));
            appearance2.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.AddSmall;
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mAddButton.Appearance = appearance2;
            this.mAddButton.AutoSize = ((bool)(resources.GetObject("mAddButton.AutoSize")));
            this.mAddButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mAddButton.BackgroundImage")));
            this.mAddButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.mAddButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mAddButton.Dock")));
            this.mAddButton.Enabled = ((bool)(resources.GetObject("mAddButton.Enabled")));
            this.mAddButton.Font = ((System.Drawing.Font)(resources.GetObject("mAddButton.Font")));
            this.mAddButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mAddButton.ImeMode")));
            this.mAddButton.Location = ((System.Drawing.Point)(resources.GetObject("mAddButton.Location")));
            this.mAddButton.Name = "mAddButton";
            this.mAddButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mAddButton.RightToLeft")));
            this.mAddButton.Size = ((System.Drawing.Size)(resources.GetObject("mAddButton.Size")));
            this.mAddButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mAddButton.TabIndex = ((int)(resources.GetObject("mAddButton.TabIndex")));
            this.mAddButton.Text = resources.GetString("mAddButton.Text");
            this.mAddButton.Visible = ((bool)(resources.GetObject("mAddButton.Visible")));
            this.mAddButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mGrid
            // 
            this.mGrid.AccessibleDescription = resources.GetString("mGrid.AccessibleDescription");
            this.mGrid.AccessibleName = resources.GetString("mGrid.AccessibleName");
            this.mGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mGrid.Anchor")));
            this.mGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mGrid.BackgroundImage")));
            appearance3.BackColor = System.Drawing.Color.White;
            appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.mGrid.DisplayLayout.Appearance = appearance3;
            this.mGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.mGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded1;
            this.mGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.mGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.mGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.mGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.mGrid.DisplayLayout.Override.GroupByRowDescriptionMask = resources.GetString("resource.GroupByRowDescriptionMask");
            this.mGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            this.mGrid.DisplayLayout.Override.NullText = resources.GetString("resource.NullText");
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.mGrid.DisplayLayout.Override.RowAlternateAppearance = appearance8;
            this.mGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.mGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.mGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.mGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.mGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.mGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mGrid.Dock")));
            this.mGrid.Enabled = ((bool)(resources.GetObject("mGrid.Enabled")));
            this.mGrid.Font = ((System.Drawing.Font)(resources.GetObject("mGrid.Font")));
            this.mGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mGrid.ImeMode")));
            this.mGrid.Location = ((System.Drawing.Point)(resources.GetObject("mGrid.Location")));
            this.mGrid.Name = "mGrid";
            this.mGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mGrid.RightToLeft")));
            this.mGrid.Size = ((System.Drawing.Size)(resources.GetObject("mGrid.Size")));
            this.mGrid.TabIndex = ((int)(resources.GetObject("mGrid.TabIndex")));
            this.mGrid.Text = resources.GetString("mGrid.Text");
            this.mGrid.Visible = ((bool)(resources.GetObject("mGrid.Visible")));
            // 
            // FileMappingEditor
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.mGrid);
            this.Controls.Add(this.mTopPanel);
            this.DockPadding.All = 2;
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "FileMappingEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.mTopPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
	
		/// <summary>
		/// Builds one list per extension, keyed by that extension, and each item uses the tool name
		/// as both its value and its display text; for example, an extension with tools A and B
		/// gets a list holding A and B.
		/// </summary>
		private void CreateValueLists()
		{
			ToolFactory tf = ToolFactory.Instance;
			foreach( string ext in tf.GetFileExtensions() )
			{
				ValueList vlist = new ValueList();
				vlist.Key = ext;

				foreach( string str in tf.GetToolListForExtension( ext ) )
					vlist.ValueListItems.Add( str, str );

				mGrid.DisplayLayout.ValueLists.Add( vlist );
			}
			
			mAllToolsVList = new ValueList();
			mGrid.DisplayLayout.ValueLists.Add( mAllToolsVList );
			
			foreach( string str in tf.GetToolNames() )
				mAllToolsVList.ValueListItems.Add( str, str );
		}

		private void Button_Click(object sender, EventArgs e)
		{
			UltraGridRow row = null;

			// The target row comes from the active cell first and then from the active row; if
			// there is neither, only Add continues.
			if( mGrid.ActiveCell != null )
				row = mGrid.ActiveCell.Row;
			else if( mGrid.ActiveRow != null )
				row = mGrid.ActiveRow;
			else if( sender != mAddButton )
				return;

			// Index of the row to select afterwards; it stays 0 if the Add dialog is cancelled.
			int selectionPostput = 0;
		
			// Add Button
			if( sender == mAddButton )
			{
				using( FileMappingForm fileMap = new FileMappingForm( mFileMappings ) )
				{
					if( fileMap.ShowDialog( this.FindForm() ) == DialogResult.OK )
					{
						mFileMappings.Add( new FileMapping( fileMap.FileExtension, fileMap.ToolName ) );
						
						// The new mapping is appended, so with 3 existing mappings it lands at
						// index 2.
						selectionPostput = mFileMappings.Count - 1;

						mGrid.Selected.Rows.Clear();
					}
				}
			}
			// Delete Button
			else if( sender == mDeleteButton )
			{
				// The index is captured before removal, and the active row moves to the previous
				// row, or is cleared for the first row, so that the removed row is not left
				// active.
				int deletedRowIndex = row.Index;

				if( row.Index > 0 )
					mGrid.ActiveRow = mGrid.Rows[ row.Index - 1 ];
				else
					mGrid.ActiveRow = null;

				// After removal, the row that followed takes this index; for example, deleting
				// index 2 of 5 selects the former index 3.
				selectionPostput = deletedRowIndex;

				// ListIndex is the position in the bound collection, which can differ from the
				// display Index when rows are sorted.
				mFileMappings.RemoveAt( row.ListIndex );
			}

			UltraGridUtil.SelectGridItem( mGrid, selectionPostput );		
		}
	
		private void Grid_DoubleClick(object sender, EventArgs e)
		{
			UltraGridUtil.GetLastEnteredRow( mGrid );
		}
		#endregion

		#region Misc. Methods
		/// <summary>
		/// Any property edit on a mapping, and any add, remove or reset of the list, marks the
		/// editor as changed.
		/// </summary>
		private void FileMappings_SubObjectPropertyChanged( SyveTia.Common.PropertyChangeInfo changeInfo )
		{
			mHasChanges = true;
		}

		private void FileMappings_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			mHasChanges = true;
		}
		#endregion

		// Setup the editor for this grid
		private void Grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Override.CellClickAction = CellClickAction.EditAndSelectText;

			// Only band 0 exists in this single-band view; the extension column shows first and is
			// read-only, and the adapter column shows second as a drop-down list, so only listed
			// values can be picked.
			foreach( UltraGridColumn col in e.Layout.Bands[ 0 ].Columns )
			{
				if( col.Key == FileMappingEditor.FileExtensionColumn ) 
				{
					col.Header.Caption = Strings.FileExtension;
					col.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
					col.Header.VisiblePosition = 0;
					col.CellActivation = Activation.NoEdit;
				}
				else if( col.Key == FileMappingEditor.AdapterColumn ) 
				{
					col.Header.Caption = Strings.Adapter;
					col.Header.VisiblePosition = 1;
					col.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
					col.Style = ColumnStyle.DropDownList;
					col.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
				}
				else
					col.Hidden = true;
			}
		}

		// Determine the value list for the cell
		private void Grid_InitializeRow( object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e )
		{
			FileMapping mapping = e.Row.ListObject as FileMapping;

			UltraGridCell cell = e.Row.Cells[ FileMappingEditor.AdapterColumn ];

			// The list is assigned only on first initialization, so re-initialization after a
			// value change keeps the list chosen from the extension.
			if( !e.ReInitialize )
			{
				// Matches the extension keys set in CreateValueLists; the result is -1 when
				// ToolFactory gave no list for this extension, and then the cell uses all tools.
				int i = mGrid.DisplayLayout.ValueLists.IndexOf( mapping.FileExtension );

				if( i >= 0 )
					cell.ValueList = mGrid.DisplayLayout.ValueLists[ i ];
				else
					cell.ValueList = mAllToolsVList;
			}
		}
	}
}
