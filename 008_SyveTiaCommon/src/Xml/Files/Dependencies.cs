/*
 * Keeps the list of dependency entries for one owning file and answers whether all of them are
 * still current. Entries come from AddDependency, from copying another collection in SetTo, or
 * from the depends child elements that Deserialize reads. Serialize writes each entry back in list
 * order. Each Depends created here gets this collection as its parent, which is how an entry finds
 * the file collection it checks against.
 */
using System.Collections.Generic;
using System.Xml.XPath;

namespace SyveTia.Common.Xml.Files
{
	/// <summary>
	/// Summary description for Dependencies.
	/// </summary>
	public class Dependencies : IDependencies, IEnumerable<IDepends>
	{
		private IFile mParent;
		private List<IDepends> mList;

		internal Dependencies(IFile parent)
		{
			mParent = parent;
			mList = new List<IDepends>();
		}

		public IFile Parent
		{
			get { return mParent; }
		}

		public int Count
		{
			get { return mList.Count; }
		}

		#region IEnumerable Members

		public IEnumerator<IDepends> GetEnumerator()
		{
			return mList.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		public void Clear()
		{
			mList.Clear();
		}

		public void AddDependency(string path, string checksum, string groupID, string documentID)
		{
			IDepends depends = new Depends(this, path, checksum, groupID, documentID);
			mList.Add(depends);
		}

		public void SetTo(IDependencies dependencies)
		{
			Clear();

			foreach (Depends depends in dependencies)
			{
				AddDependency(depends.Path, depends.Checksum, depends.GroupID, depends.DocumentID);
			}
		}

		/// <summary>
		/// Stops at the first entry that reports out of date, and an empty list counts as up to
		/// date.
		/// </summary>
		public bool UpToDate()
		{
			bool uptodate = true;

			foreach (IDepends depends in this)
			{
				if (!depends.UpToDate())
				{
					uptodate = false;
					break;
				}
			}

			return uptodate;
		}

		#region Read/Write functions... for internal use

		/// <summary>
		/// Appends one Depends per matching child element to the entries already held, without
		/// clearing them, so reading into a non-empty list keeps the old entries as well.
		/// </summary>
		internal void Deserialize(XPathNavigator navigator)
		{
			// parse the childnodes to get the dependencies
			XPathNodeIterator iterator = navigator.Select(FileInfoElements.ChildDependsElementsExpression);

			while (iterator.MoveNext())
			{
				// select the reader node
				Depends depends = new Depends(this);
				depends.Deserialize(iterator.Current);
				mList.Add(depends);
			}
		}

		internal void Serialize(System.Xml.XmlWriter xmlWriter)
		{
			foreach (Depends depends in this)
			{
				depends.Serialize(xmlWriter);
			}
		}


		#endregion
	}
}
