/*
 * Holds a composition job's settings in memory and fills them from the job's XML file. The path
 * constructor hands the new object to the reader, which opens the file with retries, checks the
 * root element, then sets the name and captured comments and reads three optional sections in
 * turn: Jobs into Members, MergeSettings into the spec tree, and Destination into the deploy
 * fields. A section that is absent leaves its fields at their defaults. Mode is derived from
 * HasMergeSettings and Discover rather than stored, and Save hands the whole object to the writer
 * at the stored path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Publish.Core.Composition;
using SyveTia.Publish.Core.Deployment;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// A composition job: member jobs or projects composed into one output by the shell member's
    /// format. The file is read by CompositionJobReader and written by CompositionJobWriter.
    /// </summary>
    public class CompositionJob
    {
        /// <summary>
        /// Starts empty rather than null; the reader overwrites it with the root's name attribute,
        /// which GetAttribute returns as an empty string when absent, so after a load Name is never
        /// null.
        /// </summary>
        private string mName = string.Empty;
        /// <summary>
        /// Set only by the path constructor or the setter; Save and LogFile both read it, so a job
        /// made with the parameterless constructor needs Path set before either is used.
        /// </summary>
        private string mPath;
        private string mOutputTargetName;
        private bool mHasMergeSettings;
        private string mMergeTitle;
        private bool mDiscover;
        private string mDeployTargetName;
        /// <summary>
        /// Both lists are readonly and handed out directly, so the reader and callers add to them
        /// in place instead of replacing them.
        /// </summary>
        private readonly List<CompositionMember> mMembers = new List<CompositionMember>();
        private readonly List<CompositionSpecNode> mSpec = new List<CompositionSpecNode>();
        /// <summary>
        /// Stays null unless the destination element has a DeploySettings child.
        /// </summary>
        private DeploySettingCollection mInlineDeploySettings;
        private XmlCommentMap mComments;

        public static string FileExtension { get { return ".cmp"; } }

        public CompositionJob()
        {
        }

        /// <summary>
        /// The reader returns false only when the file could not be opened after its retries, which
        /// becomes the IOException here; a missing root element throws InvalidDataException from
        /// the reader, and malformed XML throws from the XPathDocument, both passing through
        /// unchanged.
        /// </summary>
        public CompositionJob(string path) : this()
        {
            mPath = path;
            if (!CompositionJobReader.LoadJob(path, this))
            {
                throw new IOException(Resources.Errors.JobFileNotOpenedFormat(path));
            }
        }

        public static CompositionJob Load(string path)
        {
            return new CompositionJob(path);
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        /// <summary>Named like a job's log, next to the composition job file.</summary>
        public string LogFileName
        {
            // For a job named Docs this gives "Docs-log.txt"; with the default empty name it is
            // "-log.txt".
            get { return string.Format("{0}-log.txt", mName); }
        }

        public string LogFile
        {
            get { return System.IO.Path.Combine(FileUtil.GetDirectoryName(mPath), LogFileName); }
        }

        public List<CompositionMember> Members
        {
            get { return mMembers; }
        }

        /// <summary>The output target asked of every member (Jobs@target).</summary>
        public string OutputTargetName
        {
            get { return mOutputTargetName; }
            set { mOutputTargetName = value; }
        }

        public bool HasMergeSettings
        {
            get { return mHasMergeSettings; }
            set { mHasMergeSettings = value; }
        }

        public string MergeTitle
        {
            get { return mMergeTitle; }
            set { mMergeTitle = value; }
        }

        public bool Discover
        {
            get { return mDiscover; }
            set { mDiscover = value; }
        }

        public List<CompositionSpecNode> Spec
        {
            get { return mSpec; }
        }

        /// <summary>
        /// Without MergeSettings every group is discovered; with them the spec is followed, and
        /// the discover flag adds the groups the spec leaves out.
        /// </summary>
        public CompositionMode Mode
        {
            get
            {
                // Traced: no MergeSettings gives Discovery whatever Discover holds; MergeSettings
                // with discover true gives Hybrid, and with it false or absent gives Spec. After a
                // load Discover can only be true when MergeSettings was present, because the
                // reader reads it there.
                if (!mHasMergeSettings)
                    return CompositionMode.Discovery;
                return mDiscover ? CompositionMode.Hybrid : CompositionMode.Spec;
            }
        }

        /// <summary>The destination's deploy setting name (Destination@name).</summary>
        public string DeployTargetName
        {
            get { return mDeployTargetName; }
            set { mDeployTargetName = value; }
        }

        /// <summary>Destinations defined inside the Destination element.</summary>
        public DeploySettingCollection InlineDeploySettings
        {
            get { return mInlineDeploySettings; }
            set { mInlineDeploySettings = value; }
        }

        internal XmlCommentMap Comments
        {
            get { return mComments; }
            set { mComments = value; }
        }

        /// <summary>
        /// Writes to the path held in mPath, so changing Path first saves to the new place; the
        /// result is the writer's own success flag.
        /// </summary>
        public bool Save()
        {
            CompositionJobWriter writer = new CompositionJobWriter(this, mPath);
            return writer.WriteToXml();
        }
    }

    /// <summary>
    /// One member of a composition job: a job or project file, its role, whether the composition
    /// run builds it first, and the output target asked of it.
    /// </summary>
    public class CompositionMember
    {
        private string mPath;
        private CompositionRole mRole;
        private bool mBuild;
        /// <summary>
        /// Null means the member gave no target of its own; the reader turns an empty attribute
        /// into null rather than keeping an empty string.
        /// </summary>
        private string mTargetName;

        public CompositionMember(string path, CompositionRole role, bool build, string targetName)
        {
            mPath = path;
            mRole = role;
            mBuild = build;
            mTargetName = targetName;
        }

        public string Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        public CompositionRole Role
        {
            get { return mRole; }
            set { mRole = value; }
        }

        public bool Build
        {
            get { return mBuild; }
            set { mBuild = value; }
        }

        public string TargetName
        {
            get { return mTargetName; }
            set { mTargetName = value; }
        }
    }

    /// <summary>
    /// Reads a composition job file; the counterpart of the CompositionJobWriter. Member paths are
    /// made absolute against the composition job file.
    /// </summary>
    internal class CompositionJobReader
    {
        /// <summary>
        /// Built once and shared by every load, then passed to XmlCommentMap.Capture: Job elements
        /// are named by their path attribute; TOC, Group and DeploySetting by their name
        /// attributes; and the legacy destination element is linked to Destination.
        /// </summary>
        private static readonly XmlCommentMap.Identities CommentIdentities = new XmlCommentMap.Identities()
            .Path(CompositionJobXmlElements.Job, CompositionJobXmlElements.Path)
            .Name(CompositionJobXmlElements.TOC, CompositionJobXmlElements.Name)
            .Name(CompositionJobXmlElements.Group, CompositionJobXmlElements.Name)
            .Name(CompositionJobXmlElements.DeploySetting, CompositionJobXmlElements.DeploySettingName)
            .Alias(CompositionJobXmlElements.DestinationLegacy, CompositionJobXmlElements.Destination);

        /// <summary>
        /// Private, since the reader is used only through its static methods.
        /// </summary>
        private CompositionJobReader()
        {
        }

        public static bool LoadJob(string path, CompositionJob job)
        {
            FileStream stream = null;
            // Up to five attempts with no pause between them. FileNotFoundException derives from
            // IOException, so a missing file is also retried five times and ends as a false
            // return; exceptions that are not IOExceptions leave at once.
            for (int i = 0; i < 5 && stream == null; i++)
            {
                try
                {
                    stream = LongPathIO.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                catch (IOException) //file may be locked try again
                {
                }
            }
            if (stream == null)
                return false;

            using (stream)
            {
                XPathNavigator nav = new XPathDocument(stream).CreateNavigator();
                // The path is evaluated from the document node, so only a top-level element of
                // that name is taken as the job.
                XPathNodeIterator root = nav.Select(CompositionJobXmlElements.CompositionJob);
                if (!root.MoveNext())
                {
                    throw new InvalidDataException(string.Format("The file is not a valid AutoMap composition job file (missing composition job root element): {0}", path));
                }
                XPathNavigator jobElement = root.Current;
                job.Name = jobElement.GetAttribute(CompositionJobXmlElements.Name, string.Empty);
                // The comments are captured from the whole document, not only from the job
                // element.
                job.Comments = XmlCommentMap.Capture(nav, path, CommentIdentities);

                LoadMembers(jobElement, path, job);
                LoadMergeSettings(jobElement, job);
                LoadDestination(jobElement, path, job);
            }
            return true;
        }

        private static void LoadMembers(XPathNavigator jobElement, string path, CompositionJob job)
        {
            // Only the first Jobs element is read; any later ones are ignored.
            XPathNodeIterator jobs = jobElement.SelectChildren(CompositionJobXmlElements.Jobs, string.Empty);
            if (!jobs.MoveNext())
                return;

            string target = jobs.Current.GetAttribute(CompositionJobXmlElements.Target, string.Empty);
            // An empty or missing target becomes null, so "no target" always reads as null.
            job.OutputTargetName = target.Length == 0 ? null : target;

            XPathNodeIterator members = jobs.Current.SelectChildren(CompositionJobXmlElements.Job, string.Empty);
            while (members.MoveNext())
            {
                XPathNavigator member = members.Current;
                string memberPath = FileUtil.GetAbsoluteFrom(member.GetAttribute(CompositionJobXmlElements.Path, string.Empty), path, FileAttributes.Normal);
                string build = member.GetAttribute(CompositionJobXmlElements.Build, string.Empty);
                string memberTarget = member.GetAttribute(CompositionJobXmlElements.Target, string.Empty);
                // A missing build attribute means false; a present one goes through
                // XmlConvert.ToBoolean, which accepts true, false, 1 and 0 and throws
                // FormatException for anything else, failing the whole load.
                job.Members.Add(new CompositionMember(memberPath,
                    ParseRole(member.GetAttribute(CompositionJobXmlElements.Role, string.Empty)),
                    build.Length > 0 && XmlConvert.ToBoolean(build),
                    memberTarget.Length == 0 ? null : memberTarget));
            }
        }

        private static CompositionRole ParseRole(string role)
        {
            // Matched case-insensitively, so "SHELL" counts as Shell; a missing or unknown role
            // falls back to Infer.
            if (string.Equals(role, CompositionJobXmlElements.RoleShell, StringComparison.OrdinalIgnoreCase))
                return CompositionRole.Shell;
            if (string.Equals(role, CompositionJobXmlElements.RoleParcel, StringComparison.OrdinalIgnoreCase))
                return CompositionRole.Parcel;
            return CompositionRole.Infer;
        }

        private static void LoadMergeSettings(XPathNavigator jobElement, CompositionJob job)
        {
            XPathNodeIterator mergeSettings = jobElement.SelectChildren(CompositionJobXmlElements.MergeSettings, string.Empty);
            if (!mergeSettings.MoveNext())
                return;

            // The element's presence alone sets the flag, so an empty MergeSettings gives Spec
            // mode with an empty spec.
            job.HasMergeSettings = true;
            string title = mergeSettings.Current.GetAttribute(CompositionJobXmlElements.Title, string.Empty);
            job.MergeTitle = title.Length == 0 ? null : title;
            string discover = mergeSettings.Current.GetAttribute(CompositionJobXmlElements.Discover, string.Empty);
            job.Discover = discover.Length > 0 && XmlConvert.ToBoolean(discover);
            LoadSpecNodes(mergeSettings.Current, job.Spec);
        }

        private static void LoadSpecNodes(XPathNavigator parent, List<CompositionSpecNode> nodes)
        {
            // Reads element children in document order and recurses into each TOC, so the spec
            // tree keeps the file's nesting; any other element is skipped together with everything
            // under it.
            XPathNodeIterator children = parent.SelectChildren(XPathNodeType.Element);
            while (children.MoveNext())
            {
                XPathNavigator child = children.Current;
                string name = child.GetAttribute(CompositionJobXmlElements.Name, string.Empty);
                string title = child.GetAttribute(CompositionJobXmlElements.Title, string.Empty);
                // Compared by local name with ordinal equality, so case matters and the namespace
                // is not checked.
                if (child.LocalName == CompositionJobXmlElements.TOC)
                {
                    // A TOC keeps its title as read, so an empty title stays an empty string; a
                    // Group's empty title becomes null.
                    CompositionSpecNode container = CompositionSpecNode.Container(name, title);
                    LoadSpecNodes(child, container.Children);
                    nodes.Add(container);
                }
                else if (child.LocalName == CompositionJobXmlElements.Group)
                {
                    nodes.Add(CompositionSpecNode.Group(name, title.Length == 0 ? null : title));
                }
            }
        }

        private static void LoadDestination(XPathNavigator jobElement, string path, CompositionJob job)
        {
            // The current element name is preferred; the legacy name is read only when no current
            // element exists, and in either case only the first match is used.
            XPathNodeIterator destination = jobElement.SelectChildren(CompositionJobXmlElements.Destination, string.Empty);
            if (!destination.MoveNext())
            {
                destination = jobElement.SelectChildren(CompositionJobXmlElements.DestinationLegacy, string.Empty);
                if (!destination.MoveNext())
                    return;
            }

            // Unlike the target attributes, a missing name is kept as an empty string here, not
            // null.
            job.DeployTargetName = destination.Current.GetAttribute(CompositionJobXmlElements.Name, string.Empty);
            XPathNodeIterator deploySettings = destination.Current.SelectChildren(CompositionJobXmlElements.DeploySettings, string.Empty);
            if (deploySettings.MoveNext())
            {
                // The composition file's path is passed along with the element.
                job.InlineDeploySettings = SyveTia.Publish.Core.Deployment.InlineDeploySettings.LoadElement(deploySettings.Current, path);
            }
        }
    }
}
