// Small replacement for the Infragistics control library over plain Windows Forms:
// the enumerations of Infragistics.Win.
using System;

namespace Infragistics.Win
{
	public enum DefaultableBoolean { Default, True, False }
	public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }
	public enum AlphaBlendMode { Default, Disabled, Optimized, Standard }
	public enum BackHatchStyle { Default, None }
	public enum ButtonDisplayStyle { Always, OnMouseEnter, OnMouseHover, Never }
	public enum DropDownStyle { Default, DropDown, DropDownList }
	public enum GradientAlignment { Default, Client, Element, Form, Container }
	public enum GradientStyle { Default, None, Vertical, Horizontal, BackwardDiagonal, ForwardDiagonal, Elliptical, Rectangular, Circular, VerticalBump, HorizontalBump, GlassTop37, GlassTop50, DiagonalRight, VerticalTop }
	public enum HAlign { Default, Left, Center, Right }
	public enum VAlign { Default, Top, Middle, Bottom }
	public enum HeaderStyle { Default, Standard, XPThemed, WindowsXPCommand }
	public enum ImageBackgroundStyle { Default, Centered, Stretched, Tiled }
	public enum RelativePosition { Default, Above, Below, Left, Right, AfterParent }
	public enum ScaleImage { Never, Always, OnlyWhenNeeded }
	public enum TextRenderingMode { Default, GDI, GDIPlus }
	public enum TextTrimming { None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath, PathEllipsis }
	public enum ToolTipImage { Default, None, Error, Info, Warning, Application }
	public enum UIElementBorderStyle { Default, None, Dotted, Dashed, Solid, Inset, Raised, InsetSoft, RaisedSoft, Rounded1, Rounded1Etched, Rounded3, Rounded4, Rounded4Thick, TwoColor, WindowsVista, Etched }
	public enum UIElementButtonStyle { Default, Borderless, Button, Button3D, Flat, FlatBorderless, Popup, PopupBorderless, ScenicRibbonButton, WindowsXPCommandButton, WindowsVistaButton, Office2007RibbonButton, ButtonSoft, DropDownComboButton, OfficeXPToolbarButton, VisualStudio2005Button, WindowsXPButton, WindowsXPPushButton }
	public enum ValueListSortStyle { None, Ascending, Descending }
	public enum ConversionDirection { EditorToOwner, OwnerToEditor, DisplayToEditor, EditorToDisplay }

	[Flags]
	public enum DrawPhase
	{
		None = 0,
		BeforeDrawElement = 1 << 0,
		AfterDrawElement = 1 << 1,
		BeforeDrawBackColor = 1 << 2,
		AfterDrawBackColor = 1 << 3,
		BeforeDrawImageBackground = 1 << 4,
		AfterDrawImageBackground = 1 << 5,
		BeforeDrawImage = 1 << 6,
		AfterDrawImage = 1 << 7,
		BeforeDrawBorders = 1 << 8,
		AfterDrawBorders = 1 << 9,
		BeforeDrawForeground = 1 << 10,
		AfterDrawForeground = 1 << 11,
		BeforeDrawChildElements = 1 << 12,
		AfterDrawChildElements = 1 << 13,
		BeforeDrawTheme = 1 << 14,
		AfterDrawTheme = 1 << 15,
		BeforeDrawFocus = 1 << 16,
		AfterDrawFocus = 1 << 17,
	}
}
