// Small replacement for the Infragistics control library over plain Windows Forms:
// the enumerations and settings of Infragistics.Win.Layout, UltraWinMaskedEdit and UltraWinScrollBar.
using Infragistics.Win;

namespace Infragistics.Win.Layout
{
	public enum DefaultableFlowLayoutAlignment { Default, Near, Center, Far }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
	public enum MaskMode { Raw, IncludeLiterals, IncludePromptChars, IncludeBoth, IncludeLiteralsWithPadding }
	public enum MaskedEditTabNavigation { NextControl, NextSection }
}

namespace Infragistics.Win.UltraWinScrollBar
{
	public enum ScrollBarViewStyle { Default, Standard, XP, Office2007, Office2003, VisualStudio2005 }

	public class ScrollBarLook
	{
		public ScrollBarViewStyle ViewStyle { get; set; }
	}

	/// <summary>The element of a scroll bar of a control.</summary>
	public class ScrollBarUIElement : UIElement
	{
		public ScrollBarUIElement(UIElement parent, System.Drawing.Rectangle rect) : base(parent, rect, null)
		{
		}
	}
}
