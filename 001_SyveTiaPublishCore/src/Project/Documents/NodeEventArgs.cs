/*
 * Carries the node affected by a GroupManager add, remove, move or rename event.
 */
namespace SyveTia.Publish.Core.Project.Documents
{
	using System;

	public class NodeEventArgs : EventArgs
	{
		private Node mNode;

		public NodeEventArgs(Node node)
		{
			mNode = node;
		}

		public Node Node
		{
			get
			{
				return mNode;
			}
		}
	}
}
