using System;
using System.ComponentModel;
using System.Collections;
using System.Xml.Serialization;

namespace SyveTia.Publish.Core
{
	/// <summary>
	/// A strongly-typed collection of <see cref="RecentProject"/> instances.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Serializable()]
	public class RecentProjectCollection : System.Collections.ArrayList
	{
		/// <summary>
		/// Adds an instance of type RecentProject to the end of this ArrayList.
		/// </summary>
		/// <param name="obj">
		/// 				The RecentProject to be added to the end of this ArrayList.
		/// 			</param>
		public int Add(RecentProject obj)
		{
			// ArrayList does not enforce the element type through its base methods; these typed
			// overloads are what keep the list to RecentProject items.
			return base.Add(obj);
		}
		/// <summary>
		/// Adds the path to the end of the list.
		/// </summary>
		/// <param name="path">
		/// 				The RecentProject pathh to be added at the end of this ArrayList.
		/// 			</param>
        public RecentProject Add(string path)
        {
            // Returns the stored instance so the caller can set further properties on it.
            int index = Add(new RecentProject(path));
			return this[index];
        }

		/// <summary>
		/// Inserts an instance of type RecentProject at the specified index of this ArrayList.
		/// </summary>
		/// <param name="obj">
		/// The RecentProject to be inserted into this ArrayList.
		/// </param>
		public void Insert(int index, RecentProject obj)
		{
			base.Insert(index, obj);
		}


		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element.</param>
		public new RecentProject this[int index]
		{
			get
			{
				return (RecentProject) base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		/// <summary>
		/// Returns the index position of the RecentProject instance.
		/// </summary>
		public int IndexOfPath(string path)
		{
			int retVal = -1;

			for (int i = 0; i < Count; i++)
			{
				// Paths are compared case-insensitively, so "C:\A.prj" and "c:\a.prj" count as the
				// same project; returns -1 when no path matches.
				if (String.Compare( path, this[i].Path, StringComparison.OrdinalIgnoreCase ) == 0)
				{
					retVal = i;
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns true if the collection contains an instance of the path
		/// </summary>
		public bool ContainsPath(string path)
		{
			bool retval = false;
			foreach(RecentProject proj in this)
			{
				// Uses a culture-sensitive case-insensitive comparison, unlike IndexOfPath's
				// ordinal one, so for some paths the two methods can disagree.
				if (String.Compare(path, proj.Path, true) == 0)
				{
					retval = true;
					break;
				}
			}
			return retval;
		}
		/// <summary>
		/// Removes the instance of RecentProject from the collection.
		/// </summary>
		/// <param name="obj">The RecentProject to remove.</param>
		public void Remove(RecentProject obj)
		{
			// Removes by ArrayList equality, which for RecentProject instances is reference
			// equality unless the type overrides Equals; use IndexOfPath to find an entry by path.
			base.Remove(obj);
		}

	}

	/// <summary>
	/// A strongly-typed data object representation of a collection of <see cref="RecentProject"/> instances.
	/// </summary>
	[XmlRoot(ElementName = "RecentProjectList", Namespace="urn:SyveTia-Publisher-RecentProjects", IsNullable=false)]
	[Serializable()]
	public class RecentProjectListDO
	{
		/// <summary>
		/// Get the collection of recent projects
		/// </summary>
		[XmlElement(ElementName = "RecentProject", Namespace="urn:SyveTia-Publisher-RecentProjects", Form = System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable=false, Type = typeof(RecentProject))]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public RecentProjectCollection mRecentProjectCollection;
	}
}
