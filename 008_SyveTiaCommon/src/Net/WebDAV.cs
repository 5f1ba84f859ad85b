using System;
using System.Text;
using System.IO;
using System.Net;

namespace SyveTia.Common.Net
{
	/// <summary>
	/// Summary description for WebDAV.
	/// </summary>
	public class WebDAV
	{
		private string mUser;
		private string mPass;
		private string mServerURL;
		private bool mResult;
		public bool Result { get { return mResult; } }
		public delegate void DelegatePercentComplete(int percent);
		public delegate void DelegateComplete(bool result, string msg);
		public DelegatePercentComplete PercentComplete;
		public DelegateComplete Complete;
		private WebRequest mWebRequest;

		public WebDAV(string server, string user, string pass)
		{
			mUser = user;
			mPass = pass;
			mServerURL = server;
		}

		public void Abort()
		{
			if(mWebRequest != null)
			{
				mWebRequest.Abort();
			}
		}

		private WebRequest CreateRequest(string url, string method)
		{
			WebRequest webRequest = WebRequest.Create(url);
			if((string.Empty != mUser) || (string.Empty != mPass))
			{
				webRequest.Credentials = new NetworkCredential(mUser,mPass);
			}
			if(string.Empty != method)
			{
				webRequest.Method = method;
			}
			return webRequest;
		}

		public bool GetPage(out string text)
		{
			// Kept in a field so Abort from another thread can cancel it; cleared in finally once
			// the call ends.
			mWebRequest = CreateRequest(mServerURL,string.Empty);

			/* Create a stream for performing regular I/O operations.*/
			Stream fs = null;

			byte[] bytes = new byte[1024];
			string resString;

			// Build a string containing all the response data.
			StringBuilder responseString = new StringBuilder();
			// The decoder keeps state between reads, so a multi-byte character split across
			// 1024-byte chunks is still decoded whole.
			Decoder encoding = new UTF8Encoding().GetDecoder();
			char[] chars = new char[new UTF8Encoding().GetMaxCharCount(1024)];
			mResult = false;
		
			try
			{
				// Use the GetWebresponse method to ascertain success or failure.
				fs = mWebRequest.GetResponse().GetResponseStream();
		
				while (true) 
				{
					int i = fs.Read(bytes, 0, 1024);
					if(i <= 0  )
					{
						break;
					}
					int n = encoding.GetChars(bytes, 0, i, chars, 0);
					resString = new string(chars, 0, n);
					responseString.Append(resString);
				}

				fs.Close();
				mResult = true;
			}
			catch(System.Net.WebException E)
			{

				mResult = false;
				responseString.Append(E.Message);
			}
			finally
			{
				mWebRequest = null;
			}
			text = responseString.ToString();
			if(Complete != null)
			{
				// Complete runs on the caller's thread before GetPage returns.
				Complete(mResult,text);
			}
			return mResult;
		} 

		public void SendFile(string file)
		{
			string msg = string.Empty;
			mResult = false;
			try
			{
				// Only the file name is resolved against the server URL; a base ending in "dav/"
				// gives "dav/a.txt", but without the trailing slash "dav" is replaced.
				string sFile = Path.GetFileName(file);
				FileInfo fi = new FileInfo(file);
				//Create a uri
				Uri uri = new Uri(new Uri(mServerURL),sFile);
				// create a http request that will 
				// point to the remote uri
				mWebRequest = CreateRequest(uri.AbsoluteUri,"PUT");
				//OPTIONAL - this verifies the content length on the server
				mWebRequest.ContentLength = fi.Length;
				using (BinaryWriter bwNewFile = 
						   new BinaryWriter(mWebRequest.GetRequestStream()))	
				using (FileStream stmFile = 
						   new FileStream(file,FileMode.Open,FileAccess.Read))
				{
					byte[] bytBuffer= new byte[65536];
					int length = stmFile.Read(bytBuffer,0,65536);
					int iSent=0;
					while(length > 0)
					{
						iSent+=length;
						if(PercentComplete != null)
						{
							// 100L keeps the product in long so large files do not overflow int,
							// e.g. 65536 of 200000 bytes gives 32. An empty file never enters the
							// loop, so there is no division by zero.
							PercentComplete((int)(100L * iSent / fi.Length));
						}
						bwNewFile.Write(bytBuffer,0,length);
						length = stmFile.Read(bytBuffer,0,65536);
					}
				}
				// The upload is sent when the using block closes the request stream; GetResponse
				// then throws on an error status, leaving mResult false.
				mWebRequest.GetResponse().Close();
				mResult = true;
			}
			catch(Exception e)
			{
				msg = e.Message;
			}
			finally
			{
				mWebRequest = null;
			}
			if(Complete != null)
			{
				Complete(mResult,msg);
			}
		}
	}
}
