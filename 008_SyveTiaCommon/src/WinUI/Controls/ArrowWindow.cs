using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTia.Common.WinUI.Controls
{
    /// <summary>
    /// An Arrow window object is used to display a small arrow above a control
    /// </summary>
    public class ArrowWindow : Form
    {
        /// <summary>
        /// Outline vertices: a shaft from the left edge, then a head whose tip is p4.
        /// </summary>
        private Point p1, p2, p3, p4, p5, p6, p7;

        /// <summary>
        /// Tip position relative to the window's top-left corner.
        /// </summary>
        public int PointYLoc => p4.Y;

        public int PointXLoc => p4.X;

        /// <summary>
        /// Constructor for a new instance of the ArrowWindow
        /// </summary>
        public ArrowWindow()
        {
            InitializeComponent();

            // Runs after InitializeComponent so Height reflects the 16-pixel client area. This
            // gives p1 (0,8), the tip p4 (16,10) and p7 (0,13).
            p1 = new Point(0, Height / 2);
            p2 = new Point(p1.X + 10, p1.Y);
            p3 = new Point(p2.X, p2.Y - 4);
            p4 = new Point(p3.X + 6, p3.Y + 6);
            p5 = new Point(p2.X, p3.Y + 12);
            p6 = new Point(p5.X, p2.Y + 5);
            p7 = new Point(p1.X, p1.Y + 5);

            var arrowPath = new GraphicsPath();
            arrowPath.AddLines(new[] { p1, p2, p2, p3, p3, p4, p4, p5, p5, p6, p6, p7, p7, p1 });
            arrowPath.CloseFigure();

            var arrowRegion = new Region(arrowPath);
            // Clips the 32x16 window to the arrow, so pixels outside it are neither drawn nor
            // clickable.
            Region = arrowRegion;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.Container components; 

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            AutoScaleBaseSize = new Size(5, 13);
            BackColor = SystemColors.ActiveCaption;
            ClientSize = new Size(32, 16);
            FormBorderStyle = FormBorderStyle.None;
            Name = "ArrowWindow";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
        }
        #endregion

        /// <summary>
        /// Returns the window top that places the tip on row y. With the tip at 10, y = 200 gives
        /// 190.
        /// </summary>
        public int CalcYLocation(int y)
        {
            return y - p4.Y;
        }
    }
}
