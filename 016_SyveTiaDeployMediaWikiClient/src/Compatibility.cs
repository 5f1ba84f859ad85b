using System;
using System.Xml;

namespace SyveTia.Deploy.MediaWiki.Client
{
	class UserInfoNotFoundException : Exception {
		public UserInfoNotFoundException() : base() {}
	}
	/// <summary>
	/// Picks API parameters and XML paths that differ between wiki API versions.
	/// </summary>
	class Compatibility
	{
		/// <summary>
		/// The userinfo node sits under /api in the older format and under /api/query in the newer
		/// one. Throws UserInfoNotFoundException when the chosen path finds nothing.
		/// </summary>
		public static XmlNode UserInfo(XmlDocument metaDocument, bool newFormat) {
            XmlNode userInfo = metaDocument.DocumentElement.SelectSingleNode("/api/userinfo");
            if (newFormat)
                userInfo = metaDocument.DocumentElement.SelectSingleNode("/api/query/userinfo");

            if (userInfo == null)
                throw new UserInfoNotFoundException();

            return userInfo;
		}
        /// <summary>
        /// iiprops isn't even remotely compatible between versions of the API.
        /// </summary>
        internal static string IIProp(Version version)
        {
            // Checks run from the newest version down, so a 1.14 wiki gets the 1.13 list. Below
            // 1.12, metadata and archivename are not requested.
            if (version >= new Version(1, 13))
                return "timestamp|user|comment|url|size|sha1|metadata|archivename";
            else if (version >= new Version(1, 12))
                return "timestamp|user|comment|url|size|sha1|metadata";
            else
                return "timestamp|user|comment|url|size|sha1";
        }
        /// <summary>
        /// protects rights have been renamed from protect to editprotected, though
        /// templates still use the protect right.
        /// </summary>
        internal static string ProtectRight(Version version)
        {
            // Versions from 1.13 on use editprotected; anything older falls back to protect.
            if (version >= new Version(1, 13))
                return "editprotected";
            else
                return "protect";
        }

	}
}
