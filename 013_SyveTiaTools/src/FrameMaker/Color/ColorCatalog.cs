using System;
using System.Collections;
using System.Xml;

namespace SyveTia.Tools.FrameMaker.Color
{
    /// <summary>
    /// ColorCatalog
    /// </summary>
    internal class ColorCatalog : MifXmlNode
    {
        private ArrayList m_Colors = new ArrayList();
        #region constructor

        /// <summary>
        /// Constructor. Initializations are done here.
        /// </summary>
        /// <param name="xmlNode"></param>
        internal ColorCatalog(XmlNode xmlNode)
            : base(xmlNode)
        {
            ParseXmlNode();
        }
        #endregion

        #region private methods

        /// <summary>
        /// Parses the XML node
        /// </summary>
        private void ParseXmlNode()
        {
            String xpath = MifWifConstants.m_DefaultNameSpacePrefix + ":" + "Color";
            // Only direct Color children in the default namespace are taken; an empty result
            // leaves the catalog empty.
            XmlNodeList xmlTags = Node.SelectNodes(xpath, MifWifConstants.sm_NamespaceManager);
            foreach (XmlNode xmlTag in xmlTags)
            {
                Add(new Color(xmlTag));
            }
        }

        /// <summary>
        /// Adds a Color to the ArrayList
        /// </summary>
        /// <param name="color"></param>
        private void Add(Color color)
        {
            m_Colors.Add(color);
        }
        #endregion

        #region internal methods

        /// <summary>
        /// GetColor
        /// </summary>
        /// <param name="colorName"></param>
        /// <returns></returns>
        internal Color GetColor(string colorName)
        {
            Color color = null;
            // Colors are searched in document order and the first match wins, so a later color
            // with the same tag in another case is never returned. Returns null when nothing
            // matches.
            foreach (Color aColor in m_Colors)
            {
                // The comparison ignores case, so "Red" and "RED" both match the same tag.
                if (String.Compare(aColor.ColorTag, colorName, true) == 0)
                {
                    color = aColor;
                    break;
                }
            }
            return color;
        }
        #endregion
    }
}
