/*
 * Declares the document-tree group: an INode with a GroupID that takes files, either appended with
 * AddFiles or placed at an index with InsertFiles, each returning an INodeCollection, and that
 * gives an entry point for each FormatTarget. Collection, list and enumerator interfaces for Group
 * follow.
 */
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.Logging;

namespace SyveTia.Publish.Core.Project.Documents
{
	#region Interfaces
	public interface IGroup : INode
	{
		string GroupID { get; }

		INodeCollection InsertFiles(int index, string[] files);
		INodeCollection AddFiles(string[] files);
		
		string GetEntryPoint(FormatTarget target);
	}

	public interface IGroupCollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }

		void CopyTo(Group[] array, int arrayIndex);
		IGroupEnumerator GetEnumerator();
	}

	public interface IGroupEnumerator
	{
		Group Current { get; }
		bool MoveNext();
		void Reset();
	}

	public interface IGroupList : IGroupCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		Group this[int index] { get; set; }
		int Add(Group value);
		void Clear();
		bool Contains(Group value);
		int IndexOf(Group value);
		void Insert(int index, Group value);
		void Remove(Group value);
		void RemoveAt(int index);
	}
	#endregion
}
