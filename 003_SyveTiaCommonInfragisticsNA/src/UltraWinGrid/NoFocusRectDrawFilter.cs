using Infragistics.Win;

namespace SyveTia.Common.InfragisticsNA.UltraWinGrid
{
	public class NoFocusRectDrawFilter : IUIElementDrawFilter
	{
		#region IUIElementDrawFilter Members
		// this method will be called for each UIElement just prior to it being drawn...
		//
		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
            // Only the focus-drawing phase is filtered, for every element.
            return DrawPhase.BeforeDrawFocus;
		}
		// this method will be called only for certain elements, specified inthe preceding method...
		//
		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
            // Returning true reports the phase as handled, so the focus rectangle is never drawn.
            if (drawPhase == DrawPhase.BeforeDrawFocus)
                return true;

			return false;
		}
		#endregion
	}
}
