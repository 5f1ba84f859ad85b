/*
 * A panel whose background is a vertical gradient from ControlLightLight to Control, with a
 * one-pixel ControlDark line at the bottom.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AutomapAdmin.UI.Controls
{
    internal class ToolbarStrip : Panel
    {
        public ToolbarStrip()
        {
            // Repaints the whole panel on resize, because the gradient is sized to the client
            // height.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Vertical
            Rectangle rect = this.ClientRectangle;

            // LinearGradientBrush throws on a rectangle with zero width or height, so empty sizes
            // skip painting.
            if (rect.Width <= 0 || rect.Height <= 0) {
                return;
            }

            using (LinearGradientBrush brush = new LinearGradientBrush(rect, SystemColors.ControlLightLight, SystemColors.Control, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
            using (Pen pen = new Pen(SystemColors.ControlDark))
            {
                // Bottom line
                e.Graphics.DrawLine(pen, 0, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
            }
        }
    }
}
