/*
 * Represents a project file as a node in the document tree, and a document that gains child
 * documents becomes a book. Load reads a Book or Document XML element and its children, and
 * Serialize writes it back, storing the path relative to the project directory. The absolute Path
 * is worked out lazily from the stored path and cached in mPath; setting Path clears the stored
 * and identity forms so they are rebuilt. A preview document is cached per active format target
 * and registered with the group manager until the target changes or Delete runs.
 */
using System;
using System.IO;
using System.Xml.XPath;
using System.Xml;
using SyveTia.Common;
using SyveTia.Publish.Core.Project.Xml;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Preview;

namespace SyveTia.Publish.Core.Project.Documents
{
	///<summary>
	///Document class.
	///<para>Represents a project document.</para></summary>
	public class Document : Node, IDocument
	{
		/// <summary>
		/// Constructor - for creating new Document
		/// </summary>
		internal Document()
		{
			// Load later overwrites this generated ID with the DocumentID attribute, so only
			// documents created in code keep it.
			mDocumentID = GroupManager.NewDocumentID();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="path">Path</param>
		/// <param name="type">Type</param>
		/// <param name="included">True to Document to be included</param>	
		public Document(string path, string type, bool included) : this()
		{
			// The given path is stored as the resolved path, so mPersistedPath stays empty until
			// Serialize derives a project-relative form.
			mPath = path;
			mType = type;
			mIncluded = included;
            mChangeID = string.Empty;
		}

		#region File Lock State

		/// <summary>
		/// Any exception from the file check, such as a malformed path, is swallowed and reported
		/// as false.
		/// </summary>
		public bool Exists
		{
			get
			{
				bool isFile = false;

				try
				{
					isFile = LongPathIO.FileExists(this.Path);
				}
				catch{}

				return isFile;
			}
		}

		#endregion

		#region Serialize

		public override void Load(XPathNavigator navigator)
		{
			// An absent attribute reads as an empty string, which then feeds the lazy resolution
			// in the Path getter.
			mPersistedPath = navigator.GetAttribute(ProjectElements.Path, string.Empty);
			mIdentityPath = navigator.GetAttribute(ProjectElements.IdentityPath, string.Empty);
			mType = navigator.GetAttribute(ProjectElements.Type, string.Empty);
			// A missing type defaults to the same value as DocumentType.Normal.
			if (mType == string.Empty)
				mType = "normal";

			mIncluded = true;
            // Only the exact, case-sensitive string "false" excludes the document; a missing
            // attribute or "False" keeps it included.
            if (string.Compare(navigator.GetAttribute(ProjectElements.Included, string.Empty), "false") == 0)
				mIncluded = false;

			mDocumentID = navigator.GetAttribute(ProjectElements.DocumentID, string.Empty);
            mChangeID = navigator.GetAttribute(ProjectElements.ChangeID, string.Empty); 
			
			// only assign mPath if relative is not a valid path
			if (!string.IsNullOrEmpty(mPersistedPath) && 
			    !FileUtil.IsRelative(mPersistedPath) && 
			    !IsVolumeRelative(mPersistedPath))
				mPath = mPersistedPath;

			// load child nodes
            System.Xml.XPath.XPathNodeIterator nodes = navigator.SelectChildren(XPathNodeType.Element);
			// Child elements named Group become groups, and Book or Document (ignoring case)
			// become documents; any other element is skipped.
			while (nodes.MoveNext())
			{
				Node node = null;
                if (string.Compare(nodes.Current.Name, ProjectElements.Group, true) == 0)
                    node = new Group();
                else if (string.Compare(nodes.Current.Name, ProjectElements.Book, true) == 0 || string.Compare(nodes.Current.Name, ProjectElements.Document, true) == 0)
					node = new Document();

				if (node != null)
				{
					node.Load(nodes.Current);

                    // A document child whose Path comes out empty is dropped, while group children
                    // are always kept.
                    if ((node is Document == false) || string.IsNullOrEmpty((node as Document).Path) == false)
                        mChildNodes.Add(node);
				}
			}
		}

        public override void Serialize(XmlWriter writer, SaveSettings settings)
        {
            // With FilterDocumentsByIsIncludedFlag set but no FilterFormatTarget, a document is
            // skipped outright, whereas Group.Serialize ignores the flag without a target; the
            // process filter applies only to leaf documents.
            bool serialize = true;

            // process included state filter
            if (serialize && settings.FilterDocumentsByIsIncludedFlag)
                if (settings.FilterFormatTarget == null || IsIncluded(settings.FilterFormatTarget) == false)
                    serialize = false;

            // process process state filter
            if (serialize && settings.FilterFormatTarget != null && settings.FilterDocumentsByProcessFlag && IsContainer == false)
                if (Process(settings.FilterFormatTarget) == false)
                    serialize = false;

            // write out node
            if (serialize)
            {
                // A document with children is written as a Book element and a leaf as a Document
                // element; Load accepts both names.
                if (IsContainer)
                    writer.WriteStartElement(ProjectElements.Book);
                else
                    writer.WriteStartElement(ProjectElements.Document);

                writer.WriteAttributeString(ProjectElements.Type, this.mType);
                // Lower-casing gives "true" or "false", matching the case-sensitive "false" test
                // in Load.
                writer.WriteAttributeString(ProjectElements.Included, mIncluded.ToString().ToLower());
                writer.WriteAttributeString(ProjectElements.DocumentID, mDocumentID);
                writer.WriteAttributeString(ProjectElements.ChangeID, mChangeID.ToString());

                // The relative path is computed only when none is stored, such as for documents
                // created in code or after Path was set, and only when attached to a project.
                if (mPersistedPath == string.Empty && this.Project != null)
                    mPersistedPath = FileUtil.RelativePath(this.Project.Directory, System.IO.FileAttributes.Directory, mPath, System.IO.FileAttributes.Normal);

                writer.WriteAttributeString(ProjectElements.Path, mPersistedPath);

                // Reading IdentityPath may compute and cache it; the attribute is omitted when it
                // is empty.
                var identityPath = IdentityPath;

                if (string.IsNullOrEmpty(identityPath) == false)
                    writer.WriteAttributeString(ProjectElements.IdentityPath, identityPath);

                // Children are written recursively, and each applies its own filters.
                if (IsContainer)
                {
                    if (this.mChildNodes.Count > 0)
                    {
                        // store child nodes
                        foreach (Node node in this.mChildNodes)
                            node.Serialize(writer, settings);
                    }
                }

                writer.WriteEndElement();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Combines the nearest ancestor group's data directory with this document's ID, and throws
        /// when no ancestor is a Group.
        /// </summary>
        internal string DataDirectoryForTarget(FormatTarget target)
		{
			if (this.Group== null)
				throw new Exception("Document is not part of a project.");

			return System.IO.Path.Combine(this.Group.DataDirectoryForTarget(target), mDocumentID);
		}

		/// <summary>
		/// Uses the root group rather than the nearest one, giving target.DataDirectory, then the
		/// root group ID, then the document ID; Delete relies on this form.
		/// </summary>
		internal string GetDataDirectoryForTarget(FormatTarget target)
		{
			Group rootGroup = RootNode as Group;
			if (rootGroup == null)
				throw new Exception("Document is not part of group.");

			return System.IO.Path.Combine(rootGroup.DataDirectoryForTarget(target), mDocumentID);
		}

        /// <summary>
        /// Reuses the cached preview while its active format target matches; a change in
        /// previewFormatTarget alone does not rebuild it. Without a GroupManager it returns the
        /// cached preview, or null, without creating one.
        /// </summary>
        public PreviewDocument GetPreviewDocument(FormatTarget activeFormatTarget, FormatTarget previewFormatTarget)
        {
            if (GroupManager != null)
            {
                if (mPreviewDoc != null && mPreviewDoc.ActiveFormatTarget != activeFormatTarget)
                {
                    // The preview is unregistered by document ID before it is disposed, so the
                    // registry never holds a disposed preview.
                    GroupManager.PreviewDocuments.Remove(mPreviewDoc.Document.DocumentID);
                    mPreviewDoc.Dispose();
                    mPreviewDoc = null;
                }

                if (mPreviewDoc == null)
                {
                    mPreviewDoc = new PreviewDocument(activeFormatTarget, previewFormatTarget, this);
                    GroupManager.PreviewDocuments.Add(mPreviewDoc);
                }
            }

            return mPreviewDoc;
        }

		/// <summary>
		/// Returns false without a project or target. TOC and Index documents are processed only
		/// when their setting is present and not "ignore"; front matter is processed unless its
		/// setting is exactly "ignore"; other types always are. For example, a TOC with no setting
		/// gives false, a front matter with no setting gives true, and "Ignore" counts as
		/// processing because comparisons are ordinal.
		/// </summary>
		public bool Process(FormatTarget formatTarget)
		{
			bool showDoc = false;
			if (Project != null) 
			{
				if (formatTarget != null) 
				{
					if (string.Compare(Type, DocumentType.TOC,StringComparison.Ordinal) == 0) 
					{
						string processTOCOption = formatTarget.GetActiveFormatSetting("file-processing-toc");
						if(string.IsNullOrEmpty(processTOCOption)) 
							showDoc = false;
						else 
							showDoc = string.Compare(processTOCOption, "ignore", StringComparison.Ordinal) != 0;
					} 
					else if (string.Compare(Type, DocumentType.Index, StringComparison.Ordinal) == 0) 
					{
						string processIndexOption = formatTarget.GetActiveFormatSetting("file-processing-index");
						if(string.IsNullOrEmpty(processIndexOption)) 
							showDoc = false;
						else 
							showDoc = string.Compare(processIndexOption, "ignore", StringComparison.Ordinal) != 0;
					}
					else if (string.Compare(Type, DocumentType.FrontMatter, StringComparison.Ordinal) == 0) 
					{
						string processFrontMatterOption = formatTarget.GetActiveFormatSetting("file-processing-front-matter");
						if(string.IsNullOrEmpty(processFrontMatterOption)) 
							showDoc = true;
						else 
							showDoc = string.Compare(processFrontMatterOption, "ignore", StringComparison.Ordinal) != 0;
					}
					else
						showDoc = true;
				}
			}

			return showDoc;
		}

		/// <summary> Returns the EntryPoint of document.
		/// If temp document then entry point will be of temp document.
		/// If this document has never been published then return empty string.
		/// </summary>
		/// <param name="target">target</param>
		public string GetEntryPoint(FormatTarget target)
		{
			string entryPointPath = string.Empty;
			if (Project != null) 
			{
				// target is dereferenced without a check once a project exists.
				entryPointPath = target.FilesInfoSearcher.GetEntryPoint(this);
			}
			return entryPointPath;
		}

		/// <summary> Clears all document overrides in all configurations.
		/// </summary>
		public void ClearOverrides()
		{
			if (Project != null) 
			{
                Project.TargetManager.ClearDocumentOverrides(this);
			}
		}

		public override bool CanContain(Node node)
		{
			return node is Document;
		}

		/// <summary>
		/// The method throws while a preview is generating, before any state changes. It then
		/// removes the preview, configurations, the cache entry, data directories, children and
		/// target node configurations, and detaches from the parent last.
		/// </summary>
		public override void Delete()
		{
			if (mPreviewDoc != null)
			{
				if (mPreviewDoc.Generating) 
					throw new Exception(Publish.Core.Resources.ErrorStrings.DocDeletePreview);

                GroupManager.PreviewDocuments.Remove(mDocumentID);
				mPreviewDoc.Dispose();
				mPreviewDoc = null;
			}

			if (this.Project != null)
			{
                this.Project.TargetManager.RemoveDocumentConfigs(this);
                this.Project.Cache.RemoveDocument(mDocumentID);

				// An exception from any target ends the loop, so later targets' directories are
				// left in place, and the exception is ignored.
				try
				{
					// delete document and group specific data directories
					foreach (FormatTarget target in this.Project.TargetManager.FormatTargets)
					{
						string docDataDir = GetDataDirectoryForTarget(target);
						if (LongPathIO.DirectoryExists(docDataDir))
							LongPathIO.DeleteDirectory(docDataDir, true);
					}
				}
				catch{}
			}

			if (IsSubComponent == false)
			{
				// Reverse order keeps indices valid, since each child's Delete removes it from its
				// parent's collection.
				for (int i = mChildNodes.Count - 1; i >= 0; i--)
					mChildNodes[i].Delete();
			}

			RemoveAllTargetNodeConfigurations();

			if (ParentNode != null)
				ParentNode.Nodes.Remove(this);
		}

		#region Path helpers

		/// <summary>
		/// A leaf document contains nothing, so the search is skipped.
		/// </summary>
		public bool ContainsDocumentPath(string path)
		{
			if (IsContainer == false)
				return false;

			return GetDocumentByPath(path) != null;
		}

		/// <summary>
		/// Depth-first, and the first match wins. This compares the raw mPath case-insensitively,
		/// not the resolved Path that Group.GetDocumentByPath uses, so a child not yet resolved
		/// cannot match here.
		/// </summary>
		public Document GetDocumentByPath(string path)
		{
			Document foundDoc = null;

            if (IsContainer)
			    if (mChildNodes.Count > 0)
			    {
				    foreach(Node node in mChildNodes)
				    {
					    if (node is Document)
					    {
						    Document doc = node as Document;
						    if (string.Compare(doc.mPath, path, StringComparison.OrdinalIgnoreCase) == 0)
						    {
							    foundDoc = doc;
							    break;
						    }
						    else
                            {
                                foundDoc = doc.GetDocumentByPath(path);
                                if (foundDoc != null)
                                    break;
                            }
					    }
					    else if (node is Group)
					    {
						    foundDoc = (node as Group).GetDocumentByPath(path);
						    if (foundDoc != null)
							    break;
					    }
				    }
			    }

			return foundDoc;
		}

        /// <summary>
        /// Detects rooted paths with no drive: using a backslash separator, "\docs\a.xml" has root
        /// "\" and gives true, while "C:\docs\a.xml" (root "C:\") and relative paths give false.
        /// </summary>
        private static bool IsVolumeRelative(string path)
		{
			if(!string.IsNullOrEmpty(path) && System.IO.Path.IsPathRooted(path))
				return System.IO.Path.GetPathRoot(path) == System.IO.Path.DirectorySeparatorChar.ToString();
			else
				return false;
		}

		#endregion
		

		#endregion

		#region Properties

		/// <summary>
		/// Derived from the child count alone, so a document becomes a book as soon as it has any
		/// child.
		/// </summary>
		public bool IsContainer
		{
			get 
			{
				return this.Nodes.Count > 0;
			}
		}

        /// <summary>
        /// Determines whether this node is sub-component
        /// </summary>
        public override bool IsSubComponent
        {
            // True when the parent is a Document, or a Group that is a book group or book folder;
            // only the direct parent is checked.
            get
            {
                bool result = 
                    ParentNode != null &&
                    (
                        (ParentNode is Group && (ParentNode as Group).IsSubComponent) ||
                        ParentNode is Document
                    );

                return result;
            }
        }


        public bool UpdateUniqueIDs
		{
			get 
			{
				bool updateUniqueIDs = false;
				if (Project != null) 
					updateUniqueIDs = Project.UpdateUniqueIDs;

				return updateUniqueIDs;
			}
		}
		#endregion

		#region Common Properties

		/// <summary>
		/// The name is always the file name of the resolved Path and cannot be set.
		/// </summary>
		public override string Name
		{
			get{ return System.IO.Path.GetFileName(Path); }
			set{ throw new NotSupportedException("Can not change the name of a document.");}	
		}

		#endregion

		#region Document Properties

		#region key

		public override string Key
		{
			get
			{
				return mDocumentID;
			}
			set
			{
				throw new System.NotSupportedException("Can not change the key of a document.");
			}
		}

		#endregion

		#region Path

		/// <summary>
		/// When unresolved and attached, a volume-relative stored path gets the project's drive, so
		/// "C:\Proj" and "\docs\a.xml" give "C:\docs\a.xml"; other stored paths are combined with
		/// the project directory. The canonical result is cached in mPath, falling back to the raw
		/// form on PathTooLongException. Without a project it returns the stored path and caches
		/// nothing.
		/// </summary>
		public string Path
		{
			get{ 
				if (mPath == string.Empty)
				{
					if (this.Project != null)
					{
						string test;
						if(IsVolumeRelative(mPersistedPath))
							test = System.IO.Path.GetPathRoot(this.Project.Directory).TrimEnd(System.IO.Path.DirectorySeparatorChar)+mPersistedPath;
						else
		                   test = System.IO.Path.Combine(this.Project.Directory, mPersistedPath);

         
						try
						{
							mPath = FileUtil.Canonicalize(test);
						}
						catch(PathTooLongException)
						{
							mPath = test;
						}
					}
					else
					{
						return mPersistedPath;
					}
				}

				return mPath;
			}
			set
			{
				// A change of case alone is ignored. Name is notified only when the file name
				// differs ignoring case, and clearing the stored and identity paths makes
				// Serialize and IdentityPath rebuild them from the new path.
				if (string.Compare(mPath, value, StringComparison.OrdinalIgnoreCase) != 0)
				{
					string oldName = Name;
					string newName = System.IO.Path.GetFileName(value);

					mPath = value;					
					NotifyPropertyChanged(DocumentPropertyID.Path);
				
					if (string.Compare(oldName, newName, true) != 0)
						NotifyPropertyChanged(NodePropertyID.Name);

					mPersistedPath = string.Empty;
                    mIdentityPath = String.Empty;
				}
			}
		}

        /// <summary>
        /// Computes the path relative to Project.IdentityRoot once and caches it until Path is set;
        /// it stays empty with no project or identity root. A value read by Load is returned as is.
        /// </summary>
        public string IdentityPath
        {
            get 
            {
                if (mIdentityPath == string.Empty)
                {
                    if (Project != null && String.IsNullOrEmpty(Project.IdentityRoot) == false)
                    {
                        string path = Path;

                        if (String.IsNullOrEmpty(path) == false)
                        {
                            // Guards against a relative path assigned through the Path setter.
                            if (System.IO.Path.IsPathRooted(path) == false)
                                path = System.IO.Path.Combine(Project.Directory, path);

                            mIdentityPath = FileUtil.RelativePath(Project.IdentityRoot, FileAttributes.Directory, path, FileAttributes.Normal);
                        }
                    }
                }

                return mIdentityPath;
            }
        }

		#endregion

		#region Type

		/// <summary>
		/// Process treats TOC, Index and FrontMatter specially; other values are processed like
		/// Normal.
		/// </summary>
		public class DocumentType
		{
			public const string Normal = "normal";
			public const string TOC = "toc";
			public const string Index = "index";
			public const string FrontMatter = "front-matter";
            public const string Book = "book";
		}
		
		/// <summary>
		/// Changing Type or Included bumps the change ID but raises no property-changed
		/// notification.
		/// </summary>
		public string Type
		{
			get
			{
				return mType;
			}
			set
			{
				mType = value;
                IncrementChangeID();
			}
		}

		#endregion

		#region Included

		public bool Included
		{
			set
			{
				mIncluded = value;
                IncrementChangeID();			
			}
			get
			{
				return mIncluded;
			}
		}

		#endregion

		#region DocumentID

		public string DocumentID
		{
			get{ return mDocumentID;}
		}

		#endregion
		
		#region Preview
		
		public bool IsGenerating
		{
			get
			{
                return mPreviewDoc != null && mPreviewDoc.Generating;
			}
		}

		#endregion

		#region Group

		/// <summary>
		/// Walks up the parents to the nearest Group, skipping enclosing documents; null when there
		/// is none.
		/// </summary>
		public Group Group
		{
			get
			{
				Node node = ParentNode;
				while (node != null && !(node is Group))
					node = node.ParentNode;

				return node as Group;
			}
		}

		#endregion

        #region IDocument Explicit

        IGroup IDocument.Group { get { return this.Group; } }

        #endregion
        #endregion

        #region Fields

        /// <summary>
        /// An empty value means not yet resolved, which makes the Path getter resolve it from
        /// mPersistedPath.
        /// </summary>
        private string mPath = string.Empty;
		private string mType = string.Empty;
		private bool mIncluded = true;
		/// <summary>
		/// Holds the path as written to the project XML, usually relative to the project directory.
		/// </summary>
		private string mPersistedPath = string.Empty;
        private string mIdentityPath = string.Empty;
        private string mDocumentID;
        /// <summary>
        /// Created by GetPreviewDocument, and disposed when the active target changes or on Delete.
        /// </summary>
        private PreviewDocument mPreviewDoc = null;

		#endregion

        #region Protected Methods

        /// <summary>
        /// Notifications are suppressed while the project is loading and for documents not attached
        /// to a project.
        /// </summary>
        protected override void NotifyPropertyChanged(PropertyChangeInfo changeInfo)
        {
            if (Project != null)
                if (Project.IsLoading == false)
                    base.NotifyPropertyChanged(changeInfo);
        }

        #endregion
	}
}
