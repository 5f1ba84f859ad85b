/*
 * A WinForms user control that lists a job's targets in an Infragistics grid and passes column
 * visibility and row filtering to a TargetsController bound to that grid. Setting Job builds the
 * controller and applies the three display flags to it. Flag setters called before then only store
 * their value, which Initialize applies later. Selection is read and written through the grid's
 * selected rows, and grid selection changes are raised again as SelectionChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Layout;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;
using SyveTia.Automap.Core;

namespace AutomapAdmin.UI.Controls
{
	public class TargetPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// These flags are kept here so Initialize can apply them to each new controller, whenever
		/// they were set.
		/// </summary>
		bool mDisplayFormatColumn = true;
		bool mDisplayBuildColumn = true;
		bool mFilterRows = false;

		/// <summary>
		/// Stays null until Job is assigned, so every setter checks it before forwarding.
		/// </summary>
		Controllers.TargetsController mController = null;
		Infragistics.Win.UltraWinGrid.UltraGrid mGrid;

		Job mJob = null;
		private System.ComponentModel.Container components = null;

		private event EventHandler mSelectionChangedEvent = null;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Job Job
		{
			get { return mJob; }
			set { Initialize(value); }
		}

		[DefaultValue(true)]
		public bool DisplayFormatColumn
		{
			get { return mDisplayFormatColumn; }
			set { 
				mDisplayFormatColumn = value; 
				if ( mController != null )
					mController.DisplayColumn(Controllers.TargetsController.FormatColumnKey, 
						mDisplayFormatColumn);
            }
		}

		[DefaultValue(true)]
		public bool DisplayBuildColumn
		{
			get { return mDisplayBuildColumn; }
			set { 
				mDisplayBuildColumn = value; 
				if ( mController != null )
					mController.DisplayColumn(Controllers.TargetsController.BuildColumnKey, 
						mDisplayBuildColumn);
			}
		}

		[DefaultValue(false)]
		public bool FilterRows
		{
			get { return mFilterRows; }
			set {
				mFilterRows = value;
				if ( mController != null )
					mController.FilterOutTargets(value);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Target SelectedTarget
		{
			get { return GetSelectedTarget(); }
			set { SetSelectectedTarget(value); }
		}

		public new event EventHandler SelectionChanged
		{
			add { mSelectionChangedEvent += value; }
			remove { mSelectionChangedEvent -= value; }
		}

		public TargetPanel()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TargetPanel));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            mGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // mGrid
            // 
            this.mGrid.AccessibleDescription = resources.GetString("mGrid.AccessibleDescription");
            this.mGrid.AccessibleName = resources.GetString("mGrid.AccessibleName");
            this.mGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mGrid.Anchor")));
            this.mGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mGrid.BackgroundImage")));
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.mGrid.DisplayLayout.Appearance = appearance1;
            this.mGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.mGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.mGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.mGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.mGrid.DisplayLayout.Override.GroupByRowDescriptionMask = resources.GetString("resource.GroupByRowDescriptionMask");
            this.mGrid.DisplayLayout.Override.NullText = resources.GetString("resource.NullText");
            this.mGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.mGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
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
            this.mGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
            this.mGrid.Visible = ((bool)(resources.GetObject("mGrid.Visible")));
            this.mGrid.AfterRowActivate += new System.EventHandler(this.AfterRowActivate);
            this.mGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.Grid_AfterSelectChange);
            this.mGrid.Click += new System.EventHandler(Grid_Click);
            // 
            // TargetPanel
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.mGrid);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TargetPanel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void Initialize(Job job)
        {
            // Clearing the controller forces the block below to build a new one bound to the new
            // job's targets. If the old controller were kept, the grid would keep showing the
            // previous job's collection.
            if (mJob != null)
            {
                mGrid.DataSource = null;
                mController = null;
                mJob = null;
            }

            mJob = job;
            if (mController == null)
            {
                mController = new Controllers.TargetsController(mGrid);
                mController.SetTargetCollection(job.Targets);
            }

            // A new controller does not know the stored flags, so all three are applied again on
            // every job change.
            mController.DisplayColumn(Controllers.TargetsController.BuildColumnKey,
                mDisplayBuildColumn);
            mController.DisplayColumn(Controllers.TargetsController.FormatColumnKey,
                mDisplayFormatColumn);

            mController.FilterOutTargets(mFilterRows);
        }

        private Target GetSelectedTarget()
        {
            Target target = null;

            // Only the first selected row is returned. The result is null if nothing is selected
            // or the row's list object is not a Target.
            if (mGrid.Selected.Rows.Count > 0)
                target = mGrid.Selected.Rows[0].ListObject as Target;

            return target;
        }

        private void SetSelectectedTarget(Target target)
        {
            // Rows are found by their position in the job's Targets list, so Job must be set
            // first. If no row is found, the current selection is left as it is.
            UltraGridRow row = mGrid.Rows.GetRowWithListIndex(mJob.Targets.IndexOf(target));

            if (row != null)
            {
                mGrid.Selected.Rows.Clear();
                row.Selected = true;
            }
        }

        private void Grid_Click(object sender, EventArgs e)
        {
            // Click gives no coordinates, so the cursor's screen position is converted into grid
            // client coordinates to find the clicked cell.
            Point mouseLocation = Control.MousePosition;
            Point gridLocation = mGrid.PointToClient(mouseLocation);

            UltraGridCell cell = UltraGridUtil.GetCellFromPoint(mGrid, gridLocation);

            if (cell != null && cell.Column.Key == Controllers.TargetsController.BuildColumnKey)
            {
                // Assumes the build column holds a bool. Update then commits the toggled value,
                // since UpdateMode is OnUpdate.
                bool build = (bool)cell.Value;
                cell.Value = !build;
                cell.Row.Update();
            }
        }

        private void Grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            if (mSelectionChangedEvent != null)
                mSelectionChangedEvent(this, EventArgs.Empty);
        }

        private void AfterRowActivate(object sender, EventArgs e)
        {
            // Selecting the activated row fires AfterSelectChange, so moving the active row also
            // raises SelectionChanged.
            mGrid.ActiveRow.Selected = true;
        }
    }
}
