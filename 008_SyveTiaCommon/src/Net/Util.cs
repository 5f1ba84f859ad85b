/*
 * Static format checks on URL and e-mail strings; EmailNotify uses ValidateEmail before it sends.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace SyveTia.Common.Net
{
	public sealed class Util
	{
		public static bool ValidateHttpURI(string url)
		{
			bool bResult = false;

			try
			{
				Uri testUri = new Uri(url);
				// Any string that Uri cannot parse, including null or a relative path, is caught
				// and leaves the result false.
				if ((testUri.Scheme == Uri.UriSchemeHttp) || (testUri.Scheme == Uri.UriSchemeHttps))
					bResult = true;
			}
			catch {}
			
			return bResult;
		}

		public static bool ValidateEmail(string emailAddr)
		{
			Regex	reEmail = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
			
			return reEmail.IsMatch(emailAddr);
		}
	}
}
