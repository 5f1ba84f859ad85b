/*
 * Fetches one property of a single page. It sends the property name under "prop" instead of "list"
 * and keeps only the page element whose title equals the page's name. kwargs must contain "limit",
 * because the constructor reads it directly.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace SyveTia.Deploy.MediaWiki.Client.Listing
{
    public class PageProperty : List
    {
        private Page mPage;

        public PageProperty(Page page, string prop, string prefix, Dictionary<string, string> kwargs)
            : base(page.Site, prop, prefix, Convert.ToInt32(kwargs["limit"]), kwargs)
        {
            mPage = page;
            mGenerator = "prop";
        }

        public override void SetIter(XmlDocument dataDocument)
        {
            // This path matches nothing in an API response, so the list stays empty when no page
            // title matches.
            mNodeList = dataDocument.SelectNodes("/aaapppiii[1]");

            foreach (XmlNode n in dataDocument.SelectNodes("/api/query/pages/page"))
            {
                if (n.Attributes["title"] != null && n.Attributes["title"].Value == mPage.Name)
                {
                    // "." yields a one-node list holding that page element itself.
                    mNodeList = n.SelectNodes(".");
                    break;
                }
            }

            mCurrentIndex = -1;
        }
    }
}
