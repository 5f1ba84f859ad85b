using System;
using System.IO;

namespace SyveTia.Common
{
	/// <summary>
	/// Help found in a local help folder when it holds the start page, else at the online
	/// documentation address. A topic opens the start page with the topic as its context.
	/// </summary>
	public class Help : ISyveTiaHelp
	{
		private const string StartPage = "index.html";

		private Uri mBaseUri;

		public Help(string helpLocation, Uri onlineDocumentationUri)
		{
			Uri localUri = new Uri(helpLocation);

			mBaseUri = localUri;
			if (localUri.IsFile && !LongPathIO.FileExists(Path.Combine(localUri.LocalPath, StartPage)) && onlineDocumentationUri != null)
			{
				mBaseUri = onlineDocumentationUri;
			}
		}

		public string BaseUrl
		{
			get
			{
				string baseUrl = mBaseUri.AbsoluteUri;
				if (!baseUrl.EndsWith("/"))
				{
					baseUrl += "/";
				}
				return baseUrl;
			}
		}

		public string GetHelp()
		{
			return BaseUrl + StartPage;
		}

		public string GetHelp(string topic)
		{
			if (string.IsNullOrEmpty(topic))
			{
				return GetHelp();
			}
			return GetHelp() + "#context/" + Uri.EscapeDataString(topic);
		}
	}
}
