using System.Collections.Generic;
using System.Drawing;

namespace SyveTia.Common.WinUI
{
    /// <summary>
    /// Holds the colors of a gradient and their blend positions.
    /// </summary>
    public class ColorInfo
    {
        /// <summary>
        /// Colors and Positions are kept as parallel lists; UpdatePositions rebuilds Positions from
        /// Colors.
        /// </summary>
        private List<Color> mColors;
        private List<float> mPositions;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorInfo"/> class.
        /// </summary>
        public ColorInfo()
        {
            mColors = new List<Color>();
            mPositions = new List<float>();
        }

        /// <summary>
        /// Gets or sets the colors.
        /// </summary>
        /// <value>The colors.</value>
        public List<Color> Colors
        {
            get { return mColors; }
            set 
            { 
                // Colors.Add on the list from the getter does not reach here, so anyone adding
                // items must call UpdatePositions.
                mColors = value;
                UpdatePositions();
            }
        }

        /// <summary>
        /// Gets or sets the positions.
        /// </summary>
        /// <value>The positions.</value>
        public List<float> Positions
        {
            get { return mPositions; }
            set { mPositions = value; }
        }

        /// <summary>
        /// Updates the positions.
        /// </summary>
        public void UpdatePositions()
        {
            mPositions.Clear();
            int lCount = mColors.Count;
            for (int i = 0; i < lCount; i++)
            {
                // Spreads the positions evenly from 0 to 1; for example 3 colours give 0, 0.5 and
                // 1. A single colour gets 0.
                mPositions.Add(lCount > 1 ? (float)i / (lCount - 1) : 0.0f);
            }
        }
    }
}
