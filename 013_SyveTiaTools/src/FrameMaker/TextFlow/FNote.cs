/*
 * Wraps one FNote element of the XML tree. The constructor reads its ID and Unique values through
 * FrameUtils and builds a Para object for each direct Para child. The Para list and the XML
 * children are kept in step: RemoveEmptyParas detaches each paragraph that reports itself empty
 * from both at once.
 */
namespace SyveTia.Tools.FrameMaker.TextFlow
{
	using System.Collections;
	using System.Xml;

	internal class FNote : MifXmlNode
	{
		#region member variables

		string m_ID;
		string m_Unique;
		ArrayList m_Paras = new ArrayList();

		#endregion member variables

		#region constructors

		internal FNote(XmlNode xmlNode) : base(xmlNode)
		{
			ParseXmlNode();
		}

		#endregion constructors

		#region properties

		internal string ID
		{
			get
			{
				return( m_ID );
			}
		}
		internal string Unique
		{
			get
			{
				return( m_Unique );
			}
		}

		internal bool IsEmpty
		{
			get
			{
				return( true ); 
			}
		}

		#endregion properties

		#region methods

		void ParseXmlNode()
		{
			// Both values are read once here, at construction, and nothing in the class changes
			// them afterwards.
			m_ID = FrameUtils.GetElementAttributeValue( this.Node, "ID", MifWifConstants.m_ValueAttribute );
			m_Unique = FrameUtils.GetElementAttributeValue( this.Node, "Unique", MifWifConstants.m_ValueAttribute );
			
			// The path is relative, so only direct Para children in the namespace bound to this
			// prefix are matched, and SelectNodes returns them in document order.
			string xpath = MifWifConstants.m_DefaultNameSpacePrefix + ":" + "Para";
			XmlNodeList childNodes = this.Node.SelectNodes( xpath, MifWifConstants.sm_NamespaceManager );
			foreach( XmlNode node in childNodes )
			{
				this.Add( new Para(node) );
			}
		}

		void Add( Para para )
		{
			m_Paras.Add( para );
		}

		internal void RemoveEmptyParas()
		{
			for( int i = 0; i < m_Paras.Count; ++i )
			{
				Para para = (Para)m_Paras[i];
				if( para.IsEmpty )
				{
					XmlNode paraNode = para.Node;
					XmlNode parentNode = paraNode.ParentNode;
					m_Paras.Remove( para );
					parentNode.RemoveChild( paraNode );
					// Step back because the removal moved the next paragraph into slot i; e.g.
					// with [empty, B], B moves to slot 0 and is checked on the next pass instead
					// of being skipped.
					--i;
				}
			}
		}

		#endregion methods
	}
}
