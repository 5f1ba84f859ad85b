/*
 * Sends GET, POST, PUT and DELETE requests through HttpWebRequest and returns the raw
 * HttpWebResponse, or null when no response could be obtained. Each instance creates one
 * CookieContainer. GET, POST and PUT requests send its cookies, and the cookies their responses
 * return are added back into it, so a cookie set by one call goes out on later calls through the
 * same connector. No exception leaves these methods: each logs the message of the exception and of
 * every inner exception to the user log, then returns whatever response it already had.
 */
using System;
using System.Net;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Diagnostics;
using SyveTia.Common.Logging;

namespace SyveTia.License.Client
{
    // ============================================================================
    internal class HttpConnector
    {
        /// <summary>
        /// The user agent is applied to GET, POST and PUT requests. The cookie container starts
        /// empty and lasts as long as this connector.
        /// </summary>
        public HttpConnector(string userAgent)
        {
            mUserAgent = userAgent;
            mCookies = new CookieContainer();
        }

        // ------------------------------------------------------------------------
        public HttpWebResponse Get(Uri getUri)
        {
            HttpWebResponse httpResp = null;
            try
            {
                httpResp = null;
                HttpWebRequest httpReq = HttpWebRequest.Create(getUri) as HttpWebRequest;

                httpReq.Method = "GET";
                httpReq.KeepAlive = true;
                httpReq.UserAgent = mUserAgent;
                httpReq.CookieContainer = mCookies;

                try
                {
                    // A WebException for an error status such as 404 or 500 still carries the
                    // server's response, so taking ex.Response hands that status to the caller
                    // instead of null. A failure with no response at all, such as an unreachable
                    // host, leaves httpResp null.
                    httpResp = httpReq.GetResponse() as HttpWebResponse;
                }
                catch (WebException ex)
                {
                    httpResp = ex.Response as HttpWebResponse;
                    Common.Logging.Log.User.Error(ex.Message);
                }


                if (httpResp != null)
                {
                    Common.Logging.Log.Debug.Info(string.Format("GET: {0} - {1}", getUri, httpResp.StatusCode.ToString()));
                    // Copying response cookies into the shared container carries session state
                    // from this call into the next request made through this instance.
                    foreach (Cookie cookie in httpResp.Cookies)
                    {
                        mCookies.Add(cookie);
                    }
                }
            }
            catch (Exception ex)
            {                
                // Walks the whole exception chain so that wrapped causes are logged, not just the
                // outer message.
                Exception innerEx = ex;
                while (innerEx != null)
                {
                    Common.Logging.Log.User.Error(innerEx.Message);                    
                    innerEx = innerEx.InnerException;
                }
            }

            // The caller receives the open response and is responsible for disposing it to release
            // the connection.
            return httpResp;
        }


        // ------------------------------------------------------------------------
        public HttpWebResponse Post(Uri postUri, string data, string contentType)
        {
            HttpWebResponse httpResp = null;

            try
            {
                HttpWebRequest httpReq = HttpWebRequest.Create(postUri) as HttpWebRequest;

                // The body is encoded before the request is set up so that ContentLength is the
                // byte count rather than the character count. For example, "é" is one character
                // but two UTF-8 bytes.
                var utarr = Encoding.UTF8.GetBytes(data);
                httpReq.Method = "POST";
                httpReq.KeepAlive = false;
                httpReq.UserAgent = mUserAgent;
                httpReq.ContentType = contentType;
                httpReq.ContentLength = utarr.Length;
                httpReq.CookieContainer = mCookies;

                // The body has to be written and the stream closed before GetResponse is called;
                // the using block does the closing.
                using (Stream s = httpReq.GetRequestStream())
                {
                    s.Write(utarr, 0, utarr.Length);
                }

                // Unlike Get, there is no inner WebException handler here, so an error status
                // makes GetResponse throw. The method then logs the error and returns null instead
                // of the error response.
                httpResp = httpReq.GetResponse() as HttpWebResponse;
                Common.Logging.Log.Debug.Info(string.Format("POST: {0} - {1}", postUri, httpResp.StatusCode.ToString()));


                foreach (Cookie cookie in httpResp.Cookies)
                {
                    mCookies.Add(cookie);
                }
            }
            catch (Exception ex)
            {
                Exception innerEx = ex;
                while (innerEx != null)
                {
                    Common.Logging.Log.User.Error(innerEx.Message);
                    innerEx = innerEx.InnerException;
                }
            }
            
            return httpResp;
        }

        // ------------------------------------------------------------------------
        public HttpWebResponse Put(Uri putUri, string data, string contentType)
        {
            HttpWebResponse httpResp = null;

            try
            {
                HttpWebRequest httpReq = HttpWebRequest.Create(putUri) as HttpWebRequest;

                var utarr = Encoding.UTF8.GetBytes(data);
                httpReq.Method = "PUT";
                httpReq.KeepAlive = false;
                httpReq.UserAgent = mUserAgent;
                httpReq.ContentType = contentType;
                httpReq.ContentLength = utarr.Length;
                httpReq.CookieContainer = mCookies;

                using (var putData = httpReq.GetRequestStream())
                {
                    putData.Write(utarr, 0, utarr.Length);
                }

                // As in Post, an HTTP error status ends in the catch below and produces a null
                // return.
                httpResp = httpReq.GetResponse() as HttpWebResponse;
                Common.Logging.Log.Debug.Info(string.Format("PUT: {0} - {1}", putUri, httpResp.StatusCode.ToString()));


                foreach (Cookie cookie in httpResp.Cookies)
                {
                    mCookies.Add(cookie);
                }
            }
            catch (Exception ex)
            {
                Exception innerEx = ex;
                while (innerEx != null)
                {
                    Common.Logging.Log.User.Error(innerEx.Message);
                    innerEx = innerEx.InnerException;
                }
            }
            
            return httpResp;
        }

        // ------------------------------------------------------------------------
        public HttpWebResponse Delete(Uri deleteUri)
        {
            HttpWebResponse httpResp = null;

            try
            {
                HttpWebRequest httpReq = HttpWebRequest.Create(deleteUri) as HttpWebRequest;

                httpReq.Method = "DELETE";
                // This request is sent without the user agent or the cookie container, and the
                // cookies in its response are not stored.
                httpResp = httpReq.GetResponse() as HttpWebResponse;
                Common.Logging.Log.Debug.Info(string.Format("DELETE: {0} - {1}", deleteUri, httpResp.StatusCode.ToString()));
            }
            catch (Exception ex)
            {
                Exception innerEx = ex;
                while (innerEx != null)
                {
                    Common.Logging.Log.User.Error(innerEx.Message);
                    innerEx = innerEx.InnerException;
                }
            }

            return httpResp;
        }


        // Private --------------------------------------------------------------
        private string mUserAgent;
        private CookieContainer mCookies;
    }
}
