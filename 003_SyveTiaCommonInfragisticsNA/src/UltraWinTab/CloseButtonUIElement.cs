/*
 * Tab close button element that raises a plain Clicked event after the base click handling, so a
 * creation filter can pass clicks on to its own listeners.
 */
using System;
using Infragistics.Win.UltraWinTabs;

namespace SyveTia.Common.InfragisticsNA.UltraWinTab
{
	public class CloseButtonUIElement : TabCloseButtonUIElement
	{
        public event EventHandler Clicked;

        /// <summary>
        /// Enabled is stored in a local field and starts true.
        /// </summary>
        public override bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
        private bool mEnabled = true;

        public CloseButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        { 
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (Clicked != null)
                Clicked(this, EventArgs.Empty);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
