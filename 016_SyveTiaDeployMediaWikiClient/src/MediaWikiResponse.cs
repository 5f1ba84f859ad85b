/*
 * Carries one API reply; Document is an XmlDocument for XML replies and a StreamReader otherwise,
 * so callers cast it to what they expect.
 */
using System.Net;

namespace SyveTia.Deploy.MediaWiki.Client
{
	public class MediaWikiResponse
	{
		private WebHeaderCollection mHeaders;
		private object mDocument;

		public MediaWikiResponse() {
		}

		public WebHeaderCollection Headers {
			get { return mHeaders; }
			set { mHeaders = value; }
		}

		public object Document {
			get { return mDocument; }
			set { mDocument = value; }
		}
	}
}
