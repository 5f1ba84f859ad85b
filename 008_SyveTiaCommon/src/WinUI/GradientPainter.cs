namespace SyveTia.Common.WinUI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// This is the same class as <see cref="T:GradientPanel"/> but does not implement Panel,
    /// and does not being a control. This is a stand alone class that be aggregated into any
    /// UI element.
    /// </summary>
    public class GradientPainter
    {
        /// <summary>
        /// Copy of the GradientPanel logic for any owner. The caller must set DrawRectangle and
        /// DrawBorders itself, because nothing here invalidates or repaints when a property
        /// changes.
        /// </summary>
        private BorderStyle mBorderStyle;
        private Corners mCorners;
        private GradientStyle mGradientStyle = GradientStyle.None;
        private ColorInfo mColorInfo = new ColorInfo();
        private float mFocus = 0.5f;
        private float mScale = 1.0f;
        private float mRadius = 1.0f;
        private int mBorderWidth = 1;
        private Color mBorderColor = Color.Black;
        private Rectangle mDrawRect;
        private bool mDrawBorders;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GradientPainter"/> class.
        /// </summary>
        public GradientPainter()
        {
            // Starts with two equal colours so that a gradient style set later already has the
            // two-colour minimum.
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
            set { mCorners = value; }
        }

        /// <summary>
        /// Gets or sets the gradient style.
        /// </summary>
        /// <value>The gradient style.</value>
        [Category("Appearance"), DefaultValue(GradientStyle.None)]
        public GradientStyle GradientStyle
        {
            get { return mGradientStyle; }
            set { mGradientStyle = value; }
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
            set { mColorInfo = value; }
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
                // The range 0 to 1 matches what SetBlendTriangularShape accepts for its focus.
                if (value < 0.0f || value > 1.0f)
                {
                    throw new ArgumentOutOfRangeException("GradientFocus",
                        "Possible values are between 0.0f and 1.0f");
                }

                mFocus = value;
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
                // None needs one colour and every gradient style needs two. Only the current style
                // is checked, so changing the style after this does not check the colours again.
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
                // Positions must stay the same length as Colors, or the ColorBlend copy in
                // DrawGradient will not line up.
                mColorInfo.UpdatePositions();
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
            set { mRadius = value; }
        }

        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        /// <value>The border style.</value>
        [Category("Appearance"), DefaultValue(BorderStyle.None)]
        public BorderStyle BorderStyle
        {
            get { return mBorderStyle; }
            set { mBorderStyle = value; }
        }

        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        /// <value>The width of the border.</value>
        [Category("Appearance"), DefaultValue(1)]
        public int BorderWidth
        {
            get { return mBorderWidth; }
            set { mBorderWidth = value; }
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>The color of the border.</value>
        [Category("Appearance"), DefaultValue(typeof(Color), "Black")]
        public Color BorderColor
        {
            get { return mBorderColor; }
            set { mBorderColor = value; }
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

                // Any style not listed, None included, falls back to 0 degrees.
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
        /// Gets or sets the draw area.
        /// </summary>
        /// <value>The draw area.</value>
        public Rectangle DrawRectangle
        {
            get { return mDrawRect; }
            set { mDrawRect = value; }
        }

        /// <summary>
        /// Gets or sets an indication whether or not to draw the borders.
        /// </summary>
        /// <value><c>true</c> if borders are to be drawn; otherwise, <c>false</c>.</value>
        public bool DrawBorders
        {
            get { return mDrawBorders; }
            set { mDrawBorders = value; }
        }

        /// <summary>
        /// Returns a <see cref="GraphicsPath"/> to represent the perimeter
        /// around the multi-corner gradient painter.
        /// </summary>
        /// <returns>A <see cref="GraphicsPath"/> object.</returns>
        public GraphicsPath GetDrawingPath()
        {
            GraphicsPath lPath = new GraphicsPath();
            Rectangle lArea = mDrawRect;

            // With no borders the corners are ignored and the shape is the plain rectangle.
            if (!mDrawBorders)
            {
                // If the borders aren't being drawn, the draw rectangle is just the
                // draw area itself, no need to inspect corners.
                lPath.AddRectangle(lArea);
                return lPath;
            }

            // Shrink the area so the border drawn by the Pen stays inside it.
            if (mBorderWidth > 0)
                lArea.Inflate(-mBorderWidth, -mBorderWidth);

            // Makes sure the CornerWidth is not wider than the client rect. 
            // If it is wider, it will set the CornerWidth to the width and height.
            // of the panel.
            float lWidth;
            // Width / 2 is integer division, so an odd width of 7 caps the radius at 3.
            if (CornerWidth > lArea.Width / 2)
            {
                lWidth = lArea.Width / 2;
            }
            else
            {
                lWidth = this.CornerWidth;
            }

            // The radius also has to fit the height, so the smaller half of the two sides wins.
            if (lWidth > lArea.Height / 2)
            {
                lWidth = lArea.Height / 2;
            }


            float lSide = 1.0f;
            lPath.StartFigure();


            // A corner that is not selected gets a 1-pixel arc, so it looks square but all four
            // arcs still join into one closed figure.
            lSide = (mCorners & Corners.TopLeft) != 0 ? (lWidth * 2) : 1;
            lPath.AddArc(
                lArea.Left,
                lArea.Top,
                lSide,
                lSide,
                180, 90);

            lSide = (mCorners & Corners.TopRight) != 0 ? (lWidth * 2) : 1;
            // X places the arc's bounding box against the right edge: Left + Width − side.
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
        /// Paints the gradient.
        /// </summary>
        /// <param name="graphics">The graphics surface to paint on.</param>
        public void Paint(Graphics graphics)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle lRect = mDrawRect;
            // An empty rectangle would make LinearGradientBrush throw, so painting stops here.
            if (lRect.Width == 0 || lRect.Height == 0)
                return;

            GraphicsPath lPath = GetDrawingPath();
            DrawGradient(graphics, lPath, lRect);
            if (mDrawBorders)
            {
                DrawBorder(graphics, lPath);
            }
            // The path is disposed by hand, so an exception in the draw calls leaves it
            // undisposed.
            lPath.Dispose();
        }

        private void DrawGradient(Graphics g, GraphicsPath path, Rectangle rect)
        {
            if (rect.Width == 0 || rect.Height == 0)
                return;

            // Both colours start as Control, so a None style paints a flat fill.
            LinearGradientBrush lStartBrush = new LinearGradientBrush(
                rect,
                SystemColors.Control,
                SystemColors.Control,
                GradientAngle, true);


            if (mGradientStyle != GradientStyle.None && mColorInfo.Colors.Count >= 2)
            {
                if (mGradientStyle == GradientStyle.VerticalBump ||
                    mGradientStyle == GradientStyle.HorizontalBump)
                {
                    // Bump styles use only the first two colours, since LinearColors holds a start
                    // and an end colour.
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
                        // This needs Positions.Count to equal Colors.Count; a Positions list set
                        // directly that is shorter or longer breaks the copy.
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
            // Only FixedSingle draws a border; Fixed3D draws nothing.
            if (BorderStyle == BorderStyle.FixedSingle)
            {
                using (Pen lPen = new Pen(mBorderColor, mBorderWidth))
                {
                    g.DrawPath(lPen, path);
                }
            }
        }
    }
}
