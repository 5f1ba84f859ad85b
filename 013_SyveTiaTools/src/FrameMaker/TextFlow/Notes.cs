/*
 * Holds the FNote children of one XML element, parsed once in the constructor in document order.
 * IsEmpty asks each FNote in turn and stops at the first one that is not empty. RemoveEmptyFNotes
 * detaches each FNote reporting empty from both this list and the XML parent, so the two stay in
 * step.
 */
namespace SyveTia.Tools.FrameMaker.TextFlow
{
	using System.Collections;
	using System.Xml;

	internal class Notes : MifXmlNode
	{
		#region member variables

		ArrayList m_FNotes = new ArrayList();

		#endregion member variables

		#region constructors

		internal Notes(XmlNode xmlNode) : base(xmlNode)
		{
			ParseXmlNode();
		}

		#endregion constructors

		#region methods

		internal bool IsEmpty
		{
			get
			{
				// Starts true, so an element with no FNote children at all counts as empty.
				bool isEmpty = true;
				foreach( FNote fnote in m_FNotes )
				{
					if( !fnote.IsEmpty )
					{
						isEmpty = false;
						break;
					}
				}
				return( isEmpty ); 
			}
		}

		void ParseXmlNode()
		{
			string xpath = MifWifConstants.m_DefaultNameSpacePrefix + ":" + "FNote";
			XmlNodeList childNodes = this.Node.SelectNodes( xpath, MifWifConstants.sm_NamespaceManager );
			if( childNodes != null ) 
			{
				foreach( XmlNode node in childNodes )
				{
					this.Add( new FNote(node) );
				}
			}
		}

		void Add( FNote fnote )
		{
			m_FNotes.Add( fnote );
		}

		// CLEANUP methods

		internal void RemoveEmptyFNotes()
		{
			for( int i = 0; i < m_FNotes.Count; ++i )
			{
				FNote fnote = (FNote)m_FNotes[i];
				if( fnote.IsEmpty )
				{
					XmlNode fnoteNode = fnote.Node;
					XmlNode parentNode = fnoteNode.ParentNode;
					m_FNotes.Remove( fnote );
					parentNode.RemoveChild( fnoteNode );
					// Re-check slot i, which now holds the FNote that followed the removed one;
					// without this, two empty FNotes in a row would leave the second behind.
					--i;
				}
			}
		}

		#endregion methods
	}
}
