/*
 * Fixed integer codes for older products. Values run consecutively from 4 to 27, and TemplatePDF
 * stands apart at 508.
 */
#pragma warning disable CS1591

namespace SyveTia.License
{
    public enum LegacyProductCodes
    {
        Publisher = 4,
        PublisherSE = 5,
        PublisherPE = 6,
        TemplateDHTML = 7,
        TemplateXML = 8,
        TemplateWWH = 9,
        TemplateHtmlHelp = 10,
        TemplateWinHelp = 11,
        TemplateJavaHelp = 12,
        TemplateXHTML = 13,
        Automap2003Frame = 14,
        PublisherProjectLink = 15,
        PublisherEvalEdition = 16,
        Automap2003Client = 17,
        PublisherWordHelp = 18,
        Automap2003Word = 19,
        Unused = 20,
        Publisher2003Frame = 21,
        Publisher2003Word = 22,
        PublisherImportUtility = 23,
        Automap2003PlatinumFrame = 24,
        Automap2003PlatinumClientFrame = 25,
        Automap2003PlatinumWord = 26,
        Automap2003PlatinumClientWord = 27,
        /// <summary>
        /// Only member outside the consecutive run, so values 28 to 507 have no named member.
        /// </summary>
        TemplatePDF = 508,
    }
}
