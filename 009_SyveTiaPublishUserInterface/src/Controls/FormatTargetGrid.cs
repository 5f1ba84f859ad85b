/*
 * Shows a collection of format targets in a grid whose only visible columns are the target name
 * and an added format type column. Assigning Formats binds the grid to the collection. The layout
 * event then hides every bound column except Name and inserts the unbound FormatType column. Each
 * row's first initialization fills that column from its target's FormatInfo name, so the column
 * must exist before rows are initialized.
 */
using Infragistics.Win.UltraWinGrid;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface.Controls
{
  public class FormatTargetGrid : UltraGrid
  {
    #region Constructors

    public FormatTargetGrid() : base()
    {
    }

    #endregion

    #region Properties
    
    /// <summary>
    /// Key of the one bound column kept visible in OnInitializeLayout; every other bound column is
    /// hidden.
    /// </summary>
    public readonly string NameColumnKey  = "Name";

    #region Formats Property
    
    private FormatTargetCollection mFormats;
    
    [System.ComponentModel.Browsable(false)]  
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public FormatTargetCollection Formats
    {
      get { return mFormats; }
      set
      {
        // Assigning the same reference again does not rebind. A null value also changes nothing,
        // because Initialize returns before touching the field or the binding.
        if (mFormats != value)
        {
          Initialize(value);
        }
      }
    }

    #endregion

    #endregion

    #region Initialize

    private void Initialize(FormatTargetCollection formats)
    {
      if (formats == null)
      {
        return;
      }

      mFormats = formats;
      // An empty data member binds to the collection itself, so each row's ListObject is one item
      // of the collection.
      SetDataBinding(formats, string.Empty);
    }

    #endregion

    protected override void OnInitializeRow(InitializeRowEventArgs e)
    {
      // The type name is written only on a row's first initialization; later reinitializations
      // keep the cell value already set.
      if (!e.ReInitialize)
      {
        // Every bound list object is cast to FormatTarget, so any other item type fails here.
        FormatTarget target = (FormatTarget)e.Row.ListObject;
        SyveTia.Publish.Core.Format.FormatInfo format = target.FormatInfo;
        // mFormatTypeColumn is assigned in OnInitializeLayout; this line relies on that having run
        // first.
        e.Row.Cells[mFormatTypeColumn].Value = format.Name;
      }
      
      base.OnInitializeRow(e);
    }

    protected override void OnInitializeLayout(InitializeLayoutEventArgs e)
    {
      UltraGridBand main = e.Layout.Bands[0];

      foreach (UltraGridColumn column in main.Columns)
      {
        if (column.Key == NameColumnKey)
        {
          column.Header.VisiblePosition = 1;
          column.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
          column.Header.Caption = Resources.Strings.TargetName;
          column.SortIndicator = SortIndicator.Ascending;
          column.CellClickAction = CellClickAction.RowSelect;
        }
        else
        {
          column.Hidden = true;
        }
      }
      
      // The unbound column goes in at index 2 of the band's column collection and takes its value
      // only from OnInitializeRow.
      mFormatTypeColumn =  main.Columns.Insert(2, "FormatType");
      mFormatTypeColumn.Header.Caption = Resources.Strings.FormatType;
      mFormatTypeColumn.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
      mFormatTypeColumn.CellClickAction = CellClickAction.RowSelect;

      base.OnInitializeLayout(e);
    }

    #region Fields

    UltraGridColumn mFormatTypeColumn;
    
    #endregion
  }
}
