/*
 * Lists wiki pages through the "allpages" list, using "ap"-prefixed arguments to filter by title
 * prefix, starting title, namespace number and redirect filter. The indexer builds a wiki object
 * for a given name. It picks Category, Image or Page from the namespace stored at construction.
 * For namespace 0 it instead guesses the namespace from the name's own "Namespace:" prefix.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace SyveTia.Deploy.MediaWiki.Client.Listing
{
    public class PageList : GeneratorList
    {
        /// <summary>
        /// This is the namespace number sent as apnamespace; the indexer reads it to choose the
        /// object type. The shorter constructors default it to 0.
        /// </summary>
        private int mNamespace;

        public PageList(Site site)
            :this(site, null)
        {
        }

        public PageList(Site site, string prefix)
            : this(site, prefix, null)
        {
        }

        public PageList(Site site, string prefix, string start)
            : this(site, prefix, start, 0)
        {
        }

        public PageList(Site site, string prefix, string start, int mwnamespace)
            : this(site, prefix, start, mwnamespace, null)
        {
        }

        public PageList(Site site, string prefix, string start, int mwnamespace, string redirects)
            :base(site, "allpages", "ap", new Dictionary<string, string>())
        {
            mNamespace = mwnamespace;

            // A null prefix or start leaves that argument out entirely. The redirect filter is
            // stored even when it is null.
            if (prefix != null)
            {
                mArgs["apprefix"] = prefix;
            }
            if (start != null)
            {
                mArgs["apfrom"] = start;
            }

            mArgs["apnamespace"] = Convert.ToString(mwnamespace);
            mArgs["apfilterredir"] = redirects;
        }

        public IMediaWikiObject this[string name]
        {
            get
            {
                IMediaWikiObject nameSpace;

                // Prefixes the site's name for the stored namespace. For example, with namespace
                // 14 and name "Foo", temp becomes "<site name of 14>:Foo".
                string temp = string.Format("{0}:{1}", mSite.Namespaces[mNamespace], name);
                if (mNamespace == 14)
                {
                    nameSpace = new Category(mSite, temp, null);
                }
                else if (mNamespace == 6)
                {
                    nameSpace = new Image(mSite, temp, (XmlNode)null);
                }
                else if (mNamespace == 0)
                {
                    // In namespace 0 the name is kept unchanged, and only its leading prefix
                    // decides the type: 14 gives a Category and 6 gives an Image.
                    int guess = GuessNamespace(name);
                    if (guess == 14)
                    {
                        nameSpace = new Category(mSite, name, null);
                    }
                    else if (guess == 6)
                    {
                        nameSpace = new Image(mSite, name, (XmlNode)null);
                    }
                    else
                    {
                        nameSpace = new Page(mSite, name, (XmlNode)null);
                    }
                }
                else
                {
                    nameSpace = new Page(mSite, temp, (XmlNode)null);
                }

                return nameSpace;
            }
        }

        private int GuessNamespace(string name)
        {
            int guess = 0;

            Page.NormalizeTitle(name);

            // Namespaces are checked in key order and 0 is skipped. Each is tested first against
            // the site's name with spaces turned into underscores, then against the default name.
            // The first match wins, so "Category:Foo" gives 14 when either name is "Category".
            // With no match the result is 0.
            foreach (int ns in mSite.Namespaces.Keys)
            {
                if (ns != 0)
                {
                    if (name.StartsWith(string.Format("{0}:", mSite.Namespaces[ns].Replace(' ', '_'))))
                    {
                        guess = ns;
                        break;
                    }
                    else if (Site.DEFAULT_NAMESPACES.ContainsKey(ns)
                        && name.StartsWith(string.Format("{0}:", Site.DEFAULT_NAMESPACES[ns].Replace(' ', '_'))))
                    {
                        guess = ns;
                        break;
                    }
                }
            }

            return guess;
        }
    }
}
