/*
 * Holds the wiki connection settings and persists them as DPAPI-encrypted text. ToString writes
 * seven fields one per line and FromString reads them back in the same order, so the two must
 * change together. Load and Save wrap that text in encryption under the current user's key, and
 * both catch and print exceptions instead of propagating them. The static Validate methods check
 * single form fields and return a user-facing message through an out parameter, empty when the
 * value passes.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;
using com.obviex;
using SyveTia.Deploy.MediaWiki.Client;
using Properties = SyveTia.Deploy.MediaWiki.Properties;

namespace SyveTia.Deploy.MediaWiki.Configuration {
	public class Configuration {
		private string mWikiLocation;
		private string mSiteIndex;
		private string mSiteApi;
		private bool mUseNameAndPassword;
		private string mUserName;
		private string mUserPassword;
		private string mUserDomain;

		/// <summary>
		/// Returns null on any failure: a missing file, a decryption failure (for instance when run
		/// under a different Windows user than the one who saved), or unparsable content.
		/// </summary>
		public static Configuration Load(string path) {
			Configuration ret = null;
			try {
				using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, DEFAULT_BUFFER_SIZE)) {
					using (TextReader reader = new StreamReader(file)) {
						string serializedSalted = reader.ReadToEnd();
						reader.Close();

						string serializedConfiguration, userSalt;
						serializedConfiguration = com.obviex.DPAPI.Decrypt(serializedSalted, SYVETIA_SALT, out userSalt);

						ret = new Configuration(serializedConfiguration);
					}
				}
			}
			catch(Exception exIn) {
				for(Exception ex = exIn; ex != null; ex = ex.InnerException) {
					Console.Error.WriteLine(ex.Message);
				}
			}
			return ret;
		}

		/// <summary>
		/// FileMode.Create overwrites an existing file. The text written is the encrypted form of
		/// ToString, using the same fixed entropy string that Load passes to Decrypt.
		/// </summary>
		public static bool Save(Configuration configuration, string path) {
			bool ret = false;
			try {
				string serializedConfiguration = configuration.ToString();
				string serializedSalted = com.obviex.DPAPI.Encrypt(DPAPI.KeyType.UserKey, serializedConfiguration, SYVETIA_SALT);

				using (var file = new FileStream(path, FileMode.Create)) {
					using (TextWriter writer = new StreamWriter(file)) {
						writer.Write(serializedSalted);
						writer.Close();
					}
				}

				ret = true;
			}
			catch (Exception exIn) {
				for (Exception ex = exIn;ex != null;ex = ex.InnerException) {
					Console.Error.WriteLine(ex.Message);
				}
			}
			return ret;
		}

		public static bool ValidateWikiLocation(string wikiLocation, out string validationMessage) {
			bool validated;

			if (wikiLocation.Length > 0) {
				try {
					Uri check = new Uri(wikiLocation);
					if (check.Scheme == Uri.UriSchemeHttp) {
						validated = true;
						validationMessage = string.Empty;
					}
					else if (check.Scheme == Uri.UriSchemeHttps) {
						validated = true;
						validationMessage = string.Empty;
					}
					else {
						validated = false;
						validationMessage = Properties.Resources.WikiLocation_InvalidScheme;
					}
				}
				catch (UriFormatException ex) {
					validated = false;
					validationMessage = ex.Message;
				}
			}
			else {
				validated = false;
				validationMessage = Properties.Resources.WikiLocation_Empty;
			}

			return validated;
		}

		/// <summary>
		/// The value must be a single file name that is resolved later against the wiki base.
		/// "index.php" passes, "w/index.php" fails the separator rule, and "my index.php" fails the
		/// well-formed relative URI test because of the unescaped space.
		/// </summary>
		private static bool ValidateSiteFile(string siteFile, out string validationMessage) {
			bool validated;
			if (!string.IsNullOrEmpty(siteFile)) {
				if (!siteFile.Contains("/") && !siteFile.Contains("\\")) {
					//Relative URI
					bool wellFormed = Uri.IsWellFormedUriString(siteFile, UriKind.Relative);
					if (wellFormed) {
						validated = true;
						validationMessage = string.Empty;
					}
					else {
						validated = false;
						validationMessage = Properties.Resources.SiteFile_IllFormedUri;
					}
				}
				else {
					validated = false;
					validationMessage = Properties.Resources.SiteFile_ContainsPathSeparators;
				}
			}
			else {
				validated = false;
				validationMessage = Properties.Resources.SiteFile_Empty;
			}

			return validated;
		}

		public static bool ValidateSiteIndex(string siteIndex, out string validationMessage) {
			bool validated = ValidateSiteFile(siteIndex, out validationMessage);
			return validated;
		}

		public static bool ValidateSiteApi(string siteApi, out string validationMessage) {
			bool validated = ValidateSiteFile(siteApi, out validationMessage);
			return validated;
		}

		/// <summary>
		/// Name and password are required only when authentication is enabled; otherwise any value,
		/// including empty, passes.
		/// </summary>
		public static bool ValidateUserName(bool useNameAndPassword, string userName, out string validationMessage) {
			bool validated;

			if (useNameAndPassword) {
				if (userName.Length > 0) {
					validated = true;
					validationMessage = string.Empty;
				}
				else {
					validated = false;
					validationMessage = Properties.Resources.UserName_Empty;
				}
			}
			else {
				validated = true;
				validationMessage = string.Empty;
			}

			return validated;
		}

		public static bool ValidateUserPassword(bool useNameAndPassword, string userPassword, out string validationMessage) {
			bool validated;

			if (useNameAndPassword) {
				if (userPassword.Length > 0) {
					validated = true;
					validationMessage = string.Empty;
				}
				else {
					validated = false;
					validationMessage = Properties.Resources.UserPassword_Empty;
				}
			}
			else {
				validated = true;
				validationMessage = string.Empty;
			}

			return validated;
		}

		private static readonly string SYVETIA_SALT = "SyveTia.Deploy.MediaWiki";
		private const int DEFAULT_BUFFER_SIZE = 1024;
		private const string CONFIG_DEFAULT_SITEINDEX = "index.php";
		private const string CONFIG_DEFAULT_SITEAPI = "api.php";

		/// <summary>
		/// Defaults match a standard installation's script names, with authentication off.
		/// </summary>
		public Configuration() {
			mWikiLocation = string.Empty;
			mSiteIndex = CONFIG_DEFAULT_SITEINDEX;
			mSiteApi = CONFIG_DEFAULT_SITEAPI;
			mUseNameAndPassword = false;
			mUserName = string.Empty;
			mUserPassword = string.Empty;
			mUserDomain = string.Empty;
		}

		public Configuration(string wikiLocation, string siteIndex, string siteApi, bool useNameAndPassword, string userName, string userPassword, string userDomain) {
			mWikiLocation = wikiLocation;
			mSiteIndex = siteIndex;
			mSiteApi = siteApi;
			mUseNameAndPassword = useNameAndPassword;
			mUserName = userName;
			mUserPassword = userPassword;
			mUserDomain = userDomain;
		}

		public Configuration(string serializedConfiguration) {
			FromString(serializedConfiguration);
		}

		public string WikiLocation {
			get {
				return mWikiLocation;
			}
		}

		public string SiteIndex {
			get {
				return mSiteIndex;
			}
		}

		public string SiteApi {
			get {
				return mSiteApi;
			}
		}

		public bool UseNameAndPassword {
			get {
				return mUseNameAndPassword;
			}
		}

		public string UserName {
			get {
				return mUserName;
			}
		}

		public string UserPassword {
			get {
				return mUserPassword;
			}
		}

		public string UserDomain {
			get {
				return mUserDomain;
			}
		}

		/// <summary>
		/// Line order is location, flag, name, password, index, API, domain. For example, the flag
		/// is written as "True" or "False".
		/// </summary>
		public override string ToString() {
			StringBuilder ret = new StringBuilder();
			ret.AppendLine(mWikiLocation);
			ret.AppendLine(mUseNameAndPassword.ToString());
			ret.AppendLine(mUserName);
			ret.AppendLine(mUserPassword);
			ret.AppendLine(mSiteIndex);
			ret.AppendLine(mSiteApi);
			ret.AppendLine(mUserDomain);
			return ret.ToString();
		}

		/// <summary>
		/// Convert.ToBoolean accepts "True" or "False" without regard to case, and throws for other
		/// text, which Load turns into a null result. Text with only the first four lines makes the
		/// later ReadLine calls return null. Null or empty index and API values are then reset to
		/// the defaults, while the domain stays null.
		/// </summary>
		private void FromString(string serializedConfiguration) {
			using (StringReader reader = new StringReader(serializedConfiguration)) {
				mWikiLocation = reader.ReadLine();
				string boolTemp = reader.ReadLine();
				mUseNameAndPassword = Convert.ToBoolean(boolTemp);
				mUserName = reader.ReadLine();
				mUserPassword = reader.ReadLine();
				//Backwards compat
				try {
					mSiteIndex = reader.ReadLine();
					mSiteApi = reader.ReadLine();
					mUserDomain = reader.ReadLine();
				}
				catch { }
				if (string.IsNullOrEmpty(mSiteIndex)) {
					mSiteIndex = CONFIG_DEFAULT_SITEINDEX;
				}
				if (string.IsNullOrEmpty(mSiteApi)) {
					mSiteApi = CONFIG_DEFAULT_SITEAPI;
				}
			}
		}
		public Client.Site GetClient() {
			throw new NotImplementedException("Not in MediaWiki yet.");
		}
		public string GetFullNameOfPage(string pageName) {
			throw new NotImplementedException("Not in MediaWiki yet.");
		}
	}
}
