/*
 * Assembles a composed site at a shared deployment destination from output already deployed there:
 * Run reads the shell and per-group parcel descriptors under the mirror root, drops groups
 * rendered by a different format or version, and resolves which groups to place from the merge
 * settings spec, from discovery, or from both. The chosen tree is rendered through the shell
 * format's composition transform and spliced into the shell entry document. Then come rebuilt
 * url_maps and sitemap aggregates, a cache-key advance, upload or in-place reporting, and targeted
 * invalidation. Per-run state lives in fields that Run resets first; FilterFormatSkew must run
 * before pruning, and RenderParcelsTree fills mPlacementByName before the spec XML is written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Common.Xsl.Extension;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Engine;
using SyveTia.Publish.Core.Format;

namespace SyveTia.Publish.Core.Composition
{
    /// <summary>
    /// Each call to Run resets the per-run fields before using them, so one instance can run again;
    /// the helpers read those fields instead of taking them as parameters, so two runs on one
    /// instance at the same time would share them.
    /// </summary>
    public class CompositionEngine
    {
        #region Constants
        // The root element name of the compose spec input.
        private const string ComposeInputElement = "ComposeInput";
        // The composition engine's render namespace for its own spec input.
        private const string ComposeRenderNamespace = "urn:SyveTia-Reverb-Composition-Render";
        // The wwproject spec namespace the user drives from the Merge Settings dialog.
        private const string ProjectNamespace = "urn:SyveTia-Publish-Project";
        // The attribute that carries the manifest locator on a project merge node.
        private const string ComposeManifestAttr = "manifest";
        // The namespace of the deployed shell and parcel descriptors.
        private const string CompositionNamespace = "urn:SyveTia-Reverb-Composition-Schema";
        // The wwreports namespace the per-parcel url_maps slices are written in.
        private const string ReportsNamespace = "urn:SyveTia-Reports-Schema";
        // The namespace the rebuilt sitemap index is written in.
        private const string SitemapNamespace = "http://www.sitemaps.org/schemas/sitemap/0.9";
        // The name of the composition manifest file.
        public const string CompositionManifestFileName = "wwcomposition-manifest.html";
        // The memory threshold (768 MiB) passed to the exsl:document extension.
        private const long MemoryThreshold = 805306368L;
        // The file-name suffix of a deployed group's landmark table.
        private const string LandmarkTableSuffix = "_lx.js";
        // The number of duplicate-ID warnings emitted before the rest are rolled into one summary line.
        private const int MaxDuplicateLandmarkWarnings = 10;
        // The leaf placeholder the formats' project.xsl emits per merge group: the manifest path of the group's
        // deployed leaf and the title override. The engine substitutes each with the manifest's content and
        // applies the title override.
        private const string LeafPlaceholderPattern =
            "<wwcomposeleaf\\b[^>]*\\b" + ComposeManifestAttr + "=\"(?<" + ComposeManifestAttr + ">[^\"]*)\"" +
            "[^>]*\\btitle=\"(?<title>[^\"]*)\"[^>]*>\\s*</wwcomposeleaf>";
        // One landmark-table entry; the id group is the landmark key.
        private static readonly Regex LandmarkEntryPattern = new Regex("\\[\\d+,\\d+,\"(?<id>[^\"]+)\"\\]");
        #endregion Constants

        #region Instance variables
        /// <summary>
        /// Set by Run and used by the helpers that take no log parameter; it is null until the
        /// first Run, so those helpers must only be reached through Run.
        /// </summary>
        private IComposeLog mLog;
        /// <summary>
        /// Reset to zero at the start of Run and set only after the splice succeeds, so a run that
        /// fails while rendering or splicing reports zero.
        /// </summary>
        private int mComposedParcelCount;
        // Display labels for the report's member-scoped messages: the deploying member's job name keyed by the
        // groupID it deployed output under. Null or an unmapped key displays the bare groupID.
        private IDictionary<string, string> mMemberLabelsByGroup;
        // Groups the target-format filter excluded for format skew, so the prune pass does not report a spec
        // reference to that group as a missing deploy.
        private HashSet<string> mSkewSkipped;
        // The destination's configuration name, for messages that would otherwise report the mirror path.
        private string mDestinationName;

        // Placed parcels by group name, for writing the spec's merge groups.
        private System.Collections.Generic.Dictionary<string, ParcelDescriptor> mPlacementByName;
        #endregion Instance variables

        /// <summary>
        /// Count of parcels this run composed into the deployed shell.
        /// </summary>
        /// <remarks>
        /// Read it after <see cref="Run(ComposeDestination, CompositionMode, List{CompositionSpecNode}, IComposeFormatContext, IComposeLog, IDictionary{String, String})"/>
        /// completes. Counts groups carried into the shell this run — the prune pass can drop a declared group whose
        /// output the destination no longer carries. Zero before the first run or when a run aborts before the splice.
        /// </remarks>
        public int ComposedParcelCount
        {
            get { return mComposedParcelCount; }
        }


        #region Entry point

        /// <summary>
        /// Passes null labels, so every group-scoped message falls back to the bare group name
        /// through SubjectLabel.
        /// </summary>
        public bool Run(
            ComposeDestination destination,
            CompositionMode mode,
            List<CompositionSpecNode> spec,
            IComposeFormatContext formatContext,
            IComposeLog log)
        {
            return Run(destination, mode, spec, formatContext, log, null);
        }

        /// <summary>
        /// As the five-argument overload, with member-scoped display labels for the report: the member's job
        /// name keyed by the groupID it deployed output under.
        /// </summary>
        public bool Run(
            ComposeDestination destination,
            CompositionMode mode,
            List<CompositionSpecNode> spec,
            IComposeFormatContext formatContext,
            IComposeLog log,
            IDictionary<string, string> memberLabelsByGroup)
        {
            // These fields must be set before any helper runs, because the helpers log through
            // mLog and label groups through mMemberLabelsByGroup.
            mLog = log;
            mComposedParcelCount = 0;
            mMemberLabelsByGroup = memberLabelsByGroup;
            // A fresh set each run keeps groups skipped for skew in an earlier run from
            // suppressing missing-deploy warnings in this one.
            mSkewSkipped = new HashSet<string>(StringComparer.Ordinal);
            mDestinationName = destination.Name;

            // The three capability values decide whether the shell format can compose at all and
            // which descriptor files name the shell and the parcels.
            ICapabilities shellCapabilities = formatContext.Format.Capabilities;
            string shellCompositionTransform = shellCapabilities.CompositionTransformUri;
            string shellCompositionShellDescriptorName = shellCapabilities.CompositionShellDescriptorName;
            string shellCompositionDescriptorName = shellCapabilities.CompositionDescriptorName;
            // Only when all three values are empty does the format count as having no composition
            // support; a partly configured format falls through to the more specific message
            // below.
            if (string.IsNullOrEmpty(shellCompositionTransform) &&
                string.IsNullOrEmpty(shellCompositionShellDescriptorName) &&
                string.IsNullOrEmpty(shellCompositionDescriptorName))
            {
                log.Error(string.Format(
                    "The shell member's selected target uses format '{0}', which does not support " +
                    "federated composition; the composition needs a Reverb 2.0 (compose-capable) shell target.",
                    formatContext.FormatName));
                return false;
            }
            // Reached when at least one value is set; either descriptor name being empty fails the
            // run. For example, with a transform and a shell descriptor name but no parcel
            // descriptor name, the message names only "composition-descriptor". A format with both
            // descriptor names but no transform passes here and fails later in RenderParcelsTree.
            if (string.IsNullOrEmpty(shellCompositionShellDescriptorName) ||
                string.IsNullOrEmpty(shellCompositionDescriptorName))
            {
                log.Error(MissingDescriptorCapabilityMessage(
                    formatContext.FormatName,
                    shellCompositionShellDescriptorName,
                    shellCompositionDescriptorName));
                return false;
            }

            string mirrorRoot = destination.MirrorRoot;
            // A null result ends the run without a further message from this method.
            ShellDescriptor shell = ShellDescriptor.Read(
                mirrorRoot, shellCompositionShellDescriptorName, CompositionNamespace, log);
            if (shell == null)
            {
                return false;
            }

            // The entry document is the file the parcels tree is spliced into; its absence means
            // the shell was never deployed here.
            string shellEntryPath = System.IO.Path.Combine(mirrorRoot, shell.EntryFileName);
            if (!SyveTia.Common.LongPathIO.FileExists(shellEntryPath))
            {
                log.Error(string.Format(
                    "No deployed shell was found at destination '{0}' (missing {1}): {2}. Deploy the shell member's output to this destination, then run this composition again.",
                    destination.Name, shell.EntryFileName, shellEntryPath));
                return false;
            }

            // The dictionary is keyed by group name, which is what spec nodes and the skew filter
            // look up. The count is taken before the skew filter removes anything, so the
            // empty-placement summary below can tell "nothing deployed" apart from "deployed but
            // filtered".
            Dictionary<string, ParcelDescriptor> descriptors = ParcelDescriptor.Harvest(
                mirrorRoot, shellCompositionDescriptorName, CompositionNamespace, log);
            int deployedGroupCount = descriptors.Count;
            log.Info(string.Format("Found deployed output for {0} group(s) at destination '{1}'.", deployedGroupCount, destination.Name));

            // Runs on the unfiltered descriptors, so a group dropped for format skew still counts
            // as described and is not also reported as orphaned content.
            WarnOnOrphanParcelContent(mirrorRoot, descriptors);
            // Must run before ResolveEffectiveSpec: it removes skewed groups from descriptors and
            // records them in mSkewSkipped, which PruneSpec reads to avoid a second, misleading
            // warning.
            FilterFormatSkew(descriptors, shell, log);

            List<PlacedParcel> placements = new List<PlacedParcel>();
            // Fills placements from the resolved tree as a side effect; the returned tree is what
            // gets rendered.
            List<CompositionSpecNode> effectiveSpec = ResolveEffectiveSpec(mode, spec, descriptors, placements);
            if (effectiveSpec == null)
            {
                return false;
            }

            // Three cases pick the summary. With 5 groups found and all 5 dropped for skew,
            // deployedGroupCount is 5 and descriptors is empty, giving the "none of it is usable"
            // text. With 5 usable groups but a spec naming none of them, the last text applies.
            if (placements.Count == 0)
            {
                string summary;
                if (deployedGroupCount == 0)
                {
                    summary = string.Format(
                        "no deployed output was found there ({0}). Run each member job so its output deploys to this destination, then run this composition again.",
                        mirrorRoot);
                }
                else if (descriptors.Count == 0)
                {
                    summary = string.Format(
                        "deployed output was found for {0} group(s), but none of it is usable for this composition (see warnings above).",
                        deployedGroupCount);
                }
                else
                {
                    summary = "deployed output was found at the destination, but none of it matches the groups this composition declares (see warnings above).";
                }
                log.Error(string.Format(
                    "Nothing to compose at destination '{0}': {1} A composition assembles output its member jobs have already deployed to the shared destination.",
                    destination.Name, summary));
                return false;
            }

            // Runs only once placements are known, and only warns; duplicate keys never stop the
            // composition.
            WarnOnDuplicateLandmarks(mirrorRoot, placements);

            string renderedParcelTree;
            try
            {
                // Any exception from transform lookup, execution, or leaf manifest reads lands in
                // the catch below.
                renderedParcelTree = RenderParcelsTree(formatContext, mirrorRoot, shell, effectiveSpec, placements);
            }
            catch (Exception ex)
            {
                StringBuilder failureDetail = new StringBuilder();
                // Walks the InnerException chain so each nested message appears on its own
                // tab-indented line under the error.
                for (Exception inner = ex; inner != null; inner = inner.InnerException)
                {
                    failureDetail.AppendFormat("{0}\t{1}", System.Environment.NewLine, inner.Message);
                }
                log.Error(string.Format("Failed to render the #parcels manifest via the composition transform:{0}", failureDetail.ToString()));
                return false;
            }

            try
            {
                // Overwrites the shell entry document in place; a failure here leaves
                // mComposedParcelCount at zero.
                SpliceParcels(shellEntryPath, renderedParcelTree, shell);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("Failed to splice the composed manifest into {0}:{1}\t{2}", shell.EntryFileName, System.Environment.NewLine, ex.Message));
                return false;
            }
            log.Info(string.Format("Composed {0} group(s) into {1}.", placements.Count, shell.EntryFileName));
            // Set here so a later failure still reports the groups composed into the shell.
            mComposedParcelCount = placements.Count;

            try
            {
                // Both aggregates share one try, so a url_maps failure, such as a groupID
                // collision, also skips the sitemap rebuild.
                RebuildUrlMaps(mirrorRoot, shell, placements);
                RebuildSitemap(mirrorRoot, shell, placements);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("Failed to rebuild aggregates:{0}\t{1}", System.Environment.NewLine, ex.Message));
                return false;
            }

            bool cacheKeyAdvanced;
            // The returned hash is either the unchanged current key or the new one, and null when
            // no key could be read; the out flag is true only when files were rewritten, and it is
            // later passed to TriggerInvalidation.
            string advancedHash = AdvanceCacheKey(mirrorRoot, shell, placements, out cacheKeyAdvanced);
            if (advancedHash != null)
            {
                log.Info(string.Format("Composed cache key: {0}", advancedHash));
            }

            // Counts only the compose outputs that exist at the mirror, so the logged number can
            // be lower than the declared list.
            int composedFileCount = CountExistingFiles(mirrorRoot, shell.ComposeOutputs);
            // With a remote upload target the recomposed files are pushed, or only listed on a dry
            // run; without one the mirror is the destination itself and nothing further is sent.
            if (destination.S3Target != null)
            {
                log.Info(destination.DryRun
                    ? "Dry run: printing the would-be PUT set for the recomposed chrome (no upload performed)."
                    : string.Format("Uploading {0} recomposed chrome file(s) to the destination.", composedFileCount));
                if (!destination.S3Target.UploadComposedFiles(mirrorRoot, shell.ComposeOutputs))
                {
                    log.Error("Failed to upload the recomposed chrome to the destination.");
                    return false;
                }
            }
            else
            {
                log.Info(string.Format("Composed in place: {0} site file(s) rewritten at the destination.", composedFileCount));
            }

            // Targeted cache invalidation: only the recomposed chrome, the changed parcel manifests and
            // indexes, and the rewritten cache-key files are named.
            TriggerInvalidation(destination, shell, placements, cacheKeyAdvanced);

            log.Info(string.Format("Composition complete: {0} group(s), {1} warning(s).", placements.Count, log.WarningCount));
            // Success depends on the log's error count, so an error logged earlier in the run, or
            // by a called component, fails the run even though every step after it completed.
            return log.ErrorCount == 0;
        }

        #endregion Entry point


        #region Destination discovery
        /// <summary>
        /// A null path list yields zero, and empty entries are skipped instead of being combined
        /// into the bare mirror root.
        /// </summary>
        private static int CountExistingFiles(string mirrorRoot, string[] relativePaths)
        {
            int count = 0;
            if (relativePaths != null)
            {
                foreach (string relative in relativePaths)
                {
                    if (string.IsNullOrEmpty(relative))
                    {
                        continue;
                    }
                    if (SyveTia.Common.LongPathIO.FileExists(System.IO.Path.Combine(mirrorRoot, relative)))
                    {
                        count++;
                    }
                }
            }
            return count;
        }
        // A deployed landmark table for a group with no deployed output descriptor indicates that a deploy
        // scope excluded its descriptor, e.g. a full-site (Everything-scope) deploy.
        private void WarnOnOrphanParcelContent(string mirrorRoot, Dictionary<string, ParcelDescriptor> descriptors)
        {
            // Holds the last path segment of each descriptor directory, compared
            // case-insensitively; a directory path "...\guide\" becomes "guide", which matches a
            // table file "guide_lx.js".
            HashSet<string> describedDirs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (ParcelDescriptor descriptor in descriptors.Values)
            {
                if (!string.IsNullOrEmpty(descriptor.DirectoryPath))
                {
                    describedDirs.Add(System.IO.Path.GetFileName(descriptor.DirectoryPath.TrimEnd(System.IO.Path.DirectorySeparatorChar)));
                }
            }
            string[] entries;
            try
            {
                // If the mirror root cannot be listed, the orphan check is skipped without a
                // warning.
                entries = SyveTia.Common.LongPathIO.GetFiles(mirrorRoot);
            }
            catch
            {
                return;
            }
            foreach (string entry in entries)
            {
                string fileName = System.IO.Path.GetFileName(entry);
                // The length test keeps a file named exactly "_lx.js" from producing an empty
                // group name.
                if (fileName.Length > LandmarkTableSuffix.Length
                    && fileName.EndsWith(LandmarkTableSuffix, StringComparison.OrdinalIgnoreCase))
                {
                    string dirName = fileName.Substring(0, fileName.Length - LandmarkTableSuffix.Length);
                    // Only files directly under the mirror root are checked, because GetFiles is
                    // called on the root alone.
                    if (!describedDirs.Contains(dirName))
                    {
                        mLog.Warn(string.Format(
                            "The destination has content for '{0}' that was not deployed as federated output; a full-site (Everything-scope) deploy may have overwritten it. Re-deploy '{0}' with a Groups deploy scope.",
                            dirName));
                    }
                }
            }
        }

        // Groups that publish identical documents emit identical landmark-table keys; the composition still
        // opens, but a link to such a key opens whichever group loaded last. Warn and continue.
        private void WarnOnDuplicateLandmarks(string mirrorRoot, List<PlacedParcel> placements)
        {
            // Keys shared by two or more groups, in first-seen order, so the bounded output is stable.
            Dictionary<string, List<string>> groupsByKey = new Dictionary<string, List<string>>(StringComparer.Ordinal);
            // Keys are added here only when a second group claims them, so each duplicated key is
            // reported once, in the order it became a duplicate.
            List<string> keysInOrder = new List<string>();
            foreach (PlacedParcel placement in placements)
            {
                // Placements without a descriptor directory cannot be matched to a table and are
                // skipped.
                if (placement.Descriptor == null || string.IsNullOrEmpty(placement.Descriptor.DirectoryPath))
                {
                    continue;
                }
                string directoryName = System.IO.Path.GetFileName(
                    placement.Descriptor.DirectoryPath.TrimEnd(System.IO.Path.DirectorySeparatorChar));
                // The table sits at the mirror root, named after the group's directory, not inside
                // that directory.
                string tablePath = System.IO.Path.Combine(mirrorRoot, directoryName + LandmarkTableSuffix);
                if (!SyveTia.Common.LongPathIO.FileExists(tablePath))
                {
                    continue;
                }
                string tableText;
                try
                {
                    tableText = ReadAllText(tablePath);
                }
                catch
                {
                    // An unreadable table is skipped.
                    continue;
                }
                // Per-table set, so a key listed twice in one group's table is not counted as two
                // owners.
                HashSet<string> keysInThisTable = new HashSet<string>(StringComparer.Ordinal);
                // Each match is one "[n,n,"key"]" entry; an entry "[3,7,"intro"]" yields the key
                // "intro".
                foreach (Match entry in LandmarkEntryPattern.Matches(tableText))
                {
                    string key = entry.Groups["id"].Value;
                    if (!keysInThisTable.Add(key))
                    {
                        continue;
                    }
                    List<string> owners;
                    if (!groupsByKey.TryGetValue(key, out owners))
                    {
                        owners = new List<string>();
                        groupsByKey.Add(key, owners);
                    }
                    owners.Add(placement.GroupName);
                    // The key is recorded exactly when its owner count reaches 2; third and later
                    // owners only extend the owner list shown in the warning.
                    if (owners.Count == 2)
                    {
                        keysInOrder.Add(key);
                    }
                }
            }

            int reported = 0;
            // Both i and reported advance together, capping output at
            // MaxDuplicateLandmarkWarnings. With 13 duplicated keys, the first 10 get their own
            // warning and one summary line reports "3 more".
            for (int i = 0; i < keysInOrder.Count && reported < MaxDuplicateLandmarkWarnings; i++, reported++)
            {
                string key = keysInOrder[i];
                mLog.Warn(string.Format(
                    "Landmark ID '{0}' appears in more than one group ({1}); links to it open the page from whichever group loads last. This is expected when the groups publish the same document. Otherwise the documents have the same path relative to their job or project and the same heading alias or ID; change one of them.",
                    key, QuoteList(groupsByKey[key])));
            }
            if (keysInOrder.Count > MaxDuplicateLandmarkWarnings)
            {
                mLog.Warn(string.Format(
                    "{0} more landmark IDs appear in more than one group.",
                    keysInOrder.Count - MaxDuplicateLandmarkWarnings));
            }
        }
        #endregion Destination discovery

        #region Target-format skew filter

        /// <summary>
        /// Drops groups whose deployed output was rendered by a format or format version other than the shell
        /// member's, with one named warning apiece. A shell that declares no format or version composes with
        /// anything.
        /// </summary>
        private void FilterFormatSkew(Dictionary<string, ParcelDescriptor> descriptors, ShellDescriptor shell, IComposeLog log)
        {
            // A shell that records neither a format name nor a version keeps every descriptor.
            if (string.IsNullOrEmpty(shell.FormatName) && string.IsNullOrEmpty(shell.FormatVersion))
            {
                return;
            }
            List<string> skewed = new List<string>();
            foreach (KeyValuePair<string, ParcelDescriptor> entry in descriptors)
            {
                ParcelDescriptor parcel = entry.Value;
                // A difference counts only when both sides record a value; both comparisons ignore
                // case. A shell version "2.0" against a parcel "2.1" drops the parcel, while a
                // parcel with no version recorded is kept.
                bool formatDiffers = !string.IsNullOrEmpty(shell.FormatName)
                    && !string.IsNullOrEmpty(parcel.FormatName)
                    && !string.Equals(shell.FormatName, parcel.FormatName, StringComparison.OrdinalIgnoreCase);
                bool versionDiffers = !string.IsNullOrEmpty(shell.FormatVersion)
                    && !string.IsNullOrEmpty(parcel.FormatVersion)
                    && !string.Equals(shell.FormatVersion, parcel.FormatVersion, StringComparison.OrdinalIgnoreCase);
                if (formatDiffers || versionDiffers)
                {
                    // When the parcel's format is unrecorded the message says so, and the version
                    // slot may then print empty.
                    log.Warn(string.Format(
                        "{0}: the output deployed at the destination was published by {1} {2}, but this composition's shell uses {3} {4}, so it cannot be included. Rebuild and redeploy it with the current version, then run this composition again.",
                        SubjectLabel(entry.Key),
                        string.IsNullOrEmpty(parcel.FormatName) ? "an unrecorded format" : parcel.FormatName,
                        parcel.FormatVersion,
                        shell.FormatName,
                        shell.FormatVersion));
                    skewed.Add(entry.Key);
                }
            }
            // Removal is deferred until after the loop because a Dictionary cannot be modified
            // while it is being enumerated.
            foreach (string groupName in skewed)
            {
                descriptors.Remove(groupName);
                mSkewSkipped.Add(groupName);
            }
        }

        /// <summary>
        /// The report's subject label for a message naming a group: the deploying member's job name with its
        /// groupID, or the bare groupID when no label was supplied.
        /// </summary>
        private string SubjectLabel(string groupName)
        {
            // The label must be non-empty to be used. Label "Guide" for group "guide" is equal
            // ignoring case and gives "Member 'Guide'"; label "Docs" for group "api" gives "Member
            // 'Docs' group 'api'"; no label gives "Group 'api'".
            string memberName;
            if (mMemberLabelsByGroup != null && mMemberLabelsByGroup.TryGetValue(groupName, out memberName) && !string.IsNullOrEmpty(memberName))
            {
                return string.Equals(memberName, groupName, StringComparison.OrdinalIgnoreCase)
                    ? string.Format("Member '{0}'", memberName)
                    : string.Format("Member '{0}' group '{1}'", memberName, groupName);
            }
            return string.Format("Group '{0}'", groupName);
        }

        private static string MissingDescriptorCapabilityMessage(
            string formatName,
            string shellCompositionShellDescriptorName,
            string shellCompositionDescriptorName)
        {
            // When both names are missing the message reads "composition-descriptor and
            // composition-shell-descriptor", always in that order.
            List<string> missingDescriptorNames = new List<string>();
            if (string.IsNullOrEmpty(shellCompositionDescriptorName))
            {
                missingDescriptorNames.Add("composition-descriptor");
            }
            if (string.IsNullOrEmpty(shellCompositionShellDescriptorName))
            {
                missingDescriptorNames.Add("composition-shell-descriptor");
            }
            return string.Format(
                "The shell's format '{0}' declares a composition transform but is missing the {1} capability. Add it beside composition-transform in the format's format.wwfmt so the compose engine knows the descriptor file name(s).",
                formatName,
                string.Join(" and ", missingDescriptorNames.ToArray()));
        }
        #endregion Target-format skew filter

        #region Spec resolution, pruning, and the parcel rows

        /// <summary>
        /// Discovery ignores the spec and places every remaining descriptor; any other mode prunes
        /// the spec against what is deployed, and Hybrid then appends the undeclared groups. The
        /// caller's placements list is filled last, from the finished tree.
        /// </summary>
        private List<CompositionSpecNode> ResolveEffectiveSpec(
            CompositionMode mode,
            List<CompositionSpecNode> spec,
            Dictionary<string, ParcelDescriptor> descriptors,
            List<PlacedParcel> placements)
        {
            List<CompositionSpecNode> effective = new List<CompositionSpecNode>();
            HashSet<string> placedNames = new HashSet<string>(StringComparer.Ordinal);
            // Parcel self-placement: a deployed group may declare its own placement container chain
            // (ParcelDescriptor.DeclaredContainers). Discovery places a declaring group inside that chain; a group
            // placed by the merge settings spec keeps that placement. These track the self-placed chains in
            // arrival order and the groups placed into each.
            List<string> selfPlacedChains = new List<string>();
            Dictionary<string, List<string>> selfPlacedByChain = new Dictionary<string, List<string>>(StringComparer.Ordinal);

            if (mode == CompositionMode.Discovery)
            {
                // Sorted by title, then name, so discovery output does not depend on dictionary
                // order.
                foreach (ParcelDescriptor descriptor in OrderDiscovered(descriptors.Values))
                {
                    PlaceDiscovered(effective, descriptor, selfPlacedChains, selfPlacedByChain);
                    placedNames.Add(descriptor.GroupName);
                }
                mLog.Info(string.Format("Discovery: composing every group deployed at the destination ({0}).", placedNames.Count));
            }
            else
            {
                // Container declarations are used only to word pruning warnings; they do not place
                // anything in spec-driven modes.
                Dictionary<string, List<string>> containerDeclarations = CollectContainerDeclarations(descriptors);
                List<CompositionSpecNode> constructed = PruneSpec(
                    spec, descriptors, containerDeclarations, null, placedNames);
                effective.AddRange(constructed);
                if (mode == CompositionMode.Hybrid)
                {
                    // Groups the spec already placed are excluded, so a group is never placed
                    // twice; skewed groups were removed from descriptors earlier and cannot appear
                    // here.
                    List<ParcelDescriptor> additional = new List<ParcelDescriptor>();
                    foreach (ParcelDescriptor descriptor in descriptors.Values)
                    {
                        if (!placedNames.Contains(descriptor.GroupName))
                        {
                            additional.Add(descriptor);
                        }
                    }
                    foreach (ParcelDescriptor descriptor in OrderDiscovered(additional))
                    {
                        PlaceDiscovered(effective, descriptor, selfPlacedChains, selfPlacedByChain);
                        placedNames.Add(descriptor.GroupName);
                    }
                    if (additional.Count > 0)
                    {
                        mLog.Info(string.Format("Included {0} additional group(s) deployed at the destination but not declared in this composition.", additional.Count));
                    }
                }
            }

            // One message per declared chain, in the order the chains were first created, listing
            // every group placed into it.
            foreach (string chain in selfPlacedChains)
            {
                List<string> selfPlacedNames = selfPlacedByChain[chain];
                mLog.Info(string.Format(
                    "{0}: placed by {1} declared merge settings into container '{2}'.",
                    QuoteList(selfPlacedNames),
                    selfPlacedNames.Count == 1 ? "its" : "their",
                    chain));
            }

            // Walks the final tree depth-first, so placement order follows the rendered tree
            // order; group nodes with no descriptor add no placement.
            CollectPlacements(effective, descriptors, placements);
            return effective;
        }

        /// <summary>
        /// Places a deployed parcel group in discovery or hybrid composition. A parcel-declared placement lands
        /// the parcel in the declared container chain, appending any missing containers; otherwise it goes to the
        /// top level. When the declared chain cannot be used, or its last level already holds a container named
        /// like the group, the parcel is placed at the top level with a warning.
        /// </summary>
        private void PlaceDiscovered(
            List<CompositionSpecNode> effective,
            ParcelDescriptor descriptor,
            List<string> selfPlacedChains,
            Dictionary<string, List<string>> selfPlacedByChain)
        {
            // Null means top level; it stays null for groups that declare no containers or whose
            // declared chain is rejected.
            List<CompositionSpecNode> level = null;
            if (descriptor.DeclaredContainers.Count > 0)
            {
                level = ResolveDeclaredContainers(effective, descriptor);
                // The check runs at the innermost declared level: a container there named like the
                // group would make the group and container collide in the rendered tree.
                if (level != null && FindContainer(level, descriptor.GroupName) != null)
                {
                    mLog.Warn(string.Format(
                        "{0} declares a placement that collides with a container of the same name; placed at the top level instead.",
                        SubjectLabel(descriptor.GroupName)));
                    level = null;
                }
            }
            (level ?? effective).Add(CompositionSpecNode.Group(descriptor.GroupName, null));
            if (level != null)
            {
                // The chain key is the container names joined by "/", so declarations ["Guides",
                // "API"] group under "Guides/API" in the summary message.
                string chain = JoinChain(descriptor.DeclaredContainers);
                List<string> selfPlaced;
                if (!selfPlacedByChain.TryGetValue(chain, out selfPlaced))
                {
                    selfPlaced = new List<string>();
                    selfPlacedByChain.Add(chain, selfPlaced);
                    selfPlacedChains.Add(chain);
                }
                selfPlaced.Add(descriptor.GroupName);
            }
        }

        /// <summary>
        /// Each group is listed once per container name, even if it declares that name at several
        /// levels of its chain.
        /// </summary>
        private static Dictionary<string, List<string>> CollectContainerDeclarations(
            Dictionary<string, ParcelDescriptor> descriptors)
        {
            // Placement container name -> the deployed groups that declare it. Lets pruning distinguish a spec
            // reference to a declared placement container from a genuinely absent reference.
            Dictionary<string, List<string>> declarations = new Dictionary<string, List<string>>(StringComparer.Ordinal);
            foreach (ParcelDescriptor descriptor in descriptors.Values)
            {
                foreach (string container in descriptor.DeclaredContainers)
                {
                    if (string.IsNullOrEmpty(container))
                    {
                        continue;
                    }
                    List<string> declarers;
                    if (!declarations.TryGetValue(container, out declarers))
                    {
                        declarers = new List<string>();
                        declarations.Add(container, declarers);
                    }
                    if (!declarers.Contains(descriptor.GroupName))
                    {
                        declarers.Add(descriptor.GroupName);
                    }
                }
            }
            foreach (List<string> declarers in declarations.Values)
            {
                // Sorting keeps the declarer list in warnings stable across runs, whatever order
                // the descriptors were harvested in.
                declarers.Sort(StringComparer.Ordinal);
            }
            return declarations;
        }

        /// <summary>
        /// ["a", "b"] gives "'a', 'b'"; an empty list gives an empty string.
        /// </summary>
        private static string QuoteList(List<string> names)
        {
            string[] quoted = new string[names.Count];
            for (int i = 0; i < names.Count; i++)
            {
                quoted[i] = "'" + names[i] + "'";
            }
            return string.Join(", ", quoted);
        }

        private static string JoinChain(List<string> chain)
        {
            return string.Join("/", chain.ToArray());
        }

        /// <summary>
        /// Walks (creating as needed) the declared placement container chain within the working spec; returns
        /// null with a warning when a container name is empty or collides with a group leaf, so the caller places
        /// the parcel at the top level. Each newly created level is appended in arrival order.
        /// </summary>
        private List<CompositionSpecNode> ResolveDeclaredContainers(
            List<CompositionSpecNode> effective,
            ParcelDescriptor descriptor)
        {
            List<CompositionSpecNode> level = effective;
            foreach (string containerName in descriptor.DeclaredContainers)
            {
                // Whitespace-only names are rejected as well as null and empty ones.
                if (containerName == null || containerName.Trim().Length == 0)
                {
                    mLog.Warn(string.Format(
                        "{0} declares a placement container with an empty name; placed at the top level instead.",
                        SubjectLabel(descriptor.GroupName)));
                    return null;
                }
                // A group leaf at the same level with the container's name blocks the chain,
                // because both would share one name at that level.
                if (HasGroupLeaf(level, containerName))
                {
                    mLog.Warn(string.Format(
                        "{0} declares placement container '{1}', which collides with a group of that name; placed at the top level instead.",
                        SubjectLabel(descriptor.GroupName), containerName));
                    return null;
                }
                // An existing container is reused when its name or its title matches, so groups
                // declaring the same chain share one container.
                CompositionSpecNode existing = FindContainer(level, containerName);
                if (existing == null)
                {
                    existing = CompositionSpecNode.Container(containerName, null);
                    // New containers are appended after existing nodes, so self-placed containers
                    // appear after anything already at that level.
                    level.Add(existing);
                }
                level = existing.Children;
            }
            return level;
        }

        private static CompositionSpecNode FindContainer(List<CompositionSpecNode> level, string name)
        {
            foreach (CompositionSpecNode node in level)
            {
                // Only containers match, and the first match wins; both comparisons are
                // case-sensitive.
                if (node.IsContainer
                    && (string.Equals(node.Name, name, StringComparison.Ordinal)
                        || string.Equals(node.Title, name, StringComparison.Ordinal)))
                {
                    return node;
                }
            }
            return null;
        }

        private static bool HasGroupLeaf(List<CompositionSpecNode> level, string name)
        {
            foreach (CompositionSpecNode node in level)
            {
                // Only group leaves match, and only by name, not by title.
                if (!node.IsContainer && string.Equals(node.Name, name, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        private void CollectPlacements(
            List<CompositionSpecNode> nodes,
            Dictionary<string, ParcelDescriptor> descriptors,
            List<PlacedParcel> placements)
        {
            foreach (CompositionSpecNode node in nodes)
            {
                if (node.IsContainer)
                {
                    CollectPlacements(node.Children, descriptors, placements);
                    continue;
                }
                ParcelDescriptor descriptor;
                // The lookup is by the node name, which must equal the descriptor dictionary key.
                if (descriptors.TryGetValue(node.Name, out descriptor))
                {
                    placements.Add(new PlacedParcel { GroupName = node.Name, Descriptor = descriptor });
                }
            }
        }

        private List<CompositionSpecNode> PruneSpec(
            List<CompositionSpecNode> nodes,
            Dictionary<string, ParcelDescriptor> descriptors,
            Dictionary<string, List<string>> containerDeclarations,
            string parentContainerName,
            HashSet<string> placedNames)
        {
            List<CompositionSpecNode> kept = new List<CompositionSpecNode>();
            foreach (CompositionSpecNode node in nodes)
            {
                // Recursion passes the container's name as the parent, so warnings name the
                // container holding the reference. A rebuilt container keeps only its surviving
                // children, and one left with none is dropped, which can in turn empty and drop
                // its own parent.
                if (node.IsContainer)
                {
                    List<CompositionSpecNode> keptChildren = PruneSpec(
                        node.Children, descriptors, containerDeclarations, node.Name, placedNames);
                    if (keptChildren.Count > 0)
                    {
                        CompositionSpecNode container = CompositionSpecNode.Container(node.Name, node.Title);
                        container.Children.AddRange(keptChildren);
                        kept.Add(container);
                    }
                    else
                    {
                        mLog.Warn(string.Format("Container '{0}' contains no groups to compose; omitted.", node.Name));
                    }
                    continue;
                }

                ParcelDescriptor descriptor;
                if (descriptors.TryGetValue(node.Name, out descriptor))
                {
                    // A fresh node keeps the spec's title override; the group is recorded in
                    // placedNames so Hybrid mode will not place it again.
                    kept.Add(CompositionSpecNode.Group(node.Name, node.Title));
                    placedNames.Add(node.Name);
                    // A group's own declared placement is ignored when the merge settings spec already places it.
                    if (descriptor.DeclaredContainers.Count > 0)
                    {
                        mLog.Info(string.Format(
                            "{0}: merge settings placement overrides its declared container '{1}'.",
                            SubjectLabel(node.Name), JoinChain(descriptor.DeclaredContainers)));
                    }
                    continue;
                }
                // A group dropped for format skew was already reported.
                if (mSkewSkipped.Contains(node.Name))
                {
                    continue;
                }

                // A group reference naming a placement container that deployed groups declare is reported as
                // such rather than as missing.
                List<string> declarers;
                // A spec entry naming a container that deployed groups declare is explained as
                // such, with a hint worded for top level or for a nested container.
                if (containerDeclarations.TryGetValue(node.Name, out declarers))
                {
                    if (parentContainerName == null)
                    {
                        mLog.Warn(string.Format(
                            "'{0}' is a placement container declared by deployed groups ({1}), not a group; omitted. To place those groups, add them directly where you want them. A group placed by this composition overrides its declared container.",
                            node.Name, QuoteList(declarers)));
                    }
                    else
                    {
                        mLog.Warn(string.Format(
                            "'{0}' is a placement container declared by deployed groups ({1}), not a group; omitted. To place those groups inside '{2}', add them there directly. A group placed by this composition overrides its declared container.",
                            node.Name, QuoteList(declarers), parentContainerName));
                    }
                    continue;
                }
                // Every other unmatched group name is treated as not deployed at this destination.
                mLog.Warn(string.Format(
                    "{0}: no deployed output was found at destination '{1}'; omitted. Deploy its output to this destination, then run this composition again.",
                    SubjectLabel(node.Name), mDestinationName));
            }
            return kept;
        }

        private static IEnumerable<ParcelDescriptor> OrderDiscovered(IEnumerable<ParcelDescriptor> descriptors)
        {
            List<ParcelDescriptor> ordered = new List<ParcelDescriptor>(descriptors);
            ordered.Sort(delegate (ParcelDescriptor a, ParcelDescriptor b)
            {
                // Null titles compare as empty, so untitled groups sort first; titles "Beta",
                // null, "Alpha" order as null, "Alpha", "Beta". Equal titles fall back to ordinal
                // name order.
                int byTitle = string.Compare(a.GroupTitle ?? string.Empty, b.GroupTitle ?? string.Empty, StringComparison.Ordinal);
                if (byTitle != 0)
                {
                    return byTitle;
                }
                return string.Compare(a.GroupName ?? string.Empty, b.GroupName ?? string.Empty, StringComparison.Ordinal);
            });
            return ordered;
        }
        #endregion Spec resolution, pruning, and the parcel rows

        #region Chrome transform (TOC is input, entry document is output)

        // Renders the parcels tree: runs the shell format's composition transform over the compose spec and
        // substitutes each leaf placeholder with the deployed leaf manifest.
        private string RenderParcelsTree(
            IComposeFormatContext formatContext,
            string mirrorRoot,
            ShellDescriptor shell,
            List<CompositionSpecNode> spec,
            List<PlacedParcel> placements)
        {
            // Rebuilt on every render from this run's placements; WriteSpecNodes reads it while
            // the spec XML is built, so it must be filled first.
            mPlacementByName = new Dictionary<string, ParcelDescriptor>(StringComparer.Ordinal);
            foreach (PlacedParcel placement in placements)
            {
                mPlacementByName[placement.GroupName] = placement.Descriptor;
            }

            IFormat targetFormat = formatContext.Format;
            string compositionTransformUri = targetFormat.Capabilities.CompositionTransformUri;
            // Run lets a format that has both descriptor names but no transform reach this point;
            // the exception is caught in Run and logged as a render failure.
            if (string.IsNullOrEmpty(compositionTransformUri))
            {
                throw new NotSupportedException(
                    string.Format("The shell's format does not declare a composition transform (composition-transform capability): {0}",
                        formatContext.FormatName));
            }

            TransformManager transformManager = new TransformManager(targetFormat.UriMapper);
            // The transform is resolved through the format's URI mapper; an unresolvable URI
            // becomes a file-not-found exception for Run to log.
            ITransform transform = transformManager.GetTransform(compositionTransformUri);
            if (transform == null)
            {
                throw new System.IO.FileNotFoundException(
                    string.Format("Could not resolve the composition transform: {0}", compositionTransformUri));
            }

            transform.Update();

            XPathDocument specDocument;
            // The spec is serialized to XML text and loaded into an XPathDocument, then passed as
            // a node-set parameter positioned at the document root.
            using (StringReader specReader = new StringReader(BuildComposeSpecXml(spec)))
            {
                specDocument = new XPathDocument(specReader);
            }
            XsltArgumentList arguments = new XsltArgumentList();
            arguments.AddParam("ParameterComposeSpec", "", specDocument.CreateNavigator().Select("/"));
            // Shell descriptor settings are passed as stylesheet parameters.
            arguments.AddParam("ParameterToggleTooltip", "", shell.ToggleTooltip ?? string.Empty);
            arguments.AddParam("ParameterTOCIconPosition", "", shell.TOCIconPosition ?? string.Empty);

            RegisterComposeExtensions(arguments, transform, mirrorRoot);

            StringBuilder renderedResult = new StringBuilder();
            // The transform's main input is a placeholder document with an empty root; the real
            // data reaches the stylesheet only through ParameterComposeSpec.
            using (StringReader transformInputReader = new StringReader("<?xml version=\"1.0\" encoding=\"utf-8\" ?><TransformInput />"))
            using (XmlTextReader transformInput = new XmlTextReader(transformInputReader))
            using (StringWriter rendered = new StringWriter(renderedResult, CultureInfo.InvariantCulture))
            {
                transform.Execute(transformInput, arguments, rendered);
            }

            // Placeholders are replaced after the transform has finished, so leaf manifests are
            // pasted as raw text and never parsed as XML.
            return SubstituteLeafPlaceholders(renderedResult.ToString());
        }

        /// <summary>
        /// Replaces each leaf placeholder with the content of the manifest it names, applying the group title
        /// override when one is set.
        /// </summary>
        private string SubstituteLeafPlaceholders(string rendered)
        {
            // A placeholder matches only when the manifest attribute precedes the title attribute
            // and the element body is whitespace. For an element with manifest="g/leaf.html" and
            // title="", the file g/leaf.html replaces the whole element and no override is
            // applied. A missing manifest file throws, which fails the render.
            return Regex.Replace(rendered, LeafPlaceholderPattern, delegate (Match match)
            {
                // Both values are HTML-decoded because the transform writes attribute values
                // entity-encoded.
                string manifestPath = WebUtility.HtmlDecode(match.Groups[ComposeManifestAttr].Value);
                string titleOverride = WebUtility.HtmlDecode(match.Groups["title"].Value);
                // Trailing line breaks are trimmed so the pasted leaf does not add blank lines
                // where the placeholder stood.
                string leafContent = ReadAllText(manifestPath).TrimEnd('\r', '\n');
                if (!string.IsNullOrEmpty(titleOverride))
                {
                    leafContent = ApplyLeafTitleOverride(leafContent, titleOverride);
                }
                return leafContent;
            });
        }

        /// <summary>
        /// Applies a group title override to a deployed leaf: the data-group-title attribute, and the title
        /// attribute and visible text of the TOC entry title anchor.
        /// </summary>
        private static string ApplyLeafTitleOverride(string rawLi, string title)
        {
            // The title is HTML-encoded before it goes into markup, so "A & B" is written as "A
            // &amp; B" in both attributes and in the anchor text.
            string encodedTitle = WebUtility.HtmlEncode(title);
            // "${1}" is written with braces because a title starting with a digit would otherwise
            // run into the group number, as "$12024" instead of group 1 followed by "2024".
            string result = Regex.Replace(rawLi,
                "(\\bdata-group-title=\")[^\"]*(\")",
                "${1}" + EscapeReplacement(encodedTitle) + "$2");
            // Only anchors whose class contains ww_skin_toc_entry_title and that have a title
            // attribute after the class attribute are changed.
            result = Regex.Replace(result,
                "(<a\\b[^>]*\\bclass=\"[^\"]*ww_skin_toc_entry_title[^\"]*\"[^>]*\\btitle=\")[^\"]*(\")",
                "${1}" + EscapeReplacement(encodedTitle) + "$2");
            // The visible text is replaced only when the anchor has no nested tags, since the
            // pattern allows no "<" between the tags.
            result = Regex.Replace(result,
                "(<a\\b[^>]*\\bclass=\"[^\"]*ww_skin_toc_entry_title[^\"]*\"[^>]*>)[^<]*(</a>)",
                "${1}" + EscapeReplacement(encodedTitle) + "$2");
            return result;
        }

        /// <summary>
        /// Doubling "$" makes a title such as "Cost $1" appear literally instead of being read as a
        /// group reference.
        /// </summary>
        private static string EscapeReplacement(string value)
        {
            // Escapes regex replacement metacharacters.
            return value.Replace("$", "$$");
        }

        private void RegisterComposeExtensions(XsltArgumentList arguments, ITransform transform, string mirrorRoot)
        {
            ExtendedUrlResolver resolver = transform.Resolver;
            // A temporary-directory URI passed to the exsl:document extension along with the
            // transform's resolver.
            Uri debugTransformOutputFileBase = new Uri(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "empty.xml"));
            // File system extension for stylesheets that read or write files.
            arguments.AddExtensionObject(SyveTia.Common.Xsl.Extension.FileSystem.NameSpace, new SyveTia.Common.Xsl.Extension.FileSystem());
            // exsl:document output is written relative to the mirror root.
            arguments.AddExtensionObject(SyveTia.Common.Xsl.Extension.ExslDocument.NameSpace, new SyveTia.Common.Xsl.Extension.ExslDocument(mirrorRoot, resolver, debugTransformOutputFileBase, MemoryThreshold));
        }

        /// <summary>
        /// Builds the compose spec input: the merge settings tree in the wwproject namespace under the
        /// compose input root.
        /// </summary>
        private string BuildComposeSpecXml(List<CompositionSpecNode> spec)
        {
            StringBuilder input = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = false;
            settings.Encoding = Encoding.UTF8;
            settings.Indent = false;

            using (XmlWriter writer = XmlWriter.Create(input, settings))
            {
                writer.WriteStartElement("wwcompose", ComposeInputElement, ComposeRenderNamespace);
                // Declaring the wwproject prefix on the root lets the nested project-namespace
                // elements use that prefix.
                writer.WriteAttributeString("xmlns", "wwproject", null, ProjectNamespace);
                writer.WriteStartElement("MergeSettings", ProjectNamespace);
                // The document is ComposeInput, then MergeSettings, then the TOC and MergeGroup
                // nodes mirroring the resolved spec tree.
                WriteSpecNodes(writer, spec);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return input.ToString();
        }

        private void WriteSpecNodes(XmlWriter writer, List<CompositionSpecNode> nodes)
        {
            foreach (CompositionSpecNode node in nodes)
            {
                if (node.IsContainer)
                {
                    // Containers become TOC elements whose Name is the title when one is set, else
                    // the container name.
                    writer.WriteStartElement("TOC", ProjectNamespace);
                    writer.WriteAttributeString("Name", node.Title ?? node.Name);
                    WriteSpecNodes(writer, node.Children);
                    writer.WriteEndElement();
                    continue;
                }

                // A placed group carries its GroupID and its leaf manifest path.
                ParcelDescriptor descriptor = mPlacementByName != null && mPlacementByName.ContainsKey(node.Name) ? mPlacementByName[node.Name] : null;
                writer.WriteStartElement("MergeGroup", ProjectNamespace);
                if (descriptor != null)
                {
                    writer.WriteAttributeString("GroupID", descriptor.GroupID ?? string.Empty);
                    // The manifest attribute is written in the render namespace, not the project
                    // namespace.
                    writer.WriteAttributeString(ComposeManifestAttr, ComposeRenderNamespace, descriptor.ManifestPath ?? string.Empty);
                }
                if (!string.IsNullOrEmpty(node.Title))
                {
                    writer.WriteAttributeString("Title", node.Title);
                }
                writer.WriteEndElement();
            }
        }
        #endregion Chrome transform (TOC is input, entry document is output)


        #region Chrome splice

        private void SpliceParcels(string shellIndexPath, string renderedTree, ShellDescriptor shell)
        {
            // Only the children of the shell's tree list are replaced; its own opening tag and
            // attributes are kept. Shell "<ul role=...>OLD</ul>" with rendered "<ul ...>NEW</ul>"
            // becomes "<ul role=...>NEW</ul>".
            string html = ReadAllText(shellIndexPath);
            int innerStart;
            int innerEnd;
            LocateTreeUlInner(html, shell, out innerStart, out innerEnd);

            // If the rendered output holds no list, this is empty and the splice clears the
            // shell's tree.
            string renderedInner = InnerOfRenderedUl(renderedTree);
            string composed = html.Substring(0, innerStart) + renderedInner + html.Substring(innerEnd);
            WriteAllText(shellIndexPath, composed);
        }

        // Parses the tag structure at the TOC container element rather than searching
        // for a textual end marker, so a markup serializer change cannot defeat the splice.
        private void LocateTreeUlInner(string html, ShellDescriptor shell, out int innerStart, out int innerEnd)
        {
            // The container is found by the first exact textual match of its id attribute, with
            // double quotes.
            string idAttribute = "id=\"" + shell.ParcelsContainerID + "\"";
            int containerIndex = html.IndexOf(idAttribute, StringComparison.Ordinal);
            if (containerIndex < 0)
            {
                throw new InvalidDataException(string.Format(
                    "Shell entry document has no element with {0} (the descriptor's parcels container).", idAttribute));
            }

            string roleAttribute = "role=\"" + shell.TreeRole + "\"";
            int treeUlStart = -1;
            int scan = containerIndex;
            while (true)
            {
                // Scans forward from the container for list start tags until one carries the tree
                // role inside its own tag.
                int tagStart = html.IndexOf("<ul", scan, StringComparison.Ordinal);
                if (tagStart < 0)
                {
                    break;
                }
                int tagEnd = html.IndexOf('>', tagStart);
                if (tagEnd < 0)
                {
                    break;
                }
                // The role search is limited to the span of the start tag, so a role on a later
                // element cannot select this list.
                if (html.IndexOf(roleAttribute, tagStart, tagEnd - tagStart, StringComparison.Ordinal) >= 0)
                {
                    treeUlStart = tagStart;
                    break;
                }
                scan = tagEnd + 1;
            }
            if (treeUlStart < 0)
            {
                throw new InvalidDataException(string.Format(
                    "Shell entry document has no <ul {0}> inside the {1} container.", roleAttribute, idAttribute));
            }

            // MatchTag returns the index just past the closing tag, so subtracting the length of
            // "</ul>" gives the end of the inner content.
            int treeUlEnd = MatchTag(html, treeUlStart, "ul");
            int open = html.IndexOf('>', treeUlStart);
            innerStart = open + 1;
            innerEnd = treeUlEnd - "</ul>".Length;
        }

        // Returns the index just past the </tag> that closes the <tag> beginning at start.
        private static int MatchTag(string html, int start, string tag)
        {
            // The tag name is matched case-sensitively, as are the open and close tokens.
            string openToken = "<" + tag;
            string closeToken = "</" + tag + ">";
            int depth = 0;
            int pos = start;
            while (pos < html.Length)
            {
                // Each step takes whichever comes first, an open or a close. For
                // "<ul><li><ul></ul></li></ul>", depth rises to 1 and 2, then falls to 1 and 0,
                // returning the index past the final close.
                int nextOpen = html.IndexOf(openToken, pos, StringComparison.Ordinal);
                int nextClose = html.IndexOf(closeToken, pos, StringComparison.Ordinal);
                if (nextClose < 0)
                {
                    // A missing close tag at any depth means the markup is unbalanced and the
                    // splice is aborted.
                    throw new InvalidDataException(string.Format("Unbalanced <{0}> starting at {1}", tag, start));
                }
                if (nextOpen >= 0 && nextOpen < nextClose && IsTagBoundary(html, nextOpen + openToken.Length))
                {
                    depth++;
                    pos = nextOpen + openToken.Length;
                    continue;
                }
                depth--;
                pos = nextClose + closeToken.Length;
                if (depth == 0)
                {
                    return pos;
                }
            }
            throw new InvalidDataException(string.Format("Unbalanced <{0}> starting at {1}", tag, start));
        }

        // Confirms an open tag candidate scanned past a shorter prefix, so e.g. "<ul" inside a "<ulfoo" tag is not counted as an open tag.
        private static bool IsTagBoundary(string html, int index)
        {
            // A candidate at the very end of the text is not a tag.
            if (index >= html.Length)
            {
                return false;
            }
            char current = html[index];
            return current == ' ' || current == '>' || current == '/' || current == '\t' || current == '\r' || current == '\n';
        }

        // Extracts the inner content of the first <ul> in the rendered tree.
        private string InnerOfRenderedUl(string rendered)
        {
            int openIndex = rendered.IndexOf("<ul", StringComparison.Ordinal);
            if (openIndex < 0)
            {
                return string.Empty;
            }
            int closeEnd = MatchTag(rendered, openIndex, "ul");
            int openEnd = rendered.IndexOf('>', openIndex);
            // Returns the text between the end of the opening tag and the start of the matching
            // close tag.
            return rendered.Substring(openEnd + 1, closeEnd - "</ul>".Length - (openEnd + 1));
        }
        #endregion Chrome splice


        #region Derivative artifacts

        private void RebuildUrlMaps(string mirrorRoot, ShellDescriptor shell, List<PlacedParcel> placements)
        {
            // The url_maps aggregate is rebuilt only when the shell enables it, names the file,
            // and already has that file at the mirror; otherwise nothing is created.
            if (!shell.UrlMapsEnabled || string.IsNullOrEmpty(shell.UrlMapsFileName))
            {
                return;
            }
            string urlMapsPath = System.IO.Path.Combine(mirrorRoot, shell.UrlMapsFileName);
            if (!SyveTia.Common.LongPathIO.FileExists(urlMapsPath))
            {
                return;
            }

            XmlDocument merged = new XmlDocument();
            merged.PreserveWhitespace = false;
            merged.Load(urlMapsPath);
            XmlNamespaceManager ns = new XmlNamespaceManager(merged.NameTable);
            ns.AddNamespace("r", ReportsNamespace);
            // A file without Report/Project in the reports namespace is left unchanged.
            XmlNode project = merged.SelectSingleNode("/r:Report/r:Project", ns);
            if (project == null)
            {
                return;
            }
            XmlNode targetTopicMap = project.SelectSingleNode("r:TopicMap", ns);
            XmlNode targetPageMap = project.SelectSingleNode("r:PageMap", ns);
            XmlNode targetBaggageMap = project.SelectSingleNode("r:BaggageMap", ns);
            // Existing entries are removed before the slices are appended, so the map holds only
            // entries from placed parcels; a map element that is absent is skipped.
            ClearChildren(targetTopicMap);
            ClearChildren(targetPageMap);
            ClearChildren(targetBaggageMap);

            // Shared across all three maps and all parcels: one parcel may repeat a groupID, but a
            // groupID already claimed by another parcel throws, aborting the aggregate rebuild.
            Dictionary<string, string> groupIdOwner = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (PlacedParcel placement in placements)
            {
                ParcelDescriptor descriptor = placement.Descriptor;
                if (descriptor == null || descriptor.UrlMapsSlice == null)
                {
                    continue;
                }
                AppendSlice(merged, ns, descriptor.UrlMapsSlice, "TopicMap", "Topic", targetTopicMap, groupIdOwner, descriptor.GroupName);
                AppendSlice(merged, ns, descriptor.UrlMapsSlice, "PageMap", "Page", targetPageMap, groupIdOwner, descriptor.GroupName);
                AppendSlice(merged, ns, descriptor.UrlMapsSlice, "BaggageMap", "Baggage", targetBaggageMap, groupIdOwner, descriptor.GroupName);
            }

            // Saved as indented UTF-8 without a byte order mark, replacing the original file.
            SaveXmlUtf8(merged, urlMapsPath);
        }

        private void AppendSlice(
            XmlDocument targetDocument,
            XmlNamespaceManager ns,
            XPathNavigator slice,
            string mapLocalName,
            string entryLocalName,
            XmlNode targetMap,
            Dictionary<string, string> groupIdOwner,
            string parcelName)
        {
            if (targetMap == null)
            {
                return;
            }
            XmlNamespaceManager sliceNs = new XmlNamespaceManager(slice.NameTable);
            sliceNs.AddNamespace("r", ReportsNamespace);
            // The path is relative to the slice navigator, so the slice must be positioned at the
            // element that holds the map children.
            XPathNodeIterator entries = slice.Select(
                string.Format("r:{0}/r:{1}", mapLocalName, entryLocalName), sliceNs);
            while (entries.MoveNext())
            {
                XPathNavigator entry = entries.Current;
                string groupId = entry.GetAttribute("groupID", string.Empty);
                if (!string.IsNullOrEmpty(groupId))
                {
                    string owner;
                    bool claimed = groupIdOwner.TryGetValue(groupId, out owner);
                    if (claimed && !string.Equals(owner, parcelName, StringComparison.Ordinal))
                    {
                        throw new InvalidDataException(string.Format(
                            "url_maps groupID collision: '{0}' claimed by both '{1}' and '{2}'.", groupId, owner, parcelName));
                    }
                    if (!claimed)
                    {
                        groupIdOwner[groupId] = parcelName;
                    }
                }
                // Copies carry only attributes, by local name with no namespace; any child content
                // of a slice entry is not copied.
                XmlElement copy = targetDocument.CreateElement(entryLocalName, ReportsNamespace);
                if (entry.MoveToFirstAttribute())
                {
                    do
                    {
                        copy.SetAttribute(entry.LocalName, entry.Value);
                    } while (entry.MoveToNextAttribute());
                    // Returns the navigator from its last attribute to the entry element.
                    entry.MoveToParent();
                }
                targetMap.AppendChild(copy);
            }
        }

        private void RebuildSitemap(string mirrorRoot, ShellDescriptor shell, List<PlacedParcel> placements)
        {
            // All three settings are required; the sitemap index is built from scratch, not merged
            // with an existing file.
            if (!shell.SitemapEnabled || string.IsNullOrEmpty(shell.SitemapFileName) || string.IsNullOrEmpty(shell.SitemapPagesFileName))
            {
                return;
            }
            string sitemapPath = System.IO.Path.Combine(mirrorRoot, shell.SitemapFileName);

            XmlDocument index = new XmlDocument();
            XmlDeclaration declaration = index.CreateXmlDeclaration("1.0", "utf-8", null);
            index.AppendChild(declaration);
            XmlElement root = index.CreateElement("sitemapindex", SitemapNamespace);
            index.AppendChild(root);

            string baseUrl = (shell.SitemapBaseUrl ?? string.Empty).Trim();
            // Whitespace-only base URLs count as empty; the null versus empty distinction selects
            // the message.
            if (baseUrl.Length == 0)
            {
                // A descriptor without the attribute comes from an older build; an empty one means the
                // setting is unset.
                if (shell.SitemapBaseUrl == null)
                {
                    mLog.Warn(string.Format(
                        "The deployed shell record does not include the Sitemap Base URL, so the composed {0} lists no sitemaps. Rebuild and redeploy the shell member's output with the current version, then run this composition again.",
                        shell.SitemapFileName));
                }
                else
                {
                    mLog.Warn(string.Format(
                        "The shell member's Sitemap Base URL is not set, so the composed {0} lists no sitemaps. Set it in the shell member's output target (Target Settings > SEO > Sitemap Base URL), rebuild and redeploy the shell, then run this composition again.",
                        shell.SitemapFileName));
                }
                // An index with no entries is still written, replacing whatever sitemap index was
                // there.
                SaveXmlUtf8(index, sitemapPath);
                return;
            }

            // Local date, used only when a pages file has no readable lastmod.
            string compositionDate = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            string shellPagesPath = System.IO.Path.Combine(mirrorRoot, shell.SitemapPagesFileName);
            // The shell's own pages file is listed first, then each placed parcel's in placement
            // order.
            if (SyveTia.Common.LongPathIO.FileExists(shellPagesPath))
            {
                AppendSitemapEntry(index, root, SitemapUrl(baseUrl, shell.SitemapPagesFileName), ReadNewestLastMod(shellPagesPath) ?? compositionDate);
            }
            foreach (PlacedParcel placement in placements)
            {
                // A parcel with no pages file in its directory is left out of the index.
                string parcelPagesPath = System.IO.Path.Combine(placement.Descriptor.DirectoryPath, shell.SitemapPagesFileName);
                if (!SyveTia.Common.LongPathIO.FileExists(parcelPagesPath))
                {
                    continue;
                }
                string directoryName = System.IO.Path.GetFileName(placement.Descriptor.DirectoryPath.TrimEnd(System.IO.Path.DirectorySeparatorChar));
                // The listed location is the parcel directory name, "/", and the pages file name,
                // URI-encoded, beneath the base URL.
                AppendSitemapEntry(index, root, SitemapUrl(baseUrl, directoryName + "/" + shell.SitemapPagesFileName), ReadNewestLastMod(parcelPagesPath) ?? compositionDate);
            }

            SaveXmlUtf8(index, sitemapPath);
        }

        private void AppendSitemapEntry(XmlDocument document, XmlElement index, string loc, string lastmod)
        {
            XmlElement sitemap = document.CreateElement("sitemap", SitemapNamespace);
            XmlElement locElement = document.CreateElement("loc", SitemapNamespace);
            locElement.InnerText = loc;
            sitemap.AppendChild(locElement);
            XmlElement lastmodElement = document.CreateElement("lastmod", SitemapNamespace);
            lastmodElement.InnerText = lastmod;
            sitemap.AppendChild(lastmodElement);
            index.AppendChild(sitemap);
        }

        private static string SitemapUrl(string baseUrl, string relative)
        {
            string encoded = StringUtilities.Singleton.EncodeURI(relative);
            // A single separator is guaranteed: a base of "B/" or "B" both give "B/" followed by
            // the encoded path.
            return baseUrl.EndsWith("/", StringComparison.Ordinal) ? baseUrl + encoded : baseUrl + "/" + encoded;
        }

        // Returns the newest lastmod in a sitemap pages file, or null when there is none or the file cannot be
        // read; callers fall back to the composition date.
        private static string ReadNewestLastMod(string sitemapPagesPath)
        {
            try
            {
                XPathDocument document = new XPathDocument(sitemapPagesPath);
                XPathNavigator navigator = document.CreateNavigator();
                XmlNamespaceManager ns = new XmlNamespaceManager(navigator.NameTable);
                ns.AddNamespace("sitemap", SitemapNamespace);
                string newest = null;
                // Only lastmod values under urlset/url in the sitemap namespace are read.
                XPathNodeIterator lastmods = navigator.Select("/sitemap:urlset/sitemap:url/sitemap:lastmod", ns);
                while (lastmods.MoveNext())
                {
                    string candidate = lastmods.Current.Value.Trim();
                    if (candidate.Length <= 0)
                    {
                        continue;
                    }
                    // Values are compared as ordinal strings, which matches date order for
                    // same-length ISO-style dates.
                    if (newest == null || string.CompareOrdinal(candidate, newest) > 0)
                    {
                        newest = candidate;
                    }
                }
                return newest;
            }
            catch (Exception)
            {
                // Any read or parse error yields null, so the caller uses the composition date.
                return null;
            }
        }

        private static void ClearChildren(XmlNode node)
        {
            if (node == null)
            {
                return;
            }
            while (node.FirstChild != null)
            {
                node.RemoveChild(node.FirstChild);
            }
        }
        #endregion Derivative artifacts


        #region Cache key advance

        private string AdvanceCacheKey(
            string mirrorRoot,
            ShellDescriptor shell,
            List<PlacedParcel> placements,
            out bool advanced)
        {
            advanced = false;
            // With no literal files declared the key is neither read nor advanced, and no hash is
            // logged.
            if (shell.HashLiteralFiles.Count == 0)
            {
                return null;
            }
            // The current key is read only from the first literal file, which must exist at the
            // mirror.
            string firstLiteralPath = MirrorPath(mirrorRoot, shell.HashLiteralFiles[0]);
            if (!SyveTia.Common.LongPathIO.FileExists(firstLiteralPath))
            {
                return null;
            }

            string currentHash = ExtractGenerationHash(ReadAllText(firstLiteralPath), shell.HashTokenPattern);
            if (currentHash == null)
            {
                mLog.Warn(string.Format("Could not read GLOBAL_GENERATION_HASH from {0}; cache key not advanced.", shell.HashLiteralFiles[0]));
                return null;
            }

            // The shell's own generation hash is folded into the derived value so a shell-only redeploy lands
            // a fresh cache key; without it that case cannot advance.
            if (string.IsNullOrEmpty(shell.GenerationHash))
            {
                mLog.Warn("The deployed shell record carries no generation hash; the cache key cannot advance on a shell-only redeploy. Rebuild and redeploy the shell member's output with the current version to include it.");
            }

            string composedHash = DeriveComposedHash(shell, placements);
            // An unchanged derived hash means nothing is rewritten and the out flag stays false,
            // but the hash is still returned for logging.
            if (string.Equals(composedHash, currentHash, StringComparison.Ordinal))
            {
                return composedHash;
            }
            advanced = true;

            // Rewrite every literal file that exists at the destination.
            foreach (string literalFile in shell.HashLiteralFiles)
            {
                string literalPath = MirrorPath(mirrorRoot, literalFile);
                if (SyveTia.Common.LongPathIO.FileExists(literalPath))
                {
                    RewriteGenerationHashLiteral(literalPath, currentHash, composedHash);
                }
            }
            // Each entry pairs an HTML file path (key) with the script path whose version suffix
            // it carries (value).
            foreach (KeyValuePair<string, string> versionRef in shell.VersionRefFiles)
            {
                RewriteScriptRefVersion(MirrorPath(mirrorRoot, versionRef.Key), versionRef.Value, currentHash, composedHash);
            }

            return composedHash;
        }

        private static string MirrorPath(string mirrorRoot, string relative)
        {
            // Forward slashes in descriptor paths become the platform separator; a null path
            // resolves to the mirror root.
            return System.IO.Path.Combine(mirrorRoot, (relative ?? string.Empty).Replace('/', System.IO.Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Reads the generation-hash literal using the descriptor's token pattern, or an 8-digit lowercase hex
        /// token when the descriptor declares none.
        /// </summary>
        private static string ExtractGenerationHash(string connectJs, string tokenPattern)
        {
            // The token pattern is spliced into the regex unescaped, so it may use regex syntax.
            string pattern = string.IsNullOrEmpty(tokenPattern) ? "[0-9a-f]{8}" : tokenPattern;
            // The literal must appear with exactly one space around "=" and single quotes; the
            // first occurrence is used.
            Match literal = Regex.Match(connectJs, "GLOBAL_GENERATION_HASH = '(" + pattern + ")'");
            return literal.Success ? literal.Groups[1].Value : null;
        }

        // Sorts every placed parcel as "{GroupID}\t{GenerationHash}" lines (ordinal), joins them with "\n",
        // prefixes the shell's own generation hash when present, and hashes the result (8-byte BLAKE2b).
        private string DeriveComposedHash(ShellDescriptor shell, List<PlacedParcel> placements)
        {
            List<string> lines = new List<string>();
            foreach (PlacedParcel placement in placements)
            {
                // A null GroupID or hash becomes empty. Placements (g2, h2) and (g1, h1) give the
                // lines "g1\th1" and "g2\th2" after sorting, so placement order does not affect
                // the key; with shell hash S the input gains a "shell:S" line in front.
                string groupId = placement.Descriptor.GroupID ?? string.Empty;
                string parcelHash = placement.Descriptor.GenerationHash ?? string.Empty;
                lines.Add(groupId + "\t" + parcelHash);
            }
            lines.Sort(StringComparer.Ordinal);
            string joined = string.Join("\n", lines.ToArray());
            if (!string.IsNullOrEmpty(shell.GenerationHash))
            {
                joined = "shell:" + shell.GenerationHash + "\n" + joined;
            }
            return StringUtilities.Singleton.CreateBlake2bHash(8, joined);
        }

        // Rewrites the GLOBAL_GENERATION_HASH literal from the old hash to the new one.
        private void RewriteGenerationHashLiteral(string path, string oldHash, string newHash)
        {
            // The old hash is placed into the pattern as is; the file is written only if a
            // replacement happened.
            string content = ReadAllText(path);
            string updated = Regex.Replace(
                content,
                "(GLOBAL_GENERATION_HASH = ')" + oldHash + "(')",
                "${1}" + newHash + "$2");
            if (!string.Equals(updated, content, StringComparison.Ordinal))
            {
                WriteAllText(path, updated);
            }
        }

        // Rewrites "<scriptRelative>?v=<hash>" version references from the old hash to the new one.
        private void RewriteScriptRefVersion(string htmlPath, string scriptRelative, string oldHash, string newHash)
        {
            // A missing HTML file is skipped without a warning.
            if (!SyveTia.Common.LongPathIO.FileExists(htmlPath))
            {
                return;
            }
            string content = ReadAllText(htmlPath);
            // The script path is regex-escaped so dots and other characters in it match literally;
            // "js/app.js?v=OLD" becomes "js/app.js?v=NEW".
            string escaped = Regex.Escape(scriptRelative) + "\\?v=" + oldHash;
            string updated = Regex.Replace(content, escaped, scriptRelative + "?v=" + newHash);
            if (!string.Equals(updated, content, StringComparison.Ordinal))
            {
                WriteAllText(htmlPath, updated);
            }
        }
        #endregion Cache key advance


        #region Targeted cache invalidation

        // Invalidates only what the composition changed at the destination: the shell's invalidation surface,
        // each placed parcel's entry and index chunk, and the cache-key literal files when the key advanced.
        private void TriggerInvalidation(
            ComposeDestination destination,
            ShellDescriptor shell,
            List<PlacedParcel> placements,
            bool cacheKeyAdvanced)
        {
            IDeployTarget deployTarget;
            // A remote upload target takes priority over a folder setting; with neither, there is
            // nothing to invalidate.
            if (destination.S3Target != null)
            {
                deployTarget = destination.S3Target;
            }
            else if (destination.FolderSetting != null)
            {
                deployTarget = new FolderDeployTarget(destination.FolderSetting);
            }
            else
            {
                return;
            }
            IInvalidatingDeployTarget invalidator = deployTarget as IInvalidatingDeployTarget;
            // Targets that do not support invalidation are skipped without a message.
            if (invalidator == null)
            {
                return;
            }

            // On a dry run only this notice is added here; Invalidate is still called with the
            // full list.
            if (destination.DryRun)
            {
                mLog.Info("Dry run: printing the would-be INVALIDATE set for the changed unversioned paths.");
            }

            // Paths are collected as given, without deduplication: shell surface first, then
            // parcel hrefs, then literal files.
            List<string> changedPaths = new List<string>();
            foreach (string surfacePath in shell.InvalidationSurface)
            {
                changedPaths.Add(surfacePath);
            }
            foreach (PlacedParcel placement in placements)
            {
                // Descriptor hrefs are URL-encoded; decode them to the deployed path.
                AddDecodedHref(changedPaths, placement.Descriptor.EntryHref);
                AddDecodedHref(changedPaths, placement.Descriptor.IndexChunkHref);
            }
            // Literal files are included only when AdvanceCacheKey rewrote them.
            if (cacheKeyAdvanced)
            {
                // The rewritten cache-key literal files.
                foreach (string literalFile in shell.HashLiteralFiles)
                {
                    changedPaths.Add(literalFile);
                }
            }
            invalidator.Invalidate(changedPaths);
        }

        private static void AddDecodedHref(List<string> changed, string encodedHref)
        {
            // Empty hrefs are skipped; decoding turns "my%20guide/index.html" into "my
            // guide/index.html", and a "+" also decodes to a space.
            if (!string.IsNullOrEmpty(encodedHref))
            {
                changed.Add(WebUtility.UrlDecode(encodedHref));
            }
        }
        #endregion Targeted cache invalidation


        #region File helpers

        private static string ReadAllText(string path)
        {
            // The constructor still detects a byte order mark, so a leading mark is stripped from
            // the returned text.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(path, new UTF8Encoding(false)))
            {
                return reader.ReadToEnd();
            }
        }

        private static void WriteAllText(string path, string content)
        {
            // Overwrites the whole file and writes no byte order mark.
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(path, false, new UTF8Encoding(false)))
            {
                writer.Write(content);
            }
        }

        private static void SaveXmlUtf8(XmlDocument document, string path)
        {
            // Used for rewritten XML aggregates: UTF-8 without a byte order mark, two-space
            // indent, declaration kept.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            settings.IndentChars = "  ";
            settings.OmitXmlDeclaration = false;
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                document.Save(writer);
            }
        }
        #endregion File helpers
    }
}
