using System;

namespace SyveTia.Tools
{
	// -------------------------------------------------------------------------
	/// <summary>
	/// Structure for holding cross-reference replacement information
	/// </summary>
	public class XRefReplacement : IXRefReplacement
	{
		/// <summary>
		/// CONSTRUCTOR
		/// </summary>
		public XRefReplacement (String ParamFormat, String ParamReplacementFormat)
		{
			// Both values are stored as given; no null or format check is made, so a null Format
			// reaches every caller that reads it.
			mFormat = ParamFormat;
			mReplacementFormat = ParamReplacementFormat;
		}

		/// <summary>
		/// The storage member of the property by the same name
		/// </summary>
		private String mFormat;

		/// <summary>
		/// The immutable format of the cross-reference such as GUID:/{0}
		/// </summary>
		public String Format
		{
			get { return mFormat; }
		}

		/// <summary>
		/// The storage member of the property by the same name
		/// </summary>
		private String mReplacementFormat;

		/// <summary>
		/// The mutable format of the replacement value for a cross-reference
		/// </summary>
		public String ReplacementFormat 
		{
			// There is no setter, so a changed replacement needs a new instance despite the
			// mutable wording.
			get { return mReplacementFormat; }
		}
	}
}
