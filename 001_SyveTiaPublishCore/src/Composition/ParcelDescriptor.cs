using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;

namespace SyveTia.Publish.Core.Composition
{
    /// <summary>
    /// A group's deployed output emit record (the descriptor written with each group's deployed output): the
    /// group's identity, its format identity and version, the deployed site-relative paths of the group's entry
    /// document and index chunk, its generation hash, the path of its composition manifest, and its URLMaps catalog
    /// slice. Composition reads it from the destination mirror to discover the group's parcel without recompiling
    /// the group.
    /// </summary>
    public sealed class ParcelDescriptor
    {
        public string GroupName;
        public string GroupID;
        public string GroupTitle;
        public string FormatName;
        public string FormatVersion;
        public string EntryHref;
        public string IndexChunkHref;
        public string GenerationHash;
        public string ManifestPath;

        /// <summary>The local directory holding the descriptor and the parcel relocatables (the group's output directory in the mirror).</summary>
        public string DirectoryPath;

        /// <summary>The parcel's URLMaps mapping records, as emitted by the group (the &lt;URLMaps&gt; element); null when the group emitted none.</summary>
        public XPathNavigator UrlMapsSlice;

        /// <summary>Reads each group's deployed output record from the mirror's subdirectories, keyed by group name (ordinal, for deterministic iteration).</summary>
        public static Dictionary<string, ParcelDescriptor> Harvest(string mirrorRoot, string descriptorFileName, string compositionNamespace, IComposeLog log)
        {
            // Ordinal keys and the ordinal sort below make the result independent of culture and
            // of the file system's listing order.
            Dictionary<string, ParcelDescriptor> result = new Dictionary<string, ParcelDescriptor>(StringComparer.Ordinal);
            string[] subdirectories = LongPathIO.GetDirectories(mirrorRoot);
            Array.Sort(subdirectories, StringComparer.Ordinal);
            foreach (string subdirectory in subdirectories)
            {
                string descriptorPath = Path.Combine(subdirectory, descriptorFileName);
                // Subdirectories without a descriptor are not groups and are skipped silently.
                if (!LongPathIO.FileExists(descriptorPath))
                {
                    continue;
                }
                try
                {
                    ParcelDescriptor descriptor = Read(descriptorPath, subdirectory, compositionNamespace);
                    // A descriptor with a wrong root or no group name is dropped without a
                    // warning; only exceptions are logged.
                    if (descriptor != null && !string.IsNullOrEmpty(descriptor.GroupName))
                    {
                        // Last directory wins on a duplicate group name; the enumeration is ordinal-sorted, so the
                        // outcome is deterministic.
                        result[descriptor.GroupName] = descriptor;
                    }
                }
                catch (Exception ex)
                {
                    // One unreadable record must not stop the harvest; it is logged and the other
                    // groups are still composed.
                    log.Warn(string.Format("Ignoring an unreadable deployed-output record {0}: {1}", descriptorPath, ex.Message));
                }
            }
            return result;
        }

        /// <summary>
        /// The names of the merge containers the group's parcel declares (one Container per declared container,
        /// inside the group's MergeSettings).
        /// </summary>
        public readonly List<string> DeclaredContainers = new List<string>();

        /// <summary>
        /// Returns null when the root element is not a Descriptor in the given namespace; XML and
        /// IO errors propagate to Harvest.
        /// </summary>
        private static ParcelDescriptor Read(string descriptorPath, string directoryPath, string compositionNamespace)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are prohibited and external resolution is off, so a deployed record cannot pull
            // in other files or entities.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            XPathDocument document;
            using (XmlReader reader = XmlReader.Create(descriptorPath, settings))
            {
                document = new XPathDocument(reader);
            }
            XPathNavigator root = document.CreateNavigator();
            XmlNamespaceManager ns = new XmlNamespaceManager(root.NameTable);
            ns.AddNamespace("wwcomposition", compositionNamespace);
            XPathNavigator descriptorNode = root.SelectSingleNode("/wwcomposition:Descriptor", ns);
            if (descriptorNode == null)
            {
                return null;
            }

            ParcelDescriptor parcelDescriptor = new ParcelDescriptor();
            // GetAttribute returns an empty string for a missing attribute, so these fields are
            // never null.
            parcelDescriptor.GroupName = descriptorNode.GetAttribute("groupName", string.Empty);
            parcelDescriptor.GroupID = descriptorNode.GetAttribute("groupID", string.Empty);
            parcelDescriptor.GroupTitle = descriptorNode.GetAttribute("groupTitle", string.Empty);
            parcelDescriptor.FormatName = descriptorNode.GetAttribute("formatName", string.Empty);
            parcelDescriptor.FormatVersion = descriptorNode.GetAttribute("formatVersion", string.Empty);
            parcelDescriptor.EntryHref = descriptorNode.GetAttribute("entryHref", string.Empty);
            parcelDescriptor.IndexChunkHref = descriptorNode.GetAttribute("indexChunkHref", string.Empty);
            parcelDescriptor.GenerationHash = descriptorNode.GetAttribute("generationHash", string.Empty);
            parcelDescriptor.DirectoryPath = directoryPath;

            string manifestName = descriptorNode.GetAttribute("manifest", string.Empty);
            // A record without a manifest attribute falls back to the default manifest name in the
            // same directory.
            if (string.IsNullOrEmpty(manifestName))
            {
                manifestName = "wwcomposition-manifest.html";
            }
            parcelDescriptor.ManifestPath = Path.Combine(directoryPath, manifestName);

            parcelDescriptor.UrlMapsSlice = descriptorNode.SelectSingleNode("wwcomposition:URLMaps", ns);

            XPathNodeIterator containers = descriptorNode.Select("wwcomposition:MergeSettings/wwcomposition:Container", ns);
            while (containers.MoveNext())
            {
                // A Container without a name adds an empty string, so the list may hold empty
                // entries.
                parcelDescriptor.DeclaredContainers.Add(containers.Current.GetAttribute("name", string.Empty));
            }

            return parcelDescriptor;
        }
    }

    /// <summary>A group's deployed output record paired with its label in the composed merged project.</summary>
    public sealed class PlacedParcel
    {
        public string GroupName;
        public ParcelDescriptor Descriptor;
    }
}
