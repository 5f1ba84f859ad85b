using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;

using SyveTia.Common;
using SyveTia.Common.Xml.Files;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Deployment
{
    /// <summary>
    /// Partitions a published tree into deployable slices.
    ///
    /// The files recorded in FileAtts.xml are split into group parcel files and shell files.
    /// A file belongs to a group when it lies inside a group directory, is one of that group's
    /// parcel files (.html, _ix.html, _lx.js, _sx.js) next to it, or is one of the group's
    /// knowledge zip proxies in the output root. Every other recorded file is part of the shell.
    /// </summary>
    public sealed class DeploymentSlice
    {
        /// <summary>
        /// A deployable file: its full path on disk and its path relative to the output root.
        /// </summary>
        public sealed class SliceFileEntry
        {
            private readonly string mSourcePath;
            private readonly string mRelativePath;

            internal SliceFileEntry(string sourcePath, string relativePath)
            {
                mSourcePath = sourcePath;
                mRelativePath = relativePath;
            }

            /// <summary>Full path of the file on disk.</summary>
            public string SourcePath
            {
                get { return mSourcePath; }
            }

            /// <summary>Path of the file relative to the output root.</summary>
            public string RelativePath
            {
                get { return mRelativePath; }
            }
        }

        private readonly FormatTarget mTarget;
        private readonly string mRootOutputPath;

        private bool mPartitioned;
        private List<SliceFileEntry> mShellEntries;
        private List<SliceFileEntry> mParcelEntries;

        /// <summary>
        /// Characters that are replaced with '_' in group directory names and knowledge zip
        /// slugs. Path separators are handled separately.
        /// </summary>
        private const string InvalidPathCharacters = "\"#$%&*+,:;<=>?\\[]|";

        /// <summary>
        /// Initializes a slice over the given published format target.
        /// </summary>
        /// <param name="target">The format target whose OutputPath root is being partitioned. It must carry the FileAtts.xml written by the Publish task.</param>
        /// <exception cref="ArgumentNullException"><paramref name="target"/> is null.</exception>
        public DeploymentSlice(FormatTarget target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target", "Target can not be null");
            }

            mTarget = target;
            mRootOutputPath = target.OutputPath;
        }

        /// <summary>
        /// Gets the deployable files of the given scope, each with its source path and its path
        /// relative to the output root. For a full scope the shell files come first, then the
        /// group parcel files.
        /// </summary>
        /// <param name="scope">How much of the published project is to be returned.</param>
        /// <returns>The deployable files, in order.</returns>
        public List<SliceFileEntry> GetSliceFiles(DeployScope scope)
        {
            // Partitioning runs once per instance; later calls of any scope reuse the same lists,
            // so the files are read as they stood on the first call.
            EnsurePartitioned();

            // The Groups and Shell scopes return the cached lists themselves, so a caller that
            // changes them changes what later calls see.
            if (scope == DeployScope.Groups)
            {
                return mParcelEntries;
            }

            if (scope == DeployScope.Shell)
            {
                return mShellEntries;
            }

            // Any scope other than Groups or Shell falls through to here and gets both slices,
            // shell first.
            List<SliceFileEntry> all = new List<SliceFileEntry>(mShellEntries.Count + mParcelEntries.Count);
            all.AddRange(mShellEntries);
            all.AddRange(mParcelEntries);
            return all;
        }

        /// <summary>
        /// Splits the files recorded in FileAtts.xml into the shell entries and the group
        /// parcel entries. Everything that is not claimed by a group is the shell.
        /// </summary>
        private void EnsurePartitioned()
        {
            if (mPartitioned)
            {
                return;
            }

            mShellEntries = new List<SliceFileEntry>();
            mParcelEntries = new List<SliceFileEntry>();

            List<string> groupDirectoryNames = GetGroupDirectoryNames();
            List<string> knowledgeZipPrefixes = GetGroupKnowledgeZipPrefixes();

            XPathNodeIterator iterator = SelectDeployableEntries();
            // A missing or unreadable FileAtts.xml gives an empty shell and an empty group slice,
            // not an error, and that result is cached like any other.
            if (iterator == null)
            {
                mPartitioned = true;
                return;
            }

            while (iterator.MoveNext())
            {
                string sourcePath = iterator.Current.GetAttribute(FileInfoElements.Path, string.Empty);
                // Entries with no path attribute are skipped, so they belong to neither slice.
                if (sourcePath.Length == 0)
                {
                    continue;
                }

                string relativePath = FileUtil.RelativePath(
                    mRootOutputPath,
                    FileAttributes.Directory,
                    sourcePath,
                    FileAttributes.Normal);

                SliceFileEntry entry = new SliceFileEntry(sourcePath, relativePath);
                // A file claimed by no group goes to the shell, so the two slices never overlap
                // and together hold every recorded path.
                if (IsGroupOwnedPath(relativePath, groupDirectoryNames, knowledgeZipPrefixes))
                {
                    mParcelEntries.Add(entry);
                }
                else
                {
                    mShellEntries.Add(entry);
                }
            }

            mPartitioned = true;
        }

        /// <summary>
        /// Gets the output directory name of every named group in the project, normalized the
        /// way publishing names group directories.
        /// </summary>
        private List<string> GetGroupDirectoryNames()
        {
            List<string> names = new List<string>();
            // The space rule is resolved once and applied to every group, so all directory names
            // follow the same active format settings.
            ResolveGroupNameSpacesRule(out string spacesSearch, out string spacesReplace);
            CollectGroupDirectoryNames(mTarget.Project.GroupManager.Nodes, names, spacesSearch, spacesReplace);
            return names;
        }

        private static void CollectGroupDirectoryNames(
            NodeCollection nodes,
            List<string> names,
            string spacesSearch,
            string spacesReplace)
        {
            if (nodes == null)
            {
                return;
            }

            foreach (INode node in nodes)
            {
                // Non-group nodes are skipped and their children are never visited; only group
                // nodes are recursed into.
                Group group = node as Group;
                if (group != null)
                {
                    // Unnamed groups add no directory name, but their child groups are still
                    // collected.
                    if (!string.IsNullOrEmpty(group.Name))
                    {
                        names.Add(SanitizeGroupDirectoryName(group.Name, spacesSearch, spacesReplace));
                    }

                    CollectGroupDirectoryNames(group.Nodes, names, spacesSearch, spacesReplace);
                }
            }
        }

        private void ResolveGroupNameSpacesRule(out string search, out string replace)
        {
            search = null;
            replace = null;

            // A missing groupname-convert-spaces falls back to filename-spaces-to-underscores,
            // which in turn defaults to "false". Only the exact lowercase "true" turns conversion
            // on.
            string filenameSpaces = mTarget.GetActiveFormatSetting("filename-spaces-to-underscores") ?? "false";
            string groupnameConvert = mTarget.GetActiveFormatSetting("groupname-convert-spaces") ?? filenameSpaces;
            if (!string.Equals(groupnameConvert, "true", StringComparison.Ordinal))
            {
                return;
            }

            // "ignore" leaves spaces as they are, "no-space" removes them, and any other value is
            // used as the replacement text, "_" by default. For example, with "no-space", "My
            // Group" becomes "MyGroup".
            string replaceWith = mTarget.GetActiveFormatSetting("filename-replace-spaces-with") ?? "_";
            if (string.Equals(replaceWith, "ignore", StringComparison.Ordinal))
            {
                return;
            }

            search = " ";
            replace = string.Equals(replaceWith, "no-space", StringComparison.Ordinal)
                ? string.Empty
                : replaceWith;
        }

        /// <summary>
        /// Each prefix ends in '-' so that the slug of one group cannot match the start of a longer
        /// slug. For example, "a b" gives "knowledge-parcel-a-b-".
        /// </summary>
        public List<string> GetGroupKnowledgeZipPrefixes()
        {
            List<string> prefixes = new List<string>();
            foreach (string slug in GetGroupKnowledgeZipSlugs())
            {
                prefixes.Add("knowledge-parcel-" + slug + "-");
            }

            return prefixes;
        }

        private List<string> GetGroupKnowledgeZipSlugs()
        {
            List<string> slugs = new List<string>();
            CollectGroupKnowledgeZipSlugs(mTarget.Project.GroupManager.Nodes, slugs);
            return slugs;
        }

        private static void CollectGroupKnowledgeZipSlugs(NodeCollection nodes, List<string> slugs)
        {
            if (nodes == null)
            {
                return;
            }

            foreach (INode node in nodes)
            {
                Group group = node as Group;
                if (group != null)
                {
                    if (!string.IsNullOrEmpty(group.Name))
                    {
                        slugs.Add(KnowledgeZipSlug(group.Name));
                    }

                    CollectGroupKnowledgeZipSlugs(group.Nodes, slugs);
                }
            }
        }

        /// <summary>
        /// Unlike directory names, slugs ignore the format's space setting. Whitespace is
        /// collapsed, invalid characters become '_', spaces become '-', and the result is
        /// lowercased. For example, "Set #1  Intro" gives "set-_1-intro".
        /// </summary>
        private static string KnowledgeZipSlug(string groupName)
        {
            char[] chars = NormalizeSpace(groupName).ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (InvalidPathCharacters.IndexOf(chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }

            // ToLower uses the current culture, so the slug can depend on the machine's locale.
            return new string(chars).Replace(' ', '-').ToLower();
        }

        /// <summary>
        /// Collapses every run of spaces, tabs, carriage returns and line feeds to a
        /// single space.
        /// </summary>
        private static string NormalizeSpace(string value)
        {
            string[] parts = value.Split(
                new[] { ' ', '\t', '\r', '\n' },
                StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", parts);
        }

        /// <summary>
        /// True when the file name is a zipped knowledge-parcel proxy of one of
        /// the built groups: "knowledge-parcel-" plus <c>&lt;group-slug&gt;</c> plus "-",
        /// a name segment and ".zip". The name segment must be non-empty and must not
        /// contain a hyphen.
        /// </summary>
        public static bool IsGroupKnowledgeZipName(string fileName, List<string> knowledgeZipPrefixes)
        {
            // The .zip check comes first so that the Substring length below is never negative for
            // a name that matches a prefix.
            if (!fileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            foreach (string prefix in knowledgeZipPrefixes)
            {
                if (fileName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    string middle = fileName.Substring(
                        prefix.Length,
                        fileName.Length - prefix.Length - ".zip".Length);
                    // Because the segment may not contain a hyphen, a zip of a group whose slug
                    // extends another group's slug is not claimed by the shorter one. For example,
                    // prefix "knowledge-parcel-a-" does not match "knowledge-parcel-a-b-x.zip",
                    // since the segment would be "b-x".
                    if (middle.Length > 0 && middle.IndexOf('-') < 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when the relative path sits inside one of the group directories, or is one of
        /// that group's own parcel files or knowledge zip proxies in the output root.
        /// </summary>
        private static bool IsGroupOwnedPath(
            string relativePath,
            List<string> groupDirectoryNames,
            List<string> knowledgeZipPrefixes)
        {
            // With no named groups, nothing is group-owned and every file goes to the shell,
            // including any knowledge zips.
            if (groupDirectoryNames.Count == 0)
            {
                return false;
            }

            // Relative paths may use either separator, and a leading separator would hide a
            // root-level file, so both are normalized before the prefix tests.
            string normalized = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            normalized = normalized.TrimStart(Path.DirectorySeparatorChar);

            // Parcel files and knowledge zips are recognized only directly in the output root. The
            // same names deeper in the tree do not count.
            bool isDirectChild = normalized.IndexOf(Path.DirectorySeparatorChar) < 0;
            if (isDirectChild && IsGroupKnowledgeZipName(normalized, knowledgeZipPrefixes))
            {
                return true;
            }

            foreach (string groupDirectory in groupDirectoryNames)
            {
                // The trailing separator keeps a group "Intro" from claiming
                // "Introduction\page.html".
                string prefix = groupDirectory + Path.DirectorySeparatorChar;
                if (normalized.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (isDirectChild && IsGroupParcelFile(normalized, groupDirectory))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsGroupParcelFile(string fileName, string groupDirectory)
        {
            return string.Equals(fileName, groupDirectory + ".html", StringComparison.OrdinalIgnoreCase)
                || string.Equals(fileName, groupDirectory + "_ix.html", StringComparison.OrdinalIgnoreCase)
                || string.Equals(fileName, groupDirectory + "_lx.js", StringComparison.OrdinalIgnoreCase)
                || string.Equals(fileName, groupDirectory + "_sx.js", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Applies the character normalization used for group directory names: the active
        /// format's filename space rule, then replacement of illegal path characters,
        /// separators and control characters with '_'.
        /// </summary>
        private static string SanitizeGroupDirectoryName(string groupName, string spacesSearch, string spacesReplace)
        {
            string directoryName = groupName;
            // A null search means the space rule is off; see ResolveGroupNameSpacesRule.
            if (spacesSearch != null)
            {
                directoryName = directoryName.Replace(spacesSearch, spacesReplace);
            }

            char[] chars = directoryName.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                // This covers more than KnowledgeZipSlug does: separators, the volume separator
                // and control characters are also replaced, so a group name cannot produce a
                // nested path.
                if (InvalidPathCharacters.IndexOf(c) >= 0 ||
                    c == Path.DirectorySeparatorChar ||
                    c == Path.AltDirectorySeparatorChar ||
                    c == Path.VolumeSeparatorChar ||
                    char.IsControl(c))
                {
                    chars[i] = '_';
                }
            }

            return new string(chars);
        }

        /// <summary>
        /// The deployable entries recorded in FileAtts.xml, or null when it is
        /// absent or unreadable.
        /// </summary>
        private XPathNodeIterator SelectDeployableEntries()
        {
            string filesInfoPath = mTarget.FilesInfoPath;
            if (!LongPathIO.FileExists(filesInfoPath))
            {
                return null;
            }

            XPathDocument document;
            try
            {
                document = new XPathDocument(filesInfoPath);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                return null;
            }

            // The shared expression is cloned before a context is set on it, so the static
            // instance is never changed.
            XPathExpression expression = FileInfoElements.sDeployExpression.Clone();
            expression.SetContext(FileInfoElements.DynamicContext);

            XPathNavigator navigator = document.CreateNavigator();
            return navigator.Select(expression);
        }
    }
}
