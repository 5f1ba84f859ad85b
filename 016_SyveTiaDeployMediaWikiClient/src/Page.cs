/*
 * Loads a wiki page's metadata from the API and supports reading and saving its text. The
 * constructor either uses a given page element or queries prop=info plus any extra props, then
 * fills the fields from its attributes. Edit() fetches the latest revision and stores its text and
 * timestamp, which Save() reuses as default text and base timestamp, so calling Edit() first
 * supplies both. Edit tokens are cached per type on the Site.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using SyveTia.Deploy.MediaWiki.Client.Listing;

namespace SyveTia.Deploy.MediaWiki.Client
{
	public class Page : IMediaWikiObject	
	{
		protected Site mSite;
		protected string mName;
		protected XmlNode mInfo;
		protected string mPageTitle;
		protected DateTime mTouched;
		protected string mRevision;
		protected bool mExists;
		protected int mLength;
		protected XmlNode mProtection;
		protected bool mRedirect;
		protected string mText;
		protected DateTime mEditTime;
		/// <summary>
		/// -99 marks a namespace not yet read; the constructor replaces it from the ns attribute.
		/// </summary>
		protected int mNamespace = -99;

		/// <summary>
		/// Removes a leading colon, then takes the text after the first colon. For example,
		/// "Help:Foo" becomes "Foo", and "Help:Foo:Bar" becomes "Foo:Bar". Throws on an empty name.
		/// </summary>
		private static String StripNamespace(string name) {
			string stripped = name;
			if (stripped.Substring(0, 1) == ":")
				stripped = stripped.Substring(1);

			string[] parsedName = stripped.Split(new char[] { ':' }, 2);
			if (parsedName.Length > 1 && parsedName[1] != string.Empty)
				stripped = parsedName[1];

			return stripped;
		}
		/// <summary>
		/// Drops one leading colon, upper-cases the first character, trims and turns spaces into
		/// underscores: ":foo bar" gives "Foo_bar". An empty title, or a lone colon, throws.
		/// </summary>
		public static string NormalizeTitle(string title) {
			string normalized = title;
			if (normalized.StartsWith(":"))
				normalized = normalized.Substring(1);


			normalized = string.Format("{0}{1}", normalized.Substring(0, 1).ToUpper(), normalized.Substring(1));
			normalized = normalized.Trim();
			normalized = normalized.Replace(' ', '_');

			return normalized;
		}
		public Page(Site site, string name) : this(site, name, null) {}
		public Page(Site site, string name, XmlNode info) : this(site, name, info, null) {}
		/// <summary>
		/// When info is null the page is looked up by name. Extra properties add their keys to prop
		/// and their inner pairs as query parameters: {imageinfo: {iiprop: x}} gives
		/// prop=info|imageinfo and iiprop=x.
		/// </summary>
		public Page(Site site, string name, XmlNode info,
			Dictionary<string, Dictionary<string, string>> extraProperties
		) {
			mSite = site;
			mName = name;
			if (info == null) {
				string prop;
				Dictionary<string, string> data = new Dictionary<string, string>();
				if (extraProperties != null) {
					StringBuilder props = new StringBuilder();
					props.Append("info|");
					int i = 0;
					foreach (string k in extraProperties.Keys) {
						props.Append(k);
						if (i < extraProperties.Keys.Count - 1)
							props.Append("|");
						i++;
					}
					prop = props.ToString();
					foreach (Dictionary<string, string> d in extraProperties.Values) {
                        foreach (string k in d.Keys)
						{
							data[k] = d[k];
						}
                    }
				} else {
					prop = "info";
				}
				data.Add("prop", prop);
				data.Add("titles", name);
				data.Add("inprop", "protection");

				XmlDocument document = (XmlDocument)mSite.Api("query", data).Document;
				info = document.SelectSingleNode("/api/query/pages/page[1]");
			}

			mInfo = info;
			// The info element must carry ns; without it this line throws.
			mNamespace = Convert.ToInt32(mInfo.Attributes["ns"].Value);

			mName = (info.Attributes["title"] != null) ? info.Attributes["title"].Value : null;
			// mNamespace comes straight from ns, so the title is normally stripped: "Talk:Foo"
			// gives PageTitle "Foo", and a title with no colon stays as is.
			if (mNamespace != -99)
				mPageTitle = StripNamespace(mName);
			else
				mPageTitle = mName;

			mTouched = (info.Attributes["touched"] != null) ? 
				Site.ParseTimeStamp(info.Attributes["touched"].Value) : DateTime.Now;

			mRevision = (info.Attributes["lastrevid"] != null) ? info.Attributes["lastrevid"].Value : null;
			// The API marks an absent page with a missing attribute, so its absence means the page
			// exists.
			mExists = info.SelectSingleNode("./@missing") == null;
			mLength = (info.Attributes["length"] != null) ? 
				Convert.ToInt32(info.Attributes["length"].Value) : -99;
			mProtection = info.SelectSingleNode("./protection");
			mRedirect = info.SelectSingleNode("./redirect") == null;

			// Stays the construction time until Edit() replaces it with the fetched revision's
			// timestamp; Save() sends it as basetimestamp.
			mEditTime = DateTime.Now;
		}
		public string Name {
			get { return mName; }
		}
		public string PageTitle {
			get { return mPageTitle; }
		}
		public Site Site {
			get { return mSite; }
		}
		public DateTime EditTime {
			get { return mEditTime; }
		}

		public bool Exists {
			get { return mExists; }
		}

		/// <summary>
		/// Looks up the protection level for the action and requires that right, else the action
		/// name itself. For example, edit protected at sysop needs editprotected on 1.13 or later
		/// and protect before; edit with no pr entry needs edit.
		/// </summary>
		public bool Can (string action) {
			string protectedAs = action;
			if (mProtection != null) {
				XmlNode pr = mProtection.SelectSingleNode(
					string.Format("./pr[@type = '{0}'][1]/@level", action));
				protectedAs = (pr != null) ? pr.Value : action;
				if (protectedAs == "sysop") {
					protectedAs = Compatibility.ProtectRight(mSite.Version);
				}
			}
			return (mSite.Rights.Contains(protectedAs));
		}
		/// <summary>
		/// Requires the read right, then asks Revisions for one revision with content and
		/// timestamp. Its text is stored in mText and returned; if no page came back, the result is
		/// empty.
		/// </summary>
		public string Edit() {
			string ret = string.Empty;
			if (!Can("read")) {
				throw new InsufficientPermissionException();
			}
			Dictionary<string, string> kwargs = new Dictionary<string, string>();
			kwargs.Add("prop", "content|timestamp");
			kwargs.Add("limit", "1");
			kwargs.Add("titles", mName);
			PageProperty revisions = Revisions(kwargs);
			if (revisions.MoveNext()) {
				XmlNode revision = revisions.Current.SelectSingleNode("./revisions/rev[1]");
				// A revision with an empty body has no text node, which gives empty text.
				ret = mText = (revision != null && revision.SelectSingleNode("./text()") != null) ? revision.SelectSingleNode("./text()").Value : string.Empty;
				mEditTime = (revision != null && revision.Attributes["timestamp"] != null) ? 
					Site.ParseTimeStamp(revision.Attributes["timestamp"].Value) : DateTime.Now;
			}
			return ret;
		}

		/// <summary>
		/// Checks run in order: login when the site forces it, block, then the edit right. Text
		/// defaults to the text from the last Edit() and summary to empty. Returns true once the
		/// request succeeds; failures come as exceptions.
		/// </summary>
		public bool Save(Dictionary<string, string> kwargs) {
			bool ret = false;
			if (!mSite.LoggedIn && mSite.ForceLogin)
				throw new LoginException();

			if (mSite.Blocked)
				throw new UserBlockedException();
			if (!Can("edit"))
				throw new ProtectedPageException();

			
			string text;
			if (!kwargs.ContainsKey("text")) {
				text = mText;
			} else {
				text = kwargs["text"];
			}

			string summary;
			if (kwargs.ContainsKey("summary")) {
				summary = kwargs["summary"];
			} else {
				summary = string.Empty;
			}

			if (!mSite.WriteApi) {
				OldPage.Save(this, text, summary, kwargs);
				ret = true;
			} else {
				Dictionary<string, string> data = new Dictionary<string, string>();

				if (kwargs.ContainsKey("minor") && kwargs["minor"] == "true")
					data.Add("minor", "1");

				if (kwargs.ContainsKey("minor") && kwargs["minor"] == "false")
					data.Add("notminor", "1");

				data.Add("basetimestamp", mEditTime.ToString("yyyyMMddHHmmss"));

				data["title"] = mName;
				data["text"] = text;
				data["summary"] = summary;
				data["token"] = GetToken("edit");

				try {
					XmlDocument doc = (XmlDocument)mSite.Api("edit", data).Document;
					// An edit result of failure becomes an EditException carrying the whole reply.
					if (doc.DocumentElement.SelectSingleNode("/api/edit/@result").Value.ToLower() == "failure")
					{
						throw new EditException(doc.InnerXml);
					}
				} catch (ApiException) {
					throw;
				}

				ret = true;
			}
			return ret;
		}

		internal string GetToken(string type) {
			return GetToken(type, false);
		}

		/// <summary>
		/// Tokens are cached per type in mSite.Tokens and shared by every page of the site. A
		/// missing entry is stored as "0", meaning not fetched; then, or when force is set, the
		/// token is queried for this title and cached. If no page element matches, the result is
		/// empty for a new entry or "0" otherwise.
		/// </summary>
		private string GetToken(string type, bool force) {
			string ret = string.Empty;
			Dictionary<string, string> data;
			string pagetoken = string.Format("{0}token", type);
			mSite.Require(1, 11);
			if (mSite.Tokens.ContainsKey(type)) {
				ret = mSite.Tokens[type];
			} else {
				mSite.Tokens[type] = "0";
			}

			if (mSite.Tokens[type] == "0" | force) {
				data = new Dictionary<string, string>();
				data.Add("titles", mName);
				data.Add("prop", "info");
				data.Add("intoken", type);

				XmlDocument document = (XmlDocument)mSite.Api("query", data).Document;
				foreach (XmlNode node in document.SelectNodes("/api/query/pages/page")) {
					if (node.Attributes["title"] != null && node.Attributes["title"].Value == mName
						&& node.Attributes[pagetoken] != null) {
						ret = mSite.Tokens[type] = node.Attributes[pagetoken].Value;
						break;
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Fills defaults for any missing option, such as dir older, limit 50 and the
		/// ids|timestamp|flags|comment|user prop list, then builds rv-prefixed parameters. The
		/// caller must supply titles, because it has no default and is read directly.
		/// </summary>
		private PageProperty Revisions(Dictionary<string, string> kwargs) {
			if (!kwargs.ContainsKey("startid"))
				kwargs.Add("startid", null);
			if (!kwargs.ContainsKey("endid"))
				kwargs.Add("endid", null);
			if (!kwargs.ContainsKey("start"))
				kwargs.Add("start", null);
			if (!kwargs.ContainsKey("end"))
				kwargs.Add("end", null);
			if (!kwargs.ContainsKey("dir"))
				kwargs.Add("dir", "older");
			if (!kwargs.ContainsKey("user"))
				kwargs.Add("user", null);
			if (!kwargs.ContainsKey("excludeuser"))
				kwargs.Add("excludeuser", null);
			if (!kwargs.ContainsKey("limit"))
				kwargs.Add("limit", "50");
			if (!kwargs.ContainsKey("prop"))
				kwargs.Add("prop", "ids|timestamp|flags|comment|user");
			if (!kwargs.ContainsKey("expandtemplates"))
				kwargs.Add("expandtemplates", "false");
			
			mSite.Require(1, 8);
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("startid", kwargs["startid"]);
			args.Add("endid", kwargs["endid"]);
			args.Add("start", kwargs["start"]);
			args.Add("end", kwargs["end"]);
			args.Add("user", kwargs["user"]);
			args.Add("excludeuser", kwargs["excludeuser"]);

			Dictionary <string,string> data = new Dictionary<string,string>();
            foreach (List<string> pair in Listing.List.GenerateKWArgs("rv", args))
				data.Add(pair[0], pair[1]);

			data.Add("rvdir", kwargs["dir"]);
			data.Add("rvprop", kwargs["prop"]);
			if (kwargs["expandtemplates"] == "true")
				data.Add("expandtemplates", "1");
			data.Add("limit", kwargs["limit"]);
			data.Add("titles", kwargs["titles"]);

			return new PageProperty(this, "revisions", "rv", data);
		}

	}
}
