/*
 * Wraps an HttpConnector so that each Get, Post, Put or Delete call passes its response to
 * SetActiveResponse. That method closes the previous response, stores the new one and reads its
 * whole body as UTF-8 text into ActiveResponseString. Callers read a request's result through the
 * two properties right after the call, before the next request replaces them. EscapeParams builds
 * the form-urlencoded body text that Post and Put send.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace SyveTia.License.Client
{
    // ============================================================================
    /// <summary>
    /// One HTTP conversation with the license server: each request replaces the active response,
    /// whose body is read once and kept as text. Cookies carry over between requests.
    /// </summary>
    internal class Agent
    {
        public Agent(string userAgent)
        {
            mConnector = new HttpConnector(userAgent);
        }

        // ------------------------------------------------------------------------
        /// <summary>
        /// Null when no response was received.
        /// </summary>
        public HttpWebResponse ActiveResponse
        {
            get { return mActiveResponse; }
        }

        public string ActiveResponseString
        {
            get { return mActiveResponseString; }
        }

        // ------------------------------------------------------------------------
        public void Get(Uri uri)
        {
            SetActiveResponse(mConnector.Get(uri));
        }

        public void Post(Uri uri, string data, string contentType)
        {
            SetActiveResponse(mConnector.Post(uri, data, contentType));
        }

        public void Put(Uri uri, string data, string contentType)
        {
            SetActiveResponse(mConnector.Put(uri, data, contentType));
        }

        public void Delete(Uri uri)
        {
            SetActiveResponse(mConnector.Delete(uri));
        }

        // ------------------------------------------------------------------------
        /// <summary>
        /// Form-urlencodes the parameters as name=value pairs joined by '&amp;'.
        /// </summary>
        static public string EscapeParams(Dictionary<string, string> parameters)
        {
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                // The separator goes only between pairs, so {a:"1", b:"x y"} gives "a=1&b=x%20y"
                // with no leading or trailing '&'.
                if (body.Length > 0)
                {
                    body.Append('&');
                }
                body.Append(Uri.EscapeDataString(parameter.Key));
                body.Append('=');
                // A null value is sent as an empty value, so the pair still appears as "name=".
                body.Append(Uri.EscapeDataString(parameter.Value ?? string.Empty));
            }
            return body.ToString();
        }

        // Private --------------------------------------------------------------
        private void SetActiveResponse(HttpWebResponse response)
        {
            // The previous response is closed before it is replaced, so only one response is held
            // open at a time.
            if (mActiveResponse != null)
            {
                mActiveResponse.Close();
            }
            mActiveResponse = response;
            // The text is cleared first, so a null response leaves ActiveResponseString null
            // rather than keeping the previous body.
            mActiveResponseString = null;

            if (response != null)
            {
                // The body is read to the end here and its stream is disposed, so the stream
                // cannot be read again later; use ActiveResponseString instead.
                using (Stream stream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    mActiveResponseString = reader.ReadToEnd();
                }
            }
        }

        private HttpConnector mConnector;
        private HttpWebResponse mActiveResponse;
        private string mActiveResponseString;
    }
}
