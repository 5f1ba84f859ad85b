/*
 * Turns a .docx package into an intermediate XML file. GenerateXml unzips the package beside the
 * input and loads the main document part. It merges the settings, styles, numbering, theme, font
 * table, endnote and footnote parts into that one DOM, then adds url, anchor, source, position,
 * cell-index, condition, marker, index, link and number data. The annotated DOM then goes through
 * a cached compiled stylesheet (the Transform property) with extension objects attached, and the
 * result is normalized and saved. Helpers that run XPath or create nodes depend on
 * mWordXmlDocument and mWordNamespaceManager, so they only work once GenerateXml has loaded the
 * document and registered its prefixes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Xsl;
using SyveTia.Common.Util;
using SyveTia.Common;
using SyveTia.Common.Xsl.Extension;
using SyveTia.Common.Logging;
using SyveTia.Common.Resources;
using SyveTia.Imaging.Xsl.Extension;
using Log = SyveTia.Common.Logging.Log;
using Progress = SyveTia.Common.Xsl.Extension.Progress;

namespace SyveTia.Tools
{
    /// <summary>
    /// Holds the loaded Word DOM and its namespace manager in instance fields, and GenerateXml
    /// overwrites both at every call. Overlapping calls on one instance would therefore share and
    /// replace each other's document. The static tables, resolver and transform cache are built
    /// once and shared by all instances.
    /// </summary>
    internal class WordDocxHandler
    {
        /// <summary>
        /// Read once when the type initializes, and only the exact string "true" turns it on. When
        /// on, it compiles the stylesheet with debug information, writes a zip copy of the modified
        /// package and a composite document.xml beside the input, and keeps the extracted folder.
        /// </summary>
        private static bool smDebug = AppConfig.Get("DebugWordAdapter", "false") == "true";
        /// <summary>
        /// 768 * 1024 * 1024 = 805,306,368. It is widened to long and handed to the Progress
        /// extension that GenerateXml creates around the stylesheet run.
        /// </summary>
        private static readonly int smMemoryThreshold = 768 * 1024 * 1024;
        /// <summary>
        /// Namespace of the Relationship elements inside .rels files; ImportRelationships uses it
        /// to find the Id attributes it prefixes.
        /// </summary>
        private static readonly string smRelationshipsPackageNS = "http://schemas.openxmlformats.org/package/2006/relationships";
        /// <summary>
        /// Namespace of the r: attributes (r:id, r:embed, r:link) inside the content parts;
        /// PrefixRelationshipIDs and the main namespace manager both bind it to the prefix r.
        /// </summary>
        private static readonly string smRelationshipsOfficeDocumentNS = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        /// <summary>
        /// Maps a position in a w:cnfStyle w:val string to the attribute name that GenerateXml
        /// writes for that position.
        /// </summary>
        private static Dictionary<int, string> smCnfStyleIndexToAttributeName;
        /// <summary>
        /// Reverse of the position table, used to see which cnfStyle attributes a node already
        /// carries so that its positions are not written twice.
        /// </summary>
        private static Dictionary<string, int> smCnfStyleAttributeNameToIndex;
        /// <summary>
        /// Fills the two cnfStyle tables and builds the shared resolver before any instance or
        /// static member is used, so GenerateXml and the Transform property can count on all three
        /// being set.
        /// </summary>
        static WordDocxHandler()
        {
            smCnfStyleIndexToAttributeName = new Dictionary<int, string>();
            // Using the current Count as the key numbers the entries 0, 1, 2 … in the order
            // written, so "w:firstRow" gets 0 and "w:lastRowLastColumn" gets 11. The order must
            // match the character positions in the w:val string.
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:firstRow";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:lastRow";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:firstColumn";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:lastColumn";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:oddVBand";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:evenVBand";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:oddHBand";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:evenHBand";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:firstRowFirstColumn";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:firstRowLastColumn";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:lastRowFirstColumn";
            smCnfStyleIndexToAttributeName[smCnfStyleIndexToAttributeName.Count] = "w:lastRowLastColumn";

            smCnfStyleAttributeNameToIndex = new Dictionary<string, int>();
            // Builds the reverse table from the forward one, so the two always agree; for example
            // "w:oddVBand" maps back to 4.
            for (int i = 0; i < smCnfStyleIndexToAttributeName.Count; i++)
            {
                smCnfStyleAttributeNameToIndex[smCnfStyleIndexToAttributeName[i]] = i;
            }

            // The resolver maps custom URI schemes through the IUriMapper from the application's
            // service container, with the executing assembly's file location as base URI.
            // Transform uses it to find the stylesheet, and the URI extension object receives the
            // same instance.
            smResolver = new SyveTia.Common.Xml.Resolver.MappingUrlResolver(
                new SyveTia.Common.Xml.Resolver.UriSchemeMapper(SyveTiaContainerApplication.GetService<SyveTia.Common.Xml.Resolver.IUriMapper>()),
                new Uri(
                    System.Reflection.Assembly.GetExecutingAssembly().Location
                )
            );
        }

        /// <summary>
        /// Returns a reader over the one-element fragment "&lt;Empty /&gt;". AddExtensionObjects
        /// loads it into an XPathDocument that the Imaging extension receives.
        /// </summary>
        private static XmlReader MakeEmptyReader()
        {
            XmlReader reader = null;

            string input = "<Empty />";
            var nt = new NameTable();
            var namespaceManager = new XmlNamespaceManager(nt);
            var context = new XmlParserContext(null, namespaceManager, null, XmlSpace.None);
            // Parsing with XmlNodeType.Element and a parser context reads the string as an element
            // fragment rather than as a file name or a full document.
            reader = new XmlTextReader(input, XmlNodeType.Element, context);

            return reader;
        }

        /// <summary>
        /// Registers every extension object on the argument list under its own namespace, so
        /// stylesheet calls in that namespace reach the object. The Progress object passed in is
        /// registered as it is, so the caller controls its lifetime. XsltArgumentList refuses a
        /// second object for a namespace that already has one, so each namespace appears once.
        /// </summary>
        private static void AddExtensionObjects(XsltArgumentList ParamArgumentList, SyveTia.Common.Logging.IProgress ParamProgress, Progress ParamProgressExtension, Dictionary<string, string> ParamAdapterConfiguration)
        {
            bool debug = false;

            XPathDocument emptyDocument;

            // The XPathDocument reads the whole fragment while it is built, so the reader can be
            // disposed as soon as the using block ends.
            using (XmlReader emptyReader = WordDocxHandler.MakeEmptyReader())
            {
                emptyDocument = new XPathDocument(emptyReader);
            }

            // The flag stays false here and becomes the second argument of the Imaging extension,
            // independent of smDebug.
            bool adapterDebug = debug;
            // Exposes the tool adapter's configuration dictionary to the stylesheet through the
            // AdapterConfiguration extension.
            ParamArgumentList.AddExtensionObject(SyveTia.Tools.Xsl.Extension.AdapterConfiguration.NameSpace, new SyveTia.Tools.Xsl.Extension.AdapterConfiguration(ParamAdapterConfiguration));
            ParamArgumentList.AddExtensionObject(Progress.NameSpace, ParamProgressExtension);
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Log.NameSpace, new SyveTia.Common.Xsl.Extension.Log());
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.FileSystem.NameSpace, new SyveTia.Common.Xsl.Extension.FileSystem());
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Fonts.NameSpace, new SyveTia.Common.Xsl.Extension.Fonts());
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.URI.NameSpace, new SyveTia.Common.Xsl.Extension.URI(smResolver));
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.StringUtilities.NameSpace, SyveTia.Common.Xsl.Extension.StringUtilities.Singleton);
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Units.NameSpace, SyveTia.Common.Xsl.Extension.Units.Singleton);
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.MultiSearchReplaceExtension.NameSpace, new SyveTia.Common.Xsl.Extension.MultiSearchReplaceExtension());
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.NodeSet.NameSpace, new SyveTia.Common.Xsl.Extension.NodeSet());
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Environment.NameSpace, new SyveTia.Common.Xsl.Extension.Environment());
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.ZipExtension.NameSpace, new SyveTia.Common.Xsl.Extension.ZipExtension());
            ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.StageInfo.NameSpace, new SyveTia.Common.Xsl.Extension.StageInfo());
            // The Imaging extension is built with the empty document made above and the debug
            // flag.
            ParamArgumentList.AddExtensionObject(SyveTia.Imaging.Xsl.Extension.Imaging.NameSpace, new SyveTia.Imaging.Xsl.Extension.Imaging(emptyDocument, adapterDebug));
        }

        /// <summary>
        /// Set in the static constructor and shared by every instance; it resolves the stylesheet
        /// location and is given to the URI extension.
        /// </summary>
        private static SyveTia.Common.Xml.Resolver.ExtendedUrlResolver smResolver;

        /// <summary>
        /// Compiled stylesheets keyed by path plus last write time. Access is guarded by smLock
        /// because it is static and shared.
        /// </summary>
        private static Dictionary<string, XslCompiledTransform> smTransformCache = new Dictionary<string, XslCompiledTransform>();
        /// <summary>
        /// Lock object serializing all reads and writes of smTransformCache inside the Transform
        /// getter.
        /// </summary>
        private static object smLock = new object();
        /// <summary>
        /// Supplies the Configuration dictionary that GenerateXml passes into AddExtensionObjects.
        /// </summary>
        private IToolAdapter mToolAdapter;
        /// <summary>
        /// The main document part after GenerateXml has loaded it; the merged parts and all added
        /// attributes and elements live here until the stylesheet runs.
        /// </summary>
        private XmlDocument mWordXmlDocument;
        /// <summary>
        /// Prefix bindings (w, r, a, v and others) used by every XPath query against
        /// mWordXmlDocument; the helper methods rely on them being registered.
        /// </summary>
        private XmlNamespaceManager mWordNamespaceManager;

        /// <summary>
        /// Stores the adapter only; no document is loaded until GenerateXml runs.
        /// </summary>
        public WordDocxHandler(IToolAdapter paramToolAdapter)
        {
            mToolAdapter = paramToolAdapter;
        }
        /// <summary>
        /// Returns the compiled stylesheet, compiling it only when the file is new or has changed
        /// on disk. The cache key combines the resolved local path with the file's last write time.
        /// Saving the stylesheet therefore gives a new key and a fresh compile, while stale entries
        /// stay until the cache is cleared.
        /// </summary>
        public XslCompiledTransform Transform
        {
            get
            {
                lock (smLock)
                {
                    XslCompiledTransform transform;

                    // Resolves the stylesheet URI through the shared resolver; its LocalPath
                    // serves as the file path for the timestamp, the key and Load.
                    Uri processDocxGenerateWifXslUri = smResolver.ResolveAbsoluteUri("wwadapter:Support/Word/generate-wif.xsl");

                    // The last write time becomes part of the key, so a changed stylesheet never
                    // reuses a compiled copy of the older file.
                    string stylesheetLastWriteTime = SyveTia.Common.LongPathIO.GetLastWriteTime(processDocxGenerateWifXslUri.LocalPath).ToString();
                    string key = string.Format("{0}:{1}", processDocxGenerateWifXslUri.LocalPath, stylesheetLastWriteTime);

                    if (smTransformCache.ContainsKey(key))
                    {
                        transform = smTransformCache[key];
                    } else
                    {
                        // Once the cache holds five entries, all of them are dropped before the
                        // new one is added. The count therefore never goes above five, and after a
                        // clear it restarts at one.
                        if (smTransformCache.Count > 4)
                        {
                            smTransformCache.Clear();
                        }

                        // The smDebug flag selects debug compilation, which makes the stylesheet
                        // steppable in a debugger.
                        transform = new XslCompiledTransform(smDebug);
                        XsltSettings settings = new XsltSettings();

                        // Enables the XSLT document() function so the stylesheet can load further
                        // XML files; it is off by default in XsltSettings.
                        settings.EnableDocumentFunction = true;

                        // A plain XmlUrlResolver resolves xsl:include and xsl:import relative to
                        // the stylesheet's own path, not through smResolver.
                        transform.Load(
                            processDocxGenerateWifXslUri.LocalPath,
                            settings,
                            new XmlUrlResolver()
                        );

                        smTransformCache[key] = transform;
                    }

                    return transform;
                }
            }
        }

        /// <summary>
        /// Adds a prefix to every r:id attribute in a footnote or endnote part so that those ids
        /// match the prefixed Relationship ids that ImportRelationships writes. Any exception is
        /// swallowed, leaving whichever ids were already changed as they are.
        /// </summary>
        private void PrefixRelationshipIDs(XmlDocument paramRelsDocument, string paramPrefix)
        {
            try
            {
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(paramRelsDocument.NameTable);
                nsmgr.AddNamespace("r", smRelationshipsOfficeDocumentNS);

                // Selects every element with a non-empty r:id. Other r: attributes such as r:embed
                // are not touched by this method.
                XmlNodeList rels = paramRelsDocument.SelectNodes("//*[string-length(@r:id) > 0]", nsmgr);
                foreach(XmlNode node in rels) {
                    XmlElement element = node as XmlElement;

                    if (element != null) {
                        if (element.HasAttribute("id", smRelationshipsOfficeDocumentNS)) {
                            XmlAttribute attr = element.GetAttributeNode("id", smRelationshipsOfficeDocumentNS);

                            // For example r:id="rId2" with prefix "footnotes-" becomes
                            // "footnotes-rId2".
                            attr.Value = paramPrefix + attr.Value;
                        }
                    }
                }
            }
            catch {
                // There are certain times when we will not be able to update the relationship
                // ids without corrupting the document.
            }
        }

        /// <summary>
        /// Loads the relationships file of a footnote or endnote part and prefixes each
        /// Relationship Id. It then appends the whole Relationships element as a child of the
        /// target document's root. When the file does not exist nothing happens, and errors inside
        /// are swallowed.
        /// </summary>
        private void ImportRelationships(XmlDocument paramDocument, string paramRelsFilePath, string paramPrefix)
        {
            // Parts without a relationships file are common and are skipped.
            if (LongPathIO.FileExists(paramRelsFilePath))
            {
                try
                {
                    XmlDocument relsDocument = new XmlDocument();
                    relsDocument.Load(paramRelsFilePath);

                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(relsDocument.NameTable);
                    nsmgr.AddNamespace("rels", smRelationshipsPackageNS);

                    XmlNodeList rels = relsDocument.SelectNodes("//rels:Relationship", nsmgr);
                    foreach(XmlNode node in rels) {
                        XmlElement element = node as XmlElement;

                        if (element != null) {
                            if (element.HasAttribute("Id")) {
                                XmlAttribute attr = element.GetAttributeNode("Id");

                                // The same prefix as PrefixRelationshipIDs gives, for example,
                                // "endnotes-rId1". That keeps it apart from the main part's own
                                // "rId1" once both sets share one document.
                                attr.Value = paramPrefix + attr.Value;
                            }
                        }
                    }

                    XmlNode importNode = paramDocument.ImportNode(relsDocument.DocumentElement, true);
                    paramDocument.DocumentElement.AppendChild(importNode);
                }
                catch {
                    // There are certain times when we will not be able to update the relationship
                    // ids without corrupting the document.
                }
            }
        }

        /// <summary>
        /// Joins a relationship target to the folder of its source part and normalizes the result.
        /// It throws InvalidDataException when the target lands outside the extracted package
        /// folder.
        /// </summary>
        private static string ResolvePackagePartPath(string paramPackageDirectoryPath, string paramSourceDirectoryPath, string paramTarget)
        {
            // Ending the root with a separator keeps a sibling folder from passing the prefix
            // test. For example "C:\x\doc2\a.xml" does not start with "C:\x\doc\".
            string packageRoot = Path.GetFullPath(paramPackageDirectoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments first, so a target such as "../../a.xml" is
            // compared by where it really points.
            string partPath = Path.GetFullPath(Path.Combine(paramSourceDirectoryPath, paramTarget));
            // The comparison ignores case, so the same folder spelled with different letter case
            // still matches.
            if (!partPath.StartsWith(packageRoot, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException(string.Format("Package part target '{0}' lies outside of the package.", paramTarget));
            }

            return partPath;
        }

        /// <summary>
        /// Reports each xsl:message from the stylesheet as a user warning; GenerateXml attaches
        /// this handler only for the duration of one transform.
        /// </summary>
        private void Transform_XsltMessageEncountered(object sender, XsltMessageEncounteredEventArgs messageEvent)
        {
            Log.User.Warn(messageEvent.Message);
        }

        /// <summary>
        /// Returns the first word of a field code remainder that is neither a switch (starting with
        /// a backslash) nor MERGEFORMAT, skipping such words and extra spaces by recursion. The
        /// result is empty when the input is empty or when the wanted word has no space after it.
        /// For example "\h _Ref1 x" skips "\h" and returns "_Ref1".
        /// </summary>
        private static string ParseAnchorFromFieldCodeSuffix(string paramFieldCodeSuffix)
        {
            string parsedAnchor = string.Empty;

            // Look for any path/file extracted
            int firstSpacePos = paramFieldCodeSuffix.IndexOf(' ');

            string suffix;

            // A space at the very start means an empty first word; the text after it is parsed
            // again, so runs of spaces are eaten one at a time.
            if (firstSpacePos == 0)
            {
                // There is a leading space, so trim it off and try again
                if (paramFieldCodeSuffix.Length > firstSpacePos + 1)
                {
                    suffix = paramFieldCodeSuffix.Substring(firstSpacePos + 1);
                    parsedAnchor = ParseAnchorFromFieldCodeSuffix(suffix);
                }
            } else if (firstSpacePos > 0)
            {
                // There seems to be some text at the beginning of the name,
                // so we're either in a file path/name case, or we're in a field code
                // switch (\l, \n, etc.) case, or we're in the MERGEFORMAT case

                string firstWord = paramFieldCodeSuffix.Substring(0, firstSpacePos);

                // firstWord is non-empty here because the space sits past index 0, so reading
                // firstWord[0] is in range.
                if (firstWord[0] == '\\' || string.Compare(firstWord, "MERGEFORMAT", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (paramFieldCodeSuffix.Length > firstSpacePos + 1)
                    {
                        suffix = paramFieldCodeSuffix.Substring(firstSpacePos + 1);
                        parsedAnchor = ParseAnchorFromFieldCodeSuffix(suffix);
                    }
                } else
                {
                    // We have a file path/name, which we already have. Add it.
                    parsedAnchor = firstWord;
                }
            }

            return parsedAnchor;
        }
        /// <summary>
        /// Drops the field keyword (the text up to the first space) and hands the rest to
        /// ParseAnchorFromFieldCodeSuffix. For "REF _Ref123 \h" the remainder "_Ref123 \h" yields
        /// "_Ref123".
        /// </summary>
        private static string ParseAnchorFromFieldCode(string paramFieldCode)
        {
            string anchor = string.Empty;

            // Get the first word in the text, which is the "REF" keyword
            int firstSpacePos = paramFieldCode.IndexOf(' ');

            // A code with no space, or with a space as its last character, has nothing after the
            // keyword and yields an empty anchor.
            if (firstSpacePos >= 0 && (firstSpacePos + 1) < paramFieldCode.Length)
            {
                // Strip off the keyword part of the name
                string suffix = paramFieldCode.Substring(firstSpacePos + 1);
                anchor = ParseAnchorFromFieldCodeSuffix(suffix);
            }

            return anchor;
        }
        /// <summary>
        /// Removes from beta every key that alpha lacks, leaving values untouched; for example
        /// alpha {A, B} and beta {B, C} leave beta {B}.
        /// </summary>
        private static void IntersectAlphaBetaInBeta(Dictionary<string, bool> paramAlpha, Dictionary<string, bool> paramBeta)
        {
            List<string> removalList = new List<string>();
            foreach (string key in paramBeta.Keys)
            {
                if (!paramAlpha.ContainsKey(key))
                {
                    // Remove it from beta if it is not present in alpha
                    removalList.Add(key);
                }
            }

            // Keys are gathered first and removed afterward because removing from a Dictionary
            // while enumerating its Keys throws.
            foreach (string removeKey in removalList)
            {
                paramBeta.Remove(removeKey);
            }
        }
        /// <summary>
        /// Makes beta an exact copy of alpha: keys alpha lacks are removed, then every alpha pair
        /// is written in. For example alpha {A, B} and beta {B, C} end with beta {A, B}.
        /// </summary>
        private static void SyncFromAlphaToBeta(Dictionary<string, bool> paramAlpha, Dictionary<string, bool> paramBeta)
        {
            IntersectAlphaBetaInBeta(paramAlpha, paramBeta);

            // Add the rest of the items in alpha into beta
            foreach (KeyValuePair<string, bool> pair in paramAlpha)
            {
                paramBeta[pair.Key] = pair.Value;
            }
        }
        /// <summary>
        /// Runs the whole pipeline and returns true only when every step up to the final save
        /// finished without an uncaught exception. Many steps catch and log their own per-node
        /// failures and carry on, so true does not mean every node was annotated. The package is
        /// extracted into a folder named after the document, beside the document; that folder is
        /// removed afterward unless smDebug is on. ParamOriginalDocumentPath is the base for
        /// relative links, and ParamDocumentPath is the package actually read.
        /// </summary>
        internal bool GenerateXml(SyveTia.Common.Logging.IProgress ParamProgress, string ParamDocumentPath, string ParamOriginalDocumentPath, string ParamXMLPath)
        {
            bool success = false;

            // Relationship type that marks the main document part in the package's root .rels
            // file.
            string officeDocumentRelNS = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
            string wordMlDocumentNS = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            // Namespace of every element this method adds (Marker, IndexMarker, Link, Conditions,
            // Number and their children), keeping them apart from WordprocessingML names.
            string syveTiaDocumentSchemaNS = "urn:SyveTia-Document-Schema";
            string endnoteRelNS = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/endnotes";
            string footnoteRelNS = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/footnotes";
            // Parts whose root elements are copied under the main document's root, so later
            // queries can reach for example /w:document/w:styles and /w:document/w:numbering.
            List<string> relTypesToImport = new List<string>();

            relTypesToImport.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/settings");
            relTypesToImport.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles");
            relTypesToImport.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/numbering");
            relTypesToImport.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/theme");
            relTypesToImport.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/fontTable");
            relTypesToImport.Add(endnoteRelNS);
            relTypesToImport.Add(footnoteRelNS);

            try
            {
                // Extract the doc to the extracted directory path
                string documentDirectoryPath = Path.Combine(FileUtil.GetDirectoryName(ParamDocumentPath), Path.GetFileNameWithoutExtension(ParamDocumentPath));
                // The extract step is retried while the folder is held open. Any old folder is
                // deleted first because ZipFile.ExtractToDirectory throws when a file it would
                // write already exists.
                FileUtil.RetryWhileHeldOpen(documentDirectoryPath, () => {
                    if (SyveTia.Common.LongPathIO.DirectoryExists(documentDirectoryPath))
                    {
                        SyveTia.Common.LongPathIO.DeleteDirectory(documentDirectoryPath, true);
                    }
                    System.IO.Compression.ZipFile.ExtractToDirectory(ParamDocumentPath, documentDirectoryPath);
                });

                // Get the .rels file path
                string documentXmlPath = string.Empty;
                // The package-level relationships file sits at _rels/.rels under the extracted
                // root.
                string relsFilePath = Path.Combine(Path.Combine(documentDirectoryPath, "_rels"), ".rels");
                XmlDocument relsDocument = new XmlDocument();
                using (FileStream fs = new FileStream(relsFilePath, FileMode.Open))
                {
                    relsDocument.Load(fs);
                    // Finds the relationship whose Type is the officeDocument type; its Target,
                    // relative to the package root, names the main part, for example
                    // "word/document.xml".
                    XmlNode docNode = relsDocument.DocumentElement.SelectSingleNode(string.Format("//*[@Type = '{0}']", officeDocumentRelNS));
                    // The root .rels targets are relative to the package root, so the package
                    // folder serves as both the containment root and the base folder.
                    documentXmlPath = ResolvePackagePartPath(documentDirectoryPath, documentDirectoryPath, docNode.Attributes["Target"].Value);
                }

                // From here on mWordXmlDocument is the DOM that every later step edits and that
                // the stylesheet finally receives.
                mWordXmlDocument = new XmlDocument();
                mWordXmlDocument.Load(documentXmlPath);
                mWordNamespaceManager = new XmlNamespaceManager(mWordXmlDocument.NameTable);
                // These prefixes must match those used in the XPath strings throughout this class,
                // or queries such as "//w:p" return nothing.
                mWordNamespaceManager.AddNamespace("w", wordMlDocumentNS);
                mWordNamespaceManager.AddNamespace("ve", "http://schemas.openxmlformats.org/markup-compatibility/2006");
                mWordNamespaceManager.AddNamespace("o", "urn:schemas-microsoft-com:office:office");
                mWordNamespaceManager.AddNamespace("r", smRelationshipsOfficeDocumentNS);
                mWordNamespaceManager.AddNamespace("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
                mWordNamespaceManager.AddNamespace("v", "urn:schemas-microsoft-com:vml");
                mWordNamespaceManager.AddNamespace("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
                mWordNamespaceManager.AddNamespace("w10", "urn:schemas-microsoft-com:office:word");
                mWordNamespaceManager.AddNamespace("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
                mWordNamespaceManager.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

                // Unwraps each structured document tag: the element children of its w:sdtContent
                // move to just before the w:sdt, and the w:sdt is then removed.
                XmlNodeList structuredDocumentTags = mWordXmlDocument.SelectNodes("//w:sdt", mWordNamespaceManager);
                foreach (XmlNode sdt in structuredDocumentTags)
                {
                    XmlNode sdtContent = sdt.SelectSingleNode("w:sdtContent", mWordNamespaceManager);
                    if (sdtContent != null)
                    {
                        // Only w-namespace element children are moved. Text or children in other
                        // namespaces stay inside and are removed together with the w:sdt, as are
                        // its properties.
                        XmlNodeList children = sdtContent.SelectNodes("w:*", mWordNamespaceManager);
                        foreach (XmlNode child in children)
                        {
                            // InsertBefore takes a node that is already in the tree out of its old
                            // position, so each child is moved rather than copied.
                            sdt.ParentNode.InsertBefore(child, sdt);
                        }
                    }

                    // The w:sdt is removed even when it had no w:sdtContent.
                    sdt.ParentNode.RemoveChild(sdt);
                }

                // Prepare to import the footnote/endnote into the document as part
                // of the document.xml's relationships file.
                string relsFilePath2 = Path.Combine(Path.Combine(FileUtil.GetDirectoryName(documentXmlPath), "_rels"), "document.xml.rels");
                // The edited relationships are written to this "~~~" sibling file first and
                // swapped in with FileUtil.ReplaceFile after the stream on the original has been
                // closed.
                string tempDocExtractedFileWrite = string.Concat(relsFilePath2, "~~~");
                // The main part's relationships file stays open for the rest of this block. It
                // feeds hyperlink and image lookups and is edited, saved to the temp file, then
                // swapped in.
                using (FileStream ds = new FileStream(relsFilePath2, FileMode.Open))
                {
                    XmlDocument docRelsDocument = new XmlDocument();
                    docRelsDocument.Load(ds);
                    // Only the first relationship of each listed type is used; a missing type is
                    // skipped.
                    foreach (string relType in relTypesToImport)
                    {
                        XmlNode docNode = docRelsDocument.DocumentElement.SelectSingleNode(string.Format("//*[@Type = '{0}']", relType));
                        if (docNode != null)
                        {
                            // Targets in document.xml.rels are relative to the main part's folder,
                            // for example "styles.xml" resolves to word/styles.xml, and must stay
                            // inside the package.
                            string endnotes = ResolvePackagePartPath(documentDirectoryPath, FileUtil.GetDirectoryName(documentXmlPath), docNode.Attributes["Target"].Value);
                            XmlDocument endnoteDoc = new XmlDocument();
                            endnoteDoc.Load(endnotes);

                            // Footnote and endnote parts get their r:id values prefixed so they
                            // can be told apart from the main part's ids after merging.
                            if (relType == endnoteRelNS)
                            {
                                PrefixRelationshipIDs(endnoteDoc, "endnotes-");
                            } else if (relType == footnoteRelNS)
                            {
                                PrefixRelationshipIDs(endnoteDoc, "footnotes-");
                            }

                            // The part's root (for example w:footnotes) is appended under the main
                            // document's root element, making one composite DOM.
                            XmlNode importNode = mWordXmlDocument.ImportNode(endnoteDoc.DocumentElement, true);
                            mWordXmlDocument.DocumentElement.AppendChild(importNode);

                            // Prepare to import the endnote/footnote's relationships into the document
                            // as part of the document.xml's relationships file.
                            if (relType == endnoteRelNS)
                            {
                                // The endnotes relationships are looked up as
                                // _rels/endnotes.xml.rels beside the main part, and imported with
                                // the same "endnotes-" prefix used for the r:id values.
                                string endnoteRelsFilePath = Path.Combine(Path.Combine(FileUtil.GetDirectoryName(documentXmlPath), "_rels"), "endnotes.xml.rels");
                                ImportRelationships(docRelsDocument, endnoteRelsFilePath, "endnotes-");
                            } else if (relType == footnoteRelNS)
                            {
                                // Same as the endnote case with the "footnotes-" prefix, so "rId1"
                                // in the footnotes becomes "footnotes-rId1" on both sides.
                                string footnoteRelsFilePath = Path.Combine(Path.Combine(FileUtil.GetDirectoryName(documentXmlPath), "_rels"), "footnotes.xml.rels");
                                ImportRelationships(docRelsDocument, footnoteRelsFilePath, "footnotes-");
                            }
                        }
                    }

                    // Hyperlink targets keyed by relationship Id, including the prefixed ids
                    // imported from footnotes and endnotes.
                    Dictionary<string, Uri> docDotXmlLinkTargets = new Dictionary<string,Uri>();
                    // Relative link targets are resolved against the original document location
                    // rather than the package being read.
                    Uri baseUri = new Uri(ParamOriginalDocumentPath);
                    // Relative image targets are resolved against the main part's file, so they
                    // point into the extracted folder.
                    Uri documentUri = new Uri(documentXmlPath);

                    // Covers every hyperlink relationship at any depth, including those in the
                    // nested imported Relationships elements.
                    foreach (XmlNode linkNode in docRelsDocument.SelectNodes("//*[@Type = '" + "http://schemas.openxmlformats.org/officeDocument/2006/relationships/hyperlink" + "']"))
                    {
                        Uri finalTarget = null;

                        XmlAttribute targetModeAttr = linkNode.Attributes["TargetMode"];
                        // Only the exact value "External" counts as external; any other or missing
                        // TargetMode is handled as internal.
                        if (targetModeAttr != null && targetModeAttr.Value == "External")
                        {
                            // External targets are taken as absolute URIs, or else resolved
                            // against the original document's location.
                            try
                            {
                                finalTarget = new Uri(linkNode.Attributes["Target"].Value);
                            }
                            catch (UriFormatException)
                            {
                                try
                                {
                                    // A relative external target such as "other.docx" becomes a
                                    // sibling of the original document; if this also fails the
                                    // target is logged and left out of the dictionary.
                                    finalTarget = new Uri(baseUri, linkNode.Attributes["Target"].Value);
                                }
                                catch (Exception ex)
                                {
                                    Log.User.Warn(string.Format("Exception caught processing target value: {0}", linkNode.Attributes["Target"].Value));
                                    while (ex != null)
                                    {
                                        Log.User.Warn(ex.Message);
                                        ex = ex.InnerException;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any other failure while building the URI is logged, together
                                // with each inner exception's message, and the relationship is
                                // skipped.
                                Log.User.Warn(string.Format("Exception caught processing target value: {0}", linkNode.Attributes["Target"].Value));
                                while (ex != null)
                                {
                                    Log.User.Warn(ex.Message);
                                    ex = ex.InnerException;
                                }
                            }
                        }
                        else
                        {
                            // The target appears to be otherwise internal, e.g. "#_Toc163471113". We
                            // need to prefix this with the "generic" scheme.
                            try
                            {
                                // Internal targets starting with '#' point to a bookmark in the
                                // same document.
                                if (linkNode.Attributes["Target"].Value.StartsWith("#"))
                                {
                                    finalTarget = new Uri("syvetia://fragment" + linkNode.Attributes["Target"].Value);
                                }
                                else
                                {
                                    // An internal target without '#' is resolved against the
                                    // original document location like a relative external one.
                                    finalTarget = new Uri(baseUri, linkNode.Attributes["Target"].Value);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.User.Warn(string.Format("Exception caught processing target value: {0}", linkNode.Attributes["Target"].Value));
                                while (ex != null)
                                {
                                    Log.User.Warn(ex.Message);
                                    ex = ex.InnerException;
                                }
                            }
                        }
                        
                        // Either way, add them to the collection of target URIs keyed by their
                        // relationship ids
                        if (finalTarget != null)
                        {
                            // The last relationship with a given Id wins when ids repeat; targets
                            // that failed to parse are absent, so links to them get an empty url.
                            docDotXmlLinkTargets[linkNode.Attributes["Id"].Value] = finalTarget;
                        }
                    }

                    // This is for w:hyperlink nodes or a:hlinkClick
                    foreach (XmlNode docLink in mWordXmlDocument.SelectNodes("//w:hyperlink | //a:hlinkClick", mWordNamespaceManager)) {
                        // Every w:hyperlink and a:hlinkClick gets "url" and "anchor" attributes,
                        // filled from its own w:anchor and from the target its r:id names. A
                        // failure is logged and the node is left without whatever was not yet
                        // appended.
                        try {
                            // Add new "url" and "anchor" attributes to store any hash value from the end
                            // of the URL and the simple path/name of the document/page.
                            XmlAttribute urlAttr = mWordXmlDocument.CreateAttribute("url");
                            // Both attributes start empty and are still appended below, so the
                            // stylesheet can rely on their presence.
                            XmlAttribute anchorAttr = mWordXmlDocument.CreateAttribute("anchor");

                            // A w:anchor already on the node becomes the anchor value; a matching
                            // target with the "syvetia" scheme may replace it below.
                            if (docLink.Attributes["w:anchor"] != null) {
                                anchorAttr.Value = docLink.Attributes["w:anchor"].Value;
                                docLink.Attributes.Append(anchorAttr);
                            }

                            // Attributes are looked up by qualified name, so only an id written
                            // with the r prefix in the source is found.
                            XmlAttribute relIdAttr = docLink.Attributes["r:id"];
                            if (relIdAttr != null)
                            {
                                string relId = relIdAttr.Value;
                                if (docDotXmlLinkTargets.ContainsKey(relId))
                                {
                                    try
                                    {
                                        // File targets are written as unescaped local paths, so
                                        // "%20" appears as a space in the url.
                                        if (docDotXmlLinkTargets[relId].IsFile)
                                        {
                                            Uri finalTarget = docDotXmlLinkTargets[relId];

                                            // We need to be sure that the path is fully unescaped.
                                            urlAttr.Value = Uri.UnescapeDataString(finalTarget.LocalPath);

                                            // When the target is missing, try it relative to the original
                                            // document instead.
                                            if (!LongPathIO.FileExists(Uri.UnescapeDataString(finalTarget.LocalPath)))
                                            {
                                                // A missing file is retried relative to the original
                                                // document. For example, with the package at
                                                // C:\t\a.docx and a target C:\t\img\x.png, the
                                                // relative part "img/x.png" is joined to the
                                                // original document folder.
                                                Uri originalDocumentUri = new Uri(ParamDocumentPath);
                                                // MakeRelativeUri from the package path gives the
                                                // target's path relative to that package's folder,
                                                // which is then moved onto the original location.
                                                Uri finalRelativeTarget = originalDocumentUri.MakeRelativeUri(finalTarget);
                                                string unescapedFinalRelativeTargetString = Uri.UnescapeDataString(finalRelativeTarget.OriginalString);
                                                finalTarget = new Uri(baseUri, unescapedFinalRelativeTargetString);

                                                // The rebased path replaces the url only when that
                                                // file exists; otherwise the first unescaped path
                                                // stays.
                                                if (finalTarget.IsFile && LongPathIO.FileExists(Uri.UnescapeDataString(finalTarget.LocalPath)))
                                                {
                                                    // The resolved path exists, so use that as our new target url.
                                                    urlAttr.Value = Uri.UnescapeDataString(finalTarget.LocalPath);
                                                }
                                            }
                                        } else if (docDotXmlLinkTargets[relId].Scheme == "syvetia") {
                                            // Fragment includes the leading '#', so Substring(1)
                                            // turns "#_Toc1" into the anchor "_Toc1"; the url
                                            // stays empty.
                                            anchorAttr.Value = docDotXmlLinkTargets[relId].Fragment.Substring(1);
                                        } else
                                        {
                                            // Other schemes, such as http or mailto, are written
                                            // as the full URI string.
                                            urlAttr.Value = docDotXmlLinkTargets[relId].ToString();
                                        }
                                    } catch { // Fall back to the original string
                                        // If reading the URI parts throws, the raw target string
                                        // from the relationships file is used instead.
                                        urlAttr.Value = docDotXmlLinkTargets[relId].OriginalString;
                                    }
                                }
                            }

                            // Appending both attributes here means every processed link carries
                            // url and anchor, even when both are empty.
                            docLink.Attributes.Append(anchorAttr);
                            docLink.Attributes.Append(urlAttr);
                        } catch (Exception ex) {
                            // The warning quotes the node's r:id; a node without one has no such
                            // attribute to read.
                            Log.User.Warn(string.Format("Exception caught processing target value: {0}", docLink.Attributes["r:id"].Value));
                            while (ex != null)
                            {
                                Log.User.Warn(ex.Message);
                                ex = ex.InnerException;
                            }
                        }
                    }

                    // This is to hit links to images
                    foreach (XmlNode imgLink in mWordXmlDocument.SelectNodes("//v:arc[string-length(@href) > 0] | //v:curve[string-length(@href) > 0] | //v:image[string-length(@href) > 0] | //v:line[string-length(@href) > 0] | //v:oval[string-length(@href) > 0] | //v:polyline[string-length(@href) > 0] | //v:rect[string-length(@href) > 0] | //v:roundrect[string-length(@href) > 0] | //v:shape[string-length(@href) > 0] | //v:pict/v:*[(string-length(@style) > 0) and (string-length(@href) > 0)] | //v:object/v:*[(string-length(@style) > 0) and (string-length(@href) > 0)]", mWordNamespaceManager)) {
                        // Splits the href on VML shapes at the first '#' into url and anchor. The
                        // url is resolved against the original document and kept as a local path
                        // when that file exists. For example "pics/a.png#top" gives anchor "top"
                        // and either the full path or "pics/a.png". A failure is logged and the
                        // node keeps no new attributes.
                        try {
                            string linkTarget = imgLink.Attributes["href"].Value;
                            string hrefUrl = "";
                            string hrefAnchor = "";

                            // Text before '#' is the url and text after it the anchor; "#top"
                            // gives only an anchor, and "a.png#" only a url.
                            int pos = linkTarget.IndexOf('#');
                            if (pos >= 0) {
                                if (pos > 0) {
                                    hrefUrl = linkTarget.Substring(0, pos);
                                }
                                if (pos + 1 < linkTarget.Length) {
                                    hrefAnchor = linkTarget.Substring(pos + 1);
                                }
                            } else {
                                hrefUrl = linkTarget;
                            }

                            // An href of just "#" yields nothing on either side, and no attributes
                            // are added.
                            if (hrefUrl.Length > 0 || hrefAnchor.Length > 0) {
                                XmlAttribute urlAttr = mWordXmlDocument.CreateAttribute("url");
                                XmlAttribute anchorAttr = mWordXmlDocument.CreateAttribute("anchor");

                                // An empty url resolves to the original document itself, which
                                // exists, so an anchor-only href gets the original document's path
                                // as url.
                                Uri targetUri = new Uri(baseUri, hrefUrl);
                                // Only an existing local file replaces the text; otherwise the url
                                // keeps the href text as written.
                                if (targetUri.IsFile && LongPathIO.FileExists(targetUri.LocalPath)) {
                                    hrefUrl = targetUri.LocalPath;
                                }

                                urlAttr.Value = hrefUrl;
                                anchorAttr.Value = hrefAnchor;

                                imgLink.Attributes.Append(urlAttr);
                                imgLink.Attributes.Append(anchorAttr);
                            }
                        } catch (Exception ex) {
                            // The warning quotes the node's r:id attribute; a node without one has
                            // no such attribute to read.
                            Log.User.Warn(string.Format("Exception caught processing target value: {0}", imgLink.Attributes["r:id"].Value));
                            while (ex != null)
                            {
                                Log.User.Warn(ex.Message);
                                ex = ex.InnerException;
                            }
                        }
                    }

                    // Image targets keyed by relationship Id, used to give each image element the
                    // path of its file.
                    Dictionary<string, Uri> docDotXmlImageTargets = new Dictionary<string, Uri>();

                    foreach (XmlNode relNode in docRelsDocument.SelectNodes("//*[@Type = '" + "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image" + "']"))
                    {
                        try
                        {
                            // An absolute target parses directly; a relative one such as
                            // "media/image1.png" throws UriFormatException and is resolved against
                            // the main part, landing under word/media in the extracted folder.
                            docDotXmlImageTargets[relNode.Attributes["Id"].Value] = new Uri(relNode.Attributes["Target"].Value);
                        } catch (UriFormatException)
                        {
                            docDotXmlImageTargets[relNode.Attributes["Id"].Value] = new Uri(documentUri, relNode.Attributes["Target"].Value);
                        }
                    }

                    // Covers DrawingML pictures (a:blip) and VML images (v:imagedata), adding a
                    // "source" attribute with the image's file path.
                    foreach (XmlNode docImgOrLink in mWordXmlDocument.SelectNodes("//a:blip | //v:imagedata", mWordNamespaceManager))
                    {
                        XmlAttribute relIdAttr = null;

                        // When several are present r:link wins over r:embed, which wins over r:id.
                        if (docImgOrLink.Attributes["r:link"] != null)
                        {
                            relIdAttr = docImgOrLink.Attributes["r:link"];
                        }
                        else if (docImgOrLink.Attributes["r:embed"] != null)
                        {
                            relIdAttr = docImgOrLink.Attributes["r:embed"];
                        } else if (docImgOrLink.Attributes["r:id"] != null)
                        {
                            relIdAttr = docImgOrLink.Attributes["r:id"];
                        }

                        if (relIdAttr != null)
                        {
                            if (docDotXmlImageTargets.ContainsKey(relIdAttr.Value))
                            {
                                // We've found a valid reference by relationship id. Add the path
                                // to the image file as a source attribute.
                                string extractedImagePath = docDotXmlImageTargets[relIdAttr.Value].LocalPath;
                                // The path comes from the Uri's LocalPath, so escaped characters
                                // are decoded.
                                XmlAttribute imageSourceAttr = mWordXmlDocument.CreateAttribute("source");

                                imageSourceAttr.Value = extractedImagePath;
                                if (!LongPathIO.FileExists(extractedImagePath))
                                {
                                    string badPath = docDotXmlImageTargets[relIdAttr.Value].OriginalString;

                                    if (badPath.StartsWith("file://///"))
                                    {
                                        string correctPath = badPath.Substring(10);
                                        Uri checkPath = new Uri(baseUri, correctPath);
                                        if (LongPathIO.FileExists(checkPath.LocalPath))
                                        {
                                            imageSourceAttr.Value = checkPath.LocalPath;

                                            // The repaired path is also written back into the
                                            // relationship's Target, so the relationships file
                                            // saved at the end of this block carries it.
                                            XmlNode nodeToChange = docRelsDocument.SelectSingleNode(string.Format("//*[@Id = '{0}'][1]/@Target", relIdAttr.Value), mWordNamespaceManager);
                                            if (nodeToChange != null)
                                            {
                                                nodeToChange.Value = checkPath.ToString();
                                            }
                                        }
                                    }
                                }

                                // The source attribute is added even when no existing file was
                                // found, carrying the first computed path.
                                docImgOrLink.Attributes.Append(imageSourceAttr);
                            }
                        }
                    }

                    // Convert incoming VML/WordArt "style" attribute string to XML attributes
                    char del = ';';
                    // Turns each "name:value" pair in a VML style attribute into a real attribute
                    // on the node. For example style="width:2in;height:1in" adds width="144pt" and
                    // height="72pt".
                    foreach (XmlNode vmlNode in mWordXmlDocument.SelectNodes("//v:*[string-length(@style) > 0]", mWordNamespaceManager))
                    {
                        XmlNode styleAttr = vmlNode.SelectSingleNode("@style", mWordNamespaceManager);
                        string styleAttrStr = styleAttr.Value;
                        // An empty part, such as the one after a trailing ';', is ignored because
                        // it has no two sides.
                        string[] styleSpec = styleAttrStr.Split(del);
                        // Nodes with a "from" attribute may get width and height worked out from
                        // their "from" and "to" points.
                        bool perhapsOfficeArt = vmlNode.Attributes["from"] != null;

                        foreach(string styleToken in styleSpec) {
                            // Only tokens with exactly one ':' become attributes; a value holding
                            // another colon is dropped.
                            string[] toksValue = styleToken.Split(':');

                            if (toksValue.Length == 2) {
                                // The style name becomes the attribute name as written, with no
                                // namespace.
                                XmlAttribute attrToken = mWordXmlDocument.CreateAttribute(toksValue[0]);
                                string tokValStr = toksValue[1];

                                // Inch widths and heights are turned into points at 72 per inch;
                                // "1.5in" becomes "108pt". Other units stay as written.
                                if ((toksValue[0] == "width" || toksValue[0] == "height") && (tokValStr.EndsWith("in"))) {
                                    // The invariant culture makes "1.5" parse the same whatever
                                    // the machine's regional settings are.
                                    double inchVal = Convert.ToDouble(tokValStr.Replace("in", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
                                    tokValStr = (inchVal * 72).ToString(System.Globalization.CultureInfo.InvariantCulture) + "pt";
                                }

                                attrToken.Value = tokValStr;
                                vmlNode.Attributes.Append(attrToken);
                            }

                            // This check runs once per style token, but after width and height
                            // exist it stops adding new ones.
                            if (perhapsOfficeArt) {
                                // Post-2007 can specify width and height using "from" and "to" attributes.
                                // Calculate width and height from those, since style="height: 0,width: 0"
                                // isn't very useful.
                                if ((vmlNode.Attributes["width"] == null || vmlNode.Attributes["height"] == null) && ((vmlNode.Attributes["from"] != null) && (vmlNode.Attributes["to"] != null))) {
                                    string fromValue = vmlNode.Attributes["from"].Value;
                                    string toValue = vmlNode.Attributes["to"].Value;

                                    // Each point must be a "x,y" pair; values ending in "in" are
                                    // multiplied by 72, and other values have "pt" removed and are
                                    // read as points.
                                    if (fromValue.IndexOf(',') > -1) {
                                        string[] fromPoints = fromValue.Split(',');
                                            
                                        if (fromPoints.Length == 2) {
                                            float fromX = 0;
                                            string fromXStr = fromPoints[0];
                                            if (fromXStr.EndsWith("in")) {
                                                TryParse.ParseSingle(fromXStr.Replace("in", string.Empty), ref fromX);
                                                fromX = fromX * 72;
                                            } else {
                                                TryParse.ParseSingle(fromXStr.Replace("pt", string.Empty), ref fromX);
                                            }

                                            float fromY = 0;
                                            string fromYStr = fromPoints[1];
                                            if (fromYStr.EndsWith("in")) {
                                                TryParse.ParseSingle(fromYStr.Replace("in", string.Empty), ref fromY);
                                                fromY = fromY * 72;
                                            } else {
                                                TryParse.ParseSingle(fromYStr.Replace("pt", string.Empty), ref fromY);
                                            }

                                            if (toValue.IndexOf(',') > -1) {
                                                string[] toPoints = toValue.Split(',');
                                                    
                                                if (toPoints.Length == 2) {
                                                    float toX = 0;
                                                    string toXStr = toPoints[0];
                                                    if (toXStr.EndsWith("in")) {
                                                        TryParse.ParseSingle(toXStr.Replace("in", string.Empty), ref toX);
                                                        toX = toX * 72;
                                                    } else {
                                                        TryParse.ParseSingle(toXStr.Replace("pt", string.Empty), ref toX);
                                                    }

                                                    float toY = 0;
                                                    string toYStr = toPoints[1];
                                                    if (toYStr.EndsWith("in")) {
                                                        TryParse.ParseSingle(toYStr.Replace("in", string.Empty), ref toY);
                                                        toY = toY * 72;
                                                    } else {
                                                        TryParse.ParseSingle(toYStr.Replace("pt", string.Empty), ref toY);
                                                    }

                                                    // We have enough to calculate them
                                                    float width = toX - fromX;
                                                    // The sizes are absolute differences. For example
                                                    // from "1in,1in" and to "3in,2in" give 72,72 and
                                                    // 216,144, so width 144pt and height 72pt.
                                                    if (width < 0) {
                                                        width = width * -1;
                                                    }

                                                    float height = toY - fromY;
                                                    if (height < 0) {
                                                        height = height * -1;
                                                    }

                                                    XmlAttribute widthAttr = mWordXmlDocument.CreateAttribute("width");
                                                    // A zero size becomes 0.75pt, so a line drawn
                                                    // straight along one axis still gets a small width
                                                    // or height.
                                                    if (width == 0) {
                                                        width = 0.75f;   // Minimum size necessary to receive mouse events
                                                                            // like onclick/onmouseover
                                                    }
                                                    // float.ToString uses the current culture, unlike
                                                    // the invariant conversion used for inch styles.
                                                    widthAttr.Value = string.Concat(width.ToString(), "pt");
                                                    vmlNode.Attributes.Append(widthAttr);

                                                    XmlAttribute heightAttr = mWordXmlDocument.CreateAttribute("height");
                                                    if (height == 0) {
                                                        height = 0.75f; // Minimum size necessary to receive mouse events
                                                                        // like onclick/onmouseover
                                                    }
                                                    heightAttr.Value = string.Concat(height.ToString(), "pt");
                                                    vmlNode.Attributes.Append(heightAttr);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // One counter numbers the body's children and their element children together
                    // in document order, starting at 1.
                    int positionIndex = 0;

                    // For example a paragraph with three children followed by a table with two
                    // rows gives the paragraph 1, its children 2 to 4, the table 5 and its rows 6
                    // and 7.
                    foreach (XmlNode sectionNode in mWordXmlDocument.SelectNodes("/w:document/w:body/w:*", mWordNamespaceManager))
                    {
                        XmlAttribute positionAttr = mWordXmlDocument.CreateAttribute("position");
                        positionAttr.Value = (++positionIndex).ToString();
                        sectionNode.Attributes.Append(positionAttr);

                        foreach (XmlNode paragraphNode in sectionNode.SelectNodes("w:*", mWordNamespaceManager))
                        {
                            XmlAttribute positionAttrPar = mWordXmlDocument.CreateAttribute("position");
                            positionAttrPar.Value = (++positionIndex).ToString();
                            paragraphNode.Attributes.Append(positionAttrPar);
                        }
                    }

                    // Process the entire document looking for <w:sym> nodes to determine
                    // which Unicode char to replace them with.
                    foreach (XmlNode symNode in mWordXmlDocument.SelectNodes("//w:sym", mWordNamespaceManager))
                    {
                        // Gives each w:sym a "value" attribute holding the character it stands
                        // for. A sym that cannot be turned into one is logged and left without the
                        // attribute.
                        try
                        {
                            // We need to get the values of the @w:font and @w:char
                            // attributes, either of which may be missing.
                            string fontVal = string.Empty;
                            string charVal = string.Empty;

                            XmlNode fontAttr = symNode.SelectSingleNode("@w:font", mWordNamespaceManager);
                            if (fontAttr != null)
                            {
                                fontVal = fontAttr.Value;
                            }

                            XmlNode charNode = symNode.SelectSingleNode("@w:char", mWordNamespaceManager);
                            if (charNode != null)
                            {
                                charVal = charNode.Value;
                            }

                            // w:char is read as hex, so "F0B7" becomes 61623; a missing or non-hex
                            // value throws and is logged.
                            int parsedChar = Int32.Parse(charVal, System.Globalization.NumberStyles.AllowHexSpecifier);
                            // Subtracting 61440 moves the code down, for example 61623 becomes
                            // 183.
                            int adjusted = parsedChar - 61440;

                            // Only the exact font name "Symbol" goes through the font table; any
                            // other font uses the adjusted value directly as a Unicode code point.
                            if (fontVal == "Symbol")
                            {
                                // The cast keeps only the low byte, so values of 256 or more wrap
                                // before lookup.
                                char mappedChar = SyveTia.Tools.FrameMaker.Font.Symbols.GetChar((byte)adjusted);
                                XmlAttribute valueAttr = mWordXmlDocument.CreateAttribute("value", string.Empty);
                                valueAttr.Value = mappedChar.ToString();
                                symNode.Attributes.Append(valueAttr);
                            } else
                            {
                                XmlAttribute valueAttr = mWordXmlDocument.CreateAttribute("value", string.Empty);
                                // A negative result (a code below 61440) or one in the surrogate
                                // range makes ConvertFromUtf32 throw, which the catch logs.
                                valueAttr.Value = Char.ConvertFromUtf32(adjusted);
                                symNode.Attributes.Append(valueAttr);
                            }
                        }
                        catch (Exception ex)
                        {
                            while (ex != null)
                            {
                                Log.User.Warn(ex.Message);
                                ex = ex.InnerException;
                            }
                        }
                    }

                    // Handle cases where the Symbol font is used without an associated <w:sym>
                    // node. The Private Use Area characters in the text that follows the
                    // <w:rFonts> node are mapped to their Unicode equivalents.
                    foreach (XmlNode symFontNode in mWordXmlDocument.SelectNodes("//w:rFonts[@w:ascii = 'Symbol']", mWordNamespaceManager))
                    {
                        // For runs whose w:rFonts names Symbol as the ascii font, rewrites the
                        // text of the first w:t after the run properties through the symbol table.
                        // A failure is logged and the text stays unchanged.
                        try
                        {
                            // Looks for the first w:t sibling after the w:rPr that holds this
                            // w:rFonts; a run with no such text is skipped.
                            XmlNode tNode = symFontNode.SelectSingleNode("parent::w:rPr[1]/following-sibling::w:t[1]", mWordNamespaceManager);
                            if (tNode != null)
                            {
                                XmlNode tTextNode = tNode.SelectSingleNode("text()", mWordNamespaceManager);

                                if (tTextNode != null)
                                {
                                    byte[] bytes = System.Text.Encoding.Unicode.GetBytes(tTextNode.Value);
                                    List<byte> filteredBytes = new List<byte>();
                                    for (int i = 0; i < bytes.Length; i++)
                                    {
                                        byte b = bytes[i];
                                        // Every byte equal to 0xF0 is dropped wherever it sits, so
                                        // B7 F0 leaves just B7 for the table lookup.
                                        if (b != 0xf0)
                                        {
                                            filteredBytes.Add(b);
                                        }
                                    }

                                    // The remaining bytes are mapped one at a time by the symbol
                                    // table and replace the first text child of the w:t.
                                    char[] chars = SyveTia.Tools.FrameMaker.Font.Symbols.GetChars(filteredBytes.ToArray());
                                    tNode.FirstChild.Value = new string(chars);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            while (ex != null)
                            {
                                Log.User.Warn(ex.Message);
                                ex = ex.InnerException;
                            }
                        }
                    }

                    // Now, go find all of the new PRIVATE WWMT[S|E] instructions. These wrap
                    // chunks of XML with condition wrappers with tokenized names
                    Dictionary<string, bool> alphaList = new Dictionary<string, bool>();
                    // betaList holds the condition names opened by WWMTS fields and not yet closed
                    // by WWMTE, carried across paragraphs. alphaList holds the names that apply to
                    // the paragraph as a whole.
                    Dictionary<string, bool> betaList = new Dictionary<string, bool>();
                    // Shared by the WWF markers and the XE index entries (through MakeIndexNode),
                    // so their generated ids continue one sequence across the document.
                    long markerCounter = 0;

                    // Find all of the paragraph nodes and
                    // then walk them. We need to determine if there are any
                    // open conditions in effect at the start of the paragraph nodes
                    // and then walk those as well, appending their names
                    // after the paragraph.
                    foreach (XmlNode paraNode in mWordXmlDocument.SelectNodes("//w:p", mWordNamespaceManager))
                    {
                        // Reset for every paragraph, so alphaList is copied from betaList only at
                        // the first run that is handled.
                        bool shouldSync = true;
                        // Runs and w:hyperlink elements directly under the paragraph are walked in
                        // document order; runs nested inside a hyperlink are not visited
                        // separately.
                        XmlNodeList nodes = paraNode.SelectNodes("w:r | w:hyperlink", mWordNamespaceManager);
                        foreach (XmlNode node in nodes)
                        {
                            // We want to skip over the nodes with fldChar begin and end,
                            // as those are guaranteed NOT to be fields to drive conditions
                            XmlNode tempFieldNode = null;
                            // Runs holding a field begin or end mark are skipped, so they get no
                            // Conditions and do not trigger the paragraph snapshot.
                            if ((tempFieldNode = node.SelectSingleNode("./w:fldChar[@w:fldCharType = 'begin'][1]", mWordNamespaceManager)) != null)
                            {
                                continue;
                            }
                            else if ((tempFieldNode = node.SelectSingleNode("./w:fldChar[@w:fldCharType = 'end'][1]", mWordNamespaceManager)) != null)
                            {
                                continue;
                            } else
                            {
                                // Only the run whose instruction text directly follows a begin run
                                // is parsed, so a field code split over several runs is read once.
                                if (IsFirstFieldTextNode(node))
                                {
                                    // Joins the instruction text of this run and the runs right
                                    // after it, so "PRIVATE " and "WWMTS Draft" in two runs read
                                    // as one code.
                                    string qualifyingFieldText = GetFieldText(node);

                                    string qualifyingFieldTextTrimmed = qualifyingFieldText.Trim();
                                    if (qualifyingFieldTextTrimmed != string.Empty)
                                    {
                                        // Set the Condition for the paragraph (note the spaces here are
                                        // NOT stray, but intentional!)
                                        if (qualifyingFieldTextTrimmed.StartsWith("PRIVATE WWMTS ") || qualifyingFieldTextTrimmed.StartsWith("PRIVATE WWMTS!"))
                                        {
                                            // "PRIVATE WWMTS " and "PRIVATE WWMTS!" are both 14
                                            // characters, so the rest is the condition name;
                                            // "PRIVATE WWMTS Draft" opens "Draft".
                                            string markerPairStartName = qualifyingFieldTextTrimmed.Substring(14);
                                            // Opening a name twice keeps one entry; a single WWMTE
                                            // for it closes it.
                                            betaList[markerPairStartName] = true;
                                        }
                                        else if (qualifyingFieldTextTrimmed.StartsWith("PRIVATE WWMTE ") || qualifyingFieldTextTrimmed.StartsWith("PRIVATE WWMTE!"))
                                        {
                                            // Closing a name that was never opened changes
                                            // nothing.
                                            string markerPairStartName = qualifyingFieldTextTrimmed.Substring(14);
                                            if (betaList.ContainsKey(markerPairStartName))
                                            {
                                                betaList.Remove(markerPairStartName);
                                            }
                                        } else if (qualifyingFieldTextTrimmed.StartsWith("PRIVATE WWF ") || qualifyingFieldTextTrimmed.StartsWith("PRIVATE WWF!"))
                                        {
                                            // "PRIVATE WWF " is 12 characters. The rest is split
                                            // on '!', with the first piece as the marker name and
                                            // the others, joined back with '!', as its text;
                                            // "PRIVATE WWF Key!a!b" gives name "Key" and text
                                            // "a!b".
                                            string postMarkerCodes = qualifyingFieldTextTrimmed.Substring(12);
                                            string[] markerCodeSplit = postMarkerCodes.Split(new char[] { '!' });
                                            string markerName = markerCodeSplit[0];
                                            string markerText = string.Empty;
                                            if (markerCodeSplit.Length > 0)
                                            {
                                                for (int i = 1; i < markerCodeSplit.Length; i++)
                                                {
                                                    markerText += markerCodeSplit[i];
                                                    if ((i + 1) < markerCodeSplit.Length)
                                                    {
                                                        markerText += "!";
                                                    }
                                                }
                                            }

                                            // Builds a Marker with an id and name, holding one
                                            // TextRun whose Text carries the marker text, and
                                            // appends it to the field's run.
                                            XmlNode imNode = mWordXmlDocument.CreateElement("Marker", syveTiaDocumentSchemaNS);
                                            XmlAttribute idAttr = mWordXmlDocument.CreateAttribute("id");
                                            // With markerCounter 0 the marker id is "im-6000000";
                                            // the counter is then raised, so the text run gets
                                            // "imtr-7000001".
                                            idAttr.Value = string.Format("im-{0}", (markerCounter + 6000000).ToString());
                                            XmlAttribute nameAttr = mWordXmlDocument.CreateAttribute("name");
                                            nameAttr.Value = markerName;
                                            imNode.Attributes.Append(idAttr);
                                            imNode.Attributes.Append(nameAttr);

                                            XmlNode textRunNode = mWordXmlDocument.CreateElement("TextRun", syveTiaDocumentSchemaNS);
                                            XmlAttribute idAttrTxR = mWordXmlDocument.CreateAttribute("id");
                                            markerCounter++;
                                            idAttrTxR.Value = string.Format("imtr-{0}", (markerCounter + 7000000).ToString());
                                            textRunNode.Attributes.Append(idAttrTxR);

                                            XmlNode textNode = mWordXmlDocument.CreateElement("Text", syveTiaDocumentSchemaNS);
                                            XmlAttribute valueAttrTxN = mWordXmlDocument.CreateAttribute("value");
                                            valueAttrTxN.Value = markerText;
                                            textNode.Attributes.Append(valueAttrTxN);

                                            textRunNode.AppendChild(textNode);
                                            imNode.AppendChild(textRunNode);
                                            // The Marker goes inside the run that holds the
                                            // field's first instruction text.
                                            node.AppendChild(imNode);
                                        } else if (qualifyingFieldTextTrimmed.ToLower().StartsWith("xe")) {
                                            // Any code starting with "xe" in any case is parsed by
                                            // MakeIndexNode into an IndexMarker, which is appended
                                            // to the run.
                                            string entryString = GetFieldText(node);
                                            XmlNode imNode = MakeIndexNode(entryString, syveTiaDocumentSchemaNS, ref markerCounter);
                                            node.AppendChild(imNode);
                                            // MakeIndexNode already raises the counter once per
                                            // entry level; this extra step keeps the next field's
                                            // ids clear of the last ones used.
                                            markerCounter++;
                                        } else if (Regex.Match(qualifyingFieldTextTrimmed, @"^HYPERLINK[\s]+(.*)").Groups.Count == 2) {
                                            // HYPERLINK "Browse.xml" \t "_blank" is a typical one ... The below parser code will process a string starting after the HYPERLINK keyword.
                                                // This is a link
                                                try {
                                                    // Parses the HYPERLINK field into a url and an
                                                    // anchor. For HYPERLINK "Browse.xml" \l "top" \t
                                                    // "_blank" the url is Browse.xml (made into a full
                                                    // path when the file is found) and the anchor is
                                                    // "top", while the \t value is ignored. Any
                                                    // exception is logged and no Link is added.
                                                    Match match = Regex.Match(qualifyingFieldTextTrimmed, @"^HYPERLINK[\s]+(.*)");
                                                    // Group 1 is everything after the keyword and its
                                                    // whitespace, for example "\"Browse.xml\" \\t
                                                    // \"_blank\"".
                                                    string hlorigxml = match.Groups[1].Value;

                                                    string hlorigurl = string.Empty;
                                                    string hlorigan = string.Empty;

                                                    // Now, our URL either starts with a quoted string (case 1)
                                                    // or with a switch (\l, \m, \t) (case 2).
                                                    match = Regex.Match(hlorigxml, "^\"([^\"]*)\"[\\s]*(.*)");
                                                    // A leading quoted string is the url; doubled
                                                    // backslashes in it are collapsed to one, and
                                                    // whatever follows the closing quote is left for
                                                    // switch parsing.
                                                    if (match.Groups.Count == 3) {
                                                        // We are at case 1, and need to process a URL.
                                                        hlorigurl = match.Groups[1].Value.Replace("\\\\", "\\");
                                                        hlorigxml = match.Groups[2].Value;

                                                        // The url is resolved against the original document;
                                                        // a non-file result such as http keeps the text as
                                                        // written.
                                                        Uri urllocation = new Uri(baseUri, hlorigurl);
                                                        if (urllocation.IsFile) {
                                                            // Make sure the file is there using the unescaped version of the original name
                                                            if (LongPathIO.FileExists(Uri.UnescapeDataString(urllocation.LocalPath))) {
                                                                // Since the original location was right, just use it.
                                                                hlorigurl = Uri.UnescapeDataString(urllocation.LocalPath);
                                                            } else {
                                                                // Get a URI that is relative to the "original" name of the Word document itself, and resolve that
                                                                Uri originalWordDocumentUri = new Uri(ParamDocumentPath);
                                                                // When the file is not where first resolved, its
                                                                // path relative to the package is rebased onto the
                                                                // original document folder, as for w:hyperlink
                                                                // targets.
                                                                Uri relativeTarget = originalWordDocumentUri.MakeRelativeUri(urllocation);
                                                                string unescapedRelativeTarget = Uri.UnescapeDataString(relativeTarget.OriginalString);
                                                                urllocation = new Uri(baseUri, unescapedRelativeTarget);

                                                                // The rebased path replaces the url only if that
                                                                // file exists; otherwise the quoted text stays.
                                                                if (urllocation.IsFile && LongPathIO.FileExists(Uri.UnescapeDataString(urllocation.LocalPath))) {
                                                                    // Since this is resolvable, use it.
                                                                    hlorigurl = Uri.UnescapeDataString(urllocation.LocalPath);
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Consumes switches from the left until nothing is
                                                    // left or the text no longer starts with a switch.
                                                    while (!string.IsNullOrEmpty(hlorigxml)) {
                                                        // A switch from \l, \m or \t followed by a quoted
                                                        // value is consumed together with that value; the
                                                        // letter is matched in either case.
                                                        match = Regex.Match(hlorigxml, "^\\\\([lLmMtT])[\\s]+\"([^\"]*)\"[\\s]*(.*)");
                                                        if (match.Groups.Count == 4) {
                                                            string hlorigxmlswitch = match.Groups[1].Value;
                                                            string hlorigxmlvalue = match.Groups[2].Value;
                                                            hlorigxml = match.Groups[3].Value;

                                                            // Only \l supplies data: its quoted value becomes
                                                            // the anchor, and a later \l replaces an earlier
                                                            // one.
                                                            if (string.Compare(hlorigxmlswitch, "l", StringComparison.OrdinalIgnoreCase) == 0) {
                                                                // This is an anchor target. Add it to the parsed value.
                                                                hlorigan = hlorigxmlvalue;
                                                            }
                                                        } else {
                                                            // Any other single-letter switch without a quoted
                                                            // value is dropped with its trailing spaces; text
                                                            // that is not a switch ends parsing.
                                                            match = Regex.Match(hlorigxml, "^\\\\([a-zA-Z])[\\s]*(.*)");
                                                            if (match.Groups.Count == 3) {
                                                                hlorigxml = match.Groups[2].Value;
                                                            } else {
                                                                hlorigxml = string.Empty;
                                                            }
                                                        }
                                                    }

                                                    XmlNode linkMarker = null;

                                                    // A Link is only built when at least a url or an
                                                    // anchor was found.
                                                    if (!string.IsNullOrEmpty(hlorigurl) || !string.IsNullOrEmpty(hlorigan)) {
                                                        linkMarker = mWordXmlDocument.CreateElement("Link", syveTiaDocumentSchemaNS);

                                                        if (!string.IsNullOrEmpty(hlorigurl)) {
                                                            XmlAttribute urlAttr = mWordXmlDocument.CreateAttribute("url");
                                                            urlAttr.Value = hlorigurl;
                                                            linkMarker.Attributes.Append(urlAttr);
                                                        }

                                                        if (!string.IsNullOrEmpty(hlorigan)) {
                                                            XmlAttribute anchorAttr = mWordXmlDocument.CreateAttribute("anchor");
                                                            anchorAttr.Value = hlorigan;
                                                            linkMarker.Attributes.Append(anchorAttr);
                                                        }

                                                        // Append the new link to each of the runs
                                                        // that belong to this field.
                                                        List<XmlNode> linkedRuns = GetLinkedTextRuns(node);
                                                        // GetLinkedTextRuns returns this run plus the
                                                        // following runs up to the end of this field, nested
                                                        // fields included.
                                                        if (linkedRuns != null) {
                                                            foreach(XmlNode linkableRun in linkedRuns) {
                                                                // Each run gets its own clone, because one XmlNode
                                                                // can only have one parent.
                                                                linkableRun.AppendChild(linkMarker.Clone());
                                                            }
                                                        }
                                                    }
                                                } catch (Exception ex) {
                                                    // Each exception message in the chain is logged as a
                                                    // warning.
                                                    while (ex != null) {
                                                        Log.User.Warn(ex.Message);
                                                        ex = ex.InnerException;
                                                    }
                                                }
                                            }
                                    }
                                }
                                // Every handled run gets the condition names open at that moment,
                                // including a name its own WWMTS just opened.
                                if (betaList.Count > 0)
                                {
                                    XmlNode conditions = mWordXmlDocument.CreateElement("Conditions", syveTiaDocumentSchemaNS);
                                    node.AppendChild(conditions);
                                    foreach (string key in betaList.Keys)
                                    {
                                        XmlNode cond = mWordXmlDocument.CreateElement("Condition", syveTiaDocumentSchemaNS);
                                        XmlAttribute name = mWordXmlDocument.CreateAttribute("name");
                                        name.Value = key;
                                        cond.Attributes.Append(name);
                                        conditions.AppendChild(cond);
                                    }
                                }

                                // If this is the first, then snapshot everything
                                // seen thus far through the first node loop
                                if (shouldSync)
                                {
                                    // The first handled run sets alphaList to the open names as
                                    // they stand after that run.
                                    SyncFromAlphaToBeta(betaList, alphaList);
                                    shouldSync = false;
                                }
                            }
                        }

                        // Now, this will either be any subtractions from beta, or nothing
                        // at all
                        IntersectAlphaBetaInBeta(betaList, alphaList);
                        // After the runs, alphaList keeps only names still open at the end of the
                        // paragraph. For example, if "Draft" is open when the paragraph starts and
                        // a WWMTE closes it mid-paragraph, no paragraph-level Conditions is added.
                        if (alphaList.Count > 0)
                        {
                            XmlNode conditions = mWordXmlDocument.CreateElement("Conditions", syveTiaDocumentSchemaNS);
                            // The paragraph-level Conditions element is appended as the last child
                            // of the w:p.
                            paraNode.AppendChild(conditions);
                            foreach (string key in alphaList.Keys)
                            {
                                XmlNode cond = mWordXmlDocument.CreateElement("Condition", syveTiaDocumentSchemaNS);
                                XmlAttribute name = mWordXmlDocument.CreateAttribute("name");
                                name.Value = key;
                                cond.Attributes.Append(name);
                                conditions.AppendChild(cond);
                            }
                        }
                    }

                    // Turns each w:cnfStyle w:val string into separate attributes, one per
                    // character position. For example "100000000000" adds w:firstRow="1" and
                    // w:lastRow="0" and so on through w:lastRowLastColumn. Attributes already
                    // present keep their value.
                    foreach (XmlNode cnfNode in mWordXmlDocument.SelectNodes("//w:cnfStyle", mWordNamespaceManager))
                    {
                        XmlNode valAttr = cnfNode.SelectSingleNode("@w:val", mWordNamespaceManager);
                        if (valAttr != null)
                        {
                            if (!string.IsNullOrEmpty(valAttr.Value))
                            {
                                if (valAttr.Value.Length > 0)
                                {
                                    // An empty value is skipped by the check above, so a cnfStyle
                                    // without bits is left as is.
                                    string bitString = valAttr.Value;
                                    Dictionary<int,char> valueBits = new Dictionary<int, char>();

                                    for (int i = 0; i < bitString.Length; i++)
                                    {
                                        valueBits[i] = bitString[i];
                                    }

                                    // Positions that already have their attribute are removed from
                                    // the list, so an existing w:firstRow is never duplicated or
                                    // overwritten.
                                    foreach (XmlAttribute attr in cnfNode.Attributes)
                                    {
                                        // Matching uses the qualified name, so an attribute
                                        // spelled with a prefix other than "w" is not recognized.
                                        if (smCnfStyleAttributeNameToIndex.ContainsKey(attr.Name))
                                        {
                                            int ordinal = smCnfStyleAttributeNameToIndex[attr.Name];
                                            if (valueBits.ContainsKey(ordinal))
                                            {
                                                valueBits.Remove(ordinal);
                                            }
                                        }
                                    }

                                    foreach (int ordinal in valueBits.Keys)
                                    {
                                        // Only positions 0 to 11 have names, so extra characters
                                        // in a longer string are ignored.
                                        if (smCnfStyleIndexToAttributeName.ContainsKey(ordinal))
                                        {
                                            string attrName = smCnfStyleIndexToAttributeName[ordinal];
                                            // Created with the name "w:…" in the main
                                            // WordprocessingML namespace, matching the existing
                                            // attributes.
                                            XmlAttribute newAttr = mWordXmlDocument.CreateAttribute(attrName, wordMlDocumentNS);
                                            newAttr.Value = valueBits[ordinal].ToString();
                                            cnfNode.Attributes.Append(newAttr);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    foreach (XmlNode rowNode in mWordXmlDocument.SelectNodes("//w:tr", mWordNamespaceManager))
                    {
                        int cellIndex = 0;  // In case the doc is malformed without a grid or tblGrid at all ...
                        foreach (XmlNode tcNode in rowNode.SelectNodes("w:tc", mWordNamespaceManager))
                        {
                            cellIndex++;

                            // We preset the cell index value (the index is the same as "ordinal position",
                            // with a default value equal to the position of the preceding cell with 1 for
                            // the sequence base.
                            XmlAttribute cellIndexAttr = mWordXmlDocument.CreateAttribute("cell-index");
                            // cell-index is the cell's 1-based grid column, taking earlier
                            // horizontal spans into account.
                            cellIndexAttr.Value = cellIndex.ToString();
                            tcNode.Attributes.Append(cellIndexAttr);

                            // Now check to see if there are any spanning cell declaration that
                            // would require "jumping" the offset.
                            XmlNode widthNode = tcNode.SelectSingleNode("w:tcPr/w:gridSpan[1]/@w:val", mWordNamespaceManager);
                            // A gridSpan moves the next cell past the spanned columns. For example
                            // cells A (span 2), B, C get 1, 3 and 4.
                            if (widthNode != null) {
                                // Convert.ToInt32 throws on a non-numeric w:val, which the outer
                                // catch turns into a failed result.
                                int width = Convert.ToInt32(widthNode.Value);
                                cellIndex = cellIndex + (width - 1);
                            }
                        }
                    }

                    // Track REF/PAGEREF fields with the \h switch and add links to
                    // their result text.
                    Stack<DocxField> fieldStack = new Stack<DocxField>();
                    // The field stack spans all paragraphs, so a field that starts in one
                    // paragraph and ends in another is still tracked. Nested fields sit on top of
                    // their outer field.
                    foreach (XmlNode fieldParagraphNode in mWordXmlDocument.SelectNodes("//w:p", mWordNamespaceManager))
                    {
                        // Only runs directly under paragraphs are walked; runs inside w:hyperlink
                        // elements are not seen here.
                        foreach (XmlNode runNode in fieldParagraphNode.SelectNodes("w:r", mWordNamespaceManager))
                        {
                            XmlNode fldCharNode = runNode.SelectSingleNode("w:fldChar", mWordNamespaceManager);
                            if (fldCharNode != null)
                            {
                                // Each begin pushes a fresh field whose Buffer collects its
                                // instruction text.
                                if (fldCharNode.Attributes["w:fldCharType"].Value == "begin")
                                {
                                    fieldStack.Push(new DocxField());
                                }
                                else if (fldCharNode.Attributes["w:fldCharType"].Value == "separate")
                                {
                                    // At the separator the field code is complete, so it is
                                    // checked for a REF or PAGEREF with \h before any result text
                                    // runs arrive.
                                    if (fieldStack.Count > 0)
                                    {
                                        DocxField field = fieldStack.Peek();
                                        string fieldCode = field.Buffer.ToString().Trim();
                                        // "\\h" is a backslash and h, so for example "REF _Ref12
                                        // \h" qualifies and gets the anchor "_Ref12".
                                        if ((fieldCode.StartsWith("REF ") || fieldCode.StartsWith("PAGEREF ")) && fieldCode.Contains("\\h"))
                                        {
                                            string fieldAnchor = ParseAnchorFromFieldCode(fieldCode);
                                            if (!string.IsNullOrEmpty(fieldAnchor))
                                            {
                                                // The anchor is stored as both key and value of the
                                                // field's AppliedLinks; only the key is read below.
                                                field.AppliedLinks.Add(fieldAnchor, fieldAnchor);
                                            }
                                        }
                                    }
                                }
                                else if (fldCharNode.Attributes["w:fldCharType"].Value == "end")
                                {
                                    // An end without a matching begin is ignored.
                                    if (fieldStack.Count > 0)
                                    {
                                        fieldStack.Pop();
                                    }
                                }
                            }

                            // Instruction text always goes to the innermost open field, after any
                            // fldChar in the same run has been handled.
                            XmlNode instrTextNode = runNode.SelectSingleNode("w:instrText/text()", mWordNamespaceManager);
                            if (instrTextNode != null && fieldStack.Count > 0)
                            {
                                fieldStack.Peek().Buffer.Append(instrTextNode.Value);
                            }

                            // Result text runs of a qualifying field get a Link whose anchor is
                            // the field's first stored anchor. A nested field that has none stops
                            // its outer field's link from applying to its text.
                            XmlNode runTextNode = runNode.SelectSingleNode("w:t", mWordNamespaceManager);
                            if (runTextNode != null && fieldStack.Count > 0)
                            {
                                DocxField field = fieldStack.Peek();
                                if (field.AppliedLinks.Count > 0)
                                {
                                    string appliedAnchor = string.Empty;
                                    foreach (string linkKey in field.AppliedLinks.Keys)
                                    {
                                        appliedAnchor = linkKey;
                                        break;
                                    }

                                    if (!string.IsNullOrEmpty(appliedAnchor))
                                    {
                                        XmlNode fieldLinkNode = mWordXmlDocument.CreateElement("Link", syveTiaDocumentSchemaNS);
                                        XmlAttribute fieldAnchorAttr = mWordXmlDocument.CreateAttribute("anchor");
                                        fieldAnchorAttr.Value = appliedAnchor;
                                        fieldLinkNode.Attributes.Append(fieldAnchorAttr);
                                        // The Link is appended inside the run holding the result
                                        // text.
                                        runNode.AppendChild(fieldLinkNode);
                                    }
                                }
                            }
                        }
                    }

                    // Move bookmark starts that sit outside of a paragraph into the
                    // following paragraph.
                    foreach (XmlNode bookmarkStartNode in mWordXmlDocument.SelectNodes("//w:bookmarkStart[local-name(parent::*[1]) != 'p']", mWordNamespaceManager))
                    {
                        // Bookmark starts whose parent is not a paragraph, such as those between
                        // paragraphs in the body, move into the next sibling paragraph. Those with
                        // no later sibling paragraph stay where they are.
                        XmlNode nextParagraphNode = bookmarkStartNode.SelectSingleNode("following-sibling::w:p[1]", mWordNamespaceManager);
                        if (nextParagraphNode != null)
                        {
                            // A new element is built rather than moving the old one, and it is
                            // placed in the WordprocessingML namespace.
                            XmlNode newBookmarkStartNode = mWordXmlDocument.CreateElement("w:bookmarkStart", wordMlDocumentNS);
                            foreach (XmlAttribute bookmarkAttr in bookmarkStartNode.Attributes)
                            {
                                // Each attribute is recreated with its original prefix and local
                                // name, but always in the WordprocessingML namespace.
                                XmlAttribute newBookmarkAttr = mWordXmlDocument.CreateAttribute(bookmarkAttr.Prefix, bookmarkAttr.LocalName, wordMlDocumentNS);
                                newBookmarkAttr.Value = bookmarkAttr.Value;
                                newBookmarkStartNode.Attributes.Append(newBookmarkAttr);
                            }

                            XmlNodeList firstChildNodes = nextParagraphNode.SelectNodes("*[1]", mWordNamespaceManager);
                            if (firstChildNodes.Count > 0)
                            {
                                // The bookmark becomes the paragraph's first child, or its only
                                // child when the paragraph is empty.
                                nextParagraphNode.InsertBefore(newBookmarkStartNode, firstChildNodes.Item(0));
                            }
                            else
                            {
                                nextParagraphNode.AppendChild(newBookmarkStartNode);
                            }

                            // The original bookmark start is removed only after its copy has been
                            // placed.
                            bookmarkStartNode.ParentNode.RemoveChild(bookmarkStartNode);
                        }
                    }

                    // Resolve the numbering level for each paragraph style, following
                    // the basedOn chain where the style has no numbering of its own.
                    Dictionary<string, XmlNode> styleNumberingLevels = new Dictionary<string, XmlNode>();
                    // Relies on the styles part having been merged under /w:document. Each
                    // paragraph style's numbering level is worked out and stored by style id, so
                    // wwnum numbers can fall back on the style.
                    foreach (XmlNode styleNode in mWordXmlDocument.SelectNodes("/w:document/w:styles/w:style[@w:type = 'paragraph']", mWordNamespaceManager))
                    {
                        // Styles without a w:styleId cannot be found later and are skipped.
                        if (styleNode.Attributes["w:styleId"] != null)
                        {
                            string styleId = styleNode.Attributes["w:styleId"].Value;
                            XmlNode styleNumPrNode = styleNode.SelectSingleNode("./w:pPr/w:numPr[1]", mWordNamespaceManager);
                            if (styleNumPrNode != null)
                            {
                                // ProcessNumPr follows numId, then abstractNumId, then any
                                // numStyleLink to find the w:lvl for the level in w:ilvl (0 when
                                // absent).
                                XmlNode styleLvlNode = ProcessNumPr(styleNumPrNode);
                                if (styleLvlNode != null && !styleNumberingLevels.ContainsKey(styleId))
                                {
                                    // A copy of the level is placed inside the style's own numPr,
                                    // so the stylesheet can read it there.
                                    styleNumPrNode.AppendChild(styleLvlNode.CloneNode(true));
                                    // The stored node is the original level from the numbering
                                    // part, not the copy; the first result for a style id is kept.
                                    styleNumberingLevels[styleId] = styleLvlNode;
                                }
                            }
                            else
                            {
                                XmlNode basedOnNode = styleNode.SelectSingleNode("w:basedOn", mWordNamespaceManager);
                                // Walks up the basedOn chain until a style with numPr is found or
                                // the chain ends. If that numPr yields no level, the walk still
                                // stops, since the numPr was found.
                                while (styleNumPrNode == null && basedOnNode != null)
                                {
                                    XmlAttribute basedOnValAttr = basedOnNode.Attributes["w:val"];
                                    // Cleared first so the loop ends unless a base style is found
                                    // below and supplies its own basedOn.
                                    basedOnNode = null;
                                    if (basedOnValAttr != null)
                                    {
                                        XmlNode baseStyleNode = ResolveStyleByStyleId(basedOnValAttr.Value);
                                        if (baseStyleNode != null)
                                        {
                                            styleNumPrNode = baseStyleNode.SelectSingleNode("./w:pPr/w:numPr[1]", mWordNamespaceManager);
                                            if (styleNumPrNode != null)
                                            {
                                                XmlNode styleLvlNode = ProcessNumPr(styleNumPrNode);
                                                if (styleLvlNode != null && !styleNumberingLevels.ContainsKey(styleId))
                                                {
                                                    // A w:pPr and w:numPr are created on the derived
                                                    // style when missing, so the inherited level can be
                                                    // stored in the same place as a style's own
                                                    // numbering.
                                                    XmlNode stylePPrNode = styleNode.SelectSingleNode("./w:pPr[1]", mWordNamespaceManager);
                                                    if (stylePPrNode == null)
                                                    {
                                                        stylePPrNode = mWordXmlDocument.CreateElement("w:pPr", wordMlDocumentNS);
                                                        styleNode.AppendChild(stylePPrNode);
                                                    }

                                                    XmlNode ownNumPrNode = stylePPrNode.SelectSingleNode("./w:numPr[1]", mWordNamespaceManager);
                                                    if (ownNumPrNode == null)
                                                    {
                                                        ownNumPrNode = mWordXmlDocument.CreateElement("w:numPr", wordMlDocumentNS);
                                                        stylePPrNode.AppendChild(ownNumPrNode);
                                                    }

                                                    ownNumPrNode.AppendChild(styleLvlNode.CloneNode(true));
                                                    styleNumberingLevels[styleId] = styleLvlNode;
                                                }
                                            }

                                            // Moves one step up the chain; a base style without
                                            // basedOn ends the walk.
                                            basedOnNode = baseStyleNode.SelectSingleNode("w:basedOn", mWordNamespaceManager);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Replace PRIVATE wwnum fields with Number elements carrying the
                    // autonumber text.
                    foreach (XmlNode numberParagraphNode in mWordXmlDocument.SelectNodes("//w:p", mWordNamespaceManager))
                    {
                        // Field runs to delete are collected during the walk and removed
                        // afterward, so runs are not taken out of the paragraph while its run list
                        // is still being read.
                        List<XmlNode> fieldNodesToDelete = new List<XmlNode>();
                        foreach (XmlNode numberRunNode in numberParagraphNode.SelectNodes("w:r", mWordNamespaceManager))
                        {
                            // Only the first instruction run of each field is checked, so a wwnum
                            // code is handled once.
                            if (IsFirstFieldTextNode(numberRunNode))
                            {
                                string numberFieldText = GetFieldText(numberRunNode).Trim();
                                // The trimmed code is matched by Contains, case-sensitively, on
                                // "PRIVATE wwnum".
                                if (numberFieldText.Contains("PRIVATE wwnum"))
                                {
                                    // "PRIVATE wwnum " is 14 characters, so the rest is the number
                                    // spec, for example "{3:iii}".
                                    string numberSpec = numberFieldText.Substring(14);
                                    string numberText = string.Empty;
                                    string numberValue = string.Empty;

                                    // Every run from the field's begin to its end, inclusive, is
                                    // marked for removal, so the field's code and result do not
                                    // reach the stylesheet.
                                    AddFieldNodesToList(numberRunNode, fieldNodesToDelete);

                                    if (numberSpec.Length > 0)
                                    {
                                        // Reads the first "{digits:text}" group; "{3:iii}" gives
                                        // value "3" and text "iii". A spec that does not match
                                        // leaves both empty.
                                        Match numberMatch = Regex.Match(numberSpec, "{([0-9]+):([^}]+)}");
                                        if (numberMatch.Groups.Count > 2)
                                        {
                                            numberValue = numberMatch.Groups[1].Value;
                                            numberText = numberMatch.Groups[2].Value;
                                        }
                                    }

                                    XmlNode numberNode = mWordXmlDocument.CreateElement("Number", syveTiaDocumentSchemaNS);
                                    XmlAttribute numberValueAttr = mWordXmlDocument.CreateAttribute("value");
                                    numberValueAttr.Value = numberValue;
                                    numberNode.Attributes.Append(numberValueAttr);

                                    string paragraphStyleId = string.Empty;
                                    // The paragraph style is taken from the first w:pStyle
                                    // anywhere inside the paragraph.
                                    XmlNode pStyleValNode = numberParagraphNode.SelectSingleNode("descendant::w:pStyle[1]/@w:val", mWordNamespaceManager);
                                    if (pStyleValNode != null)
                                    {
                                        paragraphStyleId = pStyleValNode.Value;
                                    }

                                    XmlNode levelNode = null;
                                    // The paragraph's own numPr takes precedence over its style's
                                    // numbering.
                                    XmlNode paragraphNumPrNode = numberParagraphNode.SelectSingleNode("./w:pPr/w:numPr[1]", mWordNamespaceManager);
                                    if (paragraphNumPrNode != null)
                                    {
                                        // A level already placed here, for example by an earlier
                                        // wwnum field in the same paragraph, is reused.
                                        levelNode = numberParagraphNode.SelectSingleNode("./w:pPr/w:numPr/w:lvl[1]", mWordNamespaceManager);
                                        if (levelNode == null)
                                        {
                                            // Otherwise the level is resolved, and a copy is
                                            // appended under the numPr and selected back so that
                                            // later fields in this paragraph find it.
                                            levelNode = ProcessNumPr(paragraphNumPrNode);
                                            if (levelNode != null)
                                            {
                                                paragraphNumPrNode.AppendChild(levelNode.CloneNode(true));
                                                levelNode = numberParagraphNode.SelectSingleNode("./w:pPr/w:numPr/w:lvl[1]", mWordNamespaceManager);
                                            }
                                        }
                                    }

                                    // Falls back to the level stored for the paragraph style.
                                    if (levelNode == null && styleNumberingLevels.ContainsKey(paragraphStyleId))
                                    {
                                        levelNode = styleNumberingLevels[paragraphStyleId];
                                    }

                                    string levelText = string.Empty;
                                    if (levelNode != null)
                                    {
                                        // The level's w:lvlText value is the number pattern, such
                                        // as "%1." or a bullet character.
                                        XmlNode lvlTextNode = levelNode.SelectSingleNode("w:lvlText[1]", mWordNamespaceManager);
                                        if (lvlTextNode != null && lvlTextNode.Attributes["w:val"] != null)
                                        {
                                            levelText = lvlTextNode.Attributes["w:val"].Value;
                                        }

                                        // Only the w:hAnsi font of the level's run properties is
                                        // checked for the Symbol font.
                                        XmlNode levelFontsNode = levelNode.SelectSingleNode("w:rPr/w:rFonts", mWordNamespaceManager);
                                        string levelFont = string.Empty;
                                        if (levelFontsNode != null)
                                        {
                                            XmlAttribute hAnsiAttr = levelFontsNode.Attributes["w:hAnsi"];
                                            if (hAnsiAttr != null)
                                            {
                                                levelFont = hAnsiAttr.Value;
                                            }
                                        }

                                        // Symbol bullets go through the same byte filter and table
                                        // as Symbol text runs: 0xF0 bytes are dropped and the rest
                                        // is mapped.
                                        if (levelFont == "Symbol")
                                        {
                                            byte[] levelBytes = System.Text.Encoding.Unicode.GetBytes(levelText);
                                            List<byte> filteredLevelBytes = new List<byte>();
                                            foreach (byte levelByte in levelBytes)
                                            {
                                                if (levelByte != 0xf0)
                                                {
                                                    filteredLevelBytes.Add(levelByte);
                                                }
                                            }

                                            levelText = new string(SyveTia.Tools.FrameMaker.Font.Symbols.GetChars(filteredLevelBytes.ToArray()));
                                        }
                                    }

                                    XmlNode numberTextNode = mWordXmlDocument.CreateElement("Text", syveTiaDocumentSchemaNS);
                                    XmlAttribute numberTextAttr = mWordXmlDocument.CreateAttribute("value");
                                    // A pattern holding '%' is a level placeholder, and an empty
                                    // pattern is nothing to show; both take the text from the
                                    // field instead. For example "%1." with field text "3." gives
                                    // "3.".
                                    if (levelText.Length == 0 || levelText.Contains("%"))
                                    {
                                        levelText = numberText;
                                    }

                                    XmlNode suffixNode = null;
                                    if (levelNode != null)
                                    {
                                        suffixNode = levelNode.SelectSingleNode("./w:suff", mWordNamespaceManager);
                                    }

                                    // A level suffix of "space" appends a space; any other or
                                    // missing suffix appends a tab, so "3." becomes "3.\t".
                                    if (suffixNode != null && suffixNode.Attributes["w:val"].Value == "space")
                                    {
                                        levelText = string.Format("{0} ", levelText);
                                    }
                                    else
                                    {
                                        levelText = string.Format("{0}\t", levelText);
                                    }

                                    numberTextAttr.Value = levelText;
                                    numberTextNode.Attributes.Append(numberTextAttr);
                                    numberNode.AppendChild(numberTextNode);
                                    // The Number element is appended at the end of the paragraph,
                                    // not where the field stood.
                                    numberParagraphNode.AppendChild(numberNode);
                                }
                            }
                        }

                        // Runs that already left the tree are skipped by DeleteNodeList.
                        DeleteNodeList(fieldNodesToDelete);
                    }

                    // Writes the edited relationships (imported parts, repaired image targets) to
                    // the temp file while the original stream is still open; the replacement
                    // follows once the using block has closed it.
                    using (FileStream fs = new FileStream(tempDocExtractedFileWrite, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None, 8192)) {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            docRelsDocument.Save(sw);
                        }
                    }
                }

                // Replace the relationships file with the updated one.
                FileUtil.ReplaceFile(tempDocExtractedFileWrite, relsFilePath2);

                if (smDebug)
                {
                    // We will also save out a copy of it all to disk so we can visually
                    // evaluate the work being done ... we need it as a zip file.
                    string tempDebugZip = string.Concat(ParamDocumentPath, "~~~");

                    try
                    {
                        // Any earlier debug zip is deleted first, because CreateFromDirectory
                        // fails when the target file exists.
                        FileUtil.DeleteFile(tempDebugZip, true, true);

                        // If we were successful, we got rid of the archive before we try to re-make the new one.
                        System.IO.Compression.ZipFile.CreateFromDirectory(documentDirectoryPath, tempDebugZip, System.IO.Compression.CompressionLevel.Optimal, false, System.Text.Encoding.UTF8);
                    } catch {
                        // On any failure the partial zip is removed and the error is not reported.
                        FileUtil.DeleteFile(tempDebugZip, true, false);
                    }
                }

                // Make sure the document defaults carry a font size, taken from
                // doc-info.xml when missing.
                string docInfoFilePath = Path.Combine(FileUtil.GetDirectoryName(ParamDocumentPath), "doc-info.xml");
                // Relies on the styles part having been merged under /w:document; without
                // w:docDefaults no default size is added.
                XmlNode normalStyleNode = mWordXmlDocument.SelectSingleNode("/w:document/w:styles/w:docDefaults", mWordNamespaceManager);
                if (normalStyleNode != null)
                {
                    XmlNode rPrDefaultNode = normalStyleNode.SelectSingleNode("w:rPrDefault", mWordNamespaceManager);
                    if (rPrDefaultNode == null)
                    {
                        // Missing w:rPrDefault and w:rPr elements are created so the default size
                        // has a place to go.
                        rPrDefaultNode = mWordXmlDocument.CreateElement("w", "rPrDefault", wordMlDocumentNS);
                        normalStyleNode.AppendChild(rPrDefaultNode);
                    }
                    XmlNode rPrNode = rPrDefaultNode.SelectSingleNode("w:rPr", mWordNamespaceManager);
                    if (rPrNode == null)
                    {
                        rPrNode = mWordXmlDocument.CreateElement("w", "rPr", wordMlDocumentNS);
                        rPrDefaultNode.AppendChild(rPrNode);
                    }
                    XmlNode szDefaultNode = rPrNode.SelectSingleNode("w:sz[1]", mWordNamespaceManager);
                    if (szDefaultNode == null)
                    {
                        // doc-info.xml beside the input is only read when no default size exists;
                        // a missing file throws, and the outer catch turns that into a false
                        // result.
                        using (XmlTextReader ds = new XmlTextReader(docInfoFilePath))
                        {
                            XmlNamespaceManager tempNamespaceManager = new XmlNamespaceManager(ds.NameTable);
                            // The prefix is bound on the reader's NameTable; the document loaded
                            // from the reader shares it.
                            tempNamespaceManager.AddNamespace("wwdi", "urn:SyveTia-Word-Document-Info-Schema");

                            XmlDocument docInfoDoc = new XmlDocument();
                            docInfoDoc.Load(ds);

                            XmlNode szValue = docInfoDoc.SelectSingleNode("/wwdi:DocInfo/wwdi:NormalFontSize/@value", tempNamespaceManager);
                            // When doc-info.xml has no NormalFontSize value, "20" is used; w:sz
                            // counts half-points, so that is 10pt.
                            string val = "20";
                            if (szValue != null)
                            {
                                val = szValue.Value;
                            }

                            XmlNode szNode = mWordXmlDocument.CreateElement("w", "sz", wordMlDocumentNS);
                            XmlAttribute szAttr = mWordXmlDocument.CreateAttribute("w", "val", wordMlDocumentNS);
                            szAttr.Value = val;
                            szNode.Attributes.Append(szAttr);
                            rPrNode.AppendChild(szNode);
                        }
                    }
                }

                // In debug mode the composite DOM, with merged parts and added annotations, is
                // saved as document.xml beside the input.
                if (smDebug)
                {
                    // Let's also save out a copy of the composite document.xml
                    // (document + endnotes + footnotes) so we can see it as part of the
                    // debug output, should debugging be enabled.
                    string compositeDocXmlPath = Path.Combine(FileUtil.GetDirectoryName(ParamDocumentPath), "document.xml");
                    mWordXmlDocument.Save(compositeDocXmlPath);
                }

                // Force a change in all of the node encoding schemes by
                // serializing into a temporary representation and then
                // processing that forward into our staging file.
                string tmpPreXForm = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
                // The DOM is serialized to a unique temp file as UTF-8 before the transform.
                using (FileStream fd = new FileStream(tmpPreXForm, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None, 8192)) {
                    using (StreamWriter sw2 = new StreamWriter(fd, System.Text.Encoding.UTF8))
                    {
                        mWordXmlDocument.Save(sw2);
                    }
                }

                // The stylesheet's output goes to a second unique temp file; it is loaded back,
                // normalized and saved to ParamXMLPath.
                string tmpPostXForm = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
                // Two StageInfo objects are handed to the Progress extension; nothing in this
                // method reads them afterward.
                StageInfo preResultsSeq = new StageInfo();
                StageInfo postResultsSeq = new StageInfo();

                using (FileStream fd = new FileStream(tmpPreXForm, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, 8192)) {
                    using (StreamReader tmpInput = new StreamReader(fd, System.Text.Encoding.UTF8))
                    {
                        using (XmlTextReader xmlReader = new XmlTextReader(tmpInput))
                        {
                            using (FileStream f = new FileStream(tmpPostXForm, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None, 8192)) {
                                using (StreamWriter xmlWriter = new StreamWriter(f, System.Text.Encoding.UTF8))
                                {
                                    // The Progress extension wraps the caller's progress sink with
                                    // the memory threshold and is disposed as soon as the
                                    // transform ends.
                                    using (SyveTia.Common.Xsl.Extension.Progress progress = new SyveTia.Common.Xsl.Extension.Progress(
                                        ParamProgress,
                                        (long) smMemoryThreshold,
                                        false,
                                        preResultsSeq,
                                        postResultsSeq
                                    ))
                                    {
                                        // A fresh argument list each run, so extension objects and
                                        // parameters never leak between documents.
                                        XsltArgumentList argList = new XsltArgumentList();
                                        // Extension objects must be registered before the
                                        // transform, or the stylesheet's calls to those namespaces
                                        // fail.
                                        WordDocxHandler.AddExtensionObjects(argList, ParamProgress, progress, mToolAdapter.Configuration);
                                
                                        // Stylesheet parameters with no namespace: the package
                                        // path and the doc-info.xml path.
                                        argList.AddParam("ParameterBinWifPath", "", ParamDocumentPath);
                                        argList.AddParam("ParameterDocInfoPath", "", docInfoFilePath);

                                        // The handler is attached only for this transform and
                                        // detached in finally, so the argument list holds no
                                        // handler afterward.
                                        XsltMessageEncounteredEventHandler transformMessage = new XsltMessageEncounteredEventHandler(Transform_XsltMessageEncountered);
                                        argList.XsltMessageEncountered += transformMessage;
                                        try
                                        {
                                            // The cached stylesheet runs on the in-memory DOM and
                                            // writes to the UTF-8 output stream.
                                            Transform.Transform(mWordXmlDocument, argList, xmlWriter);
                                        }
                                        catch (Exception ex)
                                        {
                                            // Transform errors are logged, with stylesheet line,
                                            // position and URI for XsltException, but not
                                            // rethrown. Processing goes on with whatever output
                                            // was written.
                                            while (ex != null)
                                            {
                                                if (ex is XsltException)
                                                {
                                                    XsltException xslEx = ex as XsltException;
                                                    Log.User.Error(
                                                        Messages.ErrorAtLinePositionSourceUriFormat(
                                                            xslEx.LineNumber,
                                                            xslEx.LinePosition,
                                                            xslEx.SourceUri
                                                        )
                                                    );
                                                }
                                                Log.User.Error(ex.Message);
                                                ex = ex.InnerException;
                                            }
                                        }
                                        finally
                                        {
                                            // Runs whether or not the transform threw.
                                            argList.XsltMessageEncountered -= transformMessage;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The transform output is loaded into a new document so it can be normalized
                // before saving.
                XmlDocument tmpWif = new XmlDocument();

                using (FileStream fd = new FileStream(tmpPostXForm, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, 8192)) {
                    using (StreamReader tmpInput = new StreamReader(fd, System.Text.Encoding.UTF8)) {
                        try {
                            // A load failure is logged and not rethrown, leaving tmpWif as loaded
                            // so far.
                            tmpWif.Load(tmpInput);
                        } catch (Exception ex) {
                            while (ex != null)
                            {
                                Log.User.Error(ex.Message);
                                ex = ex.InnerException;
                            }
                        }
                    }
                }

                // Cannot remove this step since we need to fix up the CDATA and similar blocks
                SyveTia.Tools.Wif.Util.Normalize(ref tmpWif);
                // The normalized result becomes the method's output file at ParamXMLPath.
                tmpWif.Save(ParamXMLPath);

                // Both temp files are removed only on this success path; a failure before this
                // point leaves them on disk.
                FileUtil.DeleteFile(tmpPreXForm, true, false);
                FileUtil.DeleteFile(tmpPostXForm, true, false);
    
                // Set only after the output file has been saved.
                success = true;
            }
            catch (Exception ex)
            {
                // Any uncaught exception from the steps above ends the run; every message in its
                // chain is logged as an error.
                while (ex != null)
                {
                    Log.User.Error(ex.Message);
                    ex = ex.InnerException;
                }
                
                // A failure anywhere in the pipeline yields false; the output file may be missing
                // or left from an earlier run.
                success = false;
            }
            finally
            {
                // Get the extracted directory and clean it up. I haven't seen this
                // fail yet, but we make it non-fatal just in case ...
                if (!smDebug)
                {
                    // Rebuilds the same folder path used for extraction and deletes it unless
                    // debugging is on. Its last argument is false, while the debug zip deletion
                    // passed true.
                    string docPath = Path.Combine(FileUtil.GetDirectoryName(ParamDocumentPath), Path.GetFileNameWithoutExtension(ParamDocumentPath));
                    FileUtil.DeleteDirectory(docPath, true, false);
                }
            }

            // True only when the try block reached its end.
            return success;
        }

        /// <summary>
        /// True when the run holds instruction text and the run directly before it holds a begin
        /// mark. That makes it the first instruction run of a field; a continuation run, whose
        /// previous sibling also holds text, returns false.
        /// </summary>
        private bool IsFirstFieldTextNode(XmlNode node)
        {
            bool success = false;

            // Find any qualified field.
            XmlNode fieldNode = node.SelectSingleNode("w:instrText/text()", mWordNamespaceManager);

            if (fieldNode != null)
            {
                // Now, find if there is a "begin" in the run immediately prior
                XmlNode fieldStartNode = node.SelectSingleNode("preceding-sibling::w:r[1]/w:fldChar[@w:fldCharType = 'begin'][1]", mWordNamespaceManager);

                // Only the immediately preceding w:r sibling is checked, so anything between the
                // begin run and this one makes it false.
                if (fieldStartNode != null)
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Adds to the list every sibling from the nearest earlier begin run through the first run
        /// holding an end mark, both inclusive. Nothing is added when no begin run precedes the
        /// node.
        /// </summary>
        private void AddFieldNodesToList(XmlNode node, List<XmlNode> list)
        {
            // The nearest preceding run with a begin mark is taken, which for nested fields is the
            // innermost one started before this node.
            XmlNode beginNode = node.SelectSingleNode("preceding-sibling::w:r[./w:fldChar/@w:fldCharType = 'begin'][1]", mWordNamespaceManager);

            if (beginNode != null)
            {
                XmlNode tempNode = beginNode;

                while (tempNode != null)
                {
                    list.Add(tempNode);
                    // The run with the end mark is added before the walk stops, so it is deleted
                    // too.
                    if (tempNode.SelectSingleNode("w:fldChar[@w:fldCharType = 'end'][1]", mWordNamespaceManager) != null)
                    {
                        tempNode = null;
                    } else
                    {
                        // NextSibling moves to any following node, not only runs, so everything
                        // between begin and end, such as bookmarks, is collected. With no end mark
                        // the walk runs to the last sibling.
                        tempNode = tempNode.NextSibling;
                    }
                }
            }
        }

        /// <summary>
        /// Removes every listed node that still has a parent; nodes already removed, for example as
        /// part of an earlier list, are skipped.
        /// </summary>
        private void DeleteNodeList(List<XmlNode> list)
        {
            foreach (XmlNode node in list)
            {
                if (node.ParentNode != null)
                {
                    node.ParentNode.RemoveChild(node);
                }
            }
        }

        /// <summary>
        /// Collects the runs belonging to the field whose instruction run is passed: that run and
        /// each following run up to, but not including, the end mark that closes it. Nested begin
        /// and end marks are counted on a stack, so an inner field's runs and its end run are
        /// included.
        /// </summary>
        private List<XmlNode> GetLinkedTextRuns(XmlNode node)
        {
            List<XmlNode> nodes = new List<XmlNode>();
            Stack<XmlNode> fieldStack = new Stack<XmlNode>();

            // The starting run counts as the open outer field, so the first unmatched end closes
            // it and stops the walk.
            nodes.Add(node);
            fieldStack.Push(node);

            XmlNode tNode = node.SelectSingleNode("following-sibling::w:r[1]", mWordNamespaceManager);
            while (tNode != null)
            {
                // Only the first fldChar in each run is looked at.
                XmlNode fieldTypeNode = tNode.SelectSingleNode("descendant::w:fldChar[1]/@w:fldCharType", mWordNamespaceManager);

                if (fieldTypeNode != null)
                {
                    if (fieldTypeNode.Value == "begin")
                    {
                        fieldStack.Push(tNode);
                        nodes.Add(tNode);
                        tNode = tNode.SelectSingleNode("following-sibling::w:r[1]", mWordNamespaceManager);
                    }
                    else if (fieldTypeNode.Value == "end")
                    {
                        // When the stack empties, the outer field's end run is left out; an inner
                        // field's end run is kept.
                        fieldStack.Pop();
                        if (fieldStack.Count == 0)
                        {
                            tNode = null;
                        }
                        else
                        {
                            nodes.Add(tNode);
                            tNode = tNode.SelectSingleNode("following-sibling::w:r[1]", mWordNamespaceManager);
                        }
                    } else
                    {
                        // A separate mark, or any other fldChar type, is treated as ordinary
                        // content of the field.
                        nodes.Add(tNode);
                        tNode = tNode.SelectSingleNode("following-sibling::w:r[1]", mWordNamespaceManager);
                    }
                }
                else
                {
                    nodes.Add(tNode);
                    tNode = tNode.SelectSingleNode("following-sibling::w:r[1]", mWordNamespaceManager);
                }
            }
            return nodes;
        }

        /// <summary>
        /// Joins the instruction text of the run and of each directly following run that has some,
        /// stopping at the first run with none. The result is empty when the run itself has no
        /// instruction text.
        /// </summary>
        private string GetFieldText(XmlNode node)
        {
            string finalFieldText = string.Empty;

            // Find any qualified field.
            XmlNode fieldNode = node.SelectSingleNode("descendant::w:instrText[1]/text()", mWordNamespaceManager);

            // Only the first w:instrText inside each run is read; further ones in the same run are
            // not joined.
            if (fieldNode != null)
            {
                finalFieldText = fieldNode.Value;

                // Now, keep walking through all of the instrText siblings and append
                // them one after the other to the outbound buffer
                XmlNode tNode = null;
                // The walk follows w:r siblings only, so it stops at the field's separate or end
                // run, which has no instruction text.
                tNode = node.SelectSingleNode("following-sibling::w:r[1]", mWordNamespaceManager);
                while (tNode != null)
                {
                    fieldNode = tNode.SelectSingleNode("descendant::w:instrText[1]/text()", mWordNamespaceManager);
                    if (fieldNode == null)
                    {
                        // We're at the end
                        tNode = null;
                        continue;
                    }
                    // Pieces are joined without separators, so "HYPER" and "LINK x" give
                    // "HYPERLINK x".
                    finalFieldText = finalFieldText + fieldNode.Value;
                    tNode = tNode.SelectSingleNode("following-sibling::w:r[1]", mWordNamespaceManager);
                }
            }

            return finalFieldText;
        }

        /// <summary>
        /// Parses an XE field code into an IndexMarker holding nested Entry elements, one level for
        /// each ':' in the quoted text. For XE "Fruit:Apple" the Entry for "Fruit" contains the
        /// Entry for "Apple". The ref counter is raised once per level, and the Sort and link-text
        /// ids are derived from it.
        /// </summary>
        private XmlNode MakeIndexNode(string entryString, string syvetiaNs, ref long markerCounter)
        {
            XmlNode imNode = mWordXmlDocument.CreateElement("IndexMarker", syvetiaNs);
            bool subEntryFound = false;
            Stack<XmlNode> fieldStack = new Stack<XmlNode>();
            XmlAttribute idAttr = mWordXmlDocument.CreateAttribute("id");
            // Built from the counter as it comes in, so with 0 the id is "im-6000000".
            idAttr.Value = string.Format("im-{0}", (markerCounter + 6000000).ToString());
            XmlAttribute linkAttr = mWordXmlDocument.CreateAttribute("link");
            // Every index marker gets link="page".
            linkAttr.Value = "page";
            imNode.Attributes.Append(idAttr);
            imNode.Attributes.Append(linkAttr);

            // Escaped colons, semicolons and quotes are swapped for control characters so that
            // splitting on ':' and ';' and searching for quotes ignore them. Escaped backslashes
            // are hidden during that swap and then written back as two backslashes.
            string tentativeEntryString = entryString.Replace("\\:", "\x0004").Replace("\\;", "\x0005").Replace("\\\\", "\x0000").Replace("\\\"", "\x0001").Replace("\\“", "\x0002").Replace("\\”", "\x0003").Replace("\x0000", "\\\\");
            
            // Quotes may be straight or curly; with none the marker is returned without entries.
            int qfirst = GetNextQuotePosition(tentativeEntryString, 0);
            if (qfirst > -1) {
                string contentString = string.Empty;
                string suffix = string.Empty;

                int qnext = GetNextQuotePosition(tentativeEntryString, qfirst + 1);
                // A missing closing quote makes the content run to the end of the string.
                if (qnext == -1) {
                    qnext = tentativeEntryString.Length;
                }
                // For XE "Fruit:Apple" \t "See Food" the content is "Fruit:Apple".
                contentString = tentativeEntryString.Substring(qfirst + 1, qnext - qfirst - 1);

                // When there is no closing quote, qnext equals the length, and the suffix stays
                // empty.
                if (qnext + 1 <= tentativeEntryString.Length) {
                    suffix = tentativeEntryString.Substring(qnext + 1).Trim();
                }

                if (contentString.Length > 0) {
                    // Clear any residual backslash detritus if present
                    if (contentString.IndexOf("\\") == 0) {
                        // One leading backslash left from the escapes is removed.
                        contentString = contentString.Substring(1);
                    }

                    string entryToken = string.Empty;
                    int asearch = 0;
                    // No colon means the whole content is one level.
                    int colon = contentString.IndexOf(':');
                    if (colon == -1) {
                        colon = contentString.Length;
                    }

                    // Each pass takes the text up to the next colon as one level. For
                    // "Fruit:Apple" the passes give "Fruit" and "Apple", and the loop stops once
                    // the search starts past the end.
                    while (colon > 0) {
                        entryToken = contentString.Substring(asearch, colon - asearch);

                        string parent = string.Empty;
                        string child = string.Empty;

                        if (entryToken.Length > 0) {
                            // Within a level, text before the last ';' is the shown text and text
                            // after it becomes the Sort text. Without ';' both are the whole level
                            // text.
                            int semicolon = entryToken.LastIndexOf(';');
                            if (semicolon > -1) {
                                parent = entryToken.Substring(0, semicolon);
                                if (semicolon < entryToken.Length) {
                                    subEntryFound = true;

                                    child = entryToken.Substring(semicolon + 1);
                                } else {
                                    child = string.Empty;
                                }
                            } else {
                                parent = entryToken;
                                child = entryToken;
                            }
                        } else {
                            parent = entryToken;
                            child = entryToken;
                        }
                        
                        XmlNode entryNode = mWordXmlDocument.CreateElement("Entry", syvetiaNs);

                        // Each new level goes inside the previous one, and the stack grows with
                        // it, so the first level is the outermost.
                        if (fieldStack.Count > 0) {
                            fieldStack.Peek().AppendChild(entryNode);
                        }
                        fieldStack.Push(entryNode);
                            
                        XmlNode contentNode = mWordXmlDocument.CreateElement("Content", syvetiaNs);

                        XmlNode textRunNode = mWordXmlDocument.CreateElement("TextRun", syvetiaNs);
                        XmlAttribute idAttrTxR = mWordXmlDocument.CreateAttribute("id");
                        // Raised before use, so the first level's text run id is the incoming
                        // counter plus 7000001.
                        markerCounter++;
                        idAttrTxR.Value = string.Format("imtr-{0}", (markerCounter + 7000000).ToString());
                        textRunNode.Attributes.Append(idAttrTxR);

                        XmlNode textNode = mWordXmlDocument.CreateElement("Text", syvetiaNs);
                        XmlAttribute valueAttrTxN = mWordXmlDocument.CreateAttribute("value");

                        // Replace immediate semi-colons with the escaped combo
                        parent = parent.Replace(";", "\\;");

                        // Unconvert the non-Unicode-safe escape characters
                        parent = parent.Replace("\x0000", "\\").Replace("\x0001", "\"").Replace("\x0002", "“").Replace("\x0003", "”").Replace("\x0004", ":").Replace("\x0005", ";");
                        // Remaining semicolons are escaped before the placeholders are restored;
                        // in the other order, the originally escaped semicolons would be escaped
                        // again.
                        valueAttrTxN.Value = parent;
                        textNode.Attributes.Append(valueAttrTxN);

                        textRunNode.AppendChild(textNode);
                        contentNode.AppendChild(textRunNode);
                        entryNode.AppendChild(contentNode);

                        // Once any level has had a ';', every later level in the same field also
                        // gets a Sort element.
                        if (subEntryFound) {
                            XmlNode sortNode = mWordXmlDocument.CreateElement("Sort", syvetiaNs);
                            XmlNode textSortRunNode = mWordXmlDocument.CreateElement("TextRun", syvetiaNs);
                                
                            XmlAttribute idAttrTSR = mWordXmlDocument.CreateAttribute("id");
                            // The Sort run id shares the counter value of the text run just made,
                            // with a different prefix and offset.
                            idAttrTSR.Value = string.Format("imstr-{0}", (markerCounter + 8000000).ToString());
                            textSortRunNode.Attributes.Append(idAttrTSR);

                            XmlNode textSortNode = mWordXmlDocument.CreateElement("Text", syvetiaNs);
                            XmlAttribute valueAttrTSN = mWordXmlDocument.CreateAttribute("value");

                            // Replace immediate semi-colons with the escaped combo
                            child = child.Replace(";", "\\;");

                            // Unconvert the non-Unicode-safe escape characters
                            child = child.Replace("\x0000", "\\").Replace("\x0001", "\"").Replace("\x0002", "“").Replace("\x0003", "”").Replace("\x0004", ":").Replace("\x0005", ";");
                            valueAttrTSN.Value = child;
                            textSortNode.Attributes.Append(valueAttrTSN);

                            textSortRunNode.AppendChild(textSortNode);
                            sortNode.AppendChild(textSortRunNode);
                            entryNode.AppendChild(sortNode);
                        }

                        // Moves past the colon; an empty level, as between "a::b", still becomes
                        // an Entry with empty text.
                        asearch = colon + 1;
                        if (asearch <= contentString.Length) {
                            colon = contentString.IndexOf(':', asearch);
                            if (colon == -1) {
                                colon = contentString.Length;
                            }
                        } else {
                            // Searching from past the end means the last level was just handled,
                            // so the loop ends.
                            colon = 0;
                        }

                        // A second increment per level keeps the ids of consecutive levels apart.
                        markerCounter++;
                    }

                    // Process the suffix string, looking for a \t switch with link text.
                    string linkText = string.Empty;
                    int qsearch = 0;
                    // Searches the text after the closing quote for a \t switch followed by a
                    // quoted value. The first one found adds one more Entry under the deepest
                    // level; searching ends after one is found or the suffix is used up.
                    while (linkText.Length == 0 && qsearch < suffix.Length) {
                        qfirst = GetNextQuotePosition(suffix, qsearch);
                        if (qfirst > -1) {
                            qnext = GetNextQuotePosition(suffix, qfirst + 1);
                            if (qnext == -1) {
                                qnext = suffix.Length;
                            }

                            // Only a \t before the next quote counts; otherwise the search skips
                            // to after that quoted value.
                            int tSwitch = suffix.IndexOf("\\t", qsearch);
                            if (tSwitch > -1) {
                                // The quoted text following the switch is appended to
                                // the current entry.
                                if (tSwitch < qfirst) {
                                    // Decode the quote text
                                    qfirst = GetNextQuotePosition(suffix, qsearch);
                                    // Searched again from the same start, so the quote is the one
                                    // right after the switch.
                                    if (qfirst > -1) {
                                        qnext = GetNextQuotePosition(suffix, qfirst + 1);
                                        if (qnext == -1) {
                                            qnext = suffix.Length;
                                        }
                                        // For \t "See Food" the link text is "See Food"; it gets
                                        // the same escape swap as the main content.
                                        linkText = suffix.Substring(qfirst + 1, qnext - qfirst - 1);

                                        linkText = linkText.Replace("\\:", "\x0004").Replace("\\;", "\x0005").Replace("\\\\", "\x0000").Replace("\\\"", "\x0001").Replace("\\“", "\x0002").Replace("\\”", "\x0003").Replace("\x0000", "\\\\");

                                        XmlNode linkTextEntryNode = mWordXmlDocument.CreateElement("Entry", syvetiaNs);

                                        XmlNode linkTextContentNode = mWordXmlDocument.CreateElement("Content", syvetiaNs);
                                        XmlNode linkTextRunNode = mWordXmlDocument.CreateElement("TextRun", syvetiaNs);
                                        XmlAttribute idAttrTLTR = mWordXmlDocument.CreateAttribute("id");
                                        // The link text run id uses the counter plus 9000000 and
                                        // does not raise the counter.
                                        idAttrTLTR.Value = string.Format("imltr-{0}", (markerCounter + 9000000).ToString());
                                        linkTextRunNode.Attributes.Append(idAttrTLTR);

                                        XmlNode linkTextNode = mWordXmlDocument.CreateElement("Text", syvetiaNs);
                                        XmlAttribute valueAttrTLTN = mWordXmlDocument.CreateAttribute("value");

                                        // Replace immediate semi-colons with the escaped combo
                                        linkText = linkText.Replace(";", "\\;");

                                        // Unconvert the non-Unicode-safe escape characters
                                        linkText = linkText.Replace("\x0000", "\\").Replace("\x0001", "\"").Replace("\x0002", "“").Replace("\x0003", "”").Replace("\x0004", ":").Replace("\x0005", ";");
                                        valueAttrTLTN.Value = linkText;
                                        linkTextNode.Attributes.Append(valueAttrTLTN);

                                        linkTextRunNode.AppendChild(linkTextNode);
                                        linkTextContentNode.AppendChild(linkTextRunNode);
                                        linkTextEntryNode.AppendChild(linkTextContentNode);
                                        // The link Entry is placed inside the deepest Entry still
                                        // on the stack.
                                        fieldStack.Peek().AppendChild(linkTextEntryNode);
                                        // Jumping to the end stops the search, so only the first
                                        // \t value is used.
                                        qsearch = suffix.Length;
                                    } else {
                                        qsearch = suffix.Length;
                                    }
                                } else {
                                    qsearch = qnext + 1;
                                }
                            } else  {
                                qsearch = qnext + 1;
                            }
                        } else {
                            qsearch = suffix.Length;
                        }
                    }

                    // Pops the inner levels so only the outermost Entry is left, which holds all
                    // the others.
                    while (fieldStack.Count > 1) {
                        fieldStack.Pop();
                    }
                }

                // The outermost Entry is attached to the IndexMarker; empty quoted content leaves
                // the stack empty and the marker without entries.
                if (fieldStack.Count == 1) {
                    imNode.AppendChild(fieldStack.Pop());
                }
            }

            return imNode;
        }

        /// <summary>
        /// Returns the index of the earliest straight, left curly or right curly double quote at or
        /// after startIndex, or -1 when there is none. Starting from a length-plus-one sentinel
        /// lets each IndexOf result be compared without a special first case.
        /// </summary>
        private int GetNextQuotePosition(string inputString, int startIndex)
        {
            int result = -1;
            int tempResult = -1;

            // Any real position is smaller than this sentinel, so only found quotes replace it.
            result = inputString.Length + 1;

            tempResult = inputString.IndexOf('"', startIndex);
            if (tempResult > -1 && tempResult < result)
            {
                result = tempResult;
            }
            tempResult = inputString.IndexOf('“', startIndex);
            if (tempResult > -1 && tempResult < result)
            {
                result = tempResult;
            }
            tempResult = inputString.IndexOf('”', startIndex);
            if (tempResult > -1 && tempResult < result)
            {
                result = tempResult;
            }
            // The sentinel left unchanged means no quote of any kind was found.
            if (result > inputString.Length)
            {
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Returns the first numPr of the paragraph style with this id, or null; the id is placed
        /// inside single quotes in the XPath.
        /// </summary>
        private XmlNode ResolveNumPrByStyleId(string styleId) {
            return mWordXmlDocument.SelectSingleNode(string.Format("/w:document/w:styles/w:style[@w:styleId = '{0}'][1]/w:pPr/w:numPr[1]", styleId), mWordNamespaceManager);
        }

        /// <summary>
        /// Returns the first style element with this id, or null; used to step up basedOn chains.
        /// </summary>
        private XmlNode ResolveStyleByStyleId(string styleId) {
            return mWordXmlDocument.SelectSingleNode(string.Format("/w:document/w:styles/w:style[@w:styleId = '{0}'][1]", styleId), mWordNamespaceManager);
        }

        /// <summary>
        /// Reads the level number from w:ilvl (0 when missing) and resolves the matching w:lvl. Any
        /// exception is logged as a warning and null is returned, so callers only need a null
        /// check.
        /// </summary>
        private XmlNode ProcessNumPr(XmlNode numPr)
        {
            XmlNode resultLvl = null;

            try
            {
                if (numPr != null) {
                    string iLvlVal = "0";

                    XmlNode iLvlNode = numPr.SelectSingleNode("w:ilvl/@w:val", mWordNamespaceManager);
                    if (iLvlNode != null) {
                        iLvlVal = iLvlNode.Value;
                    }

                    // The level is passed as text because it is compared with the w:ilvl attribute
                    // of the w:lvl elements.
                    resultLvl = ProcessNumPr(numPr, iLvlVal);
                }
            } catch (Exception ex) {
                while (ex != null) {
                    Log.User.Warn(ex.Message);
                    ex = ex.InnerException;
                }
            }

            return resultLvl;
        }

        /// <summary>
        /// Follows numId to w:num, then to its w:abstractNum, and returns the w:lvl for the given
        /// level. A numStyleLink is followed to the linked style's numPr with the same level. When
        /// nothing is found and numId is not "0", it moves on to the basedOn style of the enclosing
        /// style. Returns null when no step matches.
        /// </summary>
        private XmlNode ProcessNumPr(XmlNode numPr, string iLvl)
        {
            XmlNode resultLvl = null;

            if (numPr != null) {
                XmlNode numIdNode = numPr.SelectSingleNode("./w:numId/@w:val", mWordNamespaceManager);
                // A numId of "0" switches numbering off, so no lookup is made and the basedOn
                // fallback below is skipped too.
                if (numIdNode != null && numIdNode.Value != "0") {
                    // Ref: /w:document/w:numbering/w:num[@w:numId = './w:numId/@w:val']/w:abstractNumId/@w:val
                    XmlNode numNode = mWordXmlDocument.SelectSingleNode(string.Format("/w:document/w:numbering/w:num[@w:numId = '{0}'][1]", numIdNode.Value), mWordNamespaceManager);
                    // Uses the numbering part merged under /w:document; a numId with no w:num
                    // yields no level here.
                    if (numNode != null) {
                        XmlNode abstractNumIdNode = numNode.SelectSingleNode("./w:abstractNumId/@w:val", mWordNamespaceManager);
                        if (abstractNumIdNode != null) {
                            XmlNode abstractNumNode = mWordXmlDocument.SelectSingleNode(string.Format("/w:document/w:numbering/w:abstractNum[@w:abstractNumId = '{0}'][1]", abstractNumIdNode.Value), mWordNamespaceManager);
                            if (abstractNumNode != null) {
                                // A numStyleLink sends the lookup to the numbering of the named
                                // style, keeping the same level.
                                XmlNode numStyleLinkNode = abstractNumNode.SelectSingleNode("./w:numStyleLink[1]", mWordNamespaceManager);
                                if (numStyleLinkNode != null) {
                                    XmlNode styleNode = ResolveNumPrByStyleId(numStyleLinkNode.Attributes["w:val"].Value);
                                    resultLvl = ProcessNumPr(styleNode, iLvl);
                                } else {
                                    // For level "1" this picks the w:lvl whose w:ilvl is "1"; a
                                    // missing level yields null.
                                    resultLvl = abstractNumNode.SelectSingleNode(string.Format("./w:lvl[@w:ilvl = '{0}'][1]", iLvl), mWordNamespaceManager);
                                }
                            }
                        }
                    }
                }

                // True when numId is missing or is anything other than "0", so an explicit "0"
                // never inherits numbering from a base style.
                if (resultLvl == null && ((numIdNode == null) || (numIdNode != null && numIdNode.Value != "0"))) {
                    // Nothing found at this level, so go to the style's basedOn (if it exists)
                    XmlNode basedOnNode = numPr.SelectSingleNode("ancestor::w:style[1]/w:basedOn[1]/@w:val", mWordNamespaceManager);
                    // Only a numPr inside a w:style has a basedOn to follow; a paragraph's own
                    // numPr stops here with null.
                    if (basedOnNode != null) {
                        // The base style's numPr is looked up and resolved with the same level; a
                        // base style without one gives null.
                        XmlNode numPrNode = mWordXmlDocument.SelectSingleNode(string.Format("/w:document/w:styles/w:style[@w:styleId = '{0}'][1]/w:pPr/w:numPr[1]", basedOnNode.Value), mWordNamespaceManager);
                        resultLvl = ProcessNumPr(numPrNode, iLvl);
                    }
                }
            }

            return resultLvl;
        }
    }
}
