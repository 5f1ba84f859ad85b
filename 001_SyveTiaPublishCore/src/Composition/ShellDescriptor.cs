/*
 * Parses the shell's deployed descriptor XML, found under the destination mirror root, into a flat
 * object of public fields that composition reads. Read is the only entry point. It opens the file
 * with DTDs prohibited and no resolver, selects the namespaced ShellDescriptor root, and fills
 * fields from attributes of known child elements through ReadChildAttr, ReadFileList and IsTrue.
 * Missing optional parts mostly give empty strings, false flags or empty lists; SitemapBaseUrl and
 * HashTokenPattern can stay null. Every failure is logged as an error and returns null, so callers
 * only check for null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;

namespace SyveTia.Publish.Core.Composition
{
    /// <summary>
    /// A shell's deployed output emit record: the format identity and version, the entry and search document
    /// names, the URL map relocatable name, the sitemap relocatable name, the splice anchor (the parcels container
    /// id and the tree role), the cache key set, the stamp parameters, the compose surface, and the invalidation
    /// surface. Composition reads it from the destination mirror.
    /// </summary>
    public sealed class ShellDescriptor
    {
        /// <summary>
        /// Read straight from the root attributes. Each is an empty string when its attribute is
        /// absent.
        /// </summary>
        public string FormatName;
        public string FormatVersion;
        public string GenerationHash;

        /// <summary>
        /// EntryFileName is required, and Read rejects a record where it is empty. SearchFileName
        /// is optional and stays empty when there is no SearchPage element.
        /// </summary>
        public string EntryFileName;
        public string SearchFileName;

        public string UrlMapsFileName;
        /// <summary>
        /// True only when the URLMaps element exists and its generate attribute equals true,
        /// ignoring case. Any other value, such as 1 or yes, gives false.
        /// </summary>
        public bool UrlMapsEnabled;

        public string SitemapFileName;
        public string SitemapPagesFileName;
        /// <summary>
        /// Follows the same rule as UrlMapsEnabled, applied to the Sitemap element.
        /// </summary>
        public bool SitemapEnabled;

        /// <summary>The sitemap base URL the shell emitted (null when not declared).</summary>
        public string SitemapBaseUrl;

        /// <summary>
        /// These two fields form the splice anchor. Both must be non-empty, or Read returns null.
        /// </summary>
        public string ParcelsContainerID;
        public string TreeRole;

        /// <summary>
        /// Stays null when the record has no CacheKey element, unlike most string fields, which
        /// default to an empty string.
        /// </summary>
        public string HashTokenPattern;
        /// <summary>
        /// Entries with an empty path are dropped while reading.
        /// </summary>
        public List<string> HashLiteralFiles;
        /// <summary>
        /// Each pair holds the file path as the key and its script attribute as the value. A pair
        /// is kept only when both are non-empty.
        /// </summary>
        public List<KeyValuePair<string, string>> VersionRefFiles;

        public string ToggleTooltip;
        public string TOCIconPosition;

        /// <summary>
        /// After a successful Read these are never null, because absent containers give empty
        /// arrays or lists.
        /// </summary>
        public string[] ComposeSurface;
        public string[] ComposeOutputs;
        public List<string> InvalidationSurface;

        /// <summary>
        /// The lists start empty so Read can append to them and callers can enumerate without null
        /// checks. The array fields stay null until Read sets them.
        /// </summary>
        public ShellDescriptor()
        {
            HashLiteralFiles = new List<string>();
            VersionRefFiles = new List<KeyValuePair<string, string>>();
            InvalidationSurface = new List<string>();
        }

        /// <summary>Reads the shell's deployed output record from the destination mirror; null on failure (already logged).</summary>
        public static ShellDescriptor Read(string mirrorRoot, string shellDescriptorFileName, string compositionNamespace, IComposeLog log)
        {
            // The existence check below happens before any parsing, so a missing file gets its own
            // error message rather than the generic read failure.
            string path = Path.Combine(mirrorRoot, shellDescriptorFileName);
            if (!LongPathIO.FileExists(path))
            {
                log.Error(string.Format(
                    "The destination has no deployed shell record ({0}): {1}{2}" +
                    "\tRebuild and redeploy the shell member's output with the current version so it emits {0}, then run this composition again.",
                    shellDescriptorFileName, path, Environment.NewLine));
                return null;
            }

            try
            {
                // DTDs are refused and no resolver is set, so nothing is fetched beyond the file
                // itself. A DOCTYPE makes the reader throw, and the catch below handles it.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                XPathDocument document;
                // The reader is disposed once the XPathDocument has loaded, so the file is closed
                // before any navigation starts.
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    document = new XPathDocument(reader);
                }
                XPathNavigator root = document.CreateNavigator();
                XmlNamespaceManager ns = new XmlNamespaceManager(root.NameTable);
                // Binds the caller's namespace URI to the wwcomposition prefix that every query
                // below uses. A record written under another namespace finds no root and is
                // reported as malformed.
                ns.AddNamespace("wwcomposition", compositionNamespace);
                XPathNavigator shellNode = root.SelectSingleNode("/wwcomposition:ShellDescriptor", ns);
                if (shellNode == null)
                {
                    log.Error(string.Format(
                        "The deployed shell record is malformed (no <ShellDescriptor> root): {0}{1}" +
                        "\tRebuild and redeploy the shell member's output with the current version.",
                        path, Environment.NewLine));
                    return null;
                }

                ShellDescriptor descriptor = new ShellDescriptor();
                descriptor.FormatName = shellNode.GetAttribute("formatName", string.Empty);
                descriptor.FormatVersion = shellNode.GetAttribute("formatVersion", string.Empty);
                descriptor.GenerationHash = shellNode.GetAttribute("generationHash", string.Empty);

                descriptor.EntryFileName = ReadChildAttr(shellNode, ns, "wwcomposition:EntryFile", "name");
                descriptor.SearchFileName = ReadChildAttr(shellNode, ns, "wwcomposition:SearchPage", "name");

                XPathNavigator urlMaps = shellNode.SelectSingleNode("wwcomposition:URLMaps", ns);
                descriptor.UrlMapsFileName = urlMaps != null ? urlMaps.GetAttribute("name", string.Empty) : string.Empty;
                descriptor.UrlMapsEnabled = urlMaps != null && IsTrue(urlMaps.GetAttribute("generate", string.Empty));

                XPathNavigator sitemap = shellNode.SelectSingleNode("wwcomposition:Sitemap", ns);
                descriptor.SitemapFileName = sitemap != null ? sitemap.GetAttribute("name", string.Empty) : string.Empty;
                descriptor.SitemapPagesFileName = sitemap != null ? sitemap.GetAttribute("pagesName", string.Empty) : string.Empty;
                descriptor.SitemapEnabled = sitemap != null && IsTrue(sitemap.GetAttribute("generate", string.Empty));
                // Selected as an attribute node rather than through GetAttribute, so an absent
                // baseURL gives null while a present but empty one gives an empty string.
                XPathNavigator sitemapBaseUrl = sitemap != null ? sitemap.SelectSingleNode("@baseURL") : null;
                descriptor.SitemapBaseUrl = sitemapBaseUrl != null ? sitemapBaseUrl.Value : null;

                XPathNavigator anchor = shellNode.SelectSingleNode("wwcomposition:SpliceAnchor", ns);
                descriptor.ParcelsContainerID = anchor != null ? anchor.GetAttribute("parcelsContainerID", string.Empty) : string.Empty;
                descriptor.TreeRole = anchor != null ? anchor.GetAttribute("treeRole", string.Empty) : string.Empty;

                XPathNavigator cacheKey = shellNode.SelectSingleNode("wwcomposition:CacheKey", ns);
                // Without a CacheKey element, the token pattern stays null and both lists stay
                // empty.
                if (cacheKey != null)
                {
                    descriptor.HashTokenPattern = cacheKey.GetAttribute("tokenPattern", string.Empty);
                    XPathNodeIterator hashFiles = cacheKey.Select("wwcomposition:HashLiteralFile", ns);
                    while (hashFiles.MoveNext())
                    {
                        string hashPath = hashFiles.Current.GetAttribute("path", string.Empty);
                        if (!string.IsNullOrEmpty(hashPath))
                        {
                            descriptor.HashLiteralFiles.Add(hashPath);
                        }
                    }
                    XPathNodeIterator versionFiles = cacheKey.Select("wwcomposition:VersionRefFile", ns);
                    while (versionFiles.MoveNext())
                    {
                        string versionPath = versionFiles.Current.GetAttribute("path", string.Empty);
                        string versionKey = versionFiles.Current.GetAttribute("script", string.Empty);
                        if (!string.IsNullOrEmpty(versionPath) && !string.IsNullOrEmpty(versionKey))
                        {
                            descriptor.VersionRefFiles.Add(new KeyValuePair<string, string>(versionPath, versionKey));
                        }
                    }
                }

                XPathNavigator composeParameters = shellNode.SelectSingleNode("wwcomposition:ComposeParameters", ns);
                descriptor.ToggleTooltip = composeParameters != null ? composeParameters.GetAttribute("toggleTooltip", string.Empty) : string.Empty;
                descriptor.TOCIconPosition = composeParameters != null ? composeParameters.GetAttribute("tocIconPosition", string.Empty) : string.Empty;

                // ComposeSurface and ComposeOutputs become arrays, while InvalidationSurface stays
                // a list.
                descriptor.ComposeSurface = ReadFileList(shellNode, ns, "wwcomposition:ComposeSurface").ToArray();
                descriptor.ComposeOutputs = ReadFileList(shellNode, ns, "wwcomposition:ComposeOutputs").ToArray();
                descriptor.InvalidationSurface = ReadFileList(shellNode, ns, "wwcomposition:InvalidationSurface");

                // Checked after the whole parse, so a record missing any of these fails even
                // though its other fields were read. For example, a SpliceAnchor without treeRole
                // makes Read return null.
                if (string.IsNullOrEmpty(descriptor.EntryFileName) || string.IsNullOrEmpty(descriptor.ParcelsContainerID) || string.IsNullOrEmpty(descriptor.TreeRole))
                {
                    log.Error(string.Format(
                        "The deployed shell record is incomplete (missing entry file or splice anchor): {0}{1}" +
                        "\tRebuild and redeploy the shell member's output with the current version.",
                        path, Environment.NewLine));
                    return null;
                }

                return descriptor;
            }
            catch (Exception ex)
            {
                // Reached on malformed XML, a DTD, or a failure opening the file. The message
                // carries the exception text and the path.
                log.Error(string.Format(
                    "The deployed shell record could not be read ({0}): {1}{2}" +
                    "\tRebuild and redeploy the shell member's output with the current version.",
                    ex.Message, path, Environment.NewLine));
                return null;
            }
        }

        /// <summary>
        /// Returns the named attribute of the first matching child, or an empty string when the
        /// child or the attribute is missing, so callers never get null.
        /// </summary>
        private static string ReadChildAttr(XPathNavigator root, XmlNamespaceManager ns, string childXPath, string attribute)
        {
            XPathNavigator node = root.SelectSingleNode(childXPath, ns);
            return node != null ? node.GetAttribute(attribute, string.Empty) : string.Empty;
        }

        /// <summary>
        /// Collects the path attributes of File children under the named container, in document
        /// order. Empty paths are skipped, duplicates are kept, and a missing container gives an
        /// empty list.
        /// </summary>
        private static List<string> ReadFileList(XPathNavigator root, XmlNamespaceManager ns, string containerXPath)
        {
            List<string> result = new List<string>();
            XPathNavigator container = root.SelectSingleNode(containerXPath, ns);
            if (container != null)
            {
                XPathNodeIterator files = container.Select("wwcomposition:File", ns);
                while (files.MoveNext())
                {
                    string filePath = files.Current.GetAttribute("path", string.Empty);
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        result.Add(filePath);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// An ordinal, case-insensitive match against true: TRUE passes, while 1, yes, an empty
        /// string or null do not.
        /// </summary>
        private static bool IsTrue(string value)
        {
            return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
