// Small replacement for the Infragistics grid over plain Windows Forms: the grid's enumerations,
// event arguments and event handler delegates.
using System;
using System.ComponentModel;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
	public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
	public enum RefreshRow { FireInitializeRow, RefreshDisplay, ReloadData }
	public enum AllowAddNew { Default, No, Yes, FixedAddRowOnTop, FixedAddRowOnBottom, TemplateOnBottom, TemplateOnTop, TemplateOnTopWithTabRepeat }
	public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }
	public enum AllowColSizing { Default, None, Free, Synchronized }
	public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }
	public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
	public enum ButtonDisplayStyle { Always, OnMouseEnter, OnCellActivate, OnRowActivate }
	public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText }
	public enum CellDisplayStyle { Default, FullEditorDisplay, PlainText, FormattedText }
	public enum ColumnAutoSizeMode { Default, None, VisibleRows, SiblingRowsOnly, AllRowsInBand }
	/// <summary>The editor of a cell. EditButton and TextBox edit text and show a cell button (ClickCellButton).</summary>
	public enum ColumnStyle { Default, Edit, EditButton, TextBox, CheckBox, TriStateCheckBox, DropDown, DropDownList, DropDownValidate, Button, Date }
	public enum EmptyRowStyle { AlignWithDataRows, ExtendFirstCell, ExtendRowSelector, HideRowSelector, PrefixWithEmptyCell }
	public enum FilterComparisionOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, Match, NotLike, DoesNotMatch, StartsWith, Contains, EndsWith }
	public enum FixedRowIndicator { Default, None, Button }
	public enum HeaderClickAction { Default, Select, SortSingle, SortMulti, ExternalSortSingle, ExternalSortMulti }
	public enum MergedCellStyle { Default, Never, Always, OnlyWhenSorted }
	public enum Nullable { Automatic, Null, EmptyString, Nothing, Disallow }
	public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }
	public enum RowFilterMode { Default, AllRowsInBand, SiblingRowsOnly }
	public enum RowSizing { Default, Fixed, Free, Sychronized, AutoFixed, AutoFree }
	public enum RowUpdateCancelAction { CancelUpdate, RetainDataAndActivation }
	public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
	public enum ScrollStyle { Default, Deferred, Immediate }
	public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
	public enum SortIndicator { None, Ascending, Descending, Default, Disabled }
	public enum TabNavigation { NextCell, NextControl, NextControlOnLastCell }
	public enum UltraGridAction { NextCell, PrevCell, ExitEditMode, EnterEditMode, CancelRowEditForm, CancelRowUpdate, UndoCell, CommitChanges, CommitCurrentRow, CommitRow, EditCell }
	public enum UpdateMode { OnCellChange, OnRowChange, OnUpdate, OnCellChangeOrLostFocus, OnRowChangeOrLostFocus }
	public enum ViewStyle { SingleBand, MultiBand }
	public enum ViewStyleBand { Horizontal, OutlookGroupBy, Vertical }

	/// <summary>
	/// Empty in this stub, unlike the Infragistics class, whose Type property tells which kind of
	/// object (row, cell or column) had its selection changed.
	/// </summary>
	public class AfterSelectChangeEventArgs : EventArgs
	{
	}

	public class BeforeExitEditModeEventArgs : CancelEventArgs
	{
		public BeforeExitEditModeEventArgs(bool forceExit, bool cancellingEditOperation)
		{
			ForceExit = forceExit;
			CancellingEditOperation = cancellingEditOperation;
		}

		/// <summary>True when the edit ends whatever the handler answers (the grid is losing its data or closing).</summary>
		public bool ForceExit { get; }

		/// <summary>True when the edit is being cancelled (Escape), so the typed text is dropped.</summary>
		public bool CancellingEditOperation { get; }
	}

	public class BeforeRowsDeletedEventArgs : CancelEventArgs
	{
		public BeforeRowsDeletedEventArgs(bool displayPromptMsg)
		{
			DisplayPromptMsg = displayPromptMsg;
		}

		/// <summary>Whether the grid asks the user to confirm the deletion.</summary>
		public bool DisplayPromptMsg { get; set; }
	}

	public class CellEventArgs : EventArgs
	{
		public CellEventArgs(UltraGridCell cell)
		{
			Cell = cell;
		}

		public UltraGridCell Cell { get; }
	}

	public class InitializeLayoutEventArgs : EventArgs
	{
		public InitializeLayoutEventArgs(UltraGridLayout layout)
		{
			Layout = layout;
		}

		public UltraGridLayout Layout { get; }
	}

	public class InitializeRowEventArgs : EventArgs
	{
		public InitializeRowEventArgs(UltraGridRow row, bool reInitialize)
		{
			Row = row;
			ReInitialize = reInitialize;
		}

		public UltraGridRow Row { get; }

		/// <summary>False the first time a row is initialized, true when it is initialized again after a change.</summary>
		public bool ReInitialize { get; }
	}

	public class InitializeGroupByRowEventArgs : EventArgs
	{
		public InitializeGroupByRowEventArgs(UltraGridGroupByRow row)
		{
			Row = row;
		}

		public UltraGridGroupByRow Row { get; }
	}

	public class DoubleClickRowEventArgs : EventArgs
	{
		public DoubleClickRowEventArgs(UltraGridRow row)
		{
			Row = row;
		}

		public UltraGridRow Row { get; }
	}

	public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);
	public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);
	public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);
	public delegate void CellEventHandler(object sender, CellEventArgs e);
	public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
	public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
	public delegate void InitializeGroupByRowEventHandler(object sender, InitializeGroupByRowEventArgs e);
	public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
}
