/*
 * Holds one manifest entry for a file: its path, display name, type, checksums, group and document
 * identifiers, pipeline, category, use and deploy values, plus its dependencies. UpToDate compares
 * the caller's current values with the stored ones, then the stored checksum against the file at
 * the path, then every dependency. Deserialize reads the attributes and the nested dependency
 * elements from the same node, and Serialize writes them back as one element with the dependencies
 * as children. SetTo copies all values and dependencies from another instance.
 */
using System.IO;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common.IO.Path;

namespace SyveTia.Common.Xml.Files
{
	public class File : IFile
	{
		private IFiles mParent;
		private string mPath;
		private string mDisplayName;
		private string mType;
		private string mChecksum;
		private string mProjectChecksum;
		private string mGroupID;
		private string mDocumentID;
		private string mPipeline;
		private string mActionChecksum;
		private string mCategory;
		private string mUse;
		private string mDeploy;
		/// <summary>
		/// Created in both constructors and never replaced, so Dependencies always returns the same
		/// instance owned by this file; SetTo and Deserialize change its contents in place.
		/// </summary>
		private Dependencies mDependencies;

		/// <summary>
		/// Starts every attribute as an empty string, so Serialize and the Equals calls in UpToDate
		/// work on empty strings until Deserialize fills them.
		/// </summary>
		internal File(IFiles parent)
		{
			mParent = parent;
			mPath = string.Empty;
			mDisplayName = string.Empty;
			mType = string.Empty;
			mChecksum = string.Empty;
			mProjectChecksum = string.Empty;
			mGroupID = string.Empty;
			mDocumentID = string.Empty;
			mPipeline = string.Empty;
			mActionChecksum = string.Empty;
			mCategory = string.Empty;
			mUse = string.Empty;
			mDeploy = string.Empty;
			mDependencies = new Dependencies(this);
		}

		internal File(
			IFiles parent,
			string path,
			string displayName,
			string type,
			string checksum,
			string projectchecksum,
			string groupID,
			string documentID,
			string pipeline,
			string actionchecksum,
			string category,
			string use,
			string deploy)
		{
			mParent = parent;
			mPath = path;
			mDisplayName = displayName;
			mType = type;
			mChecksum = checksum;
			mProjectChecksum = projectchecksum;
			mGroupID = groupID;
			mDocumentID = documentID;
			mPipeline = pipeline;
			mActionChecksum = actionchecksum;
			mCategory = category;
			mUse = use;
			mDeploy = deploy;
			mDependencies = new Dependencies(this);
		}
		public IFiles Parent
		{
			get { return mParent; }
		}
		public string Path
		{
			get { return mPath; }
		}
		public string DisplayName
		{
			get { return mDisplayName; }
		}
		public string Type
		{
			get { return mType; }
		}
		public string Checksum
		{
			get { return mChecksum; }
		}
		public string ProjectChecksum
		{
			get { return mProjectChecksum; }
		}
		public string GroupID
		{
			get { return mGroupID; }
		}
		public string DocumentID
		{
			get { return mDocumentID; }
		}
		public string Pipeline
		{
			get { return mPipeline; }
		}
		public string ActionChecksum
		{
			get { return mActionChecksum; }
		}
		public string Category
		{
			get { return mCategory; }
		}
		public string Use
		{
			get { return mUse; }
		}
		public string Deploy
		{
			get { return mDeploy; }
		}
		public IDependencies Dependencies
		{
			get { return mDependencies; }
		}

		/// <summary>
		/// Stops at the first mismatch: first the four passed strings, then
		/// FileUtil.ChecksumUpToDate on mPath, then each dependency. For example, a differing
		/// groupID returns false without calling FileUtil or looking at the dependencies. The
		/// arguments are the receivers of Equals, so a null argument throws instead of returning
		/// false.
		/// </summary>
		public bool UpToDate(
			string projectchecksum,
			string groupID,
			string documentID,
			string actionchecksum)
		{
			bool uptodate = false;

			uptodate = projectchecksum.Equals(ProjectChecksum);
			if (uptodate)
			{
				uptodate = groupID.Equals(GroupID);
			}
			if (uptodate)
			{
				uptodate = documentID.Equals(DocumentID);
			}
			if (uptodate)
			{
				uptodate = actionchecksum.Equals(ActionChecksum);
			}
			if (uptodate)
			{
				uptodate = FileUtil.ChecksumUpToDate(mPath, mChecksum);
			}
			if (uptodate)
			{
				uptodate = Dependencies.UpToDate();
			}

			return uptodate;
		}

		/// <summary>
		/// Internal, so only code in this assembly, such as the collection's bulk pipeline update,
		/// can change the pipeline after construction.
		/// </summary>
		internal void SetPipeline(string pipeline)
		{
			mPipeline = pipeline;
		}

		/// <summary>
		/// Copies every field except the parent, so the copy stays attached to its own collection;
		/// the dependencies are rebuilt as new entries owned by this file's Dependencies.
		/// </summary>
		public void SetTo(File file)
		{
			mPath = file.mPath;
			mDisplayName = file.mDisplayName;
			mType = file.mType;
			mChecksum = file.mChecksum;
			mProjectChecksum = file.mProjectChecksum;
			mGroupID = file.mGroupID;
			mDocumentID = file.mDocumentID;
			mPipeline = file.mPipeline;
			mActionChecksum = file.mActionChecksum;
			mCategory = file.mCategory;
			mUse = file.mUse;
			mDeploy = file.mDeploy;

			Dependencies.SetTo(file.Dependencies);
		}

		#region Read/Write functions... for internal use

		/// <summary>
		/// GetAttribute returns an empty string for a missing attribute, which matches the
		/// constructor defaults. The dependencies are read from the same node, so their elements
		/// are found relative to this file element.
		/// </summary>
		internal void Deserialize(XPathNavigator navigator)
		{
			mPath = navigator.GetAttribute(FileInfoElements.Path, string.Empty);
			mDisplayName = navigator.GetAttribute(FileInfoElements.DisplayName, string.Empty);
			mType = navigator.GetAttribute(FileInfoElements.Type, string.Empty);
			mChecksum = navigator.GetAttribute(FileInfoElements.Checksum, string.Empty);
			mProjectChecksum = navigator.GetAttribute(FileInfoElements.ProjectChecksum, string.Empty);
			mGroupID = navigator.GetAttribute(FileInfoElements.GroupID, string.Empty);
			mDocumentID = navigator.GetAttribute(FileInfoElements.DocumentID, string.Empty);
			mPipeline = navigator.GetAttribute(FileInfoElements.Pipeline, string.Empty);
			mActionChecksum = navigator.GetAttribute(FileInfoElements.ActionChecksum, string.Empty);
			mCategory = navigator.GetAttribute(FileInfoElements.Category, string.Empty);
			mUse = navigator.GetAttribute(FileInfoElements.Use, string.Empty);
			mDeploy = navigator.GetAttribute(FileInfoElements.Deploy, string.Empty);

			// get the dependencies
			mDependencies.Deserialize(navigator);
		}

		/// <summary>
		/// The dependencies are written after all the attributes and before WriteEndElement,
		/// because XmlWriter cannot add attributes once child content has begun.
		/// </summary>
		internal void Serialize(XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement(FileInfoElements.File, FileInfoElements.Namespace);

			xmlWriter.WriteAttributeString(FileInfoElements.Path, string.Empty, mPath);
			xmlWriter.WriteAttributeString(FileInfoElements.DisplayName, string.Empty, mDisplayName);
			xmlWriter.WriteAttributeString(FileInfoElements.Type, string.Empty, mType);
			xmlWriter.WriteAttributeString(FileInfoElements.Checksum, string.Empty, mChecksum);
			xmlWriter.WriteAttributeString(FileInfoElements.ProjectChecksum, string.Empty, mProjectChecksum);
			xmlWriter.WriteAttributeString(FileInfoElements.GroupID, string.Empty, mGroupID);
			xmlWriter.WriteAttributeString(FileInfoElements.DocumentID, string.Empty, mDocumentID);
			xmlWriter.WriteAttributeString(FileInfoElements.Pipeline, string.Empty, mPipeline);
			xmlWriter.WriteAttributeString(FileInfoElements.ActionChecksum, string.Empty, mActionChecksum);
			xmlWriter.WriteAttributeString(FileInfoElements.Category, string.Empty, mCategory);
			xmlWriter.WriteAttributeString(FileInfoElements.Use, string.Empty, mUse);
			xmlWriter.WriteAttributeString(FileInfoElements.Deploy, string.Empty, mDeploy);

			mDependencies.Serialize(xmlWriter);

			xmlWriter.WriteEndElement();
		}
		#endregion
	}
}
