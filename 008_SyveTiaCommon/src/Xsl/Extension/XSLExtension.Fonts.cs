using System.Drawing.Imaging;
using System.Resources;

using SyveTia.Common.Resources;
using SyveTia.Common.Logging;
using System.Xml.XPath;
using System.Drawing.Drawing2D;

namespace SyveTia.Common.Xsl.Extension
{
    /// <summary>
    /// <para>The Fonts Extension provides access to metadata about fonts used 
    /// within a NetHelp 15 publish.</para>
    ///
    /// <para>Once created within XSL, a Fonts Extension instance can be referenced from theme.xml 
    /// using a custom XML namespace by defining this unique URI within the namespace-alias element.  
    /// For example, the following element describes how to map the Fonts Extension 
    /// to the "SyveTiaXSLTExtensionFonts" XML namespace within stylesheets:</para>
    ///
    /// <pre><namespace-alias stylesheet-prefix="SyveTiaXSLTExtensionFonts" result-prefix="msxsl" /></pre>
    ///
    /// <para>See fonts.xml in the distribution for details.</para>
    /// </summary>
    public class Fonts
    {
        #region Fields

        /// <summary>
        /// Namespace URI for the Fonts XSL Extension
        /// </summary>
        public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Fonts";

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public Fonts()
        {
        }

        #endregion

        #region Public Methods

        #region Mapping Methods

        /// <summary>
        /// Returns true unless the font is found and uses the symbol or OEM character set; an
        /// unknown font counts as Unicode.
        /// </summary>
        public bool UnicodeFont(string fontFamily)
        {
            bool unicodeFont = true;
            FontInfo fontInfo = FontInfo.GetFontInfo(fontFamily);
            if (fontInfo != null)
            {
                // Symbol and OEM fonts map characters to their own glyphs rather than to Unicode
                // code points, so text in them does not show correctly on every system.
                if (fontInfo.CharSet == FontInfo.FontCharSet.SYMBOL_CHARSET ||
                    fontInfo.CharSet == FontInfo.FontCharSet.OEM_CHARSET)
                {
                    unicodeFont = false; // these fonts packages are not unicode, and thus can't be display on non-English OSes correctly.
                }
            }
            return unicodeFont;
        }

        #endregion Mapping Methods
        #endregion Public Methods
    }
}
