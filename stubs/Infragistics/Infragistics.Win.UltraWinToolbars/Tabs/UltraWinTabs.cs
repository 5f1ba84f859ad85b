// Small replacement for the Infragistics toolbar, dock and tab controls over plain Windows Forms:
// the types shared by the tab controls (the UI elements of a tab header area and the tab enums).
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTabs
{
	public enum TabLayoutStyle { Default, SingleRowAutoSize, SingleRowFixed, SingleRowJustified, SingleRowSizeToFit, MultiRowAutoSize, MultiRowFixed, MultiRowSizeToFit }
	public enum TabStyle { Default, Flat, PropertyPage, PropertyPage2003, StateButtons, VisualStudio, VisualStudio2005, Wizard, Excel, Notebook, Office2003, Standard }

	/// <summary>The area that holds a tab row and its buttons.</summary>
	public class TabHeaderAreaUIElement : UIElement
	{
		public TabHeaderAreaUIElement(UIElement parent) : base(parent)
		{
		}
	}

	/// <summary>The row of tab headers.</summary>
	public class TabRowUIElement : UIElement
	{
		public TabRowUIElement(UIElement parent) : base(parent)
		{
		}
	}

	public class TabScrollButtonUIElement : UIElement
	{
		public TabScrollButtonUIElement(UIElement parent) : base(parent)
		{
		}
	}

	public class TabListButtonUIElement : UIElement
	{
		public TabListButtonUIElement(UIElement parent) : base(parent)
		{
		}
	}

	/// <summary>A close button in a tab header area; a click calls OnClick.</summary>
	public class TabCloseButtonUIElement : UIElement
	{
		public TabCloseButtonUIElement(UIElement parent) : base(parent)
		{
		}
	}
}
