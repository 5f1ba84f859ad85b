using SyveTia.Common.IO.Path;

namespace SyveTia.Common.Xml.Files
{
	/// <summary>
	/// Summary description for Depends.
	/// </summary>
	public class Depends : IDepends
	{
		private IDependencies mParent;
		private string mPath;
		private string mChecksum;
		private string mGroupID;
		private string mDocumentID;

		internal Depends(IDependencies parent)
		{
			mParent = parent;
			mPath = string.Empty;
			mChecksum = string.Empty;
			mGroupID = string.Empty;
			mDocumentID = string.Empty;
		}

		internal Depends(
			IDependencies parent,
			string path,
			string checksum,
			string groupID,
			string documentID)
		{
			mParent = parent;
			mPath = path;
			mChecksum = checksum;
			mGroupID = groupID;
			mDocumentID = documentID;
		}

		public IDependencies Parent
		{
			get { return mParent; }
		}

		public string Path
		{
			get { return mPath; }
		}

		public string Checksum
		{
			get { return mChecksum; }
		}

		public string GroupID
		{
			get { return mGroupID; }
		}

		public string DocumentID
		{
			get { return mDocumentID; }
		}

		public void SetTo(Depends depends)
		{
			mPath = depends.Path;
			mChecksum = depends.Checksum;
			mGroupID = depends.GroupID;
			mDocumentID = depends.DocumentID;
		}

		public bool UpToDate()
		{
			// Walks Dependencies -> File -> Files, so this entry must belong to a Dependencies
			// whose parent file belongs to a manifest.
			bool uptodate = false;

			// get the file for this depends
			IFiles fileinfos = Parent.Parent.Parent;
			// Lookup is by the dependency's path as recorded, compared ordinally against manifest
			// keys.
			if (fileinfos.Contains(Path))
			{
				// get the file associated with this file info
				IFile file = fileinfos[Path];

				// compare checksum
				uptodate = Checksum.Equals(file.Checksum);
				if (uptodate)
				{
					// compare groupid
					uptodate = GroupID.Equals(file.GroupID);
				}

				if (uptodate)
				{
					uptodate = DocumentID.Equals(file.DocumentID);
				}
			}
			else
			{
				// the file is not even in the manifest, meaning that it was
				// not used in the last generation pass...we should consider
				// this to be up to date with respect to this dependency
				uptodate = true;
			}

			// Even when the manifest agrees, the file on disk is checked against the recorded
			// checksum, so edits made outside the manifest are caught.
			if (uptodate)
			{
				// compare contents... this is the fallback, to make sure
				// that the file is infact up to date
				uptodate = FileUtil.ChecksumUpToDate(Path, Checksum);
			}

			return uptodate;
		}

		#region Read/Write functions... for internal use

		internal void Deserialize(System.Xml.XPath.XPathNavigator navigator)
		{
			// GetAttribute returns an empty string for a missing attribute, so fields stay
			// non-null after reading an old or partial manifest.
			mPath = navigator.GetAttribute(FileInfoElements.Path, string.Empty);
			mChecksum = navigator.GetAttribute(FileInfoElements.Checksum, string.Empty);
			mGroupID = navigator.GetAttribute(FileInfoElements.GroupID, string.Empty);
			mDocumentID = navigator.GetAttribute(FileInfoElements.DocumentID, string.Empty);
		}

		internal void Serialize(System.Xml.XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement(FileInfoElements.Depends, FileInfoElements.Namespace);

			xmlWriter.WriteAttributeString(FileInfoElements.Path, string.Empty, mPath);
			xmlWriter.WriteAttributeString(FileInfoElements.Checksum, string.Empty, mChecksum);
			xmlWriter.WriteAttributeString(FileInfoElements.GroupID, string.Empty, mGroupID);
			xmlWriter.WriteAttributeString(FileInfoElements.DocumentID, string.Empty, mDocumentID);

			xmlWriter.WriteEndElement();
		}
		#endregion
	}
}
