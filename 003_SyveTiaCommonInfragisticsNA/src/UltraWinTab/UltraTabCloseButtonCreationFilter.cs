using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabs;

namespace SyveTia.Common.InfragisticsNA.UltraWinTab
{
	/// <summary>
	/// Adds a close button at the right edge of a tab header area and raises Clicked when it is
	/// pressed. The event names no tab, so handlers must find the tab themselves.
	/// </summary>
	public class UltraTabCloseButtonCreationFilter : IUIElementCreationFilter
	{
		#region AfterCreateChildElements
		public void AfterCreateChildElements(UIElement parent)
		{
			// If the Parent is the TabHeaderAreaUIElement add our own TabCloseButtonUIElement
			// that we have defined and add it to the Parent's ChildElements...
			//
			if (parent is TabHeaderAreaUIElement)
			{
				// The header area's children are already built here, because
				// BeforeCreateChildElements returns false.
				TabScrollButtonUIElement scrollButtonElement = null;
				TabRowUIElement tabRowElement = null;
				TabListButtonUIElement tabListElement = null;

				// Get the needed elements from the other functions on the Parent.
				//
				foreach (UIElement element in parent.ChildElements)
				{
					if (element is TabScrollButtonUIElement)
						scrollButtonElement = element as TabScrollButtonUIElement;
					else if (element is TabRowUIElement)
						tabRowElement = element as TabRowUIElement;
					else if (element is TabListButtonUIElement)
						tabListElement = element as TabListButtonUIElement;
				}

				// Make sure we got the TabRowUIElement, if we didn't for some reason 
				// just leave.
				//
				if (tabRowElement == null) 
					return;

				// Square button of 17 pixels. With an inside-border width of 300, X = 300 - 17 -
				// 2*2 = 279, and Y sits 2 pixels above the header's bottom.
				int buttonHeight = 17;
				int buttonTopMargin = 2;
				int buttonRightMargin = 2;

				// Instantiate our TabCloseButtonUIElement and set the Enabled property to true
				//
				CloseButtonUIElement tabCloseButton = new CloseButtonUIElement(parent);
				// A new button and handler are made each time the header's children are rebuilt.
				tabCloseButton.Clicked += new EventHandler(CloseButtonElement_ElementClick);
				tabCloseButton.Enabled = true;

				// We want our TabCloseButtonUIElement aligned with TabHeaderAreaUIElement's 
				// right edge so we use the parents rect bottom right points
				// To position our TabCloseButtonUIElement
				//
				tabCloseButton.Rect = new System.Drawing.Rectangle(parent.RectInsideBorders.Width - buttonHeight - buttonRightMargin * 2,
					parent.Rect.Y + parent.Rect.Height - buttonHeight - buttonTopMargin,
					buttonHeight, buttonHeight);

				// 17 + 2*2 = 21 pixels, taken from the row and the buttons beside it.
				int spaceTaken = tabCloseButton.Rect.Width + buttonRightMargin * 2;

				// Take away what the TabCloseButtonUIElement right takes up
				// So any other buttons don't overlap
				//
				if (scrollButtonElement != null)
				{
					// You cannot directly modify any members of the Rect property
					//
					System.Drawing.Rectangle newRect = scrollButtonElement.Rect;
					// Width is kept, so the scroll buttons move left by spaceTaken instead of
					// shrinking.
					int oldWidth = newRect.Width;
					newRect.X -= spaceTaken;
					newRect.Width = oldWidth;

					// You have to set the Rect in order for the UIElement and any 
					// child UIElements to pick up the new position or size
					//
					scrollButtonElement.Rect = newRect;
				}
				// Always true here after the early return. The row is narrowed rather than moved,
				// so tabs stop short of the close button.
				if (tabRowElement != null)
				{
					// You cannot directly modify any members of the Rect property
					//
					System.Drawing.Rectangle newRect = tabRowElement.Rect;
					newRect.Width -= spaceTaken;
					// You have to set the Rect in order for the UIElement and any child UIElements to 
					// pick up the new position or size
					//
					tabRowElement.Rect = newRect;
				}
				if (tabListElement != null)
				{
					// You cannot directly modify any members of the Rect property
					//
					System.Drawing.Rectangle newRect = tabListElement.Rect;
					// Moved left like the scroll buttons, keeping its width.
					int oldWidth = newRect.Width;
					newRect.X -= spaceTaken;
					newRect.Width = oldWidth;
					// You have to set the Rect in order for the UIElement and any child UIElements to 
					// pick up the new position or size
					//
					tabListElement.Rect = newRect;
				}

				// Add our TabCloseButtonUIElement to the Parent's ChildElements
				//
				parent.ChildElements.Add(tabCloseButton);
			}
		}
		#endregion //AfterCreateChildElements

		#region BeforeCreateChildElements
		public bool BeforeCreateChildElements(UIElement parent)
		{
			// Returning false lets the default child elements be created, which
			// AfterCreateChildElements then rearranges.
			return false;
		}
		#endregion //BeforeCreateChildElements

		#region CloseButtonElement_ElementClick
		private void CloseButtonElement_ElementClick(object sender, EventArgs e)
		{
            // The sender is always this filter, not the button element.
            if(Clicked != null)
                Clicked(this, EventArgs.Empty);
		}
		#endregion //CloseButtonElement_ElementClick

        #region Clicked
        public event EventHandler Clicked;
        #endregion //Clicked
    }
}
