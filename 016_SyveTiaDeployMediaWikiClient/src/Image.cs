/*
 * Represents a file page: it asks Page's constructor to fetch image info alongside the page info,
 * then keeps the image repository name and the imageinfo element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using SyveTia.Deploy.MediaWiki.Client.Listing;

namespace SyveTia.Deploy.MediaWiki.Client {
	public class Image : Page {
		private string mImageRepository;
		private XmlNode mImageInfo;

		/// <summary>
		/// Gives Page one extra prop, imageinfo, with an iiprop value suited to the site's version,
		/// so the query becomes prop=info|imageinfo.
		/// </summary>
		private static Dictionary<string, Dictionary<string, string>> ExtraProperties(Site site)
		{
			Dictionary<string, Dictionary<string, string>> props = new Dictionary <string,Dictionary<string, string>>();
            Dictionary<string, string> imageInfo = new Dictionary<string, string>();

			imageInfo["iiprop"] = Compatibility.IIProp(site.Version);
			props["imageinfo"] = imageInfo;

			return props;
		}

		public Image(Site site, string name) : this(site, name, null) {}
		public Image(Site site, string name, XmlNode info) : 
			base(site, name, info, ExtraProperties(site)
		){
			site.Require(1, 11);
			string imageRepository = string.Empty;
			if(mInfo != null && mInfo.Attributes["imagerepository"] != null)
				imageRepository = mInfo.Attributes["imagerepository"].Value;
			mImageRepository = imageRepository;
			mImageInfo = mInfo.SelectSingleNode("./imageinfo");
		}

		/// <summary>
		/// Retrieve the image info for all file versions of this file.
		/// </summary>
		public PageProperty ImageHistory(){				  
			// Uses the same version-dependent iiprop list; the returned PageProperty is bound to
			// this page with the ii prefix.
			Dictionary<string, string> kwargs = new Dictionary<string, string>();
			kwargs["iiprop"] =Compatibility.IIProp(mSite.Version);

			return new PageProperty(this, "imageinfo", "ii", kwargs);				
			}

	}
}
