using System;
using System.Collections;

namespace SyveTia.Tools
{
	// -------------------------------------------------------------------------
	/// <summary>
	/// Structure for holding document information
	/// </summary>
	public class DocumentEntry
	{
		// -------------------------------------------------------------------------
		/// <summary>
		/// Possible values for mType
		/// </summary>
		public enum DocumentType
		{
			/// <summary>The document is a normal, content containing document</summary>
			Normal,
			/// <summary>The document is a table of contents</summary>
			TOC,
			/// <summary>The document is an index</summary>
			Index,
			/// <summary>The document uses front matter</summary>
			FrontMatter,
			/// <summary>The document is a book</summary>
			Book,
			/// <summary>The document defines a book group</summary>
			BookGroup,
			/// <summary>The document is a folder and not an actual document</summary>
			BookFolder,
			/// <summary>Names the scan tasks use for the values above</summary>
			NORMAL_DOCUMENT = Normal,
			TableOfContents = TOC,
			INDEX = Index,
			FRONT_MATTER = FrontMatter,
			BOOK = Book
		}

		/// <summary>
		/// Entries from this overload are included and have a null Items list.
		/// </summary>
		public DocumentEntry(String path, DocumentType type) : this(path, type, (IList)null, true)
		{
		}

		public DocumentEntry(String path, DocumentType type, bool included) : this(path, type, (IList)null, included)
		{
		}

		/// <summary>
		/// Items and the path are kept by reference without copying or null checks, so changes to
		/// the passed list show through Items.
		/// </summary>
		public DocumentEntry(String path, DocumentType type, IList items, bool included)
		{
			mPath = path;
			mType = type;
			mItems = items;
			mIncluded = included;
		}

		private String mPath;
		public String Path
		{
			get { return mPath; }
		}

		private DocumentType mType;
		public DocumentType Type 
		{
			get { return mType; }
			// Type is the only settable member, so an entry can be reclassified after creation
			// while its path and items stay fixed.
			set { mType = value; }
		}

		private IList mItems;
		public IList Items
		{
			get { return mItems; }
		}

		private bool mIncluded;
		public bool Included
		{
			get { return mIncluded; }
		}
	}
}
