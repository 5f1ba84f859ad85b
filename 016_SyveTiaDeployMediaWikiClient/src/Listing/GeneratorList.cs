/*
 * Enumerates the pages a MediaWiki generator query returns, wrapping each XML result node as a
 * Category, Image or Page according to its namespace number. The constructor rewrites the
 * inherited arguments into generator form, LoadChunk adds version-dependent image properties
 * before each fetch, and MoveNext fills what Current returns.
 */
using System;
using System.Collections;
using System.Xml;

namespace SyveTia.Deploy.MediaWiki.Client.Listing
{
	public class GeneratorList : List
	{
		private IMediaWikiObject mCurrent;
		private string mCurrentType = string.Empty;

		public GeneratorList(Site site, string listName, string prefix, System.Collections.Generic.Dictionary<string, string> kwargs) : base(site, listName, prefix, kwargs)
		{
			// Moves the limit into generator form, e.g. prefix "ap" turns "aplimit" into
			// "gaplimit" and drops the old key.
			mArgs[string.Format("g{0}limit",mPrefix)] = mArgs[string.Format("{0}limit",mPrefix)];
            mArgs.Remove(string.Format("{0}limit", mPrefix));
            mGenerator = "generator";
			mArgs["prop"] = "info|imageinfo";
			mArgs["inprop"] = "protection";

			mResultMember = "pages";
		}

        public IMediaWikiObject Current
        {
            get
            {
                if (mCurrentType == "Category")
                    return (Category)mCurrent;
                else if (mCurrentType == "Image")
                    return (Image)mCurrent;
                else return (Page)mCurrent;

            }
        }

        public override bool MoveNext()
        {
            bool b;
            b = base.MoveNext();

			if ( b == true ) 
			{
				XmlNode node = base.Current;
				// A node without an ns attribute gets -99, matches neither branch and becomes a
				// plain Page.
				int ns = (node.Attributes["ns"] != null) ? Convert.ToInt32(node.Attributes["ns"].Value) : -99;
	
				// Convert to Page Object
				if ( ns == (int) NamespaceId.Category )
				{
					mCurrent = new Category(mSite, string.Empty, node);
                    mCurrentType = "Category";
                    return b;
				}
				else if ( ns == (int) NamespaceId.Image )
				{
					mCurrent = new Image(mSite, string.Empty, node);
                    mCurrentType = "Image";
                    return b;
				}
				else 
				{
					mCurrent = new Page(mSite, string.Empty, node);
                    mCurrentType = "Page";
				}
			}

            return b;
		}


		protected override void LoadChunk()
		{
			// Set before every chunk because the image property list depends on the wiki's
			// version.
			mArgs["iiprop"] = Compatibility.IIProp(mSite.Version);
			base.LoadChunk ();
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			while ( this.MoveNext() )
			{
				yield return this.Current;
			}

			yield break;

		}
	}
	
	
}
