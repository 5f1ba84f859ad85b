/*
 * Defines the tree-node contract: a node knows its index, parent, root and child Nodes, can find a
 * node by key, can be compared by identity or by type and name path, and carries include values
 * for each FormatTarget. INodeCollection gives index and key lookup, Find and FindRecursive by
 * predicate, a Walk that calls a WalkDelegate, and gathering of books and documents into another
 * collection.
 */
using System;
using SyveTia.Common;
using SyveTia.Common.Collections;

namespace SyveTia.Publish.Core.Project.Documents
{
	#region Event Delegates
	public delegate void NodeEventHandler(object sender, NodeEventArgs args);
	#endregion

	#region Enumerations
	/// <summary>
	/// Numbered from 10, while DocumentPropertyID uses 0 to 2, so the two sets of IDs do not
	/// overlap.
	/// </summary>
	public enum NodePropertyID
	{
		Parent = 10,
		Name = 11,
	}
	#endregion

	#region Interfaces

	public interface INode : IKeyedSubObject
	{
		// Properties
		int Index { get; }
		bool IsSubComponent { get; }
		INode ParentNode { get; }

		INodeCollection Nodes { get; }

		INode RootNode { get; }

		INode GetNode(string key);
		string Name { get; set; }

		void Delete();

		bool Equals(object paramObject);
		bool Equals(INode node);
		bool EqualsTypeAndNamePath(object paramObject);
		bool EqualsTypeAndNamePath(INode node);

		INode DuplicateShallow();

		bool IsIncluded(FormatTarget formatTarget);
		void CollectBooks(bool expandBooks, INodeCollection collection);
		void CollectDocuments(bool expandBooks, INodeCollection collection);
		void SetIncludeValue(FormatTarget formatTarget, string includeValue);
	}

	public interface INodeCollection : System.Collections.Generic.IEnumerable<INode>
	{
		INode this[int index] { get; }
		INode this[string key] { get; }
		int Count { get; }

		void Add(INode node);
		bool Contains(INode node);
		void CopyTo(INode[] nodes, int arrayIndex);
		INode Find(System.Predicate<INode> match);
		INode FindRecursive(System.Predicate<INode> match);
		void Walk(bool expandBooks, WalkDelegate walkDelegate);
		void CollectBooks(bool expandBooks, INodeCollection collection);
		void CollectDocuments(bool expandBooks, INodeCollection collection);
		void SetIncludeValue(FormatTarget formatTarget, string includeValue);
	}

	public delegate void WalkDelegate(INode node);

	#endregion
}
