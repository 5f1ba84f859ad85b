/*
 * Talks to one MediaWiki installation: Site turns argument dictionaries into query strings, sends
 * them through an HttpConnector to api.php or index.php and hands back the XML responses.
 * Construction fixes the script URIs and retry options; Initialize, run from the constructor or
 * from Login, loads namespaces, the version and the current user, and Require checks features
 * against that version. Every Api query also asks for user status, so the blocked, message and
 * logged-in flags follow the latest response, and database connection errors are retried through
 * WaitToken and Wait. Errors and debug responses go to numbered files in a per-run temp folder.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Threading;
using SyveTia.Deploy.MediaWiki.Client.Listing;


namespace SyveTia.Deploy.MediaWiki.Client
{
	#region /* Site Internally-Used Classes */

	/// <summary>
	/// Holds a retry count with the action and arguments it belongs to; Wait replaces the stored
	/// instance with one whose count is one higher instead of changing it.
	/// </summary>
	internal class Retries
    {
        int mRetries;
        string mAction;
        Dictionary<string, string> mKWArgs;

        public Retries(int retries, string action, Dictionary<string, string> kwargs)
        {
            this.mRetries = retries;
            this.mAction = action;
            this.mKWArgs = kwargs;
        }

        public int Retry
        {
            get { return this.mRetries; }
            set { this.mRetries = value; }
        }

        public string Action
        {
            get { return this.mAction; }
        }

        public Dictionary<string, string> KWArgs
        {
            get { return this.mKWArgs; }
        }
    }

    /// <summary>
    /// Serves only as a key in mWaitTokens; with no Equals override, lookups go by object
    /// reference, so each WaitToken() call starts its own retry count.
    /// </summary>
    internal class WaitToken
    {
        int mId;

        public WaitToken()
        {
            Random r = new Random();
            this.mId = r.Next(int.MaxValue);
        }
    }

    #endregion

	#region /* MediaWiki Exceptions Declarations */

	/// <summary>
	/// This and the two exception classes below each write a log file, named through
	/// LogEventFileName, when constructed.
	/// </summary>
	internal class MaximumRetriesExceededException : System.Exception
	{
		public MaximumRetriesExceededException()
		{
			using ( StreamWriter writer = new StreamWriter(Site.LogEventFileName) )
			{
			
				writer.WriteLine("MaximumRetriesExceededException");
				writer.Write(this.StackTrace);
				writer.Close();
             
			}
		}
	}

    internal class ApiException : Exception
    {
        public ApiException()
        {
            using (StreamWriter writer = new StreamWriter(Site.LogEventFileName))
            {
                writer.WriteLine("ApiException:");
                writer.WriteLine(string.Empty);
                writer.Write(this.StackTrace);
                writer.Close();
            }
        }
        public ApiException(string xmlString)
        {
            using (StreamWriter writer = new StreamWriter(Site.LogEventFileName))
            {
                writer.WriteLine("ApiException:");
                writer.WriteLine(xmlString);
                writer.WriteLine(string.Empty);
                writer.Write(this.StackTrace);
                writer.Close();
            }
        }
    }

    internal class UploadException : Exception
    {
        public UploadException()
        {
            using (StreamWriter writer = new StreamWriter(Site.LogEventFileName))
            {
                writer.WriteLine("UploadException:");
                writer.Write(this.StackTrace);
                writer.Close();
            }
        }

        public UploadException(string message)
        {
            using (StreamWriter writer = new StreamWriter(Site.LogEventFileName))
            {
                writer.WriteLine("UploadException:");
                writer.WriteLine(message);
                writer.WriteLine(string.Empty);
                writer.Write(this.StackTrace);
                writer.Close();
            }
        }
    }
	#endregion

	/// <summary>
	/// Holds per-wiki state: script URIs, the connection, user info, status flags from the latest
	/// response and the retry table.
	/// </summary>
	public class Site
	{
		#region /* Constants */
        
        static readonly string INDEXNAME = "index.php";
        static readonly string APINAME = "api.php";

		/// <summary>
		/// Shared by every Site: the constructor assigns this same dictionary to mNamespaces, so
		/// namespaces read by Initialize are written into it for all instances.
		/// </summary>
		internal static Dictionary<int, string> DEFAULT_NAMESPACES = new Dictionary<int, string>();

		#endregion

        #region /* Private/Internal Class Variables */

		/// <summary>
		/// Element with no attributes that Api reads when a response has no userinfo node, so
		/// blockedby, message and anon are all absent and LoggedIn reads true.
		/// </summary>
		static XmlDocument EMPTYXML = new XmlDocument();

		/// <summary>
		/// One folder per process start, named by the minute it started (for example "0314241530"
		/// for 14 Mar 2024, 15:30), under the temp path's SyveTia\MediaWikiClient.
		/// </summary>
		static string smLogEventDirectory = System.IO.Path.Combine(
												System.IO.Path.Combine(
													System.IO.Path.Combine(
														System.IO.Path.GetTempPath(),
														"SyveTia"),
													"MediaWikiClient"),
												DateTime.Now.ToString("MMddyyHHmm"));

		/// <summary>
		/// Incremented on each read of LogEventFileName so files named within the same second still
		/// differ.
		/// </summary>
		static int smSaveFileCounter = 0;

        int mApiLimit = 500;
        /// <summary>
        /// Multiplied by the retry number in Wait to give the sleep in milliseconds.
        /// </summary>
        int mRetryTimeout = 30;
        /// <summary>
        /// Wait throws once the previous retry count exceeds this; -1 disables the limit.
        /// </summary>
        int mMaxRetries = 25;
        /// <summary>
        /// Sent as maxlag only on index.php calls built by RawIndex.
        /// </summary>
        int mMaxLag = 3;

        Uri mBaseUri;      // Base URL for the wiki

        Uri mApiUri;       // URL to the wiki's api script
        Uri mIndexUri;     // URL to the wiki's index script

        Credentials mCredentials;

        Dictionary<string, Uri> mUriDictionary;

        /// <summary>
        /// Maps each token to its Retries record through a WeakReference.
        /// </summary>
        Dictionary<WaitToken, WeakReference> mWaitTokens;

        HttpConnector mConnection;

        XmlNode mSite;

        string mUsername = string.Empty;
        List<string> mGroups = new List<string>();
        List<string> mRights = new List<string>();
        Dictionary<string, string> mTokens = new Dictionary<string, string>();

        bool mbForceLogin = true;

		Version mVersion;

        PageList mPages;
        PageList mCategories;
        PageList mImages;

        Dictionary<int, string> mNamespaces;

		bool mWriteApi;
        bool mbInitialized;
        bool mbDebug;
        bool mbLoggedIn;
        bool mbBlocked;
        bool mbHasMessage;

        #endregion

        #region /* Constructors */

		static Site()
		{
			DEFAULT_NAMESPACES.Add(0, string.Empty);
			DEFAULT_NAMESPACES.Add(1, "Talk");
			DEFAULT_NAMESPACES.Add(2, "User");
			DEFAULT_NAMESPACES.Add(3, "User talk");
			DEFAULT_NAMESPACES.Add(4, "Project");
			DEFAULT_NAMESPACES.Add(5, "Project talk");
			DEFAULT_NAMESPACES.Add(6, "Image");
			DEFAULT_NAMESPACES.Add(7, "Image talk");
			DEFAULT_NAMESPACES.Add(8, "MediaWiki");
			DEFAULT_NAMESPACES.Add(9, "MediaWiki talk");
			DEFAULT_NAMESPACES.Add(10, "Template");
			DEFAULT_NAMESPACES.Add(11, "Template talk");
			DEFAULT_NAMESPACES.Add(12, "Help");
			DEFAULT_NAMESPACES.Add(13, "Help talk");
			DEFAULT_NAMESPACES.Add(14, "Category");
			DEFAULT_NAMESPACES.Add(15, "Category talk");
			DEFAULT_NAMESPACES.Add(-1, "Special");
			DEFAULT_NAMESPACES.Add(-2, "Media");

			EMPTYXML.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><Empty />");
		}

		/// <summary>
		/// Passes an empty options dictionary, so the defaults for force_login, retry_timeout and
		/// max_retries hold.
		/// </summary>
		public Site(Uri configUri, Uri siteIndexUri, Uri siteApiUri, bool initialize, bool debug) : this(configUri, siteIndexUri, siteApiUri, initialize, debug, new Dictionary<string, string>()) { }

        public Site(Uri configUri, Uri siteIndexUri, Uri siteApiUri, bool initialize, bool debug, Dictionary<string, string> kwargs)
		{
            this.mBaseUri = configUri;
            this.mIndexUri = siteIndexUri;
            this.mApiUri = siteApiUri;

            this.mUriDictionary = new Dictionary<string, Uri>();

            // Reading the properties here fills a null index or api URI from the base URI, so
            // mIndexUri and mApiUri are set from now on; RawCall looks scripts up by these "index"
            // and "api" keys.
            mUriDictionary["index"] = this.IndexUri;
            mUriDictionary["api"] = this.ApiUri;

            this.mbDebug = debug;

            if (kwargs.ContainsKey("force_login"))
            {
                try
                {
                    this.mbForceLogin = Convert.ToBoolean(kwargs["force_login"]);
                }
                catch
                {
                    // A value that does not parse as a boolean leaves login forced.
                    this.mbForceLogin = true;
                }
            }

            if (kwargs.ContainsKey("retry_timeout"))
            {
                // Unlike force_login, a value that does not parse as an integer throws out of the
                // constructor.
                this.mRetryTimeout = Convert.ToInt32(kwargs["retry_timeout"]);
            }

            if (kwargs.ContainsKey("max_retries"))
            {
                this.mMaxRetries = Convert.ToInt32(kwargs["max_retries"]);
            }

            this.mWaitTokens = new Dictionary<WaitToken, WeakReference>();

            this.mConnection = new HttpConnector(this.mbDebug);

			this.mVersion = null;

			this.mPages = new PageList(this);
			this.mCategories = new PageList(this,null,null,(int) NamespaceId.Category);
			this.mImages = new PageList(this,null,null,(int) NamespaceId.Image);

			this.mNamespaces = Site.DEFAULT_NAMESPACES;

			// Without initialization Version stays null, and Require(major, minor) throws until
			// Initialize runs, for example through Login.
			if ( initialize )
				this.Initialize();
		}

		#endregion

       #region /* Properties */

        public int ApiLimit
        {
            get { return this.mApiLimit; }
        }

        public Uri BaseUri
        {
            get { return this.mBaseUri; }
        }

        public Uri ApiUri
        {
            get
            {
                if ( this.mApiUri == null)
                {
                    // Resolved relative to the base: a base ending in "/w/" gives ".../w/api.php",
                    // while a base without a trailing slash has its last segment replaced.
                    this.mApiUri = new Uri(this.mBaseUri, Site.APINAME);
                }
                    
                return this.mApiUri; 
            }
        }

        public Uri IndexUri
        {
            get
            {
                if (this.mIndexUri == null)
                {
                    this.mIndexUri = new Uri(this.mBaseUri, Site.INDEXNAME);
                }
                return this.mIndexUri;
            }
        }


        public HttpConnector Connection
        {
            get
            {
                return this.mConnection;
            }
        }

        public string Username
        {
            get { return this.mUsername; }
        }

		/// <summary>
		/// Used only in the error messages Require builds.
		/// </summary>
		private string mRepresentation
		{
			get { return string.Format("<Site object: '{0}'>", this.mBaseUri); }
		}

		public Version Version
		{
			get { return this.mVersion; }
		}

		public PageList Pages
		{
			get { return this.mPages; }
		}

		public PageList Images
		{
			get { return this.mImages; }
		}

		public Dictionary<int, string> Namespaces
		{
			get { return this.mNamespaces; }
		}

		public List<string> Groups
		{
			get { return this.mGroups; }
		}

		public List<string> Rights
		{
			get { return this.mRights; }
		}

		public Dictionary<string, string> Tokens
		{
			get { return this.mTokens; }
		}

		public bool LoggedIn
		{
			get { return this.mbLoggedIn; }
		}

		public bool Blocked
		{
			get { return this.mbBlocked; }
		}

		public bool ForceLogin
		{
			get { return this.mbForceLogin; }
		}

		public bool HasMesssage
		{
			get { return this.mbHasMessage; }
		}


		public bool WriteApi
		{
			get { return this.mWriteApi; }
		}

		internal Credentials Credentials
		{
			get { return this.mCredentials; }
		}


		#endregion

        #region /* Log Event Save File */

		public static string LogEventFileName
		{
			get
			{
				// Each read both bumps the counter and, through LogEventDirectory, ensures the
				// folder exists, so every call yields a new path; the third name in a run ends in
				// "_3.xml".
				Site.smSaveFileCounter++;

                string fileName = string.Format("{0}_{1}.xml",
                                        System.DateTime.Now.ToString("MMddyy_HHmmss"),
                                        Convert.ToString(Site.smSaveFileCounter));
			
				return System.IO.Path.Combine(Site.LogEventDirectory, fileName);
			}
		}

		private static string LogEventDirectory
		{
			get
			{
				if ( !System.IO.Directory.Exists(Site.smLogEventDirectory) )
				{
					if ( !System.IO.Directory.Exists( System.IO.Path.Combine( System.IO.Path.GetTempPath(),"SyveTia")) )
						System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(),"SyveTia"));
				
					System.IO.Directory.CreateDirectory(Site.smLogEventDirectory);
				}
				return Site.smLogEventDirectory;
			}
		}

        #endregion

        #region /* Initialize */

        /// <summary>
        /// Reads site info, namespaces and the user's groups and rights in one query, then parses
        /// the version. Any exception, including a version below 1.11, is logged to a file and
        /// swallowed, leaving mbInitialized false.
        /// </summary>
        private void Initialize()
        {
            Dictionary<string, string> kwargs = new Dictionary<string, string>();

            kwargs["meta"] = "siteinfo|userinfo";
            kwargs["siprop"] = "general|namespaces";
            kwargs["uiprop"] = "groups|rights";

            try
            {
                XmlDocument doc = (XmlDocument)this.Api("query", kwargs).Document;

                this.mSite = doc.DocumentElement.SelectSingleNode("/api/query/general[1]");


                foreach (XmlNode namespaceNode in doc.DocumentElement.SelectNodes("/api/query/namespaces/ns"))
                {
                    // A namespace element without an id attribute is stored under 0, overwriting
                    // the main namespace name.
                    int id = (namespaceNode.Attributes["id"] != null) ? Convert.ToInt32(namespaceNode.Attributes["id"].Value) : 0;

                    string val = string.Empty;

                    XmlNode valNode = namespaceNode.SelectSingleNode("./text()");
                    if (valNode != null)
                    {
                        val = valNode.Value;
                    }

                    mNamespaces[id] = val;
                }

                // Write access is taken from the mere presence of a writeapi attribute on the
                // general node.
                this.mWriteApi = (this.mSite.SelectSingleNode("./@writeapi") != null);

                //
                // Get Version for MediaWiki Version Compatibility
                //			

                string generator = doc.DocumentElement.SelectSingleNode("/api/query/general/@generator").Value;

                // Expects "MediaWiki " plus a dotted version; "MediaWiki 1.16.0" gives "1.16.0",
                // which splits into three parts and becomes Version(1, 16, 0).
                if (generator.StartsWith("MediaWiki "))
                {
                    string gen = generator.Substring(10);

                    string[] version = gen.Split('.');


                    // A two-part version is accepted only when its second part ends in "alpha";
                    // any other shape throws.
                    if (version.Length == 2 && version[1].EndsWith("alpha"))
                    {

                        this.mVersion = new Version(Convert.ToInt32(version[0]), Convert.ToInt32(version[1]));

                    }
                    else if (version.Length == 3)
                    {
                        this.mVersion = new Version(Convert.ToInt32(version[0]), Convert.ToInt32(version[1]), Convert.ToInt32(version[2]));
                    }
                    else
                    {
                        throw new Exception(string.Format("Unknown MediaWiki version: {0}", gen));

                    }

                }
                else
                {
                    throw new Exception(string.Format("Unknown generator: {0}", generator));

                }

                // Rejects wikis older than 1.11; the catch below turns that into an uninitialized
                // site.
                this.Require(1, 11);

                //
                // Get Username and rights/groups of current user
                //	

                XmlNode userInfo = Compatibility.UserInfo(doc, this.Require(1, 12, false));

                // Adds to the group and right lists already held.
                this.UpdateUserInfo(userInfo);

                // Set only after every step above succeeds; Login uses it to choose between
                // refreshing user info and running Initialize.
                this.mbInitialized = true;
            }
            catch (Exception e)
            {
                using (StreamWriter writer = new StreamWriter(Site.LogEventFileName))
                {
                    writer.WriteLine("Error Initializing: ");
                    writer.WriteLine(e.Message);
                    writer.WriteLine(string.Empty);
                    writer.Write(e.StackTrace);
                    writer.Close();
                }
                return;
            }
		}


        #endregion	

        #region /* Require, Login, Upload, UpdateUserInfo */
        /// <summary>
        /// Sends an API action and returns its response. For query actions it first appends
        /// userinfo to meta and blockinfo|hasmsg to uiprop in the caller's own dictionary, which
        /// RawApi then extends with action and format, so that dictionary changes with every call.
        /// </summary>
        internal MediaWikiResponse Api(string action, Dictionary<string, string> kwargs)
        {
            if (action == "query")
            {
                if (kwargs.ContainsKey("meta"))
                {
                    kwargs["meta"] += "|userinfo";
                }
                else
                {
                    kwargs["meta"] = "userinfo";
                }

                if (kwargs.ContainsKey("uiprop"))
                {
                    kwargs["uiprop"] += "|blockinfo|hasmsg";
                }
                else
                {
                    kwargs["uiprop"] = "blockinfo|hasmsg";
                }
            }
               
               // One token covers every retry of this call, so the delay grows across attempts.
               WaitToken token = this.WaitToken();
            
            MediaWikiResponse response;

            // A database connection error from the wiki is retried with a linear backoff, up to
            // the retry limit. Any other API error throws. Success leaves the loop.
            while (true)
            {
                response = RawApi(action, kwargs);

                XmlDocument doc = (XmlDocument)response.Document;

                XmlNode userinfo;
                try
                {
                    // Version check without raising; before the version is known it yields false.
                    userinfo = Compatibility.UserInfo(doc, this.Require(1, 12, false));
                }
                catch (UserInfoNotFoundException)
                {
                    userinfo = EMPTYXML.DocumentElement;
                }

                // These flags are refreshed from every response, including ones carrying an error,
                // before the error check.
                if (userinfo.Attributes["blockedby"] != null)
                {
                    this.mbBlocked = true;
                }
                else
                {
                    this.mbBlocked = false;
                }

                this.mbHasMessage = (userinfo.Attributes["message"] != null);
                this.mbLoggedIn = (userinfo.Attributes["anon"] == null);

                XmlNode errorNode = doc.SelectSingleNode("/api/error[1]");

                if (errorNode != null)
                {
                    // Only codes containing the database connection error text are retried; Wait
                    // throws MaximumRetriesExceededException once the limit passes.
                    if (errorNode.Attributes["code"].Value.IndexOf("internal_api_error_DBConnectionError") != -1)
                    {
                        this.Wait(token);
                        continue;
                    }
                    // ApiException writes the full response XML to a log file.
                    throw new ApiException(doc.InnerXml);
                }
                break;
                
            }
               
            return response;
        }

		public bool Require(int major, int minor) { return this.Require(major, minor, true); }
		/// <summary>
		/// Returns whether the parsed version is at least major.minor. With raiseError it throws
		/// when the version is unknown or too old; without it an unknown version compares as false,
		/// so Require(1, 12, false) before Initialize gives false.
		/// </summary>
		private bool Require(int major, int minor, bool raiseError)
		{
			bool isOk = false;

			if (this.mVersion == null && raiseError)
			{
				throw new Exception(string.Format("Site {0} has not yet been initialized.", this.mRepresentation));
			}

			if (this.mVersion >= new Version(major, minor))
			{
				isOk = true;
			}
			else if (raiseError)
			{
				throw new Exception(string.Format("Requires version {0}.{1}, current version is {2}.{3}", Convert.ToString(major), Convert.ToString(minor), Convert.ToString(this.mVersion.Major), Convert.ToString(this.mVersion.Minor)));
			}

			return isOk;
		}
		
		/// <summary>
		/// Logs in with one request, or two when the wiki answers NeedToken, the second adding the
		/// returned token to the same arguments. Any result other than Success throws
		/// LoginException with the response XML. Afterwards it refreshes user info, or runs
		/// Initialize if the site was never initialized.
		/// </summary>
		public void Login(string username, string password, string domain)
		{
			if (this.mbInitialized)
			{
				// Checked only once the version is known; before Initialize the login goes ahead
				// unchecked.
				this.Require(1, 10);
			}

			XmlDocument doc;
			Dictionary<string, string> kwargs = new Dictionary<string, string>();

            //reusable credentials object
            this.mCredentials = new Credentials(username, password, domain);

            kwargs["lgname"] = this.mCredentials.Username;
            kwargs["lgpassword"] = this.mCredentials.Password;
            kwargs["lgdomain"] = this.mCredentials.Domain;

            doc = (XmlDocument)this.Api("login", kwargs).Document;

            if (doc.DocumentElement.SelectSingleNode("/api/login/@result").Value != "Success")
            { // Login not Successful

                if (doc.DocumentElement.SelectSingleNode("/api/login/@result").Value == "NeedToken")
                {// Set Login Token

                    kwargs["lgtoken"] = doc.DocumentElement.SelectSingleNode("/api/login/@token").Value;
                    // kwargs still holds action and format from the first call; RawApi sets them
                    // again.
                    doc = (XmlDocument)this.Api("login", kwargs).Document;

                    if (doc.DocumentElement.SelectSingleNode("/api/login/@result").Value != "Success")
                    {
                        throw new LoginException(doc.InnerXml);
                    }
                }
                else
                {
                    throw new LoginException(doc.InnerXml);
                }

            }

			if ( this.mbInitialized )
			{
				/* Update Username and rights/groups */
				kwargs = new Dictionary<string, string>();
				kwargs["meta"] = "userinfo";
				kwargs["uiprop"] = "groups|rights";

				XmlNode userInfo = Compatibility.UserInfo((XmlDocument) this.Api("query", kwargs).Document, this.Require(1, 12, false));

				this.UpdateUserInfo(userInfo);
			}
			else
				this.Initialize();
		}


		public bool Upload(string uploadPath, string destinationFileName, string description)
		{
			return this.Upload(uploadPath, destinationFileName, description, string.Empty);
		}

		public bool Upload(string uploadPath, string destinationFileName, string description, string license)
		{
			return this.Upload(uploadPath, destinationFileName, description, license, true);
		}

		/// <summary>
		/// Posts a file to the index script's Special:Upload form as multipart data and returns
		/// true when the response carries no upload error message. A null or empty destination name
		/// falls back to the local file name. Permission on the target image is checked first; an
		/// existing file throws only when ignore is false, and ignore also sends wpIgnoreWarning.
		/// </summary>
		public bool Upload(string uploadPath, string destinationFileName, string description, string license, bool ignore)
		{
			bool wasSuccessful = false;

			if ( destinationFileName == null || destinationFileName == string.Empty ) 
				destinationFileName = System.IO.Path.GetFileName(uploadPath);

			Image targetFile = (Image) this.mImages[destinationFileName];
	
			if ( !targetFile.Can("upload"))
				throw new Exception("Insufficient permission to upload file.");

			if ( targetFile.Exists && !ignore)
				throw new Exception(string.Format("File: {0} already exists.",targetFile.Name));
	
			// Uses mIndexUri directly; the constructor already filled it through IndexUri.
			Uri postUri = new Uri(string.Format("{0}?title=Special:Upload&action=submit&maxlag=3", this.mIndexUri.AbsoluteUri));
			Dictionary<string, string> kwargs = new Dictionary<string, string>();

			kwargs["wpDestFile"] = destinationFileName;
			kwargs["wpUploadDescription"] = description;
			kwargs["wpLicense"] = license; 

			if ( ignore ) 
				kwargs["wpIgnoreWarning"] = "true";

			kwargs["wpUpload"] = "Upload file"; 
			kwargs["wpSourceType"] = "file"; 
			kwargs["wpEditToken"] = targetFile.GetToken("edit");

			// Ten dashes plus the current tick count in hex, so the boundary changes with each
			// call.
			string boundary = string.Format("----------{0}",DateTime.Now.Ticks.ToString("x"));

			StringBuilder memoryStream = new StringBuilder();
			memoryStream.Length = 0;

			foreach ( string name in kwargs.Keys ) 
			{
				memoryStream.Append(string.Format("--{0}", boundary));
				memoryStream.Append("\r\n");
				memoryStream.Append(string.Format("Content-Disposition: form-data; name=\"{0}\"", name));
				memoryStream.Append("\r\n");
				memoryStream.Append("\r\n");
				memoryStream.Append(kwargs[name]);
				memoryStream.Append("\r\n");
			}

			memoryStream.Append(string.Format("--{0}", boundary));
			memoryStream.Append("\r\n");
			memoryStream.Append(string.Format("Content-Disposition: form-data; name=\"wpUploadFile\"; filename=\"{0}\"", destinationFileName ));
			memoryStream.Append("\r\n");
			memoryStream.Append("Content-Type: application/octet-stream");
			memoryStream.Append("\r\n");
			memoryStream.Append("\r\n");
		

			// Everything before the file bytes: one part per form field, then the file part's
			// headers, encoded as UTF-8 below.
			string postData = memoryStream.ToString();

			byte[] postDataBytes = Encoding.UTF8.GetBytes(postData);
			byte[] boundaryBytes = Encoding.ASCII.GetBytes(string.Format("\r\n--{0}--\r\n", boundary));

			FileStream file = new FileStream(uploadPath, FileMode.Open, FileAccess.Read);

			// The length counts the closing boundary once, as the writer sends it only after the
			// file. The declared length must match exactly what writeMethod writes.
			long length = postDataBytes.Length + file.Length + boundaryBytes.Length;

			// Writes the prefix, the file in blocks of at most 8192 bytes, then the closing
			// boundary; a 20000-byte file goes out as 8192, 8192 and 3616 bytes.
			HttpConnector.UploadIterator writeMethod = delegate(Stream writer)
			{

					writer.Write(postDataBytes, 0, postDataBytes.Length);

					// For an empty file the buffer has length 0, Read returns 0 at once and only
					// the prefix and closing boundary are sent.
					byte[] buffer = new byte[(int)Math.Min(8192, file.Length)];
					int bytesRead;
					while ((bytesRead = file.Read(buffer, 0, buffer.Length)) != 0)
					{
						writer.Write(buffer, 0, bytesRead);
						writer.Flush();
					}

					writer.Write(boundaryBytes, 0, boundaryBytes.Length);
					writer.Flush();
			};
			
			WaitToken token = this.WaitToken();
			try
			{
				HttpWebResponse response = this.mConnection.Post(postUri, string.Format("multipart/form-data; boundary={0}", boundary), length, writeMethod);

				// In debug mode the response is saved to a new log file and parsed back from it;
				// otherwise it is parsed straight from the stream.
				if (mbDebug)
				{
					string responseFile = Site.LogEventFileName;
					StreamWriter writer = new StreamWriter(responseFile, false);
					StreamReader reader = new StreamReader(response.GetResponseStream());

					writer.Write(reader.ReadToEnd());
					reader.Close();
					writer.Close();

					ResponseReader rdr = new ResponseReader(string.Empty);
					rdr.Read(new StreamReader(responseFile));

					if (rdr.UploadErrorMessage != string.Empty)
					{
						throw new UploadException(rdr.UploadErrorMessage);
					}
					else
					{
						wasSuccessful = true;
					}
				}
				else
				{

					ResponseReader rd = new ResponseReader(string.Empty);
					rd.Read(new System.IO.StreamReader(response.GetResponseStream()));

					if (rd.UploadErrorMessage != string.Empty)
					{
						throw new UploadException(rd.UploadErrorMessage);
					}
					else
					{
						wasSuccessful = true;
					}

				}
				response.Close();
			}
			catch { throw; }
			finally { file.Close(); }

			return wasSuccessful;


		}
		

        
        #endregion

		#region /* UpdateUserInfo */
		
		/// <summary>
		/// Takes the name attribute and the text of each group and right, adding them to mGroups
		/// and mRights without clearing them first.
		/// </summary>
		void UpdateUserInfo(XmlNode userInfo)
		{
			this.mUsername = userInfo.SelectSingleNode("./@name").Value;

			foreach ( XmlNode group in userInfo.SelectNodes("./groups/g"))
			{
				this.mGroups.Add(group.SelectSingleNode("./text()").Value);
			}

			foreach( XmlNode right in userInfo.SelectNodes("./rights/r"))
			{
				this.mRights.Add(right.SelectSingleNode("./text()").Value);
			}
		}

		#endregion

		#region /* Wait/Retry Methods */


		private WaitToken WaitToken()
		{
			return this.WaitToken(null, null);
		}
        

		/// <summary>
		/// Registers a new token with a zero retry count, keeping the action and arguments with it.
		/// </summary>
		private WaitToken WaitToken(string action, Dictionary<string,string> kwargs)
		{
			WaitToken token = new WaitToken();
			Retries retries = new Retries(0, action, kwargs);
			this.mWaitTokens[token] = new WeakReference(retries);

			return token;
		}
        
		private void Wait(WaitToken token)
		{
			this.Wait(token, 0);
		}
        
		/// <summary>
		/// Reads the current count i and stores i + 1, then throws if i exceeds mMaxRetries (unless
		/// that is -1); otherwise sleeps mRetryTimeout × i milliseconds, at least minimumWait. With
		/// the defaults 30 and 25, the first wait sleeps 0 ms, the third 60 ms, and the 27th, with
		/// i = 26, throws.
		/// </summary>
		private Retries Wait(WaitToken token, int minimumWait)
		{
			Retries retries = (Retries)this.mWaitTokens[token].Target;
			Retries newretries;
            
			int delay;
			int i = retries.Retry;
			newretries = new Retries((i + 1), retries.Action, retries.KWArgs);
			this.mWaitTokens[token] = new WeakReference(newretries);

			if (i > this.mMaxRetries && this.mMaxRetries != -1)
			{
				throw new MaximumRetriesExceededException();
			}

			this.WaitCallback();

			// Use a linear backoff
			delay = this.mRetryTimeout * i;

			if (delay < minimumWait)
			{
				delay = minimumWait;
			}

			System.Threading.Thread.Sleep(delay);

			return newretries;
		}
        
        /// <summary>
        /// Called before each sleep; it does nothing here.
        /// </summary>
        private void WaitCallback()
        {
        }

        #endregion

		#region /* Raw Api */

		/// <summary>
		/// Sets action and format=xml in the caller's dictionary, encodes all of it as one query
		/// string and sends it to the api script.
		/// </summary>
		internal MediaWikiResponse RawApi(string action, Dictionary<string, string> kwargs)
		{
			kwargs["action"] = action;
			kwargs["format"] = "xml";

			string data = QueryString(kwargs);

			return RawCall("api", data);
		}

		/// <summary>
		/// Like RawApi but for the index script, with maxlag in place of format.
		/// </summary>
		internal MediaWikiResponse RawIndex(string action, Dictionary<string, string> kwargs)
		{
			kwargs["action"] = action;
			kwargs["maxlag"] = Convert.ToString(this.mMaxLag);

			string data = QueryString(kwargs);

			return RawCall("index", data);
		}

		private MediaWikiResponse RawCall(string script, string data)
		{
			MediaWikiResponse response = mConnection.MakeApiCall(this.mUriDictionary[script], data);

			return response;
		}

		#endregion

        #region /* Helper Methods */

		/// <summary>
		/// Joins key=value pairs with "&amp;", percent-encoding each value and turning null into
		/// empty; wpEditToken is held back and appended last with a leading "&amp;".
		/// </summary>
		private static string QueryString(Dictionary<string, string> kwargs)
		{
			StringBuilder QueryString = new StringBuilder(8192);

			string value;

			StringBuilder stepValue = new StringBuilder(8192);

			string suffix = string.Empty;

			foreach ( string qKey in kwargs.Keys )
			{


				if ( qKey != "wpEditToken" )
				{
					value = ( kwargs[qKey] != null ) ? kwargs[qKey] : string.Empty;

					/* EscapeDataString has a length limit, so the value
					 * is escaped in chunks through stepValue.
					 */
					
					stepValue.Length = 0;

					string tStep;

					// Escapes in slices of at most 1024 characters; a 2500-character value goes
					// through as 1024, 1024 and 452.
					for (int i = 0; i < value.Length; i += Math.Min(1024, value.Length - i))
					{
						tStep = value.Substring(i, Math.Min(1024, value.Length - i));
						stepValue.Append(Uri.EscapeDataString(tStep));
					}


					// Once any pair exists, every later pair gets a leading "&".
					if ( QueryString.Length > 0 )
						suffix = "&";

					QueryString.Append(string.Format("{0}{1}={2}",suffix,qKey,stepValue.ToString()));
				}
			}

			if (kwargs.ContainsKey("wpEditToken"))
			{
				// NOTE: MediaWiki's tokens can sometimes end with "+\" which must be utf-8 encoded for proper character decoding on the mediawiki side
				QueryString.Append(string.Format("&wpEditToken={0}", System.Uri.EscapeDataString(kwargs["wpEditToken"])));
			}

			return QueryString.ToString();
		}

		/// <summary>
		/// Accepts only the exact pattern with a trailing Z and keeps it as UTC; any other text,
		/// including null, returns the current local time instead.
		/// </summary>
		public static DateTime ParseTimeStamp(string timeStampAsString)
		{
			// MediaWiki 1.11 and higher use the new ISO 8601 timestamps
			DateTime returnTimeStamp;

			if ( DateTime.TryParseExact(timeStampAsString, "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out returnTimeStamp) )
			{
			}
			else
			{
				returnTimeStamp = System.DateTime.Now;
			}


			return returnTimeStamp;
		}

        #endregion
	}
}
