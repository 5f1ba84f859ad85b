namespace SyveTia.Common.WinUI
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;
    using System.Drawing.Design;

    /// <summary>
    /// A panel that can be filled with various colors using a gradient effect.
    /// </summary>
    public class GradientPanel : Panel
    {
        private BorderStyle mBorderStyle;
        private Corners mCorners;
        private GradientStyle mGradientStyle = GradientStyle.None;
        private ColorInfo mColorInfo = new ColorInfo();
        private float mFocus = 0.5f;
        private float mScale = 1.0f;
        private float mRadius = 1.0f;
        private int mBorderWidth = 1;
        private Color mBorderColor = Color.Black;

        /// <summary>
        /// Initializes a new instance of the <see cref="GradientPanel"/> class.
        /// </summary>
        public GradientPanel()
        {
            // UserPaint and AllPaintingInWmPaint hand all drawing to OnPaint; ResizeRedraw makes
            // the rounded shape redraw when the panel is resized.
            this.SetStyle(ControlStyles.UserPaint |
                        ControlStyles.ResizeRedraw |
                        ControlStyles.SupportsTransparentBackColor |
                        ControlStyles.AllPaintingInWmPaint |
                        ControlStyles.DoubleBuffer,
                        true);
            // Two equal colours so that a gradient style set later already has the two-colour
            // minimum.
            mColorInfo.Colors.Add(SystemColors.Control);
            mColorInfo.Colors.Add(SystemColors.Control);
            mColorInfo.UpdatePositions();
        }

        /// <summary>
        /// Gets or sets the corners.
        /// </summary>
        /// <value>The corners.</value>
        [Category("Appearance")]
        [DefaultValue(Corners.None)]
        [Editor(typeof(PanelCornerEditor), typeof(UITypeEditor))]
        public Corners Corners
        {
            get { return mCorners; }
            set 
            { 
                mCorners = value; 
                // Every setter calls Invalidate so the designer and the running form repaint right
                // away.
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the gradient style.
        /// </summary>
        /// <value>The gradient style.</value>
        [Category("Appearance"), DefaultValue(GradientStyle.None)]
        public GradientStyle GradientStyle
        {
            get { return mGradientStyle; }
            set 
            { 
                mGradientStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color info.
        /// </summary>
        /// <value>The color info.</value>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ColorInfo ColorInfo
        {
            get { return mColorInfo; }
            set
            {
                mColorInfo = value;
                Invalidate();
            }
        }
        
        
        /// <summary>
        /// Gets or sets the gradient focus.
        /// </summary>
        /// <value>The gradient focus.</value>
        [Category("Appearance"), DefaultValue(0.5f)]
        public float GradientFocus
        {
            get { return mFocus; }
            set
            {
                if (value < 0.0f || value > 1.0f)
                {
                    throw new ArgumentOutOfRangeException("GradientFocus",
                        "Possible values are between 0.0f and 1.0f");
                }

                mFocus = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the gradient bump scale.
        /// </summary>
        /// <value>The gradient bump scale.</value>
        [Category("Appearance"), DefaultValue(BorderStyle.None)]
        public float GradientBumpScale
        {
            get { return mScale; }
            set
            {
                if (value < 0.0f || value > 1.0f)
                {
                    throw new ArgumentOutOfRangeException("GradientBumpScale",
                        "Possible values are between 0.0f and 1.0f");
                }

                mScale = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the colors.
        /// </summary>
        /// <value>The colors.</value>
        [Category("Appearance")]
        public Color[] Colors
        {
            get 
            { 
                return mColorInfo.Colors.ToArray(); 
            }
            set 
            {
                // None needs one colour and every gradient style needs two, judged by the style at
                // the moment of the set.
                if (mGradientStyle == GradientStyle.None && value.Length == 0)
                {
                    throw new ArgumentException("At least one color is required");
                }
                if (mGradientStyle != GradientStyle.None && value.Length < 2)
                {
                    throw new ArgumentException("At least two colors are required");
                }
                mColorInfo.Colors.Clear();
                mColorInfo.Colors.AddRange(value);
                mColorInfo.UpdatePositions();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the width of the corner.
        /// </summary>
        /// <value>The width of the corner.</value>
        [Category("Appearance"), DefaultValue(1)]
        public float CornerWidth
        {
            get { return mRadius; }
            set 
            { 
                mRadius = value; 
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        /// <value>The border style.</value>
        [Category("Appearance"), DefaultValue(BorderStyle.None)]
        public BorderStyle BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                mBorderStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        /// <value>The width of the border.</value>
        [Category("Appearance"), DefaultValue(1)]
        public int BorderWidth
        {
            get { return mBorderWidth; }
            set
            {
                mBorderWidth = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>The color of the border.</value>
        [Category("Appearance"), DefaultValue(typeof(Color), "Black")]
        public Color BorderColor
        {
            get { return mBorderColor; }
            set
            {
                mBorderColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets the gradient angle.
        /// </summary>
        /// <remarks>
        /// The x-axis represents 0 degrees, so the y-axis is +90 degrees to 
        /// the right and -90 degrees to the left.  This follows the GDI+
        /// convention.
        /// </remarks>
        private float GradientAngle
        {
            get
            {
                float lAngle = 0.0f;

                switch (mGradientStyle)
                {
                    case GradientStyle.Horizontal:
                        lAngle = 0.00f;
                        break;

                    case GradientStyle.HorizontalBump:
                        lAngle = 0.00f;
                        break;

                    case GradientStyle.Vertical:
                        lAngle = 90.00f;
                        break;

                    case GradientStyle.VerticalBump:
                        lAngle = 90.00f;
                        break;

                    case GradientStyle.ForwardDiagonal:
                        lAngle = 45.00f;
                        break;

                    case GradientStyle.BackwardDiagonal:
                        lAngle = 135.00f;
                        break;
                }

                return lAngle;
            }
        }

        /// <summary>
        /// Returns a <see cref="GraphicsPath"/> to represent the perimeter
        /// around the multi-corner gradient panel.
        /// </summary>
        /// <returns>A <see cref="GraphicsPath"/> object.</returns>
        public GraphicsPath GetDrawingPath()
        {
            GraphicsPath lPath = new GraphicsPath();
            Rectangle lArea = this.ClientRectangle;

            // Unlike GradientPainter, this shrinks for the border only when a BorderStyle is set.
            if (mBorderStyle != BorderStyle.None && mBorderWidth > 0)                
                lArea.Inflate(-mBorderWidth, -mBorderWidth);

            // Makes sure the CornerWidth is not wider than the client rect. 
            // If it is wider, it will set the CornerWidth to the width and height.
            // of the panel.
            float lWidth;
            // Integer division: an odd width such as 7 caps the radius at 3.
            if (CornerWidth > lArea.Width / 2)
            {
                lWidth = lArea.Width / 2;
            }
            else
            {
                lWidth = this.CornerWidth;
            }

            if (lWidth > lArea.Height / 2)
            {
                 lWidth = lArea.Height / 2;
            }


            float lSide = 1.0f;

            // A corner that is not selected gets a 1-pixel arc, so it looks square but the figure
            // stays one closed outline.
            lSide = (mCorners & Corners.TopLeft) != 0 ? (lWidth * 2) : 1;
            lPath.AddArc(
                lArea.Left,
                lArea.Top,
                lSide,
                lSide,
                180, 90);

            lSide = (mCorners & Corners.TopRight) != 0 ? (lWidth * 2) : 1;
            lPath.AddArc(
                lArea.Left + lArea.Width - lSide,
                lArea.Top,
                lSide,
                lSide,
                270, 90);

            lSide = (mCorners & Corners.BottomRight) != 0 ? (lWidth * 2) : 1;
            lPath.AddArc(
                lArea.Left + lArea.Width - lSide,
                lArea.Top + lArea.Height - lSide,
                lSide,
                lSide,
                0, 90);

            lSide = (mCorners & Corners.BottomLeft) != 0 ? (lWidth * 2) : 1;
            lPath.AddArc(
                lArea.Left,
                lArea.Top + lArea.Height - lSide,
                lSide,
                lSide,
                90, 90);
            lPath.CloseFigure();

            return lPath;
        }

        /// <summary>
        /// Raises the <see cref="Control.Paint"></see> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Forms.PaintEventArgs"></see> instance containing the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paints the BackColor first; the gradient path then covers the area on top
            // of it.
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle lRect = ClientRectangle;
            // An empty client area would make LinearGradientBrush throw, for example when the
            // panel is minimised to zero size.
            if (lRect.Width == 0 || lRect.Height == 0)
                return;

            GraphicsPath lPath = GetDrawingPath();
            DrawGradient(e.Graphics, lPath, lRect);
            if (BorderStyle != BorderStyle.None)
            {
                DrawBorder(e.Graphics, lPath);
            }
            lPath.Dispose();
        }

        private void DrawGradient(Graphics g, GraphicsPath path, Rectangle rect)
        {
            if (rect.Width == 0 || rect.Height == 0)
                return;

            // Starts with BackColor at both ends, so a None style fills the rounded shape with the
            // back colour.
            LinearGradientBrush lStartBrush = new LinearGradientBrush(
                rect,
                this.BackColor,
                this.BackColor,
                GradientAngle, true);


            if (mGradientStyle != GradientStyle.None && mColorInfo.Colors.Count > 1)
            {
                if (mGradientStyle == GradientStyle.VerticalBump ||
                    mGradientStyle == GradientStyle.HorizontalBump)
                {
                    // Bump styles use only a start and an end colour from the list.
                    lStartBrush.LinearColors = mColorInfo.Colors.ToArray();
                    lStartBrush.SetBlendTriangularShape(mFocus, mScale);
                }
                else
                {
                    if (mColorInfo.Colors.Count > 0)
                    {
                        ColorBlend lBlend = new ColorBlend(mColorInfo.Colors.Count);
                        for (int i = 0; i < mColorInfo.Colors.Count; i++)
                        {
                            lBlend.Colors[i] = mColorInfo.Colors[i];
                        }
                        // This needs Positions to match Colors in length.
                        mColorInfo.Positions.CopyTo(lBlend.Positions, 0);
                        lStartBrush.InterpolationColors = lBlend;
                    }
                }
            }

            g.FillPath(lStartBrush, path);
            lStartBrush.Dispose();
        }

        private void DrawBorder(Graphics g, GraphicsPath path)
        {
            if (BorderStyle == BorderStyle.FixedSingle)
            {
                using(Pen lPen = new Pen(mBorderColor, (float) mBorderWidth))
                {
                    g.DrawPath(lPen, path);
                }
            }
        }
    }
}
