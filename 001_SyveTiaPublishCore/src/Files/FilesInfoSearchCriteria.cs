/*
 * Decides whether a file-info XML element belongs to a chosen set of file categories, by reading
 * the element's category attribute and testing it against the categories given at construction.
 */
using System.Xml.XPath;

using SyveTia.Common.Exceptions;
using SyveTia.Common.Xml;
using SyveTia.Common.Xml.Files;

namespace SyveTia.Publish.Core.Files
{
	/// <summary>
	/// Summary description for FilesInfoSearchCriteria.
	/// </summary>
	public class FilesInfoSearchCriteria	: IFilesInfoSearchCriteria
	{
		private FileCategory mFileInfoType;
	
		private const string PageCategory = "page";
		private const string ImageCategory = "image";

		protected FileCategory FileInfoType
		{
			get
			{
				return mFileInfoType;
			}
		}

		public FilesInfoSearchCriteria(FileCategory infoType)
		{
			mFileInfoType = infoType;
		}

		/// <summary>
		/// Case-sensitive match: "page" gives Pages, "image" gives Images, and anything else,
		/// including an absent attribute, stays Unknown.
		/// </summary>
		protected FileCategory GetEntryType(XPathNavigator navigator)
		{
			FileCategory infoType = FileCategory.Unknown;
			string categoryName = navigator.GetAttribute( FileInfoElements.Category, string.Empty );
			if ( categoryName != string.Empty )
			{
				if (string.Compare( categoryName, PageCategory ) == 0 )
				{
					infoType = FileCategory.Pages;
				} 
				else if ( string.Compare( categoryName, ImageCategory ) == 0)
				{
					infoType = FileCategory.Images;
				}
			}
			return infoType;
		}

		public bool Match(XPathNavigator navigator)
		{
			FileCategory entryType = GetEntryType(navigator);
			// Passes when the two values share any set bit.
			return ((FileInfoType & entryType) != 0 );
		}
	}
}
