/*
 * Converts a FrameMaker MIF text file into an XmlDocument, reading it line by line and turning
 * each MIF statement into an element whose scalar value goes into a value attribute.
 * ProcessMifFile hands every top-level statement to ProcessMifElement. That method recursively
 * reads child lines from the same StreamReader and routes certain statements to dedicated handlers
 * for catalogs, paragraph lines, fonts, conditions, tables, cross-references and structured
 * elements. The handlers share mutable parse state on the instance: current font and encoding,
 * character tag, overrides, conditions, open cross-reference links, carried markers and the
 * base-path stack. OpenTextRunElement copies that state into each TextRun it creates, so
 * statements must be handled strictly in file order. After parsing, ScanMif adds text-rect ids and
 * page types to TextFlow elements, and callers read the result through GetXmlDocument.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using SyveTia.Common.Logging;
using SyveTia.Tools.FrameMaker.Font;
using SyveTia.Common.Util;
using System.Diagnostics;
using SyveTia.Common;
using System.Reflection;

namespace SyveTia.Tools.FrameMaker
{
    /// <summary>
    /// All parsing happens inside the constructors, so an instance is ready to query as soon as it
    /// exists. No method starts a second parse, and the parse state lives in instance fields that
    /// only particular statements reset.
    /// </summary>
    internal sealed class MifXmlDocument
    {
        /// <summary>
        /// Owner document for every node created during parsing. ScanMif appends the single MifXml
        /// root to it once the file has been read.
        /// </summary>
        private XmlDocument mXmlDocument = new XmlDocument();
        /// <summary>
        /// These paths are written verbatim as value attributes of the OriginalFile and
        /// WorkingFrameFile children of the root. The working file also names the cross-reference
        /// map that the constructor loads.
        /// </summary>
        private string mOriginalFile;
        private string mWorkingFrameFile;
        /// <summary>
        /// Static, so each constructor call overwrites the flag for every instance. ScanMif reads
        /// it only to decide whether exceptions are also written to the user log.
        /// </summary>
        private static bool mDebugStatus = false;

        /// <summary>
        /// MIF file read by ProcessMifFile. It is also the first entry of mBasePath and the file
        /// against which path elements in the main file are resolved.
        /// </summary>
        private string mMifFile;

        /// <summary>
        /// Built from the FontCatalog element when ProcessMifFile reaches it. ProcessFontElement
        /// looks up FTag names here, so Font statements with a tag rely on the catalog having been
        /// read earlier in the file.
        /// </summary>
        private FontCatalog mFontCatalog;
        /// <summary>
        /// Paragraph formats from the most recent PgfCatalog. ProcessPgfTag resolves each PgfTag
        /// value against this collection by name.
        /// </summary>
        private ParagraphFormatCollection mParagraphFormats = new ParagraphFormatCollection();

        /// <summary>
        /// Created by SyncNestedFonts for the first tagged character font of a paragraph and synced
        /// for later ones. It is set back to null at each Para and whenever a Font element carries
        /// an empty FTag.
        /// </summary>
        private InheritedFont mInheritedFont = null;

        /// <summary>
        /// Font family applied to the text being read. GetElementValue passes it when decoding
        /// String, MText and PgfNumFormat values, so it must already be up to date when those lines
        /// are read.
        /// </summary>
        private string mCurrentAppliedFont = String.Empty;
        /// <summary>
        /// Font used for paragraph numbering. GetElementValue passes it only when decoding
        /// PgfNumString values.
        /// </summary>
        private string mCurrentAppliedParaNumFont = String.Empty;
        /// <summary>
        /// Paragraph-level family and encoding. When a character Font element has an empty FTag,
        /// these are copied back into the applied values.
        /// </summary>
        private string mCurrentParagraphFont = String.Empty;
        private FrameEncoding mCurrentParagraphFontEncoding = FrameEncoding.Unknown;
        /// <summary>
        /// Format chosen by the latest PgfTag. GetCurrentParagraphFontValue falls back to it when
        /// the current Para gave no explicit PgfFont value.
        /// </summary>
        private ParagraphFormat mCurrentParagraphFormat = null;
        /// <summary>
        /// Normalised values from PgfFont elements in the current Para, keyed by property name.
        /// They take precedence over the paragraph format when deciding whether a character font
        /// property is an override.
        /// </summary>
        private Dictionary<string, string> mCurrentParagraphFontValues = new Dictionary<string, string>();

        /// <summary>
        /// Combined font currently applied, and the paragraph's combined font that an empty FTag
        /// restores.
        /// </summary>
        private string mCurrentAppliedCombinedFont = String.Empty;
        private string mCurrentParagraphCombinedFont = String.Empty;
        /// <summary>
        /// Definitions from CombinedFontCatalog keyed by CombinedFontName. A later definition with
        /// the same name replaces the earlier one.
        /// </summary>
        private Dictionary<string, CombinedFontDefinition> mCombinedFonts = new Dictionary<string, CombinedFontDefinition>();

        /// <summary>
        /// Copied from the FrameDocument once parsing has finished. No parsing step reads these two
        /// fields; they are only exposed through the two properties below.
        /// </summary>
        private bool mBooleanConditionActive = false;
        private string mBooleanConditionString = String.Empty;

        /// <summary>
        /// Character format tag taken from the latest FTag. While it is non-empty, every font
        /// property in later Font elements counts as an override, and each new TextRun gets a
        /// stylename attribute.
        /// </summary>
        private string mStyleName = String.Empty;

        /// <summary>
        /// Encoding in effect for the current text, next to the file encoding named by MIFEncoding.
        /// ResetCurrents sets the current encoding back to the file encoding at each Para.
        /// </summary>
        private FrameEncoding mCurrentEncoding = FrameEncoding.FrameRoman;
        private FrameEncoding mMifFileEncoding = FrameEncoding.FrameRoman;

        /// <summary>
        /// Maps a font property name to its raw MIF text, such as FSize to "10.0 pt", for each
        /// property that differs from the paragraph font. OpenTextRunElement turns every entry into
        /// an Override child.
        /// </summary>
        private Hashtable mOverrides = new Hashtable();
        /// <summary>
        /// Sub-statement name and value pairs of the previous Font or PgfFont element. The next
        /// character Font is compared with it to decide whether carried markers survive.
        /// </summary>
        private Dictionary<string, string> mLastFontElementInfo = new Dictionary<string, string>();

        /// <summary>
        /// The MIF form of an empty string: a backtick followed by a straight quote, the same
        /// delimiters MIF puts around string values.
        /// </summary>
        private const string FrameEmptyString = "`\'";

        /// <summary>
        /// Stack of link elements for cross-references that are still open. Every new TextRun
        /// receives a clone of each entry, and each XRefEnd removes the newest one.
        /// </summary>
        private ArrayList mXRefLinkElements = new ArrayList();
        /// <summary>
        /// Markers of MType 8 from the current paragraph. They are cloned into each later TextRun
        /// until a Para, a PgfTag, a PgfFont or a changed Font element clears them.
        /// </summary>
        private ArrayList mMarkerElements = new ArrayList();
        /// <summary>
        /// Names taken from the InCondition children of the latest Conditional element. Only the
        /// keys are used; the stored value is always 1.
        /// </summary>
        private Hashtable mConditions = new Hashtable();

        /// <summary>
        /// Stack of files against which cross-reference source files are resolved. It starts with
        /// the MIF file, and each TiSrcFile text inset is pushed on top until its TextInsetEnd.
        /// </summary>
        private List<string> mBasePath;

        /// <summary>
        /// Maps an element tag to the name of its attribute declared as FAttrUniqueId, and the next
        /// field does the same for FAttrUniqueIdRef. Both are filled from ElementDefCatalog and
        /// used to build element aliases and element cross-reference anchors.
        /// </summary>
        private Dictionary<string, string> mElementToIDAttributes = new Dictionary<string, string>();
        private Dictionary<string, string> mElementToIDRefAttributes = new Dictionary<string, string>();

        /// <summary>
        /// Loaded from the working file's map in the constructor. ProcessXRefElement looks up
        /// replacement URLs here when a cross-reference source file does not exist on disk.
        /// </summary>
        private XRefMap mXRefMap = new XRefMap();

        /// <summary>
        /// Kinds of token that can appear in an encoded Frame path. GetPathCode maps the token
        /// text, such as &lt;v&gt;, &lt;c&gt; or &lt;u&gt;, to one of these values.
        /// </summary>
        private enum PathCodeType
        {
            Unknown,
            Root,
            Volume,
            Component,
            UpLevel,
            Host
        }

        /// <summary>
        /// Name of the root child that records the original file path.
        /// </summary>
        private string mOriginalFileElementName = "OriginalFile";

        /// <summary>
        /// Statement names the parser dispatches on. Comparisons against them are ordinal unless a
        /// method notes otherwise.
        /// </summary>
        private static readonly string mElementBeginElement = "ElementBegin";
        private static readonly string mFontElement = "Font";
        private static readonly string mConditionalElement = "Conditional";
        private static readonly string mUnConditionalElement = "Unconditional";
        private static readonly string mInConditionElement = "InCondition";
        private static readonly string mCharElement = "Char";
        private static readonly string mMarkerElement = "Marker";
        private static readonly string mXRefElement = "XRef";
        private static readonly string mXRefEndElement = "XRefEnd";
        private static readonly string mTableElement = "Tbl";
        private static readonly string mTableTitleElement = "TblTitle";
        private static readonly string mElementElement = "Element";
        private static readonly string mRootElementName = "MifXml";
        private static readonly string mParaLineElement = "ParaLine";
        private static readonly string mElementDefCatalog = "ElementDefCatalog";

        /// <summary>
        /// A whole statement on one line: it starts with '&lt;', contains a later '&gt;', and may
        /// end with a # comment.
        /// </summary>
        private static readonly Regex mSingleElement = new Regex(@"^ *<.*> *(#[^<>]*)?$");
        /// <summary>
        /// The opening line of a multi-line statement: it starts with '&lt;' and holds no other
        /// angle bracket, like the line "&lt;Para".
        /// </summary>
        private static readonly Regex mOpenElement = new Regex(@"^ *<[^<>]*$");
        /// <summary>
        /// A closing line: a final '&gt;' with no '&lt;' before it, like "&gt; # end of Para". A
        /// one-line statement never matches because its leading '&lt;' is excluded, so loops that
        /// run until this pattern matches stop at the parent's own closing line.
        /// </summary>
        private static readonly Regex mCloseElement = new Regex(@"^ *[^<>]*> *(#[^<>]*)?$");
        /// <summary>
        /// An inline inset data line, which begins with '='.
        /// </summary>
        private static readonly Regex mFrameInlineImage = new Regex(@"^=");

        /// <summary>
        /// Unit suffixes that CreateXmlElement recognises at the end of a value. Each needs
        /// whitespace before it, except inches, where the pattern is a lone number followed
        /// directly by a double quote.
        /// </summary>
        private static readonly Regex mUnitPoints = new Regex(@"\spt$");
        private static readonly Regex mUnitCentimeters = new Regex(@"\scm$");
        private static readonly Regex mUnitMillimeters = new Regex(@"\smm$");
        private static readonly Regex mUnitPicas = new Regex(@"\spc$");
        private static readonly Regex mUnitDidot = new Regex(@"\sdd$");
        private static readonly Regex mUnitCicero = new Regex(@"\scc$");
        private static readonly Regex mUnitInches = new Regex(@"^[-]?[.]?\d+(\.\d+)?""$");
        private static readonly Regex mUnitQ = new Regex(@"\sQ$");

        /// <summary>
        /// One path token in angle brackets. DecodeFramePath splits encoded paths on these tokens.
        /// </summary>
        private static readonly Regex mPathCodes = new Regex(@"<[c,u,h,r,v]>");

        /// <summary>
        /// Applied in turn by GetElementName. The first pattern takes '&lt;' plus the following run
        /// of non-space text, and the second drops the '&lt;'. For "&lt;PgfTag" followed by a
        /// quoted value, the result is PgfTag.
        /// </summary>
        private static readonly Regex mElementNamePart1 = new Regex(@"<\s*\S*");
        private static readonly Regex mElementNamePart2 = new Regex(@"[0-9a-zA-Z]\S*");
        /// <summary>
        /// Inset data lines start with '&amp;'. The end pattern matches any line beginning with
        /// "=End", which includes "=EndInset".
        /// </summary>
        private static readonly Regex mImageContent = new Regex(@"^&.*");
        private static readonly Regex mImageEnd = new Regex(@"^=End");
        private static readonly Regex mImportObjectEndInset = new Regex(@"^=EndInset");
        /// <summary>
        /// Applied in sequence by GetElementValue to cut the value out of a statement line; that
        /// method traces an example.
        /// </summary>
        private static readonly Regex mElementValuePart1 = new Regex(@".*>");
        private static readonly Regex mElementValuePart2 = new Regex(@"[0-9a-zA-Z].*");
        private static readonly Regex mElementValuePart3 = new Regex(@"\s+.*");
        private static readonly Regex mElementValuePart4 = new Regex(@"\S.*");
        private static readonly Regex mElementValuePart5 = new Regex(@".*\S", RegexOptions.RightToLeft);

        /// <summary>
        /// Text between an unescaped backtick and a closing quote. It must have at least one
        /// character and must not end in a backslash. GetRawMifString uses it to read the
        /// MIFEncoding value.
        /// </summary>
        private static readonly Regex mMifString = new Regex(@"(?<=(?<!\\)`).*[^\\](?=')");

        /// <summary>
        /// Element names whose values may carry a measurement unit. CreateXmlElement normalises
        /// values only for these names.
        /// </summary>
        private static Hashtable smUnitElements = new Hashtable();
        /// <summary>
        /// Char statement names mapped to the string content that replaces them, compared
        /// case-insensitively. Each content is a backslash-escaped code followed by a space, except
        /// NoHyphen and SoftHyphen, which map to empty content.
        /// </summary>
        private static Dictionary<string, string> smCharStringsMap = new Dictionary<string, string>(18, StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Statements whose value is never extracted, because their quoted content can hold escaped
        /// backticks.
        /// </summary>
        private static Dictionary<string, bool> smExcludeValueParse = new Dictionary<string, bool>(StringComparer.Ordinal);
        /// <summary>
        /// Statements that IgnoreMifElement consumes and drops. The first three are also in the
        /// value-skip list, so they are skipped without being parsed at all.
        /// </summary>
        private static Dictionary<string, bool> smExcludeMifElements = new Dictionary<string, bool>(StringComparer.Ordinal);

        /// <summary>
        /// Fills the lookup tables once per process. After this, the code only reads them.
        /// </summary>
        static MifXmlDocument()
        {
            smUnitElements.Add("Angle", true);
            smUnitElements.Add("BLOffset", true);
            smUnitElements.Add("BRect", true);
            smUnitElements.Add("DChBarGap", true);
            smUnitElements.Add("DChBarWidth", true);
            smUnitElements.Add("DFNoteMaxH", true);
            smUnitElements.Add("DMathLargeHoriz", true);
            smUnitElements.Add("DMathLargeIntegral", true);
            smUnitElements.Add("DMathLargeSigma", true);
            smUnitElements.Add("DMathLargeVert", true);
            smUnitElements.Add("DMathMediumHoriz", true);
            smUnitElements.Add("DMathMediumIntegral", true);
            smUnitElements.Add("DMathMediumSigma", true);
            smUnitElements.Add("DMathMediumVert", true);
            smUnitElements.Add("DMathSmallHoriz", true);
            smUnitElements.Add("DMathSmallIntegral", true);
            smUnitElements.Add("DMathSmallSigma", true);
            smUnitElements.Add("DMathSmallVert", true);
            smUnitElements.Add("DPageGrid", true);
            smUnitElements.Add("DPageSize", true);
            smUnitElements.Add("DRubiSize", true);
            smUnitElements.Add("DSmallCapsSize", true);
            smUnitElements.Add("DSmallCapsStretch", true);
            smUnitElements.Add("DSnapGrid", true);
            smUnitElements.Add("DSnapRotation", true);
            smUnitElements.Add("DSubscriptShift", true);
            smUnitElements.Add("DSubscriptSize", true);
            smUnitElements.Add("DSubscriptStretch", true);
            smUnitElements.Add("DSuperscriptShift", true);
            smUnitElements.Add("DSuperscriptSize", true);
            smUnitElements.Add("DSuperscriptStretch", true);
            smUnitElements.Add("DViewRect", true);
            smUnitElements.Add("DViewScale", true);
            smUnitElements.Add("DWindowRect", true);
            smUnitElements.Add("FDW", true);
            smUnitElements.Add("FDX", true);
            smUnitElements.Add("FDY", true);
            smUnitElements.Add("FSize", true);
            smUnitElements.Add("FStretch", true);
            smUnitElements.Add("NSOffset", true);
            smUnitElements.Add("PageAngle", true);
            smUnitElements.Add("PageSize", true);
            smUnitElements.Add("PenWidth", true);
            smUnitElements.Add("PgfBotSepOffset", true);
            smUnitElements.Add("PgfCellBMargin", true);
            smUnitElements.Add("PgfCellLMargin", true);
            smUnitElements.Add("PgfCellMargins", true);
            smUnitElements.Add("PgfCellRMargin", true);
            smUnitElements.Add("PgfCellTMargin", true);
            smUnitElements.Add("PgfFIndent", true);
            smUnitElements.Add("PgfFIndentOffset", true);
            smUnitElements.Add("PgfLIndent", true);
            smUnitElements.Add("PgfLeading", true);
            smUnitElements.Add("PgfRIndent", true);
            smUnitElements.Add("PgfSpAfter", true);
            smUnitElements.Add("PgfSpBefore", true);
            smUnitElements.Add("PgfTopSepOffset", true);
            smUnitElements.Add("Point", true);
            smUnitElements.Add("RowHeight", true);
            smUnitElements.Add("RowMaxHeight", true);
            smUnitElements.Add("RulingGap", true);
            smUnitElements.Add("RulingPenWidth", true);
            smUnitElements.Add("RunaroundGap", true);
            smUnitElements.Add("ShapeRect", true);
            smUnitElements.Add("TLOrigin", true);
            smUnitElements.Add("TRColumnGap", true);
            smUnitElements.Add("TRSideheadGap", true);
            smUnitElements.Add("TRSideheadWidth", true);
            smUnitElements.Add("TSX", true);
            smUnitElements.Add("TblCellMargins", true);
            smUnitElements.Add("TblColumnWidth", true);
            smUnitElements.Add("TblLIndent", true);
            smUnitElements.Add("TblRIndent", true);
            smUnitElements.Add("TblSpAfter", true);
            smUnitElements.Add("TblSpBefore", true);
            smUnitElements.Add("TblTitleGap", true);
            smUnitElements.Add("XRefLastUpdate", true);

            // GetCharValue returns these contents, and ProcessMifElement wraps each one in a
            // synthetic String statement.
            smCharStringsMap.Add("Tab", "\\x08 ");
            smCharStringsMap.Add("HardSpace", "\\x11 ");
            smCharStringsMap.Add("HardHyphen", "\\x15 ");
            smCharStringsMap.Add("DiscHyphen", "\\x04 ");
            smCharStringsMap.Add("Cent", "\\xa2 ");
            smCharStringsMap.Add("Pound", "\\xa3 ");
            smCharStringsMap.Add("Yen", "\\xb4 ");
            smCharStringsMap.Add("EnDash", "\\xd0 ");
            smCharStringsMap.Add("EmDash", "\\xd1 ");
            smCharStringsMap.Add("Dagger", "\\xa0 ");
            smCharStringsMap.Add("DoubleDagger", "\\xe0 ");
            smCharStringsMap.Add("Bullet", "\\xa5 ");
            smCharStringsMap.Add("NumberSpace", "\\x10 ");
            smCharStringsMap.Add("ThinSpace", "\\x12 ");
            smCharStringsMap.Add("EnSpace", "\\x13 ");
            smCharStringsMap.Add("EmSpace", "\\x14 ");
            smCharStringsMap.Add("NoHyphen", String.Empty);
            smCharStringsMap.Add("SoftHyphen", String.Empty);

            // Listed in both tables: the value is left unparsed, and then the whole statement is
            // skipped.
            smExcludeValueParse.Add("DLinebreakChars", true);
            smExcludeValueParse.Add("DPunctuationChars", true);
            smExcludeValueParse.Add("PgfRunInDefaultPunct", true);

            smExcludeMifElements.Add("DLinebreakChars", true);
            smExcludeMifElements.Add("DPunctuationChars", true);
            smExcludeMifElements.Add("PgfRunInDefaultPunct", true);
            smExcludeMifElements.Add("KumihanCatalog", true);
        }

        /// <summary>
        /// Every public constructor ends here, so parsing happens during construction. The
        /// base-path stack is seeded with the MIF file, the cross-reference map is loaded, then
        /// ScanMif builds the document. Map loading sits outside the try, so its exceptions reach
        /// the caller. An exception escaping ScanMif is only logged, and the instance is still
        /// returned.
        /// </summary>
        private MifXmlDocument(string mifFile, string originalFile, string workingFile, bool debug)
        {
            mOriginalFile = originalFile;
            mWorkingFrameFile = workingFile;
            mMifFile = mifFile;
            mDebugStatus = debug;

            mBasePath = new List<string>();
            // Bottom of the base-path stack. TiSrcFile pushes entries above it and TextInsetEnd
            // pops them.
            mBasePath.Add(mifFile);

            // Must run before ScanMif, because ProcessXRefElement reads the map while the file is
            // being parsed.
            mXRefMap.Deserialize(FrameUtils.GetXRefMapFileName(workingFile));
            try
            {
                this.ScanMif();
            }
            catch (Exception e)
            {
                Log.Debug.Error(e.Message);
            }
        }

        /// <summary>
        /// The working file is the FrameDocument's directory joined with its name. The Boolean
        /// condition values are copied in afterwards, because the chained constructor, and with it
        /// the whole parse, runs before this body.
        /// </summary>
        internal MifXmlDocument(FrameDocument frameDocInstance, string mifFile, bool debug)
            : this(mifFile, frameDocInstance.OriginalPath,
                Path.Combine(frameDocInstance.DirectoryName, frameDocInstance.Name),
                debug)
        {
            mBooleanConditionActive = frameDocInstance.BooleanConditionActive;
            mBooleanConditionString = frameDocInstance.GetActiveBooleanConditionExpression();
        }

        /// <summary>
        /// Uses the MIF path as original and working file too, so the cross-reference map file name
        /// is derived from the MIF path.
        /// </summary>
        internal MifXmlDocument(string mifFile, bool debug)
            : this(mifFile, mifFile, mifFile, debug) { }

        /// <summary>
        /// Returns the live stack of open cross-reference links, not a copy. After parsing it still
        /// holds any link whose XRefEnd was never read.
        /// </summary>
        internal ArrayList XRefLinkElements { get { return this.mXRefLinkElements; } }
        internal string OriginalFile { get { return this.mOriginalFile; } }

        public bool BooleanConditionActive
        {
            get { return this.mBooleanConditionActive; }
        }

        public string BooleanConditionString
        {
            get { return this.mBooleanConditionString; }
        }

        /// <summary>
        /// Builds the MifXml root with an adapter-version attribute plus OriginalFile and
        /// WorkingFrameFile children, parses the file into it, attaches it to the document, then
        /// runs two passes over the finished tree. If anything throws, it writes each exception in
        /// the inner-exception chain to debug output, and also to the user log when debugging is
        /// on, then returns false. If the parse itself throws, the root is never attached.
        /// </summary>
        private bool ScanMif()
        {
            bool result;
            try
            {
                XmlElement rootElement = mXmlDocument.CreateElement(String.Empty, mRootElementName, MifWifConstants.m_DefaultNameSpace);
                // Version of the assembly that contains this code, recorded so the output shows
                // which parser build produced it.
                rootElement.SetAttribute("adapter-version", Assembly.GetExecutingAssembly().GetName().Version.ToString());

                XmlElement fileNameElement = mXmlDocument.CreateElement(String.Empty, this.mOriginalFileElementName, MifWifConstants.m_DefaultNameSpace);
                fileNameElement.SetAttribute(MifWifConstants.m_ValueAttribute, this.mOriginalFile);
                rootElement.AppendChild(fileNameElement);

                fileNameElement = mXmlDocument.CreateElement(String.Empty, "WorkingFrameFile", MifWifConstants.m_DefaultNameSpace);
                fileNameElement.SetAttribute(MifWifConstants.m_ValueAttribute, this.mWorkingFrameFile);
                rootElement.AppendChild(fileNameElement);

                this.ProcessMifFile(rootElement, this.mMifFile);
                // Attached only after parsing. The XPath queries below search the whole document,
                // so they must come after this step.
                this.mXmlDocument.AppendChild(rootElement);

                // First pass: map each TextRect's ID value to the value of a PageType element that
                // shares the TextRect's parent. Rects with no ID, an empty ID or no such PageType
                // are left out, and a repeated ID keeps the page type seen last.
                Dictionary<string, string> TextFlowIDPageTypes = new Dictionary<string, string>();
                XmlNodeList TextRectNodes = this.mXmlDocument.SelectNodes("//wwmif:TextRect", MifWifConstants.sm_NamespaceManager);
                foreach (XmlElement textrect in TextRectNodes)
                {
                    XmlNodeList TextRectIDNodes = textrect.SelectNodes("./wwmif:ID", MifWifConstants.sm_NamespaceManager);
                    if (TextRectIDNodes.Count > 0)
                    {
                        XmlElement TRIdNode = TextRectIDNodes.Item(0) as XmlElement;
                        if (TRIdNode.HasAttribute("value"))
                        {
                            string TextRectID = TRIdNode.Attributes["value"].Value;
                            if (TextRectID.Length > 0)
                            {
                                // The leading ".." moves to the TextRect's parent, so the page
                                // type comes from the element that contains the rect rather than
                                // from the rect itself.
                                XmlNodeList PTNodes = textrect.SelectNodes("../wwmif:PageType", MifWifConstants.sm_NamespaceManager);
                                if (PTNodes.Count > 0)
                                {
                                    XmlElement PTNode = PTNodes.Item(0) as XmlElement;
                                    if (PTNode.HasAttribute("value"))
                                    {
                                        TextFlowIDPageTypes[TextRectID] = PTNode.Attributes["value"].Value;
                                    }
                                }

                            }
                        }
                    }
                }

                // Second pass: for each TextRectID with a non-empty value, add textrectid and
                // pagetype attributes to its nearest TextFlow ancestor. pagetype is empty when the
                // first pass found no page type for that id. A TextRectID with no TextFlow
                // ancestor is skipped.
                XmlNodeList textrectIDNodesWorking = this.mXmlDocument.SelectNodes("//wwmif:TextRectID", MifWifConstants.sm_NamespaceManager);
                foreach (XmlElement textrectidNode in textrectIDNodesWorking)
                {
                    string textRectId = "";
                    if (textrectidNode.HasAttribute("value"))
                    {
                        textRectId = textrectidNode.Attributes["value"].Value;

                    }
                    if (textRectId.Length > 0)
                    {
                        // On the reverse ancestor axis, position 1 is the closest enclosing
                        // TextFlow.
                        XmlNodeList TFnodes = textrectidNode.SelectNodes("./ancestor::wwmif:TextFlow[1]", MifWifConstants.sm_NamespaceManager);
                        if (TFnodes.Count > 0)
                        {
                            XmlElement TFNode = TFnodes.Item(0) as XmlElement;
                            //Add TextRectID and PageType to TextFlow
                            XmlAttribute textrectidpropAttrib = this.mXmlDocument.CreateAttribute("textrectid");
                            textrectidpropAttrib.Value = textRectId;
                            TFNode.Attributes.Append(textrectidpropAttrib);

                            string pagetype = "";
                            if (TextFlowIDPageTypes.ContainsKey(textRectId))
                            {
                                pagetype = TextFlowIDPageTypes[textRectId];
                            }
                            XmlAttribute PTpropAttrib = this.mXmlDocument.CreateAttribute("pagetype");
                            PTpropAttrib.Value = pagetype;
                            TFNode.Attributes.Append(PTpropAttrib);
                        }
                    }
                }


                result = true;
            }
            catch (Exception ex)
            {
                // Walks the whole inner-exception chain so that wrapped causes are reported too.
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    Debug.WriteLine(e.Message);
                    if (mDebugStatus)
                        Log.User.Warn(e.Message);

                }
                result = false;
            }
            return result;
        }

        internal XmlDocument GetXmlDocument()
        {
            return this.mXmlDocument;
        }

        /// <summary>
        /// Reads the file as UTF-8 and handles only lines that open a statement or hold a complete
        /// one; closing lines and other text at top level are skipped. ProcessMifElement parses
        /// each handled statement together with its whole subtree and advances the same reader, so
        /// the next ReadLine here returns the line after that statement.
        /// </summary>
        private void ProcessMifFile(XmlElement rootElement, string mifFile)
        {
            using (StreamReader streamReader = new StreamReader(mifFile, System.Text.Encoding.UTF8))
            {
                string line;
                while ((line = streamReader.ReadLine()) != null)
                {
                    // Trimming and cutting after the last '>' removes trailing # comments before
                    // the patterns are tested.
                    line = CleanMifLine(line);
                    if (mOpenElement.Match(line).Success || mSingleElement.Match(line).Success)
                    {
                        XmlElement element;

                        string elementName = GetElementName(line);
                        // MIFEncoding is checked before the statement is parsed. That way the file
                        // encoding, and the current encoding that each Para resets to, are known
                        // for every later statement. The value is compared against three fixed
                        // language strings; any other value, including a missing one, falls back
                        // to FrameRoman.
                        if (0 == String.Compare(elementName, "MIFEncoding", StringComparison.Ordinal))
                        {
                            // Null when the line has no quoted text. A null never compares equal,
                            // so it also ends in the FrameRoman fallback.
                            string raw = GetRawMifString(line);

                            if (0 == String.Compare(raw, "日本語", StringComparison.OrdinalIgnoreCase))
                            {
                                this.mMifFileEncoding = FrameEncoding.ShiftJIS;
                            }
                            else if (0 == String.Compare(raw, "中文", StringComparison.OrdinalIgnoreCase))
                            {
                                this.mMifFileEncoding = FrameEncoding.BIG5;
                            }
                            else if (0 == String.Compare(raw, "한국어", StringComparison.OrdinalIgnoreCase))
                            {
                                this.mMifFileEncoding = FrameEncoding.KSC5601;
                            }
                            else
                            {
                                Debug.Assert(false);
                                this.mMifFileEncoding = FrameEncoding.FrameRoman;
                            }
                            mCurrentEncoding = this.mMifFileEncoding;
                        }

                        element = this.ProcessMifElement(mifFile, this.mXmlDocument, line, streamReader);
                        if (element != null)
                        {
                            // Wrapped in a FontCatalog only after its subtree is complete, so the
                            // catalog sees every font definition.
                            if (0 == String.Compare(elementName, "FontCatalog", StringComparison.Ordinal))
                            {
                                this.mFontCatalog = new FontCatalog(element);
                            }
                            // Null results, such as ignored statements, are not appended.
                            rootElement.AppendChild(element);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses one statement starting at line. For a multi-line statement it reads further lines
        /// from reader up to the matching closing line, recursing for each child. Statements with
        /// special meaning go to handlers that also update the shared parse state; everything else
        /// becomes a plain element. Returns null for ignored statements and for lines with no
        /// statement name. Any exception is written to debug output, and whatever result held at
        /// that point is returned.
        /// </summary>
        private XmlElement ProcessMifElement(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            XmlElement result = null;
            string name = GetElementName(line);
            string value = string.Empty;

            // For these statements the value stays empty; the existing comment explains why.
            if (null != name && smExcludeValueParse.ContainsKey(name))
            {
                // don't parse this value
                // this string may have something like a \` in it, which will break the message
                // we don't need to parse this or re-print it either.
                // this fix is to handle situations like russian mif where the keyboardset has control string with escaped backticks.
            }
            else
            {
                // Decoded using the font state as it stands before this statement's own handling
                // changes it.
                value = GetElementValue(line);
            }

            try
            {
                // A new Para starts from clean state. An active character tag, its overrides and
                // the last Font snapshot are dropped; carried markers are cleared; fonts and
                // encodings fall back to the file defaults; and the inherited font is forgotten.
                // The paragraph's own PgfTag and PgfFont children, parsed through the generic
                // branch below, then set the state again.
                if (0 == String.Compare(name, "Para", StringComparison.Ordinal))
                {
                    if (mStyleName != String.Empty)
                    {
                        mStyleName = String.Empty;
                        this.mOverrides.Clear();
                        this.mLastFontElementInfo.Clear();
                    }

                    this.mMarkerElements.Clear();
                    this.ResetCurrents();

                    this.mInheritedFont = null;
                }
                else if (IsPathElement(name))
                {
                    // This was a <path>filename</path> type element so clean up the file path
                    value = DecodeFramePath(mifFile, value);
                }

                // Excluded statements still have their lines consumed, so the reader ends on their
                // closing line just as it would for a parsed statement.
                if (null != name && smExcludeMifElements.ContainsKey(name))
                {
                    // we want to merely scan over these and not store them.
                    this.IgnoreMifElement(mifFile, line, reader);
                }
                else if (0 == string.Compare(name, mElementDefCatalog, StringComparison.Ordinal))
                {
                    // Each dedicated handler receives the opening line, reads its own children and
                    // consumes its own closing line.
                    result = this.ProcessElementDefCatalogElement(mifFile, documentInstance, line, reader);
                    Debug.Assert(result != null);
                }
                else if (0 == string.Compare(name, mParaLineElement, StringComparison.Ordinal))
                {
                    result = this.ProcessParaLineElement(mifFile, documentInstance, line, reader);
                    Debug.Assert(result != null);
                }
                else if (0 == string.Compare(name, mTableElement, StringComparison.Ordinal))
                {
                    result = this.ProcessTableElement(mifFile, documentInstance, line, reader);
                    Debug.Assert(result != null);
                }
                else if (0 == string.Compare(name, "PgfFont", StringComparison.Ordinal))
                {

                    // A paragraph-level font. ProcessFontElement records its property values as
                    // the paragraph's font rather than as overrides.
                    result = this.ProcessFontElement(mifFile, documentInstance, line, reader);
                    Debug.Assert(result != null);
                }
                else if (0 == string.Compare(name, "PgfCatalog", StringComparison.Ordinal))
                {
                    result = this.ProcessPgfCatalog(mifFile, documentInstance, line, reader);
                    Debug.Assert(result != null);
                }
                else if (0 == string.Compare(name, "PgfTag", StringComparison.Ordinal))
                {
                    // A paragraph tag clears the character tag, overrides, the last Font snapshot
                    // and carried markers before ProcessPgfTag loads the new paragraph's font.
                    this.mStyleName = string.Empty;
                    this.mOverrides.Clear();
                    this.mLastFontElementInfo.Clear();
                    this.mMarkerElements.Clear();
                    result = this.ProcessPgfTag(documentInstance, line);
                    Debug.Assert(result != null);
                }
                else if (0 == string.Compare(name, "CombinedFontCatalog", StringComparison.Ordinal))
                {
                    result = this.ProcessCombinedFontCatalog(mifFile, documentInstance, line, reader);
                    Debug.Assert(result != null);
                }
                else if (0 == string.Compare(name, "MTypeName", StringComparison.Ordinal))
                {
                    // Created directly from the line; no child lines are read for it.
                    result = CreateXmlElement(documentInstance, name, value);
                }
                else if (0 == string.Compare(name, "DocFileInfo", StringComparison.Ordinal))
                {
                    // This information triggers Frame to scan the file to determine the current version.
                    // It can take an extremely long time to scan the file if it is large because each element must be handled until
                    // the version is determined.
                    // so for now, ignore this information
                    result = CreateXmlElement(documentInstance, name, value);

                    Debug.Assert(result != null);

                    // Reads and discards lines up to the first closing line, so none of this
                    // statement's children become elements.
                    do
                    {
                        line = reader.ReadLine();
                        line = CleanMifLine(line);
                    } while (false == mCloseElement.Match(line).Success);
                }
                else if ((0 == string.Compare(name, "ImportFileDI", StringComparison.Ordinal)) ||
                         (0 == string.Compare(name, "PosterFileDI", StringComparison.Ordinal)))
                {
                    // The value of this element is the relative file path to another file, so we need to recalculate
                    string cleansedValue = value;
                    // An empty value is kept as it is. Otherwise DecodeFramePath would combine it
                    // with the MIF file's directory.
                    if (value.Length > 0)
                    {
                        cleansedValue = DecodeFramePath(mifFile, value);
                    }
                    result = CreateXmlElement(documentInstance, name, cleansedValue);
                }
                else if (mFrameInlineImage.Match(line).Success)
                {
                    // Frame imports all images as inset graphics into the MIF file
                    // so we have to rescan these images to grab the image data and keep it for later processing
                    return CreateFrameImageXmlElement(documentInstance, line, reader);
                }
                else if (0 == String.Compare(name, "TiSrcFile", StringComparison.Ordinal))
                {
                    // The decoded inset source becomes the base for resolving cross-reference
                    // files until the matching TextInsetEnd pops it.
                    string tiSrcFile = DecodeFramePath(mifFile, value);
                    this.mBasePath.Add(tiSrcFile);
                    result = CreateXmlElement(documentInstance, name, tiSrcFile);
                    Debug.Assert(result != null);
                }
                else if (0 == string.Compare(name, "TextInsetEnd", StringComparison.Ordinal))
                {
                    // Pops the base pushed by the latest TiSrcFile, so later cross-references
                    // resolve against the enclosing file again.
                    this.mBasePath.RemoveAt(mBasePath.Count - 1);
                    result = CreateXmlElement(documentInstance, name, value);
                    Debug.Assert(result != null);
                }
                else if (0 == string.Compare(name, "Char", StringComparison.Ordinal) &&
                    0 != string.Compare(value, "HardReturn", StringComparison.Ordinal))
                {
                    // A Char other than HardReturn is rewritten as a String statement and parsed
                    // again, so characters reach the output as ordinary text. For a Tab, the map
                    // supplies its escaped content, the synthetic String line is split into the
                    // name String and that content, and GetElementValue unescapes it with the
                    // current font. A Char name missing from the map becomes a single space;
                    // HardReturn falls through and stays a Char element.
                    string charValue = GetCharValue(value);
                    string elementString = String.Format(@"<String `{0}'>", charValue.ToString());
                    string newName = GetElementName(elementString);
                    string newValue = GetElementValue(elementString);
                    result = CreateXmlElement(documentInstance, newName, newValue);
                }
                else if (mSingleElement.Match(line).Success)
                {
                    // A one-line statement becomes an element with no children.
                    result = CreateXmlElement(documentInstance, name, value);
                    Debug.Assert(result != null);
                }
                else if (mOpenElement.Match(line).Success)
                {
                    // Any other multi-line statement. Each line up to the parent's closing line is
                    // parsed recursively and appended. Nested multi-line children consume their
                    // own closing lines, so this loop only ever stops on its own.
                    result = CreateXmlElement(documentInstance, name, value);
                    Debug.Assert(result != null);
                    line = reader.ReadLine();
                    line = CleanMifLine(line);

                    for (; mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                            line = reader.ReadLine(), line = CleanMifLine(line))
                    {
                        System.Xml.XmlElement childElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                        if (childElement != null)
                        {
                            result.AppendChild(childElement);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Each message in the exception chain goes to debug output only. The partly built
                // result, or null, is then returned, and the caller continues with the next line.
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    Debug.WriteLine(e.Message);
                }
                Debug.Assert(false);
            }

            return result;
        }

        /// <summary>
        /// Consumes a statement without building anything. A one-line statement needs no further
        /// reading. A multi-line one has its lines read, recursing into nested statements, up to
        /// its own closing line, which leaves the reader where a parsed statement would have left
        /// it.
        /// </summary>
        private void IgnoreMifElement(string mifFile, string line, StreamReader reader)
        {
            try
            {
                if (mOpenElement.Match(line).Success)
                {
                    line = reader.ReadLine();
                    line = CleanMifLine(line);

                    for (; mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                            line = reader.ReadLine(), line = CleanMifLine(line))
                    {
                        this.IgnoreMifElement(mifFile, line, reader);
                    }
                }
            }
            catch (Exception ex)
            {
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    Debug.WriteLine(e.Message);
                }
                Debug.Assert(false);
            }

        }

        /// <summary>
        /// Returns the mapped content for a Char name, or a single space when the name is not in
        /// the map.
        /// </summary>
        private static string GetCharValue(string value)
        {
            string result = " ";

            if (smCharStringsMap.ContainsKey(value))
            {
                result = smCharStringsMap[value];
            }

            return result;
        }

        /// <summary>
        /// Returns null for lines that neither open nor hold a whole statement, such as closing
        /// lines and inset data lines. Callers rely on that null to skip those lines.
        /// </summary>
        private static string GetElementName(string line)
        {
            string result = null;
            if (mOpenElement.Match(line).Success || mSingleElement.Match(line).Success)
            {
                result = mElementNamePart1.Match(line).Value;
                result = mElementNamePart2.Match(result).Value;
            }
            return result;
        }

        /// <summary>
        /// Returns the text between the statement name and the last '&gt;', trimmed at both ends.
        /// For an FSize line holding 12.0 pt, the steps give the name plus value, then the value
        /// with a leading space, then "12.0 pt". A value wrapped in a backtick and a quote loses
        /// the wrapper and is unescaped with a font chosen by statement name. Lines with no '&gt;',
        /// such as opening lines, give an empty string.
        /// </summary>
        private string GetElementValue(string line)
        {
            string result = string.Empty;

            // A line that is only the MIF empty string has no value.
            if (line == FrameEmptyString)
            {
                return string.Empty;
            }

            if (mElementValuePart1.Match(line).Success)
            {
                result = mElementValuePart1.Match(line).Value;
                // Drops the final '>' so that only name and value remain.
                result = result.Remove(result.Length - 1, 1);
                result = mElementValuePart2.Match(result).Value;
                result = mElementValuePart3.Match(result).Value;
                result = mElementValuePart4.Match(result).Value;
                result = mElementValuePart5.Match(result).Value;
                // Only values fully wrapped in a backtick and a straight quote are treated as
                // strings. Numbers, keywords and values with units pass through trimmed but
                // otherwise unchanged.
                if (result.Length > 0 && result[0] == '`' && result[result.Length - 1] == '\'')
                {
                    string encoding;
                    string strippedResult = result.Substring(1, result.Length - 2);

                    string name = GetElementName(line);
                    if ((0 == String.Compare(name, "String", StringComparison.OrdinalIgnoreCase)) ||
                        (0 == String.Compare(name, "MText", StringComparison.OrdinalIgnoreCase)) ||
                        (0 == String.Compare(name, "PgfNumFormat", StringComparison.OrdinalIgnoreCase)))
                    {
                        encoding = this.mCurrentAppliedFont;
                    }
                    else if (0 == String.Compare(name, "PgfNumString", StringComparison.OrdinalIgnoreCase))
                    {
                        encoding = this.mCurrentAppliedParaNumFont;
                    }
                    else
                    {
                        encoding = string.Empty;
                    }

                    result = CharacterSet.UnescapeMifUnicode(strippedResult, encoding);

                }
                // Guards the case where the unescaping step returns null, so callers always get a
                // string.
                if (null == result)
                {
                    result = string.Empty;
                }
            }
            return result;
        }

        private static byte[] GetMifBytes(string mifString, int mifFileVersion)
        {
            byte[] mifBytes;
            if (mifFileVersion > 7)
            {
                mifBytes = System.Text.Encoding.Unicode.GetBytes(mifString);
            }
            else
            {
                mifBytes = System.Text.Encoding.Default.GetBytes(mifString);
            }
            return mifBytes;
        }

        /// <summary>
        /// Creates an element in the default namespace. The value goes into its value attribute
        /// unless it is null, empty or the MIF empty string. Returns null when name is null. For
        /// names in smUnitElements the value is normalised first. A single measurement in a
        /// recognised unit is converted to points and gets no units attribute. A value with several
        /// space-separated parts keeps its text, minus the final unit, and gets a units attribute
        /// naming that unit.
        /// </summary>
        private static XmlElement CreateXmlElement(XmlDocument documentInstance, string name, string value)
        {
            XmlElement resultXmlElement = null;

            if (null != name)
            {
                resultXmlElement = documentInstance.CreateElement(String.Empty, name, MifWifConstants.m_DefaultNameSpace);

                if (null != value && FrameEmptyString != value && String.Empty != value)
                {
                    // Names outside the unit list keep their value text exactly as extracted.
                    if (smUnitElements.Contains(name))
                    {
                        string units = null;
                        try
                        {
                            // Points
                            if (mUnitPoints.Match(value).Success)
                            {
                                // Points need no conversion. "12.0 pt" becomes 12.0 with no units
                                // attribute, while "10 pt 20 pt" becomes "10 pt 20" with units pt.
                                value = value.Remove(value.Length - 3, 3);
                                // for some reason elements listed in the unit elements list
                                // can have 2 values the second of which looks like a reference to
                                // another element. If there is an unknown unit attached to this 
                                // element attribute, export the unknown.
                                // ex.
                                //     <Point 23.500 pt 0.0"
                                //     in this example the 0.0" is a reference that should just be exported
                                // instead of interpreted as a unit value
                                string[] tsplit = value.Split(' ');
                                if (tsplit.Length > 1) units = "pt";
                            }
                            // Centimeters
                            else if (mUnitCentimeters.Match(value).Success)
                            {
                                value = value.Remove(value.Length - 3, 3);
                                // for some reason elements listed in the unit elements list
                                // can have 2 values the second of which looks like a reference to
                                // another element. If there is an unknown unit attached to this 
                                // element attribute, export the unknown.
                                // ex.
                                //     <Point 23.500 pt 0.0"
                                //     in this example the 0.0" is a reference that should just be exported
                                // instead of interpreted as a unit value
                                string[] tsplit = value.Split(' ');
                                // The multi-part case keeps the text and records the unit; only a
                                // single part is converted.
                                if (tsplit.Length > 1) units = "cm";
                                else
                                {
                                    // do conversion, no need to use units attribute
                                    double pointValue = Units.Convert(FrameUtils.StringToDouble(value), Unit.CENTIMETER, Unit.POINT);
                                    // "1.0 cm" has one part, so Units.Convert turns it into
                                    // points, and the number is written back as text. The point
                                    // value needs no units attribute.
                                    value = FrameUtils.ConvertToString(pointValue);
                                }
                            }
                            // Millimeters
                            else if (mUnitMillimeters.Match(value).Success)
                            {
                                value = value.Remove(value.Length - 3, 3);
                                // for some reason elements listed in the unit elements list
                                // can have 2 values the second of which looks like a reference to
                                // another element. If there is an unknown unit attached to this 
                                // element attribute, export the unknown.
                                // ex.
                                //     <Point 23.500 pt 0.0"
                                //     in this example the 0.0" is a reference that should just be exported
                                // instead of interpreted as a unit value
                                string[] tsplit = value.Split(' ');
                                if (tsplit.Length > 1) units = "mm";
                                else
                                {
                                    // do conversion, no need to use units attribute
                                    double pointValue = Units.Convert(FrameUtils.StringToDouble(value), Unit.MILLIMETER, Unit.POINT);
                                    value = FrameUtils.ConvertToString(pointValue);
                                }
                            }
                            // Picas
                            else if (mUnitPicas.Match(value).Success)
                            {
                                value = value.Remove(value.Length - 3, 3);
                                // for some reason elements listed in the unit elements list
                                // can have 2 values the second of which looks like a reference to
                                // another element. If there is an unknown unit attached to this 
                                // element attribute, export the unknown.
                                // ex.
                                //     <Point 23.500 pt 0.0"
                                //     in this example the 0.0" is a reference that should just be exported
                                // instead of interpreted as a unit value
                                string[] tsplit = value.Split(' ');
                                if (tsplit.Length > 1) units = "pc";
                                else
                                {
                                    // do conversion, no need to use units attribute
                                    double pointValue = Units.Convert(FrameUtils.StringToDouble(value), Unit.PICA, Unit.POINT);
                                    value = FrameUtils.ConvertToString(pointValue);
                                }
                            }
                            // Dbl-Didots
                            else if (mUnitDidot.Match(value).Success)
                            {
                                value = value.Remove(value.Length - 3, 3);
                                // for some reason elements listed in the unit elements list
                                // can have 2 values the second of which looks like a reference to
                                // another element. If there is an unknown unit attached to this 
                                // element attribute, export the unknown.
                                // ex.
                                //     <Point 23.500 pt 0.0"
                                //     in this example the 0.0" is a reference that should just be exported
                                // instead of interpreted as a unit value
                                string[] tsplit = value.Split(' ');
                                if (tsplit.Length > 1) units = "dd";
                                else
                                {
                                    // do conversion, no need to use units attribute
                                    double pointValue = Units.Convert(FrameUtils.StringToDouble(value), Unit.DIDOT, Unit.POINT);
                                    value = FrameUtils.ConvertToString(pointValue);
                                }
                            }
                            // Ciceros
                            else if (mUnitCicero.Match(value).Success)
                            {
                                value = value.Remove(value.Length - 3, 3);
                                // for some reason elements listed in the unit elements list
                                // can have 2 values the second of which looks like a reference to
                                // another element. If there is an unknown unit attached to this 
                                // element attribute, export the unknown.
                                // ex.
                                //     <Point 23.500 pt 0.0"
                                //     in this example the 0.0" is a reference that should just be exported
                                // instead of interpreted as a unit value
                                string[] tsplit = value.Split(' ');
                                if (tsplit.Length > 1) units = "cc";
                                else
                                {
                                    // do conversion, no need to use units attribute
                                    double pointValue = Units.Convert(FrameUtils.StringToDouble(value), Unit.CICERO, Unit.POINT);
                                    value = FrameUtils.ConvertToString(pointValue);
                                }
                            }
                            // Inches
                            else if (value.EndsWith("\""))
                            {
                                // Sometimes this element could have a unit xpreesed as
                                // <BLOffset 555.745 pt 0.000">
                                string[] dqSplit = value.Split(' ');
                                // Inch values end in a double quote with no space before it. When
                                // the first space-separated part is itself an inch number, as in a
                                // coordinate list, only the last quote is removed and units
                                // becomes in.
                                if (dqSplit.Length > 1 && mUnitInches.Match(dqSplit[0]).Success)
                                {
                                    value = value.Remove(value.Length - 1, 1);
                                    // for some reason elements listed in the unit elements list
                                    // can have 2 values the second of which looks like a reference to
                                    // another element. If there is an unknown unit attached to this 
                                    // element attribute, export the unknown.
                                    // ex.
                                    //     <Point 23.500 pt 0.0"
                                    //     in this example the 0.0" is a reference that should just be exported
                                    // instead of interpreted as a unit value
                                    units = "in";
                                }
                                else if (mUnitInches.Match(value).Success)
                                {
                                    // A lone inch number is converted to points. A value like
                                    // "23.500 pt" followed by an inch part matches neither inch
                                    // test and is stored unchanged.
                                    value = value.Remove(value.Length - 1, 1);
                                    // do conversion, no need to use units attribute
                                    double pointValue = Units.Convert(FrameUtils.StringToDouble(value), Unit.INCH, Unit.POINT);
                                    value = FrameUtils.ConvertToString(pointValue);
                                }
                            }
                            // Q's
                            else if (mUnitQ.Match(value).Success)
                            {
                                // Q is one letter, so only two characters, the space and the Q,
                                // are removed.
                                value = value.Remove(value.Length - 2, 2);
                                // for some reason elements listed in the unit elements list
                                // can have 2 values the second of which looks like a reference to
                                // another element. If there is an unknown unit attached to this 
                                // element attribute, export the unknown.
                                // ex.
                                //     <Point 23.500 pt 0.0"
                                //     in this example the 0.0" is a reference that should just be exported
                                // instead of interpreted as a unit value
                                string[] tsplit = value.Split(' ');
                                if (tsplit.Length > 1) units = "Q";
                                else
                                {
                                    // do conversion, no need to use units attribute
                                    double pointValue = Units.Convert(FrameUtils.StringToDouble(value), Unit.Q, Unit.POINT);
                                    value = FrameUtils.ConvertToString(pointValue);
                                }
                            }

                            // only set units attribute for values that should be set
                            if (null != units && String.Empty != value)
                            {
                                // A units attribute is written only for the multi-part cases
                                // above, and only while the value is still non-empty.
                                resultXmlElement.SetAttribute(MifWifConstants.m_UnitsAttribute, units);
                            }
                        }
                        catch (Exception e)
                        {
                            // A conversion failure is logged to the user log as fatal, with every
                            // inner exception, and then rethrown to the caller.
                            for (Exception e2 = e; e2 != null; e2 = e2.InnerException)
                            {
                                Log.User.Fatal(e2.Message);
                            }
                            throw;
                        }
                    }

                    // The attribute is written after any unit handling, so it holds the normalised
                    // text.
                    if (null != value && String.Empty != value)
                    {
                        resultXmlElement.SetAttribute(MifWifConstants.m_ValueAttribute, value);
                    }
                }
            }
            return resultXmlElement;
        }

        /// <summary>
        /// For an inset data line that begins with '=' but is not an end line, creates a facet
        /// element whose type attribute is the text after '='. It then reads lines up to the next
        /// line starting with =End and records only the type. The reader is left on that end line,
        /// and the enclosing loop reads past it. End lines themselves return null.
        /// </summary>
        private static XmlElement CreateFrameImageXmlElement(XmlDocument documentInstance, string line, StreamReader reader)
        {
            XmlElement resultXmlElement = null;
            if (mFrameInlineImage.Match(line).Success &&
                !mImportObjectEndInset.Match(line).Success && !mImageEnd.Match(line).Success)
            {
                // do for all subsequent lines until = end
                string type = line.Remove(0, 1);
                resultXmlElement = documentInstance.CreateElement(string.Empty, MifWifConstants.m_FacetElement, MifWifConstants.m_DefaultNameSpace);
                resultXmlElement.SetAttribute("type", type);
                // Lines are read from the shared reader, so the inset's data lines are consumed
                // here and are never seen as statements by the caller.
                line = reader.ReadLine();
                line = CleanMifLine(line);
                for (; mImageEnd.Match(line).Success == false;
                        line = reader.ReadLine(), line = CleanMifLine(line))
                {
                    if (mImageContent.Match(line).Success)
                    {
                    }
                }
            }
            return resultXmlElement;
        }

        /// <summary>
        /// Parses the element definition catalog. Once the subtree is built, it records for each
        /// element tag which attribute holds a unique id and which holds an id reference. The
        /// catalog therefore has to be read before the structured elements and cross-references
        /// that use these maps. A later definition with the same tag replaces the earlier entry.
        /// </summary>
        private XmlElement ProcessElementDefCatalogElement(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            string name = GetElementName(line);
            string value = GetElementValue(line);

            XmlElement result = CreateXmlElement(documentInstance, name, value);

            if (0 == string.Compare(name, mElementDefCatalog, StringComparison.Ordinal))
            {
                for (line = reader.ReadLine();
                     mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                     line = reader.ReadLine(), line = CleanMifLine(line))
                {
                    name = GetElementName(line);
                    value = GetElementValue(line);

                    XmlElement childElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                    if (childElement != null)
                    {
                        result.AppendChild(childElement);
                    }
                }
            }

            // Only ElementDef elements directly under the catalog are examined.
            XmlNodeList EDElements = result.SelectNodes("wwmif:ElementDef", MifWifConstants.sm_NamespaceManager);

            if (EDElements.Count > 0)
            {
                foreach (XmlElement EDEle in EDElements)
                {
                    XmlElement EDTagEle = EDEle.SelectSingleNode("./wwmif:EDTag", MifWifConstants.sm_NamespaceManager) as XmlElement;
                    if (EDTagEle != null)
                    {
                        string path = EDTagEle.GetAttribute("value");
                        // The attribute type selects the definition, and its name is then read
                        // from the EDAttrName sibling of the matching EDAttrType. With several
                        // attributes of that type, SelectSingleNode takes the first in document
                        // order.
                        XmlElement UIDAttribValueEle = EDEle.SelectSingleNode("wwmif:EDAttrDefinitions/wwmif:EDAttrDef/wwmif:EDAttrType[@value = 'FAttrUniqueId']", MifWifConstants.sm_NamespaceManager) as XmlElement;
                        if (UIDAttribValueEle != null)
                        {
                            XmlElement UIDAttribNameEle = UIDAttribValueEle.SelectSingleNode("../wwmif:EDAttrName", MifWifConstants.sm_NamespaceManager) as XmlElement;
                            if (UIDAttribNameEle != null)
                            {
                                // The indexer overwrites, so a repeated tag keeps the last
                                // definition's attribute name.
                                this.mElementToIDAttributes[path] = UIDAttribNameEle.GetAttribute("value");
                            }
                        }
                        XmlElement UIDRefAttribValueEle = EDEle.SelectSingleNode("wwmif:EDAttrDefinitions/wwmif:EDAttrDef/wwmif:EDAttrType[@value = 'FAttrUniqueIdRef']", MifWifConstants.sm_NamespaceManager) as XmlElement;
                        if (UIDRefAttribValueEle != null)
                        {
                            XmlElement UIDAttribNameEle = UIDRefAttribValueEle.SelectSingleNode("../wwmif:EDAttrName", MifWifConstants.sm_NamespaceManager) as XmlElement;
                            if (UIDAttribNameEle != null)
                            {
                                this.mElementToIDRefAttributes[path] = UIDAttribNameEle.GetAttribute("value");
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Parses a ParaLine and groups its children into TextRun elements. Each run is opened by
        /// OpenTextRunElement with a snapshot of the current character tag, overrides, conditions,
        /// open links and carried markers. Statements that change that state (Font, Conditional,
        /// XRef, XRefEnd) end the current run and open a new one after the change, so each snapshot
        /// describes the text inside its run. A Char gets a run of its own. A one-line ParaLine
        /// yields an element with no children.
        /// </summary>
        private XmlElement ProcessParaLineElement(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            XmlElement result = null;
            string name = GetElementName(line);
            string value = GetElementValue(line);
            if (name == mParaLineElement)
            {
                result = CreateXmlElement(documentInstance, name, value);
                if (mSingleElement.Match(line).Success == false)
                {
                    line = reader.ReadLine();
                    line = CleanMifLine(line);

                    XmlElement textRunElement = null;
                    for (; mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                           line = reader.ReadLine(), line = CleanMifLine(line))
                    {
                        name = GetElementName(line);

                        // Runs are opened lazily, so the first child after a closed run gets a
                        // fresh snapshot. A run opened here is appended even when a state-changing
                        // statement ends it at once, holding only the snapshot.
                        if (textRunElement == null)
                        {
                            textRunElement = this.OpenTextRunElement(documentInstance);
                        }
                        // Font is matched case-insensitively here, unlike the other branches.
                        if (0 == String.Compare(name, mFontElement, true))
                        {
                            textRunElement = this.CloseTextRunElement(textRunElement);
                            result.AppendChild(textRunElement);

                            // Processed between ending and reopening the run, so the new run
                            // reflects the font change. The Font element itself becomes the first
                            // child of that run.
                            XmlElement fontElement = this.ProcessFontElement(mifFile, documentInstance, line, reader);

                            textRunElement = this.OpenTextRunElement(documentInstance);
                            textRunElement.AppendChild(fontElement);

                        }
                        else if (name == mConditionalElement)
                        {
                            // Conditions are replaced, not merged: the set is cleared before the
                            // Conditional element refills it, and the run opened afterwards lists
                            // exactly the new names.
                            mConditions.Clear();
                            textRunElement = this.CloseTextRunElement(textRunElement);
                            result.AppendChild(textRunElement);


                            XmlElement conditionElement = this.ProcessConditionalElement(mifFile, documentInstance, line, reader);

                            textRunElement = this.OpenTextRunElement(documentInstance);
                            textRunElement.AppendChild(conditionElement);

                        }
                        else if (name == mUnConditionalElement)
                        {
                            // Unconditional clears the conditions, but the current run was opened
                            // with the old ones. The statement is appended to that run and the run
                            // is ended, so the next child opens a run with no conditions.
                            mConditions.Clear();

                            XmlElement unConditionalElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                            if (null != unConditionalElement)
                            {
                                textRunElement.AppendChild(unConditionalElement);

                                textRunElement = this.CloseTextRunElement(textRunElement);
                                result.AppendChild(textRunElement);
                                textRunElement = null;
                            }
                        }
                        else if (name == mCharElement)
                        {
                            // A Char sits alone in its run. The run is closed and cleared right
                            // away, so the following text opens a new run with the same state.
                            textRunElement = this.CloseTextRunElement(textRunElement);
                            result.AppendChild(textRunElement);


                            XmlElement charElement = this.ProcessCharElement(mifFile, documentInstance, line, reader);

                            textRunElement = this.OpenTextRunElement(documentInstance);
                            textRunElement.AppendChild(charElement);

                            textRunElement = this.CloseTextRunElement(textRunElement);
                            result.AppendChild(textRunElement);

                            textRunElement = null;
                        }
                        else if (name == mElementBeginElement)
                        {
                            // Structured element boundaries stay inside the current run, because
                            // they change no font or condition state.
                            XmlElement elementBeginElement = this.ProcessElementBegin(mifFile, documentInstance, line, reader);
                            textRunElement.AppendChild(elementBeginElement);

                        }
                        else if (name == mMarkerElement)
                        {
                            // Frame always seems to use a depricated paragraph format for
                            // the markers and the two paragraph formats here (and below after the children are processed)
                            // are maintained because the font info must be restored
                            string markerFont = this.mCurrentAppliedFont;
                            FrameEncoding markerEncoding = this.mCurrentEncoding;

                            // The font and encoding are restored only when the marker produced an
                            // element; if it produced null, any change made while reading it is
                            // kept.
                            XmlElement markerElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                            if (markerElement != null)
                            {
                                // Only want to add markers that are of MType 8
                                // so look at MType value
                                XmlElement MTypeElement = null;
                                string MTypeValue = String.Empty;

                                MTypeElement = markerElement.SelectSingleNode("wwmif:MType", MifWifConstants.sm_NamespaceManager) as XmlElement;

                                if (MTypeElement != null) { if (MTypeElement.HasAttribute("value")) { MTypeValue = MTypeElement.GetAttribute("value"); } }

                                // Only MType 8 markers are carried, yet every marker is still
                                // appended to the current run. The stored copy is a detached
                                // clone, so it can be cloned again into later runs.
                                if (MTypeElement != null && MTypeValue == "8")
                                {
                                    // Frame can use demoted marker elements as descendants of Para elements
                                    // so to keep structural information in our XML, do not just bubble these
                                    // markers up to the ParaLine element level, but as many levels as there are ancestors
                                    // so as we process the tree structure, we will copy the marker into the marker vector
                                    // so as to recreate our tree structure as with locally assigned markers
                                    this.mMarkerElements.Add(markerElement.CloneNode(true));
                                }
                                textRunElement.AppendChild(markerElement);

                                this.mCurrentAppliedFont = markerFont;
                                this.mCurrentEncoding = markerEncoding;
                            }

                        }
                        else if (name == mXRefElement)
                        {
                            // The run before the cross-reference is ended first.
                            // ProcessXRefElement pushes the new link, so the run opened after it,
                            // which holds the XRef element, includes a clone of that link.
                            textRunElement = this.CloseTextRunElement(textRunElement);
                            result.AppendChild(textRunElement);

                            XmlElement xrefElement = this.ProcessXRefElement(mifFile, documentInstance, line, reader);

                            textRunElement = this.OpenTextRunElement(documentInstance);
                            textRunElement.AppendChild(xrefElement);

                        }
                        else if (name == mXRefEndElement)
                        {
                            // Removes the newest open link before the next run is opened, so text
                            // after XRefEnd is no longer linked. With no open links, nothing is
                            // removed.
                            if (this.mXRefLinkElements.Count > 0)
                            {
                                if (this.mXRefLinkElements.Count == 1)
                                {
                                    this.mXRefLinkElements.Clear();
                                }
                                else
                                {
                                    this.mXRefLinkElements.RemoveAt(this.mXRefLinkElements.Count - 1);
                                }
                            }

                            textRunElement = this.CloseTextRunElement(textRunElement);
                            result.AppendChild(textRunElement);

                            XmlElement xrefEndElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                            // When XRefEnd produces no element, the previous run stays current
                            // even though it has already been appended, so later children go into
                            // it.
                            if (xrefEndElement != null)
                            {
                                textRunElement = this.OpenTextRunElement(documentInstance);
                                textRunElement.AppendChild(xrefEndElement);
                            }
                        }
                        else
                        {
                            // Any other statement is appended to the current run without changing
                            // run boundaries.
                            XmlElement childElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                            if (childElement != null)
                            {
                                textRunElement.AppendChild(childElement);
                            }
                        }
                    }
                    // Appends the last open run, so trailing text after the final state change is
                    // kept.
                    if (textRunElement != null)
                    {
                        textRunElement = this.CloseTextRunElement(textRunElement);
                        result.AppendChild(textRunElement);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the PgfCatalog subtree and rebuilds the paragraph format list from its Pgf
        /// children. A new catalog replaces the old list completely. Nested PgfTag and PgfFont
        /// statements inside each Pgf pass through their usual handlers, so the current-font fields
        /// change while the catalog is read; the next Para resets them.
        /// </summary>
        private XmlElement ProcessPgfCatalog(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            string name = GetElementName(line);
            string value = GetElementValue(line);

            XmlElement result = CreateXmlElement(documentInstance, name, value);
            // Cleared before any child is read, so lookups made while the catalog is being parsed
            // see only formats already added from it.
            this.mParagraphFormats.Clear();

            line = reader.ReadLine();
            line = CleanMifLine(line);
            for (;
                 mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                 line = reader.ReadLine(), line = CleanMifLine(line))
            {
                name = GetElementName(line);

                XmlElement childElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                if (0 == string.Compare(name, "Pgf", StringComparison.Ordinal))
                {
                    ParagraphFormat paraFormat = new ParagraphFormat(childElement, MifWifConstants.sm_NamespaceManager);
                    // Formats without a tag cannot be found by name, so they are not stored,
                    // though their elements still appear in the output.
                    if (!String.IsNullOrEmpty(paraFormat.PgfTag))
                    {
                        this.mParagraphFormats.Add(paraFormat);
                    }
                }

                if (childElement != null)
                {
                    result.AppendChild(childElement);
                }
            }
            return result;
        }

        /// <summary>
        /// Selects the paragraph format named by the tag and makes its font both the paragraph font
        /// and the applied font. Family, combined font and number font are taken only when
        /// non-empty, so missing values leave earlier settings in place. If no format has that tag,
        /// only the format reference and the explicit paragraph values are cleared.
        /// </summary>
        private XmlElement ProcessPgfTag(XmlDocument documentInstance, string line)
        {
            string name = GetElementName(line);
            string value = GetElementValue(line);

            XmlElement result = null;
            if (String.Compare(name, "PgfTag", true) == 0)
            {
                result = CreateXmlElement(documentInstance, name, value);

                // Looked up in the most recent PgfCatalog, so a tag is resolved only if its
                // catalog came earlier in the file.
                ParagraphFormat paraFormat = mParagraphFormats.GetNamedParagraphFormat(value);

                this.mCurrentParagraphFormat = paraFormat;
                this.mCurrentParagraphFontValues.Clear();

                if (paraFormat != null)
                {
                    // The encoding is applied whenever the format exists, even if its family is
                    // empty.
                    this.mCurrentEncoding = paraFormat.FEncoding;

                    if (paraFormat.FFamily != String.Empty)
                    {
                        this.mCurrentAppliedFont = paraFormat.FFamily;
                        this.mCurrentParagraphFont = paraFormat.FFamily;
                        this.mCurrentParagraphFontEncoding = paraFormat.FEncoding;
                    }

                    if (paraFormat.FCombinedFontName != String.Empty)
                    {
                        this.mCurrentAppliedCombinedFont = paraFormat.FCombinedFontName;
                        this.mCurrentParagraphCombinedFont = paraFormat.FCombinedFontName;
                    }

                    if (paraFormat.PgfNumberFont != String.Empty)
                    {
                        this.mCurrentAppliedParaNumFont = paraFormat.PgfNumberFont;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads a two-level catalog. Each child is taken as a multi-line definition whose lines
        /// are one-line statements, created with CreateXmlElement directly instead of
        /// ProcessMifElement, so nothing deeper is parsed. Name, base family, western family and
        /// base encoding are copied into a CombinedFontDefinition stored by name; a later
        /// definition with the same name replaces the earlier one.
        /// </summary>
        private XmlElement ProcessCombinedFontCatalog(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            string name = GetElementName(line);
            string value = GetElementValue(line);

            XmlElement result = CreateXmlElement(documentInstance, name, value);

            line = reader.ReadLine();
            line = CleanMifLine(line);
            for (;
                 mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                 line = reader.ReadLine(), line = CleanMifLine(line))
            {
                // A new definition for each catalog entry. Fields that its lines do not set keep
                // their default values.
                CombinedFontDefinition cfontDef = new CombinedFontDefinition();
                name = GetElementName(line);
                value = GetElementValue(line);
                XmlElement fontDefElement = CreateXmlElement(documentInstance, name, value);

                line = reader.ReadLine();
                line = CleanMifLine(line);
                for (;
                    mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                    line = reader.ReadLine(), line = CleanMifLine(line))
                {
                    name = GetElementName(line);
                    value = GetElementValue(line);

                    XmlElement childElement = CreateXmlElement(documentInstance, name, value);
                    // Only these four names feed the definition; every line, including these, is
                    // also added as a child element.
                    if (String.Compare(name, "CombinedFontName", true) == 0)
                    {
                        value = GetElementValue(line);
                        cfontDef.Name = value;
                    }
                    else if (String.Compare(name, "CombinedFontBaseFamily", true) == 0)
                    {
                        value = GetElementValue(line);
                        cfontDef.BaseFamily = value;
                    }
                    else if (String.Compare(name, "CombinedFontWesternFamily", true) == 0)
                    {
                        value = GetElementValue(line);
                        cfontDef.WesternFamily = value;
                    }
                    else if (String.Compare(name, "CombinedFontBaseEncoding", true) == 0)
                    {
                        value = GetElementValue(line);
                        FrameEncoding enc = FrameUtils.GetFrameEncoding(value);
                        cfontDef.BaseEncoding = enc;
                    }

                    if (childElement != null)
                    {
                        fontDefElement.AppendChild(childElement);
                    }
                }
                if (fontDefElement != null)
                {
                    result.AppendChild(fontDefElement);
                }
                this.mCombinedFonts[cfontDef.Name] = cfontDef;
            }
            return result;
        }

        /// <summary>
        /// Parses a Font (character) or PgfFont (paragraph) statement. Every sub-statement becomes
        /// a child, and the shared font state is updated as each one is read, so later String
        /// values in the same ParaLine are decoded with the new font. Returns null for a one-line
        /// statement or for any other name. PgfFont values become the paragraph font. Font values
        /// become overrides unless no character tag is active and they equal the paragraph's value.
        /// </summary>
        private XmlElement ProcessFontElement(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            XmlElement result = null;
            string name = GetElementName(line);
            string value = GetElementValue(line);
            bool bForPara = false;

            if ((String.Compare(name, mFontElement, true) == 0) || (String.Compare(name, "PgfFont", true) == 0))
            {
                bForPara = (String.Compare(name, "PgfFont", true) == 0);
                if (mSingleElement.Match(line).Success == false)
                {
                    Dictionary<string, string> fontElementInfo = new Dictionary<string, string>();

                    result = CreateXmlElement(documentInstance, name, value);

                    line = reader.ReadLine();
                    line = CleanMifLine(line);

                    for (; mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                           line = reader.ReadLine(), line = CleanMifLine(line))
                    {
                        string subName = GetElementName(line);
                        string subValue = GetElementValue(line);

                        // A repeated sub-statement name keeps its last value in the snapshot.
                        fontElementInfo[subName] = subValue;


                        // A character tag replaces all earlier overrides. An empty tag returns the
                        // applied font, encoding and combined font to the paragraph's and forgets
                        // the inherited font. A named tag is looked up in the font catalog and,
                        // when found, its encoding, family and combined font are applied wherever
                        // the catalog gives them.
                        if (subName == "FTag")
                        {
                            this.mStyleName = subValue;
                            this.mOverrides.Clear();
                            if (subValue == String.Empty || null == subName)
                            {
                                this.mCurrentAppliedFont = this.mCurrentParagraphFont;
                                this.mCurrentEncoding = this.mCurrentParagraphFontEncoding;
                                this.mCurrentAppliedCombinedFont = this.mCurrentParagraphCombinedFont;
                                this.mInheritedFont = null;
                            }
                            else
                            {
                                // A tag that the catalog does not know leaves the applied font and
                                // encoding unchanged, though the style name is still set.
                                Font.Font font = this.mFontCatalog.GetFont(subValue);
                                if (null != font)
                                {
                                    this.SyncNestedFonts(font);

                                    string encoding = font.FEncoding;
                                    if (null != encoding)
                                    {
                                        this.mCurrentEncoding = FrameUtils.GetFrameEncoding(encoding);
                                    }
                                    string family = font.FFamily;
                                    if (null != family)
                                    {
                                        this.mCurrentAppliedFont = family;
                                    }
                                    string combinedFont = font.FCombinedFontName;
                                    if (null != combinedFont)
                                    {
                                        this.mCurrentAppliedCombinedFont = combinedFont;
                                    }
                                }
                            }
                        }
                        else if (String.Compare(subName, "FEncoding", true) == 0)
                        {
                            // A paragraph font also sets the paragraph encoding that an empty
                            // character tag later restores.
                            FrameEncoding enc = FrameUtils.GetFrameEncoding(subValue);
                            this.mCurrentEncoding = enc;
                            if (bForPara)
                            {
                                this.mCurrentParagraphFontEncoding = enc;
                            }
                        }
                        else if ((subName == "FColor" || subName == "FSize" || subName == "FFamily" || subName == "FAngle" ||
                            subName == "FWeight" || subName == "FCase" || subName == "FUnderlining" || subName == "FOverline" ||
                            subName == "FStrike" || subName == "FPosition") &&
                            String.Empty != subValue)
                        {
                            // Each property is normalised through CreateXmlElement, converting
                            // units to points, before comparison, but the override keeps the raw
                            // MIF text. Suppose PgfFont stored FSize 12.0. A Font with FSize 12.0
                            // pt and no tag normalises to 12.0, matches, and removes any FSize
                            // override. With 10.0 pt, the override becomes "10.0 pt". Empty values
                            // skip this branch.
                            string value2 = CreateXmlElement(documentInstance, subName, subValue).GetAttribute(MifWifConstants.m_ValueAttribute);

                            if (String.Compare(subName, "FFamily", true) == 0)
                            {
                                this.mCurrentAppliedFont = subValue;
                                if (bForPara)
                                {
                                    this.mCurrentParagraphFont = this.mCurrentAppliedFont;
                                }
                            }
                            if (bForPara)
                            {
                                this.mCurrentParagraphFontValues[subName] = value2;
                            }
                            else if (0 == String.Compare(this.mStyleName, String.Empty, StringComparison.Ordinal) &&
                                0 == string.Compare(value2, this.GetCurrentParagraphFontValue(subName), StringComparison.Ordinal))
                            {
                                // An untagged character font that repeats the paragraph value
                                // cancels any earlier override of that property instead of adding
                                // a new one.
                                this.mOverrides.Remove(subName);
                            }
                            else
                            {
                                this.mOverrides[subName] = subValue;

                                if (this.mInheritedFont != null)
                                {
                                    // The inherited font from the last tagged font is kept in step
                                    // with each override.
                                    this.mInheritedFont.Update(subName, subValue);
                                }
                            }
                        }
                        else if (String.Compare(subName, "FCombinedFontName", StringComparison.Ordinal) == 0)
                        {
                            // The combined font changes the applied value only; it is never
                            // written back to the paragraph.
                            this.mCurrentAppliedCombinedFont = subValue;
                        }

                        // Every sub-statement, including those interpreted above, is also parsed
                        // normally so it appears in the output.
                        XmlElement childElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                        if (childElement != null)
                        {
                            result.AppendChild(childElement);
                        }
                    }
                    // A paragraph font always drops carried markers, while a character font drops
                    // them only when it differs from the previous snapshot.
                    if (bForPara)
                    {
                        this.mMarkerElements.Clear();
                    }
                    else
                    {
                        bool different = false;

                        // Two snapshots are equal only when they have the same count and every key
                        // has the same value under ordinal comparison. Two Font blocks that both
                        // hold only FTag with the same tag keep the markers; adding FSize to the
                        // second changes the count and clears them.
                        if (fontElementInfo.Count == this.mLastFontElementInfo.Count)
                        {
                            foreach (KeyValuePair<string, string> entry in fontElementInfo)
                            {
                                if (this.mLastFontElementInfo.ContainsKey(entry.Key))
                                {
                                    if (0 == String.Compare(this.mLastFontElementInfo[entry.Key], entry.Value, StringComparison.Ordinal))
                                    {
                                        continue;
                                    }
                                    different = true;
                                    break;
                                }
                                different = true;
                                break;
                            }
                        }
                        else
                        {
                            different = true;
                        }

                        if (different)
                        {
                            this.mMarkerElements.Clear();
                        }
                    }
                    // Stored after both Font and PgfFont, so the next Font is compared with
                    // whichever of the two came last.
                    this.mLastFontElementInfo = fontElementInfo;
                }
            }
            return result;
        }

        /// <summary>
        /// Parses a Conditional statement and adds each InCondition value to the condition set,
        /// ignoring repeats. The caller clears the set beforehand and opens the next run
        /// afterwards, so that run lists exactly these conditions.
        /// </summary>
        private XmlElement ProcessConditionalElement(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            XmlElement result = null;

            string name = GetElementName(line);
            string value = GetElementValue(line);
            if (name == mConditionalElement)
            {
                result = CreateXmlElement(documentInstance, name, value);

                line = reader.ReadLine();
                line = CleanMifLine(line);

                for (; mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                       line = reader.ReadLine(), line = CleanMifLine(line))
                {
                    string subName = GetElementName(line);
                    string subValue = GetElementValue(line);

                    if (subName == mInConditionElement)
                    {
                        if (!mConditions.ContainsKey(subValue))
                        {
                            mConditions.Add(subValue, 1);
                        }
                    }

                    XmlElement childElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                    if (childElement != null)
                    {
                        result.AppendChild(childElement);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null unless the line is a Char statement. Otherwise ProcessMifElement parses it
        /// and rewrites it as a String.
        /// </summary>
        private XmlElement ProcessCharElement(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            XmlElement result = null;

            string name = GetElementName(line);
            if (name == mCharElement)
            {
                result = this.ProcessMifElement(mifFile, documentInstance, line, reader);
            }
            return result;
        }

        /// <summary>
        /// Parses a Tbl statement and handles its TblTitle child here, so Element statements in the
        /// title go through ProcessElementBegin and receive aliases. After the title is built,
        /// every Alias anywhere beneath it moves into one new Aliases element appended to the first
        /// Para of TblTitleContent. If there is no such Para, the aliases stay where they were. All
        /// other children are parsed normally.
        /// </summary>
        private XmlElement ProcessTableElement(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            XmlElement result = null;

            string name = GetElementName(line);
            Dictionary<string, List<string>> aliasDictionary = new Dictionary<string, List<string>>();

            if (0 == string.Compare(name, mTableElement, StringComparison.OrdinalIgnoreCase))
            {
                string value = GetElementValue(line);
                result = CreateXmlElement(documentInstance, name, value);

                line = reader.ReadLine();
                line = CleanMifLine(line);
                for (;
                     mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                     line = reader.ReadLine(), line = CleanMifLine(line))
                {
                    name = GetElementName(line);
                    value = GetElementValue(line);

                    XmlElement childElement = null;

                    if (0 == string.Compare(name, mTableTitleElement, StringComparison.OrdinalIgnoreCase))
                    {
                        XmlElement tableTitleElement = CreateXmlElement(documentInstance, name, value);

                        line = reader.ReadLine();
                        line = CleanMifLine(line);
                        for (;
                             mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                             line = reader.ReadLine(), line = CleanMifLine(line))
                        {
                            name = GetElementName(line);
                            value = GetElementValue(line);

                            XmlElement grandChildElement;

                            // A case-insensitive match on Element, so structured children of the
                            // title are parsed with alias handling.
                            if (0 == string.Compare(name, mElementElement, StringComparison.OrdinalIgnoreCase))
                            {
                                grandChildElement = this.ProcessElementBegin(mifFile, documentInstance, line, reader);
                            }
                            else
                            {
                                grandChildElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                            }
                            if (grandChildElement != null)
                            {
                                tableTitleElement.AppendChild(grandChildElement);
                            }
                        }
                        // do this all grand children of the table title content
                        if (tableTitleElement != null)
                        {
                            // Aliases at any depth are collected, including those that
                            // AppendElementAliases added to structured elements in the title.
                            XmlNodeList AliasNodes = tableTitleElement.SelectNodes(".//wwmif:Alias", MifWifConstants.sm_NamespaceManager);
                            if (AliasNodes.Count > 0)
                            {
                                XmlElement TitleOtherContextPara = tableTitleElement.SelectSingleNode("./wwmif:TblTitleContent/wwmif:Para", MifWifConstants.sm_NamespaceManager) as XmlElement;
                                if (TitleOtherContextPara != null)
                                {
                                    XmlElement AliasesEle = CreateXmlElement(documentInstance, MifWifConstants.m_AliasesElement, null);
                                    foreach (XmlElement aliasEle in AliasNodes)
                                    {
                                        AliasesEle.AppendChild(aliasEle.CloneNode(true));
                                        // The clone goes into the new container before the
                                        // original is removed. A holder left with no children is
                                        // then removed from its own parent.
                                        XmlElement AliasesParent = aliasEle.ParentNode as XmlElement;
                                        AliasesParent.RemoveChild(aliasEle);
                                        if (!AliasesParent.HasChildNodes)
                                        {
                                            XmlElement ElementRA = AliasesParent.ParentNode as XmlElement;
                                            ElementRA.RemoveChild(AliasesParent);

                                        }
                                    }
                                    TitleOtherContextPara.AppendChild(AliasesEle);
                                }
                            }
                        }
                        childElement = tableTitleElement;
                    }
                    else
                    {
                        childElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                    }

                    if (childElement != null)
                    {
                        result.AppendChild(childElement);
                    }
                }
            }
            Debug.Assert(result != null);
            return result;
        }

        /// <summary>
        /// Parses an XRef statement and builds a companion link element describing its target. The
        /// link is pushed onto the open-link stack when it has at least one attribute. The URL
        /// comes from XRefSrcFile, and the anchor from XRefSrcText with an Xfm prefix. For element
        /// cross-references, the anchor comes instead from the id-reference attribute named by the
        /// element catalog. All children are parsed and appended to the XRef element as usual.
        /// </summary>
        private XmlElement ProcessXRefElement(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            XmlElement result = null;

            string name = GetElementName(line);
            string value = GetElementValue(line);
            string urlAnchor = String.Empty;
            string crossReference = String.Empty;
            bool isElem = false;

            result = CreateXmlElement(documentInstance, name, value);
            // Created with an empty value, so it starts with no attributes and gains them only
            // from the steps below.
            XmlElement linkElement = CreateXmlElement(documentInstance, MifWifConstants.m_LinkElement, String.Empty);

            line = reader.ReadLine();
            line = CleanMifLine(line);
            for (;
                 mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                 line = reader.ReadLine(), line = CleanMifLine(line))
            {
                name = GetElementName(line);
                value = GetElementValue(line);

                XmlElement childElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                if (childElement != null)
                {
                    result.AppendChild(childElement);
                }

                // Order matters here. crossReference is used while XRefSrcFile is handled, so the
                // map lookup below happens only when XRefSrcText came earlier in the XRef.
                if (name == "XRefSrcText" && value != String.Empty)
                {
                    crossReference = value;
                }
                else if (name == "XRefSrcIsElem" && value == "Yes")
                {
                    isElem = true;
                }
                else if (name == "XRefSrcFile" && value != String.Empty)
                {
                    // Resolved against the innermost text-inset file, not the MIF file. The
                    // XRefSrcFile child appended above was decoded against the MIF file in
                    // ProcessMifElement.
                    urlAnchor = DecodeFramePath(this.mBasePath[mBasePath.Count - 1], value);
                    if (LongPathIO.FileExists(urlAnchor))
                    {
                        //do nothing for this situation, it is to handle situations where internal framemaker urls
                        // are handled like this   ./#0_1
                        // which can loop infinitely looking for the .mif file
                    }
                    else
                    {
                        // When the file does not exist, the map is tried first with filename:text
                        // and then with the text alone. For example, a source file ch2.fm and text
                        // T1:Intro give the key ch2.fm:T1:Intro. If neither key is found, the
                        // decoded path stays as the URL.
                        if (crossReference != String.Empty)
                        {
                            string filename = String.Empty;
                            try { filename = Path.GetFileName(urlAnchor); }
                            catch { }
                            string filenameANDReference = filename + ":" + crossReference;
                            if (this.mXRefMap.XRefHash.ContainsKey(filenameANDReference))
                            {
                                urlAnchor = this.mXRefMap.XRefHash[filenameANDReference];
                            }
                            else
                            {
                                if (this.mXRefMap.XRefHash.ContainsKey(crossReference))
                                {
                                    urlAnchor = this.mXRefMap.XRefHash[crossReference];
                                }
                            }
                        }
                    }
                    // This only moves on to the next line; the statement was already parsed and
                    // appended above.
                    continue;
                }
            }
            if (isElem)
            {
                // For element references only the part before the first colon is kept, so T1:Intro
                // becomes T1 and the anchor becomes XfmT1.
                crossReference = crossReference.Split(':')[0];
            }
            if (urlAnchor.Length > 0 || crossReference.Length > 0)
            {
                if (urlAnchor.Length > 0)
                {
                    linkElement.SetAttribute("url", urlAnchor);
                }
                if (crossReference.Length > 0)
                {
                    linkElement.SetAttribute("anchor", "Xfm" + crossReference);
                }
                linkElement.SetAttribute("anchor-qualifier", MifWifConstants.m_FrameInfoNameSpace, "Xfm");
                linkElement.SetAttribute("ObjectType", MifWifConstants.m_FrameInfoNameSpace, "XRef");

                // Try to find Unique Id from XRef information, to assist with Link creation later
                XmlElement uniqueNode = result.SelectSingleNode("wwmif:Unique", MifWifConstants.sm_NamespaceManager) as XmlElement;
                // The qualifier and object type go in the frame-info namespace, and the XRef's
                // Unique value is copied when there is one.
                if (uniqueNode != null)
                {
                    linkElement.SetAttribute("Unique", MifWifConstants.m_FrameInfoNameSpace, uniqueNode.GetAttribute(MifWifConstants.m_ValueAttribute));
                }
            }

            // For an element cross-reference whose tag declares an id-reference attribute, the
            // XRef's value for that attribute replaces the anchor. This gives the same
            // Xfm-prefixed string that AppendElementAliases builds from an equal id value on the
            // target element.
            if (isElem)
            {
                XmlElement xrefElement = result.SelectSingleNode("wwmif:Element/wwmif:ETag", MifWifConstants.sm_NamespaceManager) as XmlElement;
                if (xrefElement != null)
                {
                    string elementName = xrefElement.GetAttribute("value");
                    if (this.mElementToIDRefAttributes.ContainsKey(elementName))
                    {
                        string IDRefAttributeName = this.mElementToIDRefAttributes[elementName];
                        XmlElement xrefIDRefAttrNameElement = result.SelectSingleNode("wwmif:Element/wwmif:Attributes/wwmif:Attribute/wwmif:AttrName[@value = '" + IDRefAttributeName + "']", MifWifConstants.sm_NamespaceManager) as XmlElement;
                        if (xrefIDRefAttrNameElement != null)
                        {
                            XmlElement xrefIDRefAttrValueElement = xrefIDRefAttrNameElement.SelectSingleNode("following-sibling::wwmif:AttrValue", MifWifConstants.sm_NamespaceManager) as XmlElement;
                            if (xrefIDRefAttrValueElement != null)
                            {
                                linkElement.SetAttribute("anchor", "Xfm" + xrefIDRefAttrValueElement.GetAttribute("value"));
                                linkElement.SetAttribute("XRefSrcIsElem", MifWifConstants.m_FrameInfoNameSpace, "Yes");
                            }
                        }
                    }
                }
            }

            // Only links with at least one attribute are pushed onto the open-link stack.
            if (linkElement.HasAttributes)
            {
                this.mXRefLinkElements.Add(linkElement);
            }

            return result;
        }

        /// <summary>
        /// Creates a TextRun that carries the current state. It gets clones of all open links, a
        /// stylename attribute when a character tag is active, one Override element per override, a
        /// Conditions element with sorted names, and clones of the carried markers. Clones are
        /// needed because the same stored nodes go into many runs and a node can have only one
        /// parent.
        /// </summary>
        private XmlElement OpenTextRunElement(XmlDocument documentInstance)
        {
            XmlElement textRunElement = CreateXmlElement(documentInstance, MifWifConstants.m_TextRunElement, null);
            if (this.mXRefLinkElements.Count > 0)
            {
                foreach (XmlElement xrefElement in this.mXRefLinkElements)
                {
                    textRunElement.AppendChild(xrefElement.CloneNode(true));
                }
            }
            if (mStyleName != String.Empty)
            {
                XmlAttribute styleNameAttribute = documentInstance.CreateAttribute("stylename");
                styleNameAttribute.Value = mStyleName;
                textRunElement.Attributes.SetNamedItem(styleNameAttribute);
            }

            // Hashtable enumeration order is not fixed, so the order of Override children can
            // vary.
            if (this.mOverrides.Count > 0)
            {
                foreach (DictionaryEntry entry in this.mOverrides)
                {
                    XmlElement overrideElement = documentInstance.CreateElement(String.Empty, "Override", MifWifConstants.m_DefaultNameSpace);
                    string valueAttValue = entry.Value as string;
                    string key = entry.Key as string;
                    string unitsAttValue = string.Empty;

                    // FSize is the only override split into value and units, and only when its raw
                    // text has exactly two space-separated parts, such as "10.0 pt".
                    if (key == "FSize")
                    {
                        string[] valueUnitsSplit = valueAttValue.Split(' ');
                        if (valueUnitsSplit.Length == 2)
                        {
                            valueAttValue = valueUnitsSplit[0];
                            unitsAttValue = valueUnitsSplit[1];
                        }
                    }
                    overrideElement.SetAttribute("name", key);
                    overrideElement.SetAttribute("value", valueAttValue);
                    if (unitsAttValue != String.Empty)
                    {
                        overrideElement.SetAttribute("units", unitsAttValue);
                    }
                    textRunElement.AppendChild(overrideElement);
                }
            }

            if (this.mConditions.Count > 0)
            {
                XmlElement conditionsElement = documentInstance.CreateElement(String.Empty, "Conditions", MifWifConstants.m_DefaultNameSpace);
                // Names are sorted so the order of Condition children does not depend on Hashtable
                // enumeration.
                string[] keys = new string[mConditions.Count];
                mConditions.Keys.CopyTo(keys, 0);
                Array.Sort(keys);
                foreach (string condition in keys)
                {
                    XmlElement conditionElement = documentInstance.CreateElement(String.Empty, "Condition", MifWifConstants.m_DefaultNameSpace);
                    conditionElement.SetAttribute("name", condition);
                    conditionsElement.AppendChild(conditionElement);
                }
                textRunElement.AppendChild(conditionsElement);
            }

            if (this.mMarkerElements.Count > 0)
            {
                foreach (XmlElement markerElement in this.mMarkerElements)
                {
                    textRunElement.AppendChild(markerElement.CloneNode(true));
                }
            }

            return textRunElement;
        }

        /// <summary>
        /// Returns the run unchanged. Every point where a run ends passes through here, and callers
        /// append whatever this returns.
        /// </summary>
        private XmlElement CloseTextRunElement(XmlElement textRunElement)
        {
            return textRunElement;
        }

        /// <summary>
        /// Sets the current and paragraph fonts back to empty, sets both encodings to the value
        /// from MIFEncoding, and drops the paragraph format and its explicit values. Called at each
        /// Para.
        /// </summary>
        private void ResetCurrents()
        {
            this.mCurrentAppliedFont = String.Empty;
            this.mCurrentAppliedCombinedFont = String.Empty;
            this.mCurrentAppliedParaNumFont = String.Empty;
            this.mCurrentEncoding = this.mMifFileEncoding;
            this.mCurrentParagraphFont = String.Empty;
            this.mCurrentParagraphCombinedFont = String.Empty;
            this.mCurrentParagraphFontEncoding = this.mMifFileEncoding;
            this.mCurrentParagraphFormat = null;
            this.mCurrentParagraphFontValues.Clear();
        }

        /// <summary>
        /// Gives the paragraph-level value of a font property. An explicit PgfFont value in this
        /// Para wins; otherwise the current paragraph format is asked; with neither, the result is
        /// empty. If the Para gave no FSize but its format defines one, the format's value is
        /// returned.
        /// </summary>
        private string GetCurrentParagraphFontValue(string fontElementName)
        {
            string result;
            if (this.mCurrentParagraphFontValues.TryGetValue(fontElementName, out result))
            {
                return result;
            }
            else if (this.mCurrentParagraphFormat != null)
            {
                return this.mCurrentParagraphFormat.GetPgfFontValue(fontElementName);
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Adds an Aliases child to a structured Element that has a Unique child. It holds up to
        /// two Alias entries: one with an Xfm prefix from the element's declared unique-id
        /// attribute, and one with a 5fm prefix from the Unique value when ElementReferenced is
        /// Yes. Elements without a Unique, or qualifying for neither alias, are left unchanged. Any
        /// exception is silently ignored.
        /// </summary>
        private void AppendElementAliases(XmlDocument documentInstance, XmlElement elementElement)
        {
            try
            {
                XmlElement uid = elementElement.SelectSingleNode("wwmif:Unique", MifWifConstants.sm_NamespaceManager) as XmlElement;
                if (uid != null)
                {
                    XmlElement aliases = null;

                    XmlElement eTag = elementElement.SelectSingleNode("wwmif:ETag", MifWifConstants.sm_NamespaceManager) as XmlElement;
                    if (eTag != null)
                    {
                        string etagValue = eTag.GetAttribute(MifWifConstants.m_ValueAttribute);
                        if (this.mElementToIDAttributes.ContainsKey(etagValue))
                        {
                            string idAttrName = this.mElementToIDAttributes[etagValue];

                            // The id is the AttrValue sibling that follows the AttrName naming the
                            // declared id attribute.
                            XmlElement idAttrValue = elementElement.SelectSingleNode("wwmif:Attributes/wwmif:Attribute/wwmif:AttrName[@value = '" + idAttrName + "']", MifWifConstants.sm_NamespaceManager) as XmlElement;
                            if (idAttrValue != null)
                            {
                                XmlElement idNameElement = idAttrValue.SelectSingleNode("following-sibling::wwmif:AttrValue", MifWifConstants.sm_NamespaceManager) as XmlElement;
                                if (idNameElement != null)
                                {
                                    if (aliases == null)
                                    {
                                        aliases = CreateXmlElement(documentInstance, MifWifConstants.m_AliasesElement, null);
                                    }
                                    XmlElement alias = documentInstance.CreateElement(String.Empty, MifWifConstants.m_AliasElement, MifWifConstants.m_DefaultNameSpace);
                                    alias.SetAttribute(MifWifConstants.m_ValueAttribute, "Xfm" + idNameElement.GetAttribute(MifWifConstants.m_ValueAttribute));
                                    alias.SetAttribute("qualifier", MifWifConstants.m_FrameInfoNameSpace, "Xfm");
                                    alias.SetAttribute("ObjectType", MifWifConstants.m_FrameInfoNameSpace, "Element");
                                    alias.SetAttribute("Unique", MifWifConstants.m_FrameInfoNameSpace, uid.GetAttribute(MifWifConstants.m_ValueAttribute));
                                    alias.SetAttribute("AttrName", MifWifConstants.m_FrameInfoNameSpace, idAttrName);
                                    aliases.AppendChild(alias);
                                }
                            }
                        }
                    }


                    // This alias depends only on the Unique value, so it is added even when the
                    // tag declares no id attribute.
                    XmlElement isReferenced = elementElement.SelectSingleNode("wwmif:ElementReferenced[@value = 'Yes']", MifWifConstants.sm_NamespaceManager) as XmlElement;
                    if (isReferenced != null)
                    {
                        if (aliases == null)
                        {
                            aliases = CreateXmlElement(documentInstance, MifWifConstants.m_AliasesElement, null);
                        }
                        XmlElement alias = documentInstance.CreateElement(String.Empty, MifWifConstants.m_AliasElement, MifWifConstants.m_DefaultNameSpace);
                        alias.SetAttribute(MifWifConstants.m_ValueAttribute, "5fm" + uid.GetAttribute(MifWifConstants.m_ValueAttribute));
                        alias.SetAttribute("qualifier", MifWifConstants.m_FrameInfoNameSpace, "5fm");
                        alias.SetAttribute("ObjectType", MifWifConstants.m_FrameInfoNameSpace, "Element");
                        alias.SetAttribute("Unique", MifWifConstants.m_FrameInfoNameSpace, uid.GetAttribute(MifWifConstants.m_ValueAttribute));

                        aliases.AppendChild(alias);
                    }

                    // The Aliases element is appended only when at least one alias was built.
                    if (aliases != null)
                    {
                        elementElement.AppendChild(aliases);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Parses an ElementBegin or Element statement with all its children, then adds aliases.
        /// Aliases must come last because they are read from the Unique, ETag and Attributes
        /// children. Other names return null.
        /// </summary>
        private XmlElement ProcessElementBegin(string mifFile, XmlDocument documentInstance, string line, StreamReader reader)
        {
            XmlElement result = null;
            string name = GetElementName(line);
            if (name == mElementBeginElement || name == mElementElement)
            {
                string value = GetElementValue(line);
                result = CreateXmlElement(documentInstance, name, value);

                line = reader.ReadLine();
                line = CleanMifLine(line);

                for (; mCloseElement.Match(line).Success == false || mSingleElement.Match(line).Success == true;
                       line = reader.ReadLine(), line = CleanMifLine(line))
                {
                    name = GetElementName(line);
                    value = GetElementValue(line);

                    XmlElement childElement = this.ProcessMifElement(mifFile, documentInstance, line, reader);
                    if (childElement != null)
                    {
                        result.AppendChild(childElement);
                    }
                }
                this.AppendElementAliases(documentInstance, result);
            }
            return result;
        }

        /// <summary>
        /// The first tagged font in a paragraph becomes the inherited font. Later tagged fonts are
        /// synced into it together with the overrides collected so far.
        /// </summary>
        private void SyncNestedFonts(SyveTia.Tools.FrameMaker.Font.Font font)
        {
            if (this.mInheritedFont == null)
            {
                this.mInheritedFont = new InheritedFont(font);
            }
            else
            {
                this.mInheritedFont.Sync(font, this.mOverrides);
            }
        }

        /// <summary>
        /// Trims the line and cuts everything after the last '&gt;'. "&gt; # end of Para" becomes
        /// "&gt;", and a trailing comment after a one-line statement is dropped. Lines without
        /// '&gt;' are only trimmed, and null passes through unchanged.
        /// </summary>
        private static string CleanMifLine(string line)
        {
            if (null != line)
            {
                line = line.Trim();
                int pos = line.LastIndexOf('>');
                if (0 <= pos)
                {
                    line = line.Substring(0, pos + 1);
                }
            }
            return line;
        }

        /// <summary>
        /// Compares case-insensitively against three names whose values ProcessMifElement decodes
        /// as Frame paths relative to the MIF file.
        /// </summary>
        private static bool IsPathElement(string elementName)
        {
            // codify the inbelievably fragile determination about whether a given
            // element contains a path as one of its values
            bool result = false;
            if (0 == string.Compare(elementName, "filename", StringComparison.OrdinalIgnoreCase) ||
                0 == string.Compare(elementName, "xrefsrcfile", StringComparison.OrdinalIgnoreCase) ||
                0 == string.Compare(elementName, "importobfiledi", StringComparison.OrdinalIgnoreCase))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Maps token text to its kind. The Root and Unknown results get no handling in
        /// DecodeFramePath.
        /// </summary>
        private static PathCodeType GetPathCode(string code)
        {
            switch (code)
            {
                case "<c>":
                    return PathCodeType.Component;
                case "<r>":
                    return PathCodeType.Root;
                case "<u>":
                    return PathCodeType.UpLevel;
                case "<v>":
                    return PathCodeType.Volume;
                case "<h>":
                    return PathCodeType.Host;
                default:
                    break;
            }
            return PathCodeType.Unknown;
        }

        /// <summary>
        /// Decodes a Frame path and, if the result is not rooted, makes it absolute against the
        /// directory of relativeFromFile. When directory and value together are under 240
        /// characters, Path.Combine is used; otherwise BlindPathCombine joins them by splitting
        /// segments. If anything throws, the decoded path, possibly still relative, is returned.
        /// </summary>
        private static string DecodeFramePath(string relativeFromFile, string value)
        {
            value = DecodeFramePath(value);
            string originalvalue = value;
            // Rooted results, such as those starting with a volume or host token, are returned as
            // decoded.
            if (!Path.IsPathRooted(value))
            {
                // The path is not completely top-down specified, so apply the
                // knowledge of the relative file to make it absolute.
                try
                {
                    string dirName = FileUtil.GetDirectoryName(relativeFromFile);

                    dirName = FileUtil.Canonicalize(dirName);
                    value = FileUtil.Canonicalize(value);

                    if (dirName.Length + value.Length < 240)
                    {
                        value = Path.Combine(dirName, value);
                        value = FileUtil.Canonicalize(value);
                    }
                    else
                    {
                        value = BlindPathCombine(dirName, value);
                    }
                }
                catch
                {
                    // Hope the value is as expected!
                    value = originalvalue;
                    Debug.Assert(false);
                }
            }
            return value;
        }

        /// <summary>
        /// Joins an absolute directory and a relative path. Both are split on either slash, one
        /// trailing directory is popped for each leading ".." of the relative path, and the rest is
        /// appended. For example, C:\a\b\c with ..\..\d\e.fm pops c and b and returns C:\a\d\e.fm.
        /// If the ".." count reaches the number of absolute segments, all of them are popped.
        /// </summary>
        private static string BlindPathCombine(string absolutePath, string relativePath)
        {
            string[] absolutes = absolutePath.Split(new char[] { '\\', '/' });
            string[] relatives = relativePath.Split(new char[] { '\\', '/' });
            Stack absolutesStack = new Stack(absolutes);
            ArrayList relativesList = new ArrayList();

            int decrementReferences = 0;
            bool addRelative = true;
            for (int relativeIndex = 0; relativeIndex < relatives.Length; relativeIndex++)
            {
                // Counting stops at the first segment that is not ".."; any later ".." segments
                // are kept as literal segments.
                if ((0 == string.Compare(relatives[relativeIndex], "..", StringComparison.CurrentCultureIgnoreCase))
                    && addRelative == true)
                {
                    decrementReferences++;
                }
                else
                {
                    addRelative = false;
                    relativesList.Add(relatives[relativeIndex]);
                }
            }
            if (absolutes.Length > decrementReferences)
            {
                for (int decrementIndex = decrementReferences; decrementIndex > 0; decrementIndex--)
                {
                    absolutesStack.Pop();
                }
            }
            else
            {
                absolutesStack.Clear();
            }

            // AT THIS POINT absolutesStack contains the backwards tree of the absolute path that should
            // have the absolutePath appended to it
            object[] significantAbsolutePath = absolutesStack.ToArray();
            StringBuilder absolutePathSB = new StringBuilder();
            // ToArray lists the stack from the top, the last kept segment, so this loop walks it
            // backwards to restore the original order.
            for (int stackIndex = significantAbsolutePath.Length - 1; stackIndex >= 0; stackIndex--)
            {
                absolutePathSB.Append(significantAbsolutePath[stackIndex] as string);
                absolutePathSB.Append(Path.DirectorySeparatorChar);
            }
            for (int rlIndex = 0; rlIndex < relativesList.Count; rlIndex++)
            {
                absolutePathSB.Append(relativesList[rlIndex]);
                if ((rlIndex + 1) < relativesList.Count)
                {
                    absolutePathSB.Append(Path.DirectorySeparatorChar);
                }
            }
            string result;
            // With every absolute segment popped and an unrooted result, the root of absolutePath
            // is put in front.
            if (absolutesStack.Count == 0 && !Path.IsPathRooted(absolutePathSB.ToString()))
            {
                // NEVER should this situation happen
                // but if it does, just prepend with a rooted portion of the top down file.
                result = FileUtil.GetPathRoot(absolutePath) + absolutePathSB.ToString();
                Debug.Assert(false);
            }
            else result = absolutePathSB.ToString();

            return result;
        }

        /// <summary>
        /// Builds a Windows path from Frame's token form, where the text after each token, up to
        /// the next token, is its argument. &lt;v&gt; starts a volume ending in a backslash,
        /// &lt;h&gt; starts a UNC host path, &lt;u&gt; appends "..", and &lt;c&gt; appends a
        /// component. For example, &lt;v&gt;C:&lt;c&gt;docs&lt;c&gt;a.fm gives C:\, then C:\docs,
        /// then C:\docs\a.fm. Text before the first token is ignored, and a value with no tokens
        /// gives an empty string.
        /// </summary>
        private static string DecodeFramePath(string framePath)
        {
            string result = String.Empty;
            MatchCollection mc = mPathCodes.Matches(framePath);
            for (int index = 0; index < mc.Count; index++)
            {
                PathCodeType pct = GetPathCode(mc[index].Value);
                int startValue = mc[index].Index + mc[index].Length;
                string value;
                if ((index + 1) < mc.Count)
                {
                    value = framePath.Substring(startValue, mc[index + 1].Index - startValue);
                }
                else if ((startValue + 1) < framePath.Length)
                {
                    value = framePath.Substring(startValue, framePath.Length - startValue);
                }
                else value = String.Empty;
                switch (pct)
                {
                    // Volume and host tokens replace everything built so far instead of appending
                    // to it.
                    case PathCodeType.Volume:
                        result = value;
                        if (!result.EndsWith(@"\"))
                        {
                            result += @"\";
                        }

                        break;
                    case PathCodeType.Host:
                        result = @"\\";
                        result += value;
                        break;
                    // Adds a parent step, so <u><c>images decodes to ..\images.
                    case PathCodeType.UpLevel:
                        result = Path.Combine(result, "..");
                        break;
                    case PathCodeType.Component:
                        result = Path.Combine(result, value);
                        break;
                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the text between the backtick and the quote of a one-line statement, or null
        /// when the line has none.
        /// </summary>
        private static string GetRawMifString(string line)
        {
            string result = null;
            if (mMifString.Match(line).Success)
            {
                result = mMifString.Match(line).Value;
            }
            return result;
        }
    }
}
