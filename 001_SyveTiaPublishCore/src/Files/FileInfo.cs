using System.IO;
using System.Xml.XPath;

using SyveTia.Common.Collections;
using SyveTia.Common.Xml;
using SyveTia.Common.Xml.XPath;
using SyveTia.Common.Xml.Files;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;

namespace SyveTia.Publish.Core.Files
{
	/// <summary>
	/// Summary description for FileInfoDocumentSearch.
	/// </summary>
	public class FileInfoDocumentSearch : IFilesInfoSearchCriteria
	{
		private KeyedObjectCollection< Document > mDocumentList;
		public FileInfoDocumentSearch()
			: base()
		{
			mDocumentList = new KeyedObjectCollection<Document>();
		}

		public void AddDocument( Document doc )
		{
			mDocumentList.Add( doc );
		}

		/// <summary>
		/// Entries without a document ID attribute give an empty key and match only if a document
		/// is keyed by an empty string.
		/// </summary>
		public bool Match(XPathNavigator navigator)
		{
			string documentID = navigator.GetAttribute( FileInfoElements.DocumentID, string.Empty );
			// Lookup depends on how KeyedObjectCollection keys a Document; only documents added
			// through AddDocument match.
			return mDocumentList.ContainsKey(documentID);
			
		}
	}

	#region FileInfoEntry

	/// <summary>
	/// Summary description for FileInfoEntry.
	/// </summary>
	public class FileInfoEntry
	{
		private string m_Path;
		
		/// <summary>
		/// Return the path of the generated file.
		/// </summary>
		public string Path
		{
			get { return m_Path; }
		}

		private string m_DisplayName;
		
		/// <summary>
		/// Return the display name associated with the generated file.
		/// </summary>
		public string DisplayName
		{
			get { return m_DisplayName; }
		}

		internal FileInfoEntry( XPathNavigator xPathNav )
		{
			// A missing attribute yields an empty string, never null.
			m_Path = xPathNav.GetAttribute( FileInfoElements.Path, string.Empty );
			m_DisplayName = xPathNav.GetAttribute( FileInfoElements.DisplayName, string.Empty );
		}
	}

	#endregion
}
