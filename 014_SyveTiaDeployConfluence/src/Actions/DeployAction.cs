using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using CookComputing.XmlRpc;
using SyveTia.Deploy.Confluence.Configuration;
using SyveTia.Deploy.Confluence.Log;
using SyveTia.Deploy.Confluence.XML_RPC;

namespace SyveTia.Deploy.Confluence.Actions
{
	/// <summary>
	/// Publishes every page in the deployment manifest, then its labels and attachments, continuing
	/// past per-page failures and reporting overall success as false if any step failed.
	/// </summary>
	public class DeployAction : IAction
	{
		#region Private Static Members

		/// <summary>
		/// Both expressions are compiled once with their prefix bound, so every later Select can
		/// run without a namespace manager.
		/// </summary>
		static DeployAction()
		{
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(new NameTable());
			namespaceManager.AddNamespace("wwdeploy", Deploy_Namespace);

			DeployAction.smPagesExpression = XPathExpression.Compile("/wwdeploy:Deploy/wwdeploy:Page", namespaceManager);
			// Relative path, so it must be evaluated against a Page navigator to return only that
			// page's attachments.
			DeployAction.smAttachmentsExpression = XPathExpression.Compile("wwdeploy:Attachment", namespaceManager);
		}

		private static XPathExpression PagesExpression { get { return DeployAction.smPagesExpression; } }
		private static XPathExpression AttachmentsExpression { get { return DeployAction.smAttachmentsExpression; } }

		/// <summary>
		/// Returns null, not an exception, when the path is empty or the file is missing; callers
		/// treat null as not found.
		/// </summary>
		private static XPathDocument LoadDocument(string path)
		{
			XPathDocument document = null;
			if (!String.IsNullOrEmpty(path) && File.Exists(path))
			{
				// ignore whitespace, no schema validation is necessary.
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.IgnoreWhitespace = true;
				settings.ValidationType = ValidationType.None;

				// try to open the file.
				using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 1024))
				{
					// create the reader, and load the document.
					using (XmlReader reader = XmlReader.Create(stream, settings))
					{
						document = new XPathDocument(reader);
						reader.Close();
						stream.Close();
					}
				}
			}
			return document;
		}

		private static string LoadPageContent(string pagePath)
		{
			string content = null;
			if (!String.IsNullOrEmpty(pagePath) && File.Exists(pagePath))
			{
				// try to open the file.
				using (FileStream stream = new FileStream(pagePath, FileMode.Open, FileAccess.Read, FileShare.Read, 1024))
				{
					// create the stream reader, read the content.
					using (TextReader reader = new StreamReader(stream))
					{
						content = reader.ReadToEnd();
						reader.Close();
						stream.Close();
					}
				}
			}
			return content;
		}

		/// <summary>
		/// Returns null for a missing file, a read error, or a zero-length file, so an empty
		/// attachment is reported as a read failure.
		/// </summary>
		private static byte[] ReadAsBytes(string path)
		{
			byte[] buffer = null;
			if (!String.IsNullOrEmpty(path) && File.Exists(path))
			{
				// read the file into the buffer.
				// stream the bytes, because the size could be huge.
				try
				{
					List<byte[]> buffers = new List<byte[]>();
					int byteCount = 0;
					using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 8192))
					{
						byte[] dataBuffer = new byte[8192];
						// Read may return fewer bytes than requested, so each chunk is copied at
						// its actual length rather than the buffer size.
						int dataBytesRead = stream.Read(dataBuffer, 0, dataBuffer.Length);
						while (dataBytesRead > 0)
						{
							// make a copy of the actual amount of data that was put in the dataBuffer for this read.
							byte[] dataBytes = new byte[dataBytesRead];
							Array.Copy(dataBuffer, 0, dataBytes, 0, dataBytes.Length);
							buffers.Add(dataBytes);
							byteCount += dataBytesRead;

							// read the next chunk.
							dataBytesRead = stream.Read(dataBuffer, 0, dataBuffer.Length);
						}
						stream.Close();
					}

					// convert the list of buffers to the actual byte array that has everything.
					if (byteCount > 0)
					{
						// Example: reads of 8192 and 100 bytes give byteCount 8292, and the chunks
						// are laid end to end at offsets 0 and 8192.
						buffer = new byte[byteCount];
						int position = 0;
						foreach (byte[] bytes in buffers)
						{
							bytes.CopyTo(buffer, position);
							position += bytes.Length;
						}
					}
				}
				catch (Exception exception)
				{
					// log the exception stack here.
					for (Exception responsibleException = exception; responsibleException != null; responsibleException = responsibleException.InnerException)
						Logger.Error(responsibleException.Message);
				}
			}
			return buffer;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Entry point; never throws, and any exception is logged with its inner chain and reported
		/// as false.
		/// </summary>
		public static bool InvokeAction(string configurationPath, string deployInfoType, string filesInfoPath)
		{
			bool bResult = false;
			try
			{
				// load the wiki deployment configuration...
				Configuration.Configuration configuration = Configuration.Configuration.Load(configurationPath);
				if (configuration != null)
				{
					// create the action.
					DeployAction action = new DeployAction(configuration, deployInfoType, filesInfoPath);
					bResult = action.Execute();
				}
			}
			catch (Exception exception)
			{
				// log the exception stack here.
				for (Exception responsibleException = exception; responsibleException != null; responsibleException = responsibleException.InnerException)
					Logger.Error(responsibleException.Message);
			}
			return bResult;
		}

		#endregion

		#region Public Constructors

		public DeployAction(Configuration.Configuration configuration, string deployInfoType, string filesInfoPath)
		{
			this.mConfiguration = configuration;
			this.mDeployInfoType = deployInfoType;
			this.mFilesInfoPath = filesInfoPath;
			this.mDeplyInfoExpression = null;
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Built lazily because the type filter depends on the instance; the type is inserted into
		/// the XPath unescaped, so a value containing a single quote makes the expression fail to
		/// compile.
		/// </summary>
		private XPathExpression DeployInfoExpression
		{
			get
			{
				if (this.mDeplyInfoExpression == null)
				{
					XmlNamespaceManager namespaceManager = new XmlNamespaceManager(new NameTable());
					namespaceManager.AddNamespace("wwfiles", DeployAction.Files_Namespace);

					string sExpression = String.Format("/wwfiles:Files/wwfiles:File[@type = '{0}']", this.mDeployInfoType);
					this.mDeplyInfoExpression = XPathExpression.Compile(sExpression, namespaceManager);
				}
				return this.mDeplyInfoExpression;
			}
		}

		private string QueryDeploymentInfoPath(XPathDocument filesInfo)
		{
			string returnValue = null;
			XPathNodeIterator iterator = filesInfo.CreateNavigator().Select(this.DeployInfoExpression);
			// Only the first matching File entry is used, and it counts only if its path exists on
			// disk.
			if (iterator.MoveNext())
			{
				string path = iterator.Current.GetAttribute("path", "");
				if (!String.IsNullOrEmpty(path) && File.Exists(path))
					returnValue = path;
			}
			return returnValue;
		}

		private string LocateDeploymentInfoPath()
		{
			string infoPath = null;

			// load the files information that was generated by the build system.
			XPathDocument filesInfo = DeployAction.LoadDocument(this.mFilesInfoPath);
			if (filesInfo != null)
			{
				// find the path to the wiki deployment information that was generated.
				infoPath = this.QueryDeploymentInfoPath(filesInfo);
			}
			return infoPath;
		}

		private XPathNodeIterator QueryPages()
		{
			XPathNodeIterator iterator = null;

			// locate the actual deployment information from the files information.
			string infoPath = this.LocateDeploymentInfoPath();
			if (!String.IsNullOrEmpty(infoPath))
			{
				// load the deployment info.
				XPathDocument document = DeployAction.LoadDocument(infoPath);
				if (document != null)
				{
					// query the pages to deploy.
					iterator = document.CreateNavigator().Select(PagesExpression);
				}
			}
			return iterator;
		}

		/// <summary>
		/// True when the page has no attachments; a fault from the server is rethrown after
		/// logging, other failures just clear the result and continue.
		/// </summary>
		private bool PutAttachments(ConfluenceClient client, string contentId, XPathNavigator pageNavigator)
		{
			bool bResult = true;

			XPathNodeIterator iterator = pageNavigator.Select(AttachmentsExpression);
			// Select is evaluated from the current page node, so this must be called while the
			// page iterator is still positioned on that page.
			if (iterator.Count > 0)
			{
				while (iterator.MoveNext())
				{
					string source = iterator.Current.GetAttribute("source", "");
					string name = iterator.Current.GetAttribute("name", "");
					string mime_type = iterator.Current.GetAttribute("mime-type", "");
					if (!String.IsNullOrEmpty(source) && !String.IsNullOrEmpty(name))
					{
						byte[] data = DeployAction.ReadAsBytes(source);
						if (data != null)
						{
							// the xmlrpc contains the 'fileName' 'contentType' and 'comment' values.
							XmlRpcStruct attachmentData = new XmlRpcStruct();
							try
							{
								attachmentData["fileName"] = name;
								attachmentData["contentType"] = mime_type;
								attachmentData["comment"] = string.Empty;

								XmlRpcStruct rpcAttachment = (object)client.AddAttachment(contentId, attachmentData, data) as XmlRpcStruct; // xmlrpc addAttachment.
								if (rpcAttachment != null)
								{
									Logger.Info(Properties.Resources.PutAttachmentSuccessFormat(contentId, name));
								}
								else
								{
									Logger.Error(Properties.Resources.PutAttachmentFailureFormat(contentId, name));
									bResult = false;
								}
							}
							catch (XmlRpcFaultException fault)
							{
								Logger.Error(Properties.Resources.PutAttachmentFailureFormat(contentId, name));
								throw fault;
							}
						}
						else
						{
							// unable to read, probably due to locked file or some deal.
							Logger.Error(Properties.Resources.AttachmentReadFailureFormat(source, name));
							bResult = false;
						}
					}
					else
					{
						// invalid source or name
						Logger.Error(Properties.Resources.InvalidAttachmentSourceOrNameFormat(source, name));
						bResult = false;
					}
				}
			}
			return bResult;
		}
		
		#endregion

		public bool Execute()
		{
			bool bResult = false;
			try
			{
				// query the pages.
				XPathNodeIterator iterator = this.QueryPages();
				if (iterator != null)
				{
					// create the confluence XML_RPC api client object.
					ConfluenceClient client = new ConfluenceClient(this.mConfiguration.WikiLocation, this.mConfiguration.SpaceKey, this.mConfiguration.ParentPage, this.mConfiguration.UserName, this.mConfiguration.UserPassword, this.mConfiguration.UseNameAndPassword);
					XmlRpcStruct[] remotePages = client.GetAllPages();

					// hash all the remote pages by name.
					Dictionary<string, XmlRpcStruct> remotePageHash = new Dictionary<string, XmlRpcStruct>(StringComparer.OrdinalIgnoreCase);
					foreach (XmlRpcStruct rpcPage in remotePages)
					{
						remotePageHash[(object)rpcPage["title"] as string] = rpcPage;
					}

					// find the parent page (which is used for the content nav.)
					XmlRpcStruct parentPage = null;
					if (!String.IsNullOrEmpty(this.mConfiguration.ParentPage))
					{
						if (remotePageHash.ContainsKey(this.mConfiguration.ParentPage))
						{
							parentPage = remotePageHash[this.mConfiguration.ParentPage];
						}
						else
						{ // auto-generate the parent page if not found.
							parentPage = new XmlRpcStruct();
							parentPage["space"] = this.mConfiguration.SpaceKey;
							parentPage["title"] = this.mConfiguration.ParentPage;
							parentPage["content"] = "Parent";

							// store the parent.
							parentPage = (object)client.StorePage(parentPage) as XmlRpcStruct;
							remotePageHash[(object)parentPage["title"] as string] = parentPage;
						}
					}
					// Set only after setup succeeds; from here each failing page clears it but the
					// loop keeps going.
					bResult = true;

					// deploy the pages...
					while (iterator.MoveNext())
					{
						// query arguments.
						string source = iterator.Current.GetAttribute("source", "");
						string name = iterator.Current.GetAttribute("name", "");
						string parent_page = iterator.Current.GetAttribute("parent", "");
						string labels = iterator.Current.GetAttribute("labels", "");
						string pageContent = null;

						// get the content of the page to be sent.
						if (String.IsNullOrEmpty(source))
							pageContent = string.Format("= {0} =", name);
						else
							pageContent = DeployAction.LoadPageContent(source);

						// put the page content to the wiki.
						if (!String.IsNullOrEmpty(pageContent) && !String.IsNullOrEmpty(name))
						{
							// put the page update.
							XmlRpcStruct page = null;
							try
							{
								// find the remote page to update.
								if (remotePageHash.ContainsKey(name))
								{
									page = remotePageHash[name];
								}
								else
								{
									page = new XmlRpcStruct();
									page["space"] = this.mConfiguration.SpaceKey;
									page["title"] = name;
								}

								// resolve the parent page. *prefer to use the task defined parent page if defined*.
								if (!String.IsNullOrEmpty(parent_page))
								{
									XmlRpcStruct parentPageStruct = null;
									if (remotePageHash.ContainsKey(parent_page))
									{
										parentPageStruct = (XmlRpcStruct)remotePageHash[parent_page];
									}
									else
									{
										// the parent page does not exist...
										parentPageStruct = new XmlRpcStruct();
										parentPageStruct["space"] = this.mConfiguration.SpaceKey;
										parentPageStruct["title"] = parent_page;
										parentPageStruct["content"] = "Parent";

										// store the parent.
										parentPageStruct = (object)client.StorePage(parentPageStruct) as XmlRpcStruct;
										remotePageHash[(object)parentPageStruct["title"] as string] = parentPageStruct;
									}
									// get the id of the parent page.
									if (parentPageStruct != null)
										page["parentId"] = parentPageStruct["id"];
								}
								else if (parentPage != null)
								{
									// use the parentPage that was defined from the configuration.
									page["parentId"] = parentPage["id"];
								}
								else if (page.ContainsKey("parentId"))
								{
									// remove the parentId.
									page.Remove("parentId");
								}
								page["content"] = pageContent;

								// set the page content... (through the xml_rpc)
								try
								{
									// A failed store leaves page null, which the check below turns
									// into a failure log and a false result.
									page = client.StorePage(page) as XmlRpcStruct;
									// Stored results are added back to the hash so later pages can
									// find this page as a parent.
									remotePageHash[(object)page["title"] as string] = page;
								}
								catch (Exception storeException)
								{
									page = null;
									Logger.Error(String.Format("Trapped an exception while storing page: {0}", name));
									for (Exception exception = storeException; exception != null; exception = exception.InnerException)
										Logger.Error(exception.Message);
								}
								if (page != null)
								{
									Logger.Info(Properties.Resources.PutPageSuccessFormat(name));

									// has a label definition.
									if (labels != string.Empty)
									{
										// apply the label to the page.
										if (client.AddLabelByName(labels, page["id"].ToString()))
										{
											Logger.Info(Properties.Resources.ApplyLableSuccessFormat(labels, name));
										}
										else
										{
											Logger.Error(Properties.Resources.ApplyLabelFailureFormat(labels, name));
											bResult = false;
										}
									}
								}
								else
								{
									Logger.Error(Properties.Resources.PutPageFailureFormat(name, source, name));
									bResult = false;
								}
							}
							catch (XmlRpcFaultException fault)
							{
								// Fault code 1 is treated as an unchanged page and logged as
								// information; any other fault ends the whole deployment through
								// the outer catch.
								if (fault.FaultCode == 1)
								{
									// there was no change to the page.
									Logger.Info(Properties.Resources.PutPageNoChangeFormat(name, source, name));
								}
								else
								{
									Logger.Error(Properties.Resources.PutPageFailureFormat(name, source, name));
									bResult = false;
									throw fault;
								}
							}

							// put the attachments.
							if (page != null)
							{
								bool attachmentResult = false;
								try
								{
									// iterator.Current is still on this page, which is what
									// PutAttachments requires.
									attachmentResult = this.PutAttachments(client, page["id"].ToString(), iterator.Current);
								}
								catch (Exception attachmentException)
								{
									Logger.Error(String.Format("Trapped an exception while storing page attachment: {0}", page["id"].ToString()));
									for (Exception exception = attachmentException; exception != null; exception = exception.InnerException)
										Logger.Error(exception.Message);
								}
								if (!attachmentResult)
									bResult = false;
							}
						}
						else
						{
							Logger.Error(Properties.Resources.PutPageArgumentsInvalidFormat(name, source));
							bResult = false;
						}
					}					
				}
				else
				{
					Logger.Error(String.Format(Properties.Resources.DeployInfoNotFound, this.mDeployInfoType));
					bResult = false;
				}
			}
			catch (Exception exception)
			{
				// log the exception stack here.
				for (Exception responsibleException = exception; responsibleException != null; responsibleException = responsibleException.InnerException)
					Logger.Error(responsibleException.Message);
				bResult = false;
			}
			return bResult;
		}

		#region Private Static Members

		/// <summary>
		/// The manifest elements must be in these exact namespace URIs or no pages or files are
		/// found.
		/// </summary>
		private static readonly string Files_Namespace = "urn:SyveTia-Engine-Files-Schema";
		private static readonly string Deploy_Namespace = "urn:SyveTia-Wiki-Confluence-Deployment-Schema";

		private static XPathExpression smPagesExpression;
		private static XPathExpression smAttachmentsExpression;

		#endregion

		#region Private Members

		private SyveTia.Deploy.Confluence.Configuration.Configuration mConfiguration;
		private string mDeployInfoType;
		private string mFilesInfoPath;
		private XPathExpression mDeplyInfoExpression;

		#endregion
	}
}
