using System;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Web helpers.
	/// </summary>
	public static class Web
	{
		/// <summary>
		/// Escapes text for use in a URL query (spaces become %20).
		/// </summary>
		public static string UrlEncode(string value)
		{
			return Uri.EscapeDataString(value);
		}

		/// <summary>
		/// Whether the text is a well-formed absolute URL.
		/// </summary>
		public static bool IsUrlValid(string url)
		{
			return Uri.IsWellFormedUriString(url, UriKind.Absolute);
		}
	}
}
