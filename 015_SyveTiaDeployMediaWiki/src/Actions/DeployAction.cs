/*
 * Publishes pages and their attachments to a MediaWiki site, following XML descriptions. A
 * files-info document is searched for the File entry whose type attribute matches the requested
 * type. The path attribute of that entry leads to a deployment document, whose Page elements carry
 * source and name attributes and Attachment children. Execute connects once, logging in if the
 * configuration asks for it, then saves each page's text and uploads its attachments. Failures are
 * logged per page and fold into a single boolean result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Deploy.MediaWiki.Client;
using SyveTia.Deploy.MediaWiki.Configuration;
using Properties = SyveTia.Deploy.MediaWiki.Properties;

namespace SyveTia.Deploy.MediaWiki.Actions {
	public class DeployAction : IAction {
		private static readonly string Files_Namespace = "urn:SyveTia-Engine-Files-Schema";
		private static readonly string Deploy_Namespace = "urn:SyveTia-Wiki-MediaWiki-Deployment-Schema";
		private static XPathExpression smPagesExpression;
		private static XPathExpression smAttachmentsExpression;

		private const string PREFIX_DEPLOY = "wwdeploy";
		private const string PREFIX_FILES = "wwfiles";
		private const string KEY_PATH = "path";
		private const string KEY_SOURCE = "source";
		private const string KEY_NAME = "name";
		private const string KEY_TEXT = "text";
		private const string CONFIG_DEBUGAPI = "DebugApi";
		private const int DEFAULT_BUFFER_SIZE = 1024;

		private Configuration.Configuration mConfiguration;
		private string mDeployInfoType;
		private string mFilesInfoPath;
		private XPathExpression mDeplyInfoExpression;

		/// <summary>
		/// Compiles the shared queries once per process. The page query is absolute from the
		/// deployment root. The attachment query is relative, so it must be evaluated from a Page
		/// node's navigator.
		/// </summary>
		static DeployAction() {
			XmlNameTable nameTable = new NameTable();
			XmlNamespaceManager nsManager = new XmlNamespaceManager(nameTable);
			nsManager.AddNamespace(PREFIX_DEPLOY, Deploy_Namespace);
			string xpath = "/wwdeploy:Deploy/wwdeploy:Page";
			smPagesExpression = XPathExpression.Compile(xpath, nsManager);
			xpath = "wwdeploy:Attachment";
			smAttachmentsExpression = XPathExpression.Compile(xpath, nsManager);
		}

		private static XPathExpression PagesExpression {
			get {
				return smPagesExpression;
			}
		}

		private static XPathExpression AttachmentsExpression {
			get {
				return smAttachmentsExpression;
			}
		}

		/// <summary>
		/// Returns null instead of throwing when the path is null, empty or names no file.
		/// Whitespace-only nodes are dropped and no schema validation is done.
		/// </summary>
		private static XPathDocument LoadDocument(string path) {
			XPathDocument ret = null;
			if (!string.IsNullOrEmpty(path) && File.Exists(path)) {
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.IgnoreWhitespace = true;
				settings.ValidationType = ValidationType.None;
				using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, DEFAULT_BUFFER_SIZE)) {
					using (XmlReader reader = XmlReader.Create(file, settings)) {
						ret = new XPathDocument(reader);
						reader.Close();
						file.Close();
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Reads the whole file as text. A missing file gives null, which Execute reports as
		/// invalid page arguments.
		/// </summary>
		private static string LoadPageContent(string pagePath) {
			string ret = null;
			if (!string.IsNullOrEmpty(pagePath) && File.Exists(pagePath)) {
				using (var file = new FileStream(pagePath, FileMode.Open, FileAccess.Read, FileShare.Read, DEFAULT_BUFFER_SIZE)) {
					using (TextReader reader = new StreamReader(file)) {
						ret = reader.ReadToEnd();
						reader.Close();
						file.Close();
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// False when Load returns null for an unreadable configuration, or when Execute fails.
		/// </summary>
		public static bool InvokeAction(string configurationPath, string deployInfoType, string filesInfoPath) {
			bool ret = false;
			try {
				Configuration.Configuration configuration = Configuration.Configuration.Load(configurationPath);
				if (configuration != null) {
					DeployAction action = new DeployAction(configuration, deployInfoType, filesInfoPath);
					ret = action.Execute();
				}
			}
			catch(Exception exIn) {
				for (Exception ex = exIn;ex != null;ex = ex.InnerException) {
					Console.Error.WriteLine(ex.Message);
				}
			}
			return ret;
		}

		public DeployAction(Configuration.Configuration configuration, string deployInfoType, string filesInfoPath) {
			mConfiguration = configuration;
			mDeployInfoType = deployInfoType;
			mFilesInfoPath = filesInfoPath;
			mDeplyInfoExpression = null;
		}

		private XPathExpression DeployInfoExpression {
			get {
				if(mDeplyInfoExpression == null) {
					XmlNameTable nameTable = new NameTable();
					XmlNamespaceManager nsManager = new XmlNamespaceManager(nameTable);
					nsManager.AddNamespace(PREFIX_FILES, Files_Namespace);
					string xpath = string.Format("/wwfiles:Files/wwfiles:File[@type = '{0}']", mDeployInfoType);
					mDeplyInfoExpression = XPathExpression.Compile(xpath, nsManager);
				}
				return mDeplyInfoExpression;
			}
		}

		/// <summary>
		/// Only the first matching File element counts. Its path is returned only if that file
		/// exists, otherwise null.
		/// </summary>
		private string QueryDeploymentInfoPath(XPathDocument filesInfo) {
			string ret = null;
			XPathNavigator docNav = filesInfo.CreateNavigator();
			XPathNodeIterator deployInfoIter = docNav.Select(DeployInfoExpression);
			if (deployInfoIter.MoveNext()) {
				string deployInfoPath = deployInfoIter.Current.GetAttribute(KEY_PATH, string.Empty);
				if (!string.IsNullOrEmpty(deployInfoPath) && File.Exists(deployInfoPath)) {
					ret = deployInfoPath;
				}
			}
			return ret;
		}

		private string LocateDeploymentInfoPath() {
			string ret = null;
			XPathDocument filesInfo = LoadDocument(mFilesInfoPath);
			if (filesInfo != null) {
				ret = QueryDeploymentInfoPath(filesInfo);
			}
			return ret;
		}

		/// <summary>
		/// Chains the lookups from the files-info document, to the deployment path, to its Page
		/// elements. Any missing link yields null, and Execute treats that as failure.
		/// </summary>
		private XPathNodeIterator QueryPages() {
			XPathNodeIterator ret = null;
			string deployInfoPath = LocateDeploymentInfoPath();
			if (!string.IsNullOrEmpty(deployInfoPath)) {
				XPathDocument deployInfo = LoadDocument(deployInfoPath);
				if (deployInfo != null) {
					XPathNavigator nav = deployInfo.CreateNavigator();
					ret = nav.Select(PagesExpression);
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns true when the page has no attachments. An attachment lacking a source or name,
		/// or a failed upload, is logged and makes the result false, but the remaining attachments
		/// are still tried.
		/// </summary>
		private bool PutAttachments(Client.Site site, string wikiPageName, XPathNavigator pageNavigator) {
			bool ret = true;
			XPathNodeIterator iter = pageNavigator.Select(AttachmentsExpression);
			if (iter.Count > 0) {
				while (iter.MoveNext()) {
					string sourceFile = iter.Current.GetAttribute(KEY_SOURCE, string.Empty);
					string wikiFileName = iter.Current.GetAttribute(KEY_NAME, string.Empty);
					if (!string.IsNullOrEmpty(sourceFile) && !string.IsNullOrEmpty(wikiFileName)) {
						bool upload = site.Upload(sourceFile, wikiFileName, string.Empty);
						if (upload) {
							string successMessage = Properties.Resources.PutAttachmentSuccessFormat(wikiPageName, wikiFileName);
							Console.Error.WriteLine(successMessage);
						}
						else {
							string failureMessage = Properties.Resources.PutAttachmentFailureFormat(wikiPageName, wikiFileName);
							Console.Error.WriteLine(failureMessage);
							ret = false;
						}
					}
					else {
						string message = Properties.Resources.InvalidAttachmentSourceOrNameFormat(sourceFile, wikiFileName);
						Console.Error.WriteLine(message);
						ret = false;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// False if the page list cannot be found. Otherwise it starts true and turns false when
		/// any page or attachment fails, so an empty page list succeeds.
		/// </summary>
		public bool Execute() {
			bool ret = false;
			try {
				XPathNodeIterator pageIterator = QueryPages();
				if (pageIterator != null) {
					bool debug;
					// A missing or unparsable DebugApi app setting leaves debug off.
					if(!bool.TryParse(ConfigurationManager.AppSettings[CONFIG_DEBUGAPI], out debug)) {
						debug = false;
					}
					Uri baseUri = new Uri(mConfiguration.WikiLocation);
					if (!baseUri.PathAndQuery.EndsWith("/")) {
						baseUri = new Uri(string.Format("{0}/", baseUri.ToString()));
					}
					Uri indexUri = new Uri(baseUri, mConfiguration.SiteIndex);
					Uri apiUri = new Uri(baseUri, mConfiguration.SiteApi);
					Site site;
					// Login happens once, before the page loop. The fourth Site argument differs
					// between the two branches.
					if (mConfiguration.UseNameAndPassword) {
						site = new Site(baseUri, indexUri, apiUri, false, debug);
						site.Login(mConfiguration.UserName, mConfiguration.UserPassword, mConfiguration.UserDomain);
					}
					else {
						site = new Site(baseUri, indexUri, apiUri, true, debug);
					}
					ret = true;
					while (pageIterator.MoveNext()) {
						// An exception on one page is logged and marks failure, and the loop
						// continues with the next page.
						try {
							string sourceFile = pageIterator.Current.GetAttribute(KEY_SOURCE, string.Empty);
							string wikiPageName = pageIterator.Current.GetAttribute(KEY_NAME, string.Empty);
							string pageContent;
							// A page with no source is treated as attachments only, and success
							// skips the page edit. On failure, control falls through to the check
							// below, which also reports the empty content as invalid arguments.
							if (string.IsNullOrEmpty(sourceFile)) {
								pageContent = string.Empty;
								bool attachments = PutAttachments(site, wikiPageName, pageIterator.Current);
								if (!attachments) {
									ret = false;
								}
								else {
									continue;
								}
							}
							else {
								pageContent = LoadPageContent(sourceFile);
							}
							if (!string.IsNullOrEmpty(pageContent) && !string.IsNullOrEmpty(wikiPageName)) {
								Page page = (Page)site.Pages[wikiPageName];
								page.Edit();
								Dictionary<string, string> args = new Dictionary<string, string>();
								args[KEY_TEXT] = pageContent;
								// Attachments go up only after the page text has saved.
								if (page.Save(args)) {
									string message = Properties.Resources.PutPageSuccessFormat(wikiPageName);
									Console.WriteLine(message);
									bool attachments = PutAttachments(site, wikiPageName, pageIterator.Current);
									if (!attachments) {
										ret = false;
									}
								}
								else {
									string failureMessage = Properties.Resources.PutPageFailureFormat(wikiPageName, sourceFile, wikiPageName);
									Console.Error.WriteLine(failureMessage);
									ret = false;
								}
							}
							else {
								string message = Properties.Resources.PutPageArgumentsInvalidFormat(wikiPageName, sourceFile);
								Console.Error.WriteLine(message);
								ret = false;
							}
						}
						catch(Exception exIn) {
							for (Exception ex = exIn;ex != null;ex = ex.InnerException) {
								Console.Error.WriteLine(ex.Message);
							}
							ret = false;
						}
					}
				}
			}
			catch (Exception exIn) {
				for (Exception ex = exIn; ex != null; ex = ex.InnerException) {
					Console.Error.WriteLine(ex.Message);
				}
				ret = false;
			}
			return ret;
		}
	}
}
