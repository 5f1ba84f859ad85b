using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SyveTia.Common;
using SyveTia.Publish.Core.Deployment;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// A workspace folder's <c>automap-workspace.xml</c>.
    /// Holds its optional embedded deployments and may name a separate deploy settings file.
    /// It is found in a job's folder or in the nearest ancestor folder that holds one.
    /// </summary>
    public sealed class AutomapWorkspaceManifest
    {
        /// <summary>The file name, written in the workspace folder.</summary>
        public const string FileName = "automap-workspace.xml";
        private const string RootElement = "AutoMapWorkspace";
        private const string VersionAttribute = "version";
        private const string DeploySettingsElement = "DeploySettings";
        private const string DeploySettingElement = "DeploySetting";
        private const string FileAttribute = "file";
        private const string NameAttribute = "Name";
        private const string CurrentVersion = "1.0";

        // Comments are matched to destinations by their Name attribute.
        private static readonly XmlCommentMap.Identities CommentIdentities =
            new XmlCommentMap.Identities().Name(DeploySettingElement, NameAttribute);

        private readonly string mPath;
        private readonly string mDeploySettingsReference;
        private readonly DeploySettingCollection mInlineDeploySettings;

        private AutomapWorkspaceManifest(string path, string deploySettingsReference, DeploySettingCollection inlineDeploySettings)
        {
            mPath = path;
            // Null becomes empty, so HasDeploySettingsFile is a plain length check.
            mDeploySettingsReference = deploySettingsReference ?? string.Empty;
            mInlineDeploySettings = inlineDeploySettings ?? new DeploySettingCollection();
        }

        /// <summary>The file's path.</summary>
        public string Path
        {
            get { return mPath; }
        }

        /// <summary>Whether the file carries deploy settings, embedded or in a separate file.</summary>
        public bool HasDeploySettings
        {
            get { return mInlineDeploySettings.Count > 0 || HasDeploySettingsFile; }
        }

        /// <summary>The embedded destinations carried by the workspace file.</summary>
        public DeploySettingCollection InlineDeploySettings
        {
            get { return mInlineDeploySettings; }
        }

        /// <summary>Whether the workspace identifies a separate deploy settings file.</summary>
        public bool HasDeploySettingsFile
        {
            get { return mDeploySettingsReference.Length > 0; }
        }

        /// <summary>The deploy settings file's reference exactly as written in the workspace file.</summary>
        public string DeploySettingsReference
        {
            get { return mDeploySettingsReference; }
        }

        /// <summary>The deploy settings file's path, the reference resolved against the workspace file.</summary>
        public string DeploySettingsPath
        {
            get
            {
                if (!HasDeploySettingsFile)
                {
                    return string.Empty;
                }
                // A relative reference is resolved against the workspace file's location, not the
                // current directory.
                return FileUtil.GetAbsoluteFrom(mDeploySettingsReference, mPath, FileAttributes.Normal);
            }
        }

        /// <summary>Where the embedded settings came from, for a problem message.</summary>
        public string InlineSource
        {
            get { return "the workspace settings file '" + mPath + "'"; }
        }

        /// <summary>Where the referenced file's settings came from, for a problem message.</summary>
        public string DeploySettingsSource
        {
            get { return "the workspace deploy settings file '" + DeploySettingsPath + "'"; }
        }

        /// <summary>
        /// The workspace settings file path in the folder or in the nearest ancestor folder holding one, or null when there is none.
        /// </summary>
        public static string FindPath(string directory)
        {
            if (string.IsNullOrWhiteSpace(directory))
            {
                return null;
            }
            DirectoryInfo folder;
            try
            {
                // An invalid folder gives null instead of throwing.
                folder = new DirectoryInfo(System.IO.Path.GetFullPath(directory));
            }
            catch (Exception)
            {
                return null;
            }
            // Walks upward to the drive root; the first file found wins, so a nearer workspace
            // file hides any farther one.
            for (; folder != null; folder = folder.Parent)
            {
                string candidate = System.IO.Path.Combine(folder.FullName, FileName);
                if (LongPathIO.FileExists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

        /// <summary>The workspace settings file above the job, or null when there is none.</summary>
        public static AutomapWorkspaceManifest FindForJobFile(string jobFile)
        {
            string path = FindPath(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(jobFile)));
            // Load can throw InvalidDataException for a file that exists but cannot be read.
            return path == null ? null : Load(path);
        }

        /// <summary>The workspace settings file above the folder, or null when there is none.</summary>
        public static AutomapWorkspaceManifest FindForDirectory(string directory)
        {
            string path = FindPath(directory);
            return path == null ? null : Load(path);
        }

        /// <summary>Read the settings file at the path.</summary>
        public static AutomapWorkspaceManifest Load(string path)
        {
            string absolutePath = System.IO.Path.GetFullPath(path);
            XmlDocument document = LoadDocument(absolutePath);
            string reference = string.Empty;
            DeploySettingCollection inlineSettings = null;
            XmlElement deploySettingsElement = FindDeploySettingsElement(document);
            if (deploySettingsElement != null)
            {
                // Surrounding whitespace is trimmed, so a reference of only spaces counts as
                // having no file.
                reference = deploySettingsElement.GetAttribute(FileAttribute).Trim();
                inlineSettings = SyveTia.Publish.Core.Deployment.InlineDeploySettings.LoadElement(
                    deploySettingsElement.CreateNavigator(), "the workspace settings file '" + absolutePath + "'");
            }
            return new AutomapWorkspaceManifest(absolutePath, reference, inlineSettings);
        }

        /// <summary>Read a workspace settings document at the path and confirm its root element is the workspace settings root.</summary>
        private static XmlDocument LoadDocument(string path)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                document.Load(path);
            }
            catch (Exception exp)
            {
                throw new InvalidDataException(string.Format(
                    "Unable to read the workspace settings file '{0}': {1}", path, exp.Message), exp);
            }
            if (document.DocumentElement == null || document.DocumentElement.Name != RootElement)
            {
                throw new InvalidDataException(string.Format(
                    "Unable to read the workspace settings file '{0}': the root element is not <{1}>.", path, RootElement));
            }
            return document;
        }

        /// <summary>The workspace settings file's deploy settings element, or null when there is none.</summary>
        private static XmlElement FindDeploySettingsElement(XmlDocument document)
        {
            // Only the first DeploySettings element is used; any later one is ignored.
            foreach (object node in document.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == DeploySettingsElement)
                {
                    return element;
                }
            }
            return null;
        }

        /// <summary>
        /// Load the separate deploy settings file this workspace identifies.
        /// Null when the workspace does not identify one.
        /// <para>
        /// Throws <see cref="InvalidDataException"/> when the identified file does not exist.
        /// </para>
        /// </summary>
        public DeploySettingCollection LoadDeploySettingsFile()
        {
            if (!HasDeploySettingsFile)
            {
                return null;
            }
            string path = DeploySettingsPath;
            if (!LongPathIO.FileExists(path))
            {
                throw new InvalidDataException(string.Format(
                    "The workspace settings file '{0}' names a deploy settings file that does not exist: {1}", mPath, path));
            }
            return SyveTia.Publish.Core.Deployment.InlineDeploySettings.LoadFile(path, DeploySettingsSource);
        }

        /// <summary>
        /// Load every deploy settings this workspace identifies as one collection, the separate file's destinations first
        /// and the embedded destinations over a same-named one.
        /// Null when the workspace identifies none.
        /// </summary>
        public DeploySettingCollection LoadDeploySettings()
        {
            if (!HasDeploySettings)
            {
                return null;
            }

            // The separate file is read first, so embedded destinations of the same name overwrite
            // its entries.
            DeploySettingCollection fileSettings = LoadDeploySettingsFile();
            if (fileSettings == null)
            {
                // Only embedded destinations exist, so start from an empty collection.
                fileSettings = new DeploySettingCollection();
            }
            foreach (DictionaryEntry entry in mInlineDeploySettings)
            {
                fileSettings[(string)entry.Key] = (IDeploySetting)entry.Value;
            }
            return fileSettings;
        }

        /// <summary>
        /// Rewrite the settings file at the path with its embedded deploy settings sorted by name,
        /// writing the file when it does not yet exist.
        /// Everything outside the deploy settings element is preserved. Throws
        /// <see cref="InvalidDataException"/> when the file at the path is not a workspace settings document.
        /// </summary>
        public static void SetInlineDeploySettings(string path, DeploySettingCollection settings)
        {
            bool exists = LongPathIO.FileExists(path);
            bool empty = settings == null || settings.Count == 0;
            // Clearing the settings of a file that does not exist leaves nothing on disk.
            if (!exists && empty)
            {
                // Nothing inline and no file to change.
                return;
            }

            XmlDocument document;
            XmlCommentMap comments = null;
            if (exists)
            {
                document = LoadDocument(path);
                // Comments are captured before the destination elements are removed so they can be
                // put back by destination name.
                comments = XmlCommentMap.Extract(document, path, CommentIdentities);
            }
            else
            {
                document = new XmlDocument();
                // A new file gets a declaration and a versioned root with no other content.
                document.AppendChild(document.CreateXmlDeclaration(CurrentVersion, "utf-8", null));
                XmlElement created = document.CreateElement(RootElement);
                created.SetAttribute(VersionAttribute, CurrentVersion);
                document.AppendChild(created);
            }

            XmlElement element = FindDeploySettingsElement(document);
            if (element == null)
            {
                element = document.CreateElement(DeploySettingsElement);
                document.DocumentElement.AppendChild(element);
            }

            // Collected first because removing children while walking ChildNodes would change the
            // list being walked.
            ArrayList staleChildren = new ArrayList();
            foreach (XmlNode node in element.ChildNodes)
            {
                // Only destination elements are removed; other children and the file attribute
                // stay.
                if (node is XmlElement && node.Name == DeploySettingElement)
                {
                    staleChildren.Add(node);
                }
            }
            foreach (XmlNode staleChild in staleChildren)
            {
                element.RemoveChild(staleChild);
            }

            if (!empty)
            {
                List<XmlElement> serialized = new List<XmlElement>();
                foreach (XmlNode node in SerializeDeploySettings(settings).ChildNodes)
                {
                    XmlElement setting = node as XmlElement;
                    if (setting != null)
                    {
                        serialized.Add(setting);
                    }
                }
                // Sorted so the file's order depends only on the names, whatever order the
                // collection held.
                serialized.Sort(CompareByName);
                foreach (XmlElement setting in serialized)
                {
                    // The nodes belong to another document and must be imported before they can be
                    // appended.
                    element.AppendChild(document.ImportNode(setting, true));
                }
            }

            // An element with no children and no file reference is no longer worth keeping.
            if (!element.HasChildNodes && element.GetAttribute(FileAttribute).Trim().Length == 0)
            {
                document.DocumentElement.RemoveChild(element);
            }

            // Deleting the file on an empty result means an absent file and an empty one mean the
            // same.
            if (!HasChildElements(document.DocumentElement))
            {
                // Nothing left to identify, the file is not worth keeping.
                LongPathIO.DeleteFile(path);
                return;
            }

            if (comments != null)
            {
                // Applied after rebuilding, so comments return to destinations that still carry
                // the same name.
                comments.Apply(document, path);
            }
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Encoding = new System.Text.UTF8Encoding(false);
            writerSettings.Indent = true;
            // Written in place rather than through a temporary file.
            using (XmlWriter writer = XmlWriter.Create(path, writerSettings))
            {
                document.Save(writer);
            }
        }

        /// <summary>One element carrying the given settings, by the collection's own serialization.</summary>
        private static XmlElement SerializeDeploySettings(DeploySettingCollection settings)
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            // Without a declaration the buffer loads as a document fragment root.
            writerSettings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(buffer, writerSettings))
            {
                settings.Serialize(writer);
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(buffer.ToString());
            return document.DocumentElement;
        }

        /// <summary>
        /// The destination names compared without regard to case, then ordinally, so two names differing only in case keep a stable order.
        /// </summary>
        public static int CompareDestinationNames(string left, string right)
        {
            int compared = string.Compare(left, right, StringComparison.OrdinalIgnoreCase);
            // Names equal apart from case are then ordered ordinally: "Web" and "web" always sort
            // as "Web" first.
            return compared != 0 ? compared : string.CompareOrdinal(left, right);
        }

        /// <summary>Orders serialized destinations by name.</summary>
        private static int CompareByName(XmlElement left, XmlElement right)
        {
            return CompareDestinationNames(left.GetAttribute(NameAttribute), right.GetAttribute(NameAttribute));
        }

        /// <summary>Whether the element has an element child.</summary>
        private static bool HasChildElements(XmlElement element)
        {
            foreach (object node in element.ChildNodes)
            {
                if (node is XmlElement)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
