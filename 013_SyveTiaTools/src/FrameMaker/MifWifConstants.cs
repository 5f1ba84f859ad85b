/*
 * Holds shared MIF/XML constants: patterns for two RGB colour notations, the two custom namespace
 * URIs with their prefixes, and element and attribute names, plus one namespace manager that knows
 * both prefixes.
 */
#region Using directives

using System.Xml;
using System.Text.RegularExpressions;
using System.IO.Compression;

#endregion Using directives
namespace SyveTia.Tools.FrameMaker
{
    internal static class MifWifConstants
    {
        /// <summary>
        /// Matches a whole string of '#' followed by exactly six hex digits.
        /// </summary>
        static internal readonly Regex m_RgbRegEx = new Regex("^\\#[0-9a-fA-F][0-9a-fA-F][0-9a-fA-F][0-9a-fA-F][0-9a-fA-F][0-9a-fA-F]$");
        /// <summary>
        /// Anchored only at the start, so trailing text is allowed, and the digit groups have no
        /// length limit, so values above 255 still match.
        /// </summary>
        static internal readonly Regex m_RgbColorNameEx = new Regex(@"^RGB (?<red>[0-9]+),(?<green>[0-9]+),(?<blue>[0-9]+)");

        static internal readonly string m_DefaultNameSpace = "urn:SyveTia-MifXml-Schema";
        static internal readonly string m_DefaultNameSpacePrefix = "wwmif";
        static internal readonly string m_FrameInfoNameSpace = "urn:SyveTia-Frame-Info-Schema";
        static internal readonly string m_FrameInfoNameSpacePrefix = "wwframe";
        static internal readonly string m_ValueAttribute = "value";
        static internal readonly string m_AliasElement = "Alias";
        static internal readonly string m_AliasesElement = "Aliases";
        static internal readonly string m_LinkElement = "Link";
        static internal readonly string m_FacetElement = "Facet";
        static internal readonly string m_UnitsAttribute = "units";
        static internal readonly string m_TextRunElement = "TextRun";

        static internal XmlNamespaceManager sm_NamespaceManager = new XmlNamespaceManager(new NameTable());
        /// <summary>
        /// Static field initializers run before this body, so the manager and both namespace
        /// strings are already set when the prefixes are registered.
        /// </summary>
        static MifWifConstants()
        {
            sm_NamespaceManager.AddNamespace(m_DefaultNameSpacePrefix, m_DefaultNameSpace);
            sm_NamespaceManager.AddNamespace(m_FrameInfoNameSpacePrefix, m_FrameInfoNameSpace);
        }
    }
}
