/*
 * Wraps one Para element of the XML tree. The constructor reads its Unique, PgfTag and
 * PgfNumString values and two boolean flags through FrameUtils, then builds a ParaLine object for
 * each direct ParaLine child. IsEmpty is worked out from those lines on every call rather than
 * stored. RemoveEmptyParaLines removes each empty line from both the list and the XML tree, so the
 * wrapper objects and the document never disagree about which lines exist.
 */
namespace SyveTia.Tools.FrameMaker.TextFlow
{
	using System;
	using System.Collections;
	using System.Xml;

	internal class Para : MifXmlNode
	{
		#region member variables

		string m_Unique;
		string m_PgfTag;
		string m_PgfNumString;
		bool m_PgfEndCond;
		bool m_PgfCondFullPgf;		
		ArrayList m_ParaLines = new ArrayList();

		#endregion member variables

		#region constructors

		internal Para(XmlNode xmlNode) : base(xmlNode)
		{
			ParseXmlNode();
		}

		#endregion constructors

		#region properties

		internal bool PgfCondFullPgf
		{
			get
			{
				return( m_PgfCondFullPgf );
			}
		}
		internal bool PgfEndCond
		{
			get
			{
				return( m_PgfEndCond );
			}
		}
		internal string PgfNumString
		{
			get
			{
				return( m_PgfNumString );
			}
		}
		internal string PgfTag
		{
			get
			{
				return( m_PgfTag );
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
				// A paragraph with no lines at all is empty; a single line that is not empty is
				// enough to make the paragraph non-empty, and the loop stops there.
				bool isEmpty = true;
				if( m_ParaLines != null )
				{
					foreach( ParaLine paraLine in m_ParaLines )
					{
						if( !paraLine.IsEmpty )
						{
							isEmpty = false;
							break;
						}
					}
				}
				return( isEmpty ); 
			}
		}

		#endregion properties

		#region methods

		void ParseXmlNode()
		{
			m_Unique = FrameUtils.GetElementAttributeValue( this.Node, "Unique", MifWifConstants.m_ValueAttribute );
			m_PgfTag = FrameUtils.GetElementAttributeValue( this.Node, "PgfTag", MifWifConstants.m_ValueAttribute );
			m_PgfNumString = FrameUtils.GetElementAttributeValue( this.Node, "PgfNumString", MifWifConstants.m_ValueAttribute );

			// Each flag defaults to false; only a value equal to "true" ignoring case, such as
			// "True" or "TRUE", sets it. A null value compares unequal to "true", so it also
			// leaves the flag false.
			m_PgfEndCond = false;
			string pgfEndCond = FrameUtils.GetElementAttributeValue( this.Node, "PgfEndCond", MifWifConstants.m_ValueAttribute );
			if( String.Compare( pgfEndCond, "true", StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				m_PgfEndCond = true;
			}

			m_PgfCondFullPgf = false;
			string pgfCondFullPgf = FrameUtils.GetElementAttributeValue( this.Node, "PgfCondFullPgf", MifWifConstants.m_ValueAttribute );
			if( String.Compare( pgfCondFullPgf, "true", StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				m_PgfCondFullPgf = true;
			}

			// Only direct ParaLine children are matched, in document order, so the list order
			// follows the XML.
			string xpath = MifWifConstants.m_DefaultNameSpacePrefix + ":" + "ParaLine";
			XmlNodeList childNodes = this.Node.SelectNodes( xpath, MifWifConstants.sm_NamespaceManager );
			if( childNodes != null )
			{
				foreach( XmlNode node in childNodes )
				{
					this.Add( new ParaLine(node) );
				}
			}
		}
		
		void Add( ParaLine paraLine )
		{
			m_ParaLines.Add( paraLine );
		}

		// CLEANUP functions

		internal void RemoveEmptyParaLines()
		{
			for( int i = 0; i < m_ParaLines.Count; ++i )
			{
				ParaLine paraLine = (ParaLine)m_ParaLines[i];
				if( paraLine.IsEmpty )
				{
					XmlNode paralineNode = paraLine.Node;
					XmlNode parentNode = paralineNode.ParentNode;
					// The list entry and its XML node are removed together so the objects and the
					// tree stay in step.
					m_ParaLines.Remove( paraLine );
					parentNode.RemoveChild( paralineNode );
					// Step back so the line that slid into slot i is tested too; without this, two
					// empty lines in a row would leave the second one in place.
					--i;
				}
			}
		}

		#endregion methods
	}
}
