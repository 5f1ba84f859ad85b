using System;
using System.Xml;

namespace SyveTia.Tools.FrameMaker.Color
{
    /// <summary>
    /// Color
    /// </summary>
    internal class Color : MifXmlNode
    {
        private string m_ColorTag;
        private float m_ColorCyan;
        private float m_ColorMagenta;
        private float m_ColorYellow;
        private float m_ColorBlack;
        private string m_ColorAttribute;
        private float m_ColorTintPercentage;
        private string m_ColorTintBaseColor;
        private bool m_ColorOverprint;
        #region constructor

        /// <summary>
        /// Constructor. Initializations are done here.
        /// </summary>
        /// <param name="xmlNode"></param>
        internal Color(XmlNode xmlNode)
            : base(xmlNode)
        {
            // All fields are filled once during construction and only have getters, so a Color
            // does not change after it is built.
            ParseXmlNode();
        }
        #endregion

        #region properties

        /// <summary>
        /// ColorTag
        /// </summary>
        internal string ColorTag
        {
            get { return m_ColorTag; }
        }


        /// <summary>
        /// Color value of the cyan part of the process color model
        /// </summary>
        internal float ColorCyan
        {
            get { return m_ColorCyan; }
        }

        /// <summary>
        /// Color value of the magenta part of the process color model
        /// </summary>
        internal float ColorMagenta
        {
            get { return m_ColorMagenta; }
        }

        /// <summary>
        /// Color value of the yellow part of the process color model
        /// </summary>
        internal float ColorYellow
        {
            get { return m_ColorYellow; }
        }

        /// <summary>
        /// Color value of the black part of the process color model
        /// </summary>
        internal float ColorBlack
        {
            get { return m_ColorBlack; }
        }

        /// <summary>
        /// Color attribute
        /// </summary>
        internal string ColorAttribute
        {
            get { return m_ColorAttribute; }
        }

        /// <summary>
        /// Color tint percentage
        /// </summary>
        internal float ColorTintPercentage
        {
            get { return m_ColorTintPercentage; }
        }

        /// <summary>
        /// Color tint base color
        /// </summary>
        internal string ColorTintBaseColor
        {
            get { return m_ColorTintBaseColor; }
        }

        /// <summary>
        /// Color overprint
        /// </summary>
        internal bool ColorOverprint
        {
            get { return m_ColorOverprint; }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Parses the XML node
        /// </summary>
        private void ParseXmlNode()
        {
            // Each value is read from a child element's value attribute and converted with
            // FrameUtils.StringToFloat; what a missing or malformed number turns into depends on
            // that helper.
            m_ColorTag = FrameUtils.GetElementAttributeValue(Node, "ColorTag", MifWifConstants.m_ValueAttribute);
            m_ColorCyan = FrameUtils.StringToFloat(FrameUtils.GetElementAttributeValue(Node, "ColorCyan", MifWifConstants.m_ValueAttribute));
            m_ColorMagenta = FrameUtils.StringToFloat(FrameUtils.GetElementAttributeValue(Node, "ColorMagenta", MifWifConstants.m_ValueAttribute));
            m_ColorYellow = FrameUtils.StringToFloat(FrameUtils.GetElementAttributeValue(Node, "ColorYellow", MifWifConstants.m_ValueAttribute));
            m_ColorBlack = FrameUtils.StringToFloat(FrameUtils.GetElementAttributeValue(Node, "ColorBlack", MifWifConstants.m_ValueAttribute));
            m_ColorAttribute = FrameUtils.GetElementAttributeValue(Node, "ColorAttribute", MifWifConstants.m_ValueAttribute);
            m_ColorTintPercentage = FrameUtils.StringToFloat(FrameUtils.GetElementAttributeValue(Node, "ColorTintPercentage", MifWifConstants.m_ValueAttribute));
            // A tint outside 0 to 100 is reset to 100, so the stored value is always within that
            // range; for example, 150 or -5 both become 100, while 0 and 100 are kept.
            if (m_ColorTintPercentage < 0 || m_ColorTintPercentage > 100)
            {
                m_ColorTintPercentage = 100;
            }
            // The base color is kept as a name only; it is not resolved against the catalog here,
            // so it may name a color that does not exist.
            m_ColorTintBaseColor = FrameUtils.GetElementAttributeValue(Node, "ColorTintBaseColor", MifWifConstants.m_ValueAttribute);
            // Overprint defaults to false and becomes true only when the value is "true" in any
            // letter case; a missing value, "yes" or "1" all leave it false.
            m_ColorOverprint = false;
            string colorOverprint = FrameUtils.GetElementAttributeValue(Node, "ColorOverprint", MifWifConstants.m_ValueAttribute);
            // String.Compare accepts a null string without throwing, so a missing ColorOverprint
            // element just compares unequal and overprint stays false.
            if (String.Compare(colorOverprint, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                m_ColorOverprint = true;
            }
        }
        #endregion
    }
}
