/*
 * Groups documents and nested groups under a name in the project tree. Load and Serialize read and
 * write Group XML elements recursively, and on save a group can be dropped by included and
 * empty-group filters that look at the documents beneath it. Files and directories from disk
 * become documents and nested groups, with documents filtered by the extensions in the project's
 * file mappings. Delete removes children first, then per-target data directories and
 * configurations, then detaches the group. Changes to its own name, type or inclusion, and to any
 * child's properties, increment the change ID.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using SyveTia.Common;
using SyveTia.Publish.Core.Project.Xml;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Files;

namespace SyveTia.Publish.Core.Project.Documents
{
	/// <summary>
	/// Group class.
	/// </summary>
	public class Group : Node, IGroup
	{
		#region Uninitialized constructor

		/// <summary>
		/// Load uses this constructor and then overwrites every field from attributes.
		/// </summary>
		internal Group() : this(string.Empty, Group.GroupType.Normal, true) 
		{
		}

		#endregion

		#region Initialized constructor

		public Group(string groupName, string type, bool included)
		{
			// Trailing whitespace is trimmed; null is accepted here, unlike in the Name setter.
			mName = groupName != null ? groupName.TrimEnd() : groupName;
			mType = type;
			mIncluded = included;

			// for new Groups create new ID based on time stamp
			mGroupID = Utilities.GenerateStrongID();
            mChangeID = string.Empty;
		}

		/// <summary>
		/// Replaces the generated ID with a known one.
		/// </summary>
		internal Group(string groupName, string type, bool included, string groupID) : this(groupName, type, included)
        {
            mGroupID = groupID;
        }

		#endregion

		#region class Grouptype

		public class GroupType
		{
			public const string Normal = "normal";
			public const string BookFolder = "book-folder";
			public const string BookGroup = "book-group";
		}

		#endregion

        #region Serialize

        public override void Load(XPathNavigator navigator)
		{
			// A missing name attribute reads as an empty string. The type defaults to "normal",
			// and only a case-sensitive "false" excludes the group.
			mName = navigator.GetAttribute(ProjectElements.GroupName, string.Empty).TrimEnd();
			mType = navigator.GetAttribute(ProjectElements.Type, string.Empty);
			if (mType == string.Empty)
				mType = "normal";

			mIncluded = true;
            if (string.Compare(navigator.GetAttribute(ProjectElements.Included, string.Empty), "false") == 0)
				mIncluded = false;
			
			mGroupID = navigator.GetAttribute(ProjectElements.GroupID, string.Empty);
            mChangeID = navigator.GetAttribute(ProjectElements.ChangeID, string.Empty);

			// load child nodes
            System.Xml.XPath.XPathNodeIterator nodes = navigator.SelectChildren(XPathNodeType.Element);
			// Uses the same child rules as Document.Load: Group, Book and Document elements are
			// loaded, and documents with an empty Path are dropped.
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
                    
                    if ((node is Document == false) || String.IsNullOrEmpty((node as Document).Path) == false)
                        mChildNodes.Add(node);
				}
			}
		}

        public override void Serialize(XmlWriter writer, SaveSettings settings)
        {
            // Unlike Document.Serialize, the included filter applies only when a filter target is
            // given.
            bool serialize = true;

            // process included state filter
            if (serialize && settings.FilterFormatTarget != null && settings.FilterDocumentsByIsIncludedFlag)
                if (IsIncluded(settings.FilterFormatTarget) == false)
                    serialize = false;

            // process empty group filter
            if (serialize && settings.FilterEmptyGroups)
            {
                // collect documents under group for filtering
                INodeCollection includedDocs = new NodeCollection();
                this.CollectDocuments(true, includedDocs);

                // Under the empty-group filter, a group with no children is dropped. With
                // children, it is kept unless a target and a document flag are set. In that case
                // it is kept only if a collected document passes every enabled check: with both
                // flags, an included TOC document with no TOC setting fails Process and so keeps
                // nothing.
                if (this.mChildNodes.Count > 0)
                {
                    // if filtering included state and not showing any child nodes 
                    // then filter out this group (unless no documents exist)
                    if (settings.FilterFormatTarget != null && (settings.FilterDocumentsByIsIncludedFlag || settings.FilterDocumentsByProcessFlag))
                    {
                        serialize = false;

                        // check process and include state of included child nodes
                        foreach (Document childDoc in includedDocs)
                        {
                            if (settings.FilterDocumentsByIsIncludedFlag && settings.FilterDocumentsByProcessFlag)
                            {
                                // check included and process state
                                if (childDoc.IsIncluded(settings.FilterFormatTarget) && childDoc.Process(settings.FilterFormatTarget))
                                {
                                    serialize = true;
                                    break;
                                }
                            }
                            else
                            {
                                // check include state only
                                if (settings.FilterDocumentsByIsIncludedFlag)
                                {
                                    if (childDoc.IsIncluded(settings.FilterFormatTarget))
                                    {
                                        serialize = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    // check process state only
                                    if (settings.FilterDocumentsByProcessFlag)
                                    {
                                        if (childDoc.Process(settings.FilterFormatTarget))
                                        {
                                            serialize = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                    serialize = false;
            }

            // write out node
            if (serialize)
            {
                // Children are always visited here, and each applies its own filters.
                writer.WriteStartElement(ProjectElements.Group);
                writer.WriteAttributeString(ProjectElements.GroupName, mName);
                writer.WriteAttributeString(ProjectElements.Type, this.mType.ToString());
                writer.WriteAttributeString(ProjectElements.Included, mIncluded.ToString().ToLower());
                writer.WriteAttributeString(ProjectElements.GroupID, mGroupID);
                writer.WriteAttributeString(ProjectElements.ChangeID, mChangeID.ToString());

                // store child nodes
                foreach (Node node in this.mChildNodes)
                    node.Serialize(writer, settings);

                writer.WriteEndElement();
            }
        }

        #endregion

		#region Methods

		/// <summary>
		/// Combines the target's data directory with the group ID, so "D:\data" and ID "abc" give
		/// "D:\data\abc".
		/// </summary>
		internal string DataDirectoryForTarget(FormatTarget target)
		{
			return Path.Combine(target.DataDirectory, mGroupID);
		}

        #endregion

		#region Helpers

		/// <summary>
		/// Compares only sibling groups in the containing collection, ignoring case, and returns
		/// false when the group is in no collection.
		/// </summary>
		private bool HasSiblingsWithName(string groupName)
		{
            if(Collection == null)
				return false;

			bool grpNameExists = false;
			foreach(Node node in Collection)
			{
				if (node is Group)
				{
					grpNameExists = (string.Compare(node.Name, groupName, true) == 0);
					if (grpNameExists)
						break;
				}
			}

			return grpNameExists;
		}

		#endregion

		#region Reposition

		public override void Reposition(NodeCollection newCollection, int newIndex)
		{
            // The name check runs only when moving to another collection; reordering in place
            // skips it.
            if (newCollection != Collection && GroupManager.GroupNameExists(newCollection, Name))
				throw new Exception(ErrorStrings.GroupNameExists1Format(Name));

			base.Reposition (newCollection, newIndex);
		}

		#endregion

		#region Properties

		#region Group Properties

		#region Name

		public override string Name
		{
			get
			{
				return mName;
			}
			set
			{
				// The new value is trimmed and compared ordinally, so an unchanged name does
				// nothing. Null, empty or invalid file names, and names matching a sibling group
				// ignoring case, throw before any state changes.
				string newName = (value != null ? value.TrimEnd() : value);
				if (mName != newName)
				{
					if (newName == null || newName.Length == 0 || FileUtil.IsValidFileName(newName) == false)
						throw new Exception(ErrorStrings.GroupNameInvalid);
				
					if (this.HasSiblingsWithName(newName))
						throw new Exception(ErrorStrings.GroupNameExists);

                    mName = newName;					
					NotifyPropertyChanged(NodePropertyID.Name);
					IncrementChangeID();
				}
			}
		}

		#endregion

		#region key

		/// <summary>
		/// The key is the group ID and is read-only.
		/// </summary>
		public override string Key
		{
			get
			{
				return mGroupID;
			}
			set
			{
				throw new System.NotSupportedException("Can not change the ID of a group");
			}
		}

		#endregion

		#region Type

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

		/// <summary>
		/// Null without a GroupManager, which makes AddFilesToCollection accept every file.
		/// </summary>
		private FileMappingManager FileMappingManager
		{
			get
			{	
				if (GroupManager != null)
					return GroupManager.Project.FileMappingManager;

				return null;
			}
		}

		#region IsBookGroupOrFolder

		/// <summary>
		/// Book groups and book folders count as subcomponents, which Document.IsSubComponent
		/// checks on a document's parent.
		/// </summary>
		public bool IsBookGroupOrFolder
		{
			get
			{
				return (string.Compare(mType, GroupType.BookFolder, StringComparison.Ordinal) == 0 ||
						string.Compare(mType, GroupType.BookGroup, StringComparison.Ordinal) == 0);
			}
		}

		#endregion

        #region IsSubComponent

        public override bool IsSubComponent
        {
            get
            {
                return this.IsBookGroupOrFolder;
            }
        }

        #endregion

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

		#region GroupID

		public string GroupID
		{
			get{ return mGroupID;}
		}

		#endregion

		#endregion

		#region Fields

		private string mName;
		private string mType;
		private string mGroupID;
		private bool mIncluded;

		#endregion

		#region Methods

		public override bool CanContain(Node node)
		{
			return node is Group || node is Document;
		}

		#region Document

		#region GetDocumentByID

		public Document GetDocumentByID(string docID)
		{
			// Returns null when the ID is missing or belongs to a group.
			return this.GetNode(docID) as Document;
		}

		#endregion

		#region ContainsDocumentID

		public bool ContainsDocumentID(string documentID)
		{
			return this.GetDocumentByID(documentID) != null;
		}	

		#endregion

		#region GetDocumentByPath

		/// <summary>
		/// Depth-first through documents and groups, comparing the resolved Path ignoring case; the
		/// first match wins.
		/// </summary>
		public Document GetDocumentByPath(string path)
		{
			Document foundDoc = null;
			foreach(Node node in mChildNodes)
			{
				if (node is Document)
				{
					Document doc = node as Document;
					if (string.Compare(doc.Path, path, StringComparison.OrdinalIgnoreCase) == 0)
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

			return foundDoc;
		}

		#endregion

        #region ContainsDocumentPath

        public bool ContainsDocumentPath(string path)
        {
            return this.GetDocumentByPath(path) != null;
        }	

        #endregion
        #endregion

        #region AddExistingDocuments

        public INodeCollection InsertFiles(int index, string[] files)
		{
			// InsertFiles places the new nodes at index, while AddFiles appends them after the
			// existing children.
			return AddFilesToCollection(FileMappingManager, files, Nodes, index);
		}

		public INodeCollection AddFiles(string[] files)
		{
			return AddFilesToCollection(FileMappingManager, files, Nodes, mChildNodes.Count);
		}

		/// <summary>
		/// Directories become included Normal groups named after the folder and are filled
		/// recursively with all their entries. Files become Normal documents only if their
		/// extension, such as ".xml", is a file-mapping key. nodeIndex advances only on insertion:
		/// from index 2, [dirA, x.foo unmapped, y.xml] puts dirA at 2 and y.xml at 3. The result
		/// lists only top-level additions.
		/// </summary>
		private static INodeCollection AddFilesToCollection(FileMappingManager paramFileMappingManager, string[] paramFiles, NodeCollection paramNodeCollection, int paramIndex)
		{
			NodeCollection retVal = new NodeCollection();

            int nodeIndex = paramIndex;
			foreach (string file in paramFiles)
			{
				if (FileUtil.IsDirectory(file))
				{
					Group group = new Group(Path.GetFileName(file), Group.GroupType.Normal, true);
					paramNodeCollection.Insert(nodeIndex, group);
					retVal.Add(group);
					string[] groupFiles = LongPathIO.GetFileSystemEntries(file);
					group.AddFiles(groupFiles);
                    nodeIndex++;
				}
				else
				{
					bool shouldAdd = true;
					if (paramFileMappingManager != null)
						shouldAdd = paramFileMappingManager.FileMappings.ContainsKey(Path.GetExtension(file));

					if (shouldAdd)
					{
						Document newDoc = new Document(file, Document.DocumentType.Normal, true);			
						paramNodeCollection.Insert(nodeIndex, newDoc);
						retVal.Add(newDoc);
						nodeIndex++;
					}
				}
			}

			return retVal;
		}

		#endregion

        #region Delete

        /// <summary>
        /// Assumes the group is attached to a project. Children are deleted in reverse so indices
        /// stay valid as each removes itself, and directory deletion failures are not caught.
        /// </summary>
        public override void Delete()
		{
			for (int i = mChildNodes.Count - 1; i >= 0; i--)
				mChildNodes[i].Delete();

			foreach (FormatTarget target in this.Project.TargetManager.FormatTargets)
			{
				string groupDataDir = this.DataDirectoryForTarget(target);
				if (LongPathIO.DirectoryExists(groupDataDir))
					FileUtil.DeleteDirectory(groupDataDir, true, false);
			}

            RemoveAllTargetNodeConfigurations();

			if (Collection != null)
				Collection.Remove(this);
		}

		#endregion
		#region GetEntryPoint

		/// <summary> Returns the EntryPoint of Group.
		/// If temp document then entry point will be of temp document.
		/// If this document has never been published then return empty string.
		/// </summary>
		/// <param name="target">target</param>
		public string GetEntryPoint(FormatTarget target)
		{
			// Asks the target's searcher for the entry point of the root group, not this group, so
			// every group in one tree gets the same result.
			string entryPointPath = string.Empty;
			if(this.Project != null) 
			{
				FilesInfoSearcher filesInfo = target.FilesInfoSearcher;
				Group group = this.RootNode as Group;
				entryPointPath = filesInfo.GetEntryPoint(group);
			}

			return entryPointPath;
		}

		#endregion

		/// <summary>
		/// Any child property change bumps this group's change ID before the base handling runs.
		/// </summary>
		protected override void OnSubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			IncrementChangeID();
			base.OnSubObjectPropertyChanged (changeInfo);
		}

		#endregion
	}
}
