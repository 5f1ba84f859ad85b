using System;

namespace SyveTia.Tools
{
	// -------------------------------------------------------------------------
	/// <summary>
	/// Structure for holding cross-reference information
	/// </summary>
	public class DocumentXRef
	{
		/// <summary>
		/// The storage member of the property by the same name
		/// </summary>
		private String mValue;

		/// <summary>
		/// Replacement value for the marker
		/// </summary>
		public String Value
		{
			get { return mValue; }
		}

		/// <summary>
		/// The storage member of the property by the same name
		/// </summary>
		private String mKey;

		/// <summary>
		/// Marker representing the cross-reference.
		/// </summary>
		public String Key
		{
			get { return mKey; }
		}

		/// <summary>
		/// CONSTRUCTOR
		/// </summary>
		public DocumentXRef(String key, String value)
		{
			// Key and value are stored unchecked; a null key or value passes through to readers.
			mKey = key;
			mValue = value;
		}
	}
}
