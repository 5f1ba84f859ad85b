using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Text;

namespace SyveTia.Deploy.MediaWiki.Client
{
	/// <summary>
	/// Provide helper functions required to make HTTP requests and receive the related HTTP
	/// responses.
	/// </summary>
	public class HttpConnector
	{
		/// <summary>
		/// Type representing an instance of the write iterator that writes contents into the
		/// stream to be uploaded to the HTTP location.
		/// </summary>
		/// <param name="writer">Reference to the stream to be used by the iterator to write into.</param>
		public delegate void UploadIterator(Stream writer);

		#region Data Members

		/// <summary>
		/// Sent as the User-Agent on every request this connector makes.
		/// </summary>
		private static readonly string USERAGENT = "SyveTiaWikiClient/0.1";

		/// <summary>
		/// One cookie jar shared by every request, so session cookies from a login carry over to
		/// later calls.
		/// </summary>
		private CookieContainer mCookies;
		private bool mbDebug;

		#endregion

		/// <summary>
		/// Accepts a server certificate only when the platform reported no policy errors.
		/// </summary>
		public static bool TrustAllCertificates(
           object sender,
           System.Security.Cryptography.X509Certificates.X509Certificate certificate,
           System.Security.Cryptography.X509Certificates.X509Chain chain,
           System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
		}


		/// <summary>
		/// Default constructor.
		/// </summary>
		public HttpConnector()
		{
			mCookies = new CookieContainer();
		}

		/// <summary>
		/// Constructor that specifies whether connector should output debugging data.
		/// </summary>
		/// <param name="debug"></param>
		public HttpConnector(bool debug) : this() {
			mbDebug = debug;
		}


		/// <summary>
		/// Make a HTTP GET request.
		/// </summary>
		/// <param name="getUri">The URI of the request.</param>
		/// <returns>The response as a HttpWebResponse object.</returns>
		public HttpWebResponse Get(Uri getUri) {
			// This sets a process-wide callback, so it affects every HTTPS request in the
			// application, not just this one.
			ServicePointManager.ServerCertificateValidationCallback =
				new System.Net.Security.RemoteCertificateValidationCallback(TrustAllCertificates);
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(getUri);
			request.CookieContainer = mCookies;
			request.Method = "GET";
			request.UserAgent = USERAGENT;
			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			// Response cookies are copied into the shared container so the next request sends them
			// back.
			foreach (Cookie cookie in response.Cookies) {
				mCookies.Add(cookie);
			}
			return response;
		}

		/// <summary>
		/// Make a HTTP POST request with upload stream.
		/// </summary>
		/// <param name="postUri">The URI of the request.</param>
		/// <param name="contentType">The media type details describing the stream to be uploaded.</param>
		/// <param name="contentLength">The content length in octets of the stream to be uploaded.</param>
		/// <param name="writeIterator">The iterator to be called in order to write the input
		///  stream's buffer into the output stream.</param>
		/// <returns>The response as a HttpWebResponse object.</returns>
		public HttpWebResponse Post(
			Uri postUri,
			string contentType,
			long contentLength,
			UploadIterator writeIterator
		) {
			// Content length must match the bytes writeIterator writes, or the request fails.
			System.Net.ServicePointManager.ServerCertificateValidationCallback =
				new System.Net.Security.RemoteCertificateValidationCallback(TrustAllCertificates);
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(postUri);
			request.CookieContainer = mCookies;
			request.Method = "POST";
			request.UserAgent = USERAGENT;
			request.ContentType = contentType;
			request.ContentLength = contentLength;
			// The request stream must be written and closed before GetResponse is called.
			using (Stream writer = request.GetRequestStream()) {
				writeIterator(writer);
				writer.Close();
			}
			return (HttpWebResponse)request.GetResponse();
		}
		
		/// <summary>
		/// Posts queryString form-encoded to the API. Returns a parsed XmlDocument when the reply
		/// is text/xml, otherwise a StreamReader over the body. The caller owns that reader.
		/// </summary>
		public MediaWikiResponse MakeApiCall(Uri apiUri, string queryString) {
			MediaWikiResponse mwResponse = new MediaWikiResponse();
			HttpWebRequest request;
			HttpWebResponse response = null;
			System.Net.ServicePointManager.ServerCertificateValidationCallback =
				new System.Net.Security.RemoteCertificateValidationCallback(TrustAllCertificates);
			request = (HttpWebRequest)WebRequest.Create(apiUri);
			request.CookieContainer = mCookies;
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
			request.UserAgent = USERAGENT;
			// ContentLength counts UTF-8 bytes, not characters; for example "t=é" is 3 characters
			// but 4 bytes.
			byte[] bytes = new UTF8Encoding().GetBytes(queryString);
			request.ContentLength = bytes.Length;
			using (Stream writer = request.GetRequestStream()) {
				writer.Write(bytes, 0, bytes.Length);
				writer.Close();
			}
			try{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException webExc) {
				// In debug mode the error body is written to the log file before the exception is
				// rethrown. Each write replaces the file's earlier contents.
				if (mbDebug && webExc.Response != null) {
					using (StreamWriter logwrite = new StreamWriter(Site.LogEventFileName)) {
						using (StreamReader streamReader = 
							new StreamReader(webExc.Response.GetResponseStream()) ){
							logwrite.Write(streamReader.ReadToEnd());
						}
					}
				}
				throw webExc;
			}

			foreach (Cookie cookie in response.Cookies) {
				mCookies.Add(cookie);
			}

			// A reply without a Content-Type header makes this indexer return null and throw.
			if (response.Headers["Content-Type"].IndexOf("text/xml") > -1) {
				try {
					XmlDocument document = new XmlDocument();
					using (StreamReader stream = new StreamReader(response.GetResponseStream())) {
						string responseAsString = stream.ReadToEnd();
						// Leading whitespace before the XML declaration would make LoadXml fail,
						// so the text is trimmed first.
						responseAsString = responseAsString.Trim();
						try {
							document.LoadXml(responseAsString);
							if (mbDebug) {
								document.Save(Site.LogEventFileName);
							}
						}
						catch (Exception loadXmlEx) {
							// The raw text is passed along so the log shows what failed to parse.
							// The outer catch then wraps this exception a second time.
							throw new LoadApiResultException(loadXmlEx, responseAsString);
						}
					}
					mwResponse.Document = document;
				}
				catch (Exception exc) {
					throw new LoadApiResultException(exc);
				}
			} else if (mbDebug) {
				// In debug mode the body is copied to the log file and read back from there,
				// because the network stream can only be read once.
				string fileName = Site.LogEventFileName;
				using (StreamWriter logwrite = new StreamWriter(fileName)) {
					using (StreamReader streamReader = new StreamReader(response.GetResponseStream())) {
						logwrite.Write(streamReader.ReadToEnd());
					}
				}
				mwResponse.Document = new StreamReader(fileName);
			} else {
				mwResponse.Document = new StreamReader(response.GetResponseStream());
				return mwResponse;
			}
			// The non-debug branch returns before this point, because closing the response would
			// close the stream its StreamReader reads from.
			response.Close();
			return mwResponse;
		}

	}
}
