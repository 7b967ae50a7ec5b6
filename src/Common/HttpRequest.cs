/*
 * Sends a synchronous HTTP GET or POST with string parameters and returns the whole response body
 * as text. The four public methods differ only in the HTTP method and whether an OAuth object is
 * passed, and all of them call MakeRequest. GET puts URL-encoded parameters in the query string,
 * while POST writes them as a form body. The OAuth object gets the same parameter dictionary
 * before it adds itself to the request. Credentials are attached only when supplied.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using WELVOVIO.Framework.Core.Extensions;

#endregion

namespace WELVOVIO.Framework.Core.Common
{
    public class HttpRequest
    {
        /// <summary>
        /// Calls a URL using the GET HTTP Method
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public static string Get(string url, Dictionary<string, string> parameters, NetworkCredential credentials = null)
        {
            return MakeRequest(url, HttpType.Get, parameters, credentials);
        }

        /// <summary>
        /// Calls a URL using the GET HTTP Method
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="oAuth">The OAuth signature and parameters to include with the GET request.</param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public static string GetWithOAuth(string url, Dictionary<string, string> parameters, OAuth oAuth, NetworkCredential credentials = null)
        {
            return MakeRequest(url, HttpType.Get, parameters, credentials, oAuth);
        }

        /// <summary>
        /// Calls a URL using the POST HTTP Method
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public static string Post(string url, Dictionary<string, string> parameters, NetworkCredential credentials = null)
        {
            return MakeRequest(url, HttpType.Post, parameters, credentials);
        }

        /// <summary>
        /// Calls a URL using the POST HTTP Method
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="oAuth"></param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public static string PostWithOAuth(string url, Dictionary<string, string> parameters, OAuth oAuth, NetworkCredential credentials = null)
        {
            return MakeRequest(url, HttpType.Post, parameters, credentials, oAuth);
        }

        private static string MakeRequest(string url, HttpType type, Dictionary<string, string> parameters, NetworkCredential credentials, OAuth oAuth = null)
        {
            var returnString = string.Empty;

            string dataUrl = string.Empty;
            var query = new StringBuilder();
            HttpWebRequest httpReq = null;
            byte[] bytes;

            // A GET URL without a query part gets a '?' so parameters can follow. A URL that
            // already has one keeps it.
            if (type == HttpType.Get && url.Contains("?") == false)
            { url += "?"; }

            switch (type)
            {
                case HttpType.Get:
                    // Each pair becomes key=value& with only the value URL-encoded; keys are sent
                    // as given.
                    parameters.ForEach(kv => query.AppendFormat("{0}={1}&", kv.Key, kv.Value.UrlEncode()));

                    // When the URL already had a query, a leading & joins the new pairs. For
                    // example, a.com/x?p=1 becomes a.com/x?p=1&k=v. With no parameters, a.com/x
                    // ends as a.com/x?.
                    if (url.EndsWith("?") == false)
                    { query.Insert(0, "&"); }

                    // TrimEnd drops the final '&' left by the loop.
                    dataUrl = url + query.ToString().TrimEnd('&');
                    httpReq = System.Net.WebRequest.Create(dataUrl).As<HttpWebRequest>();
                    httpReq.Method = "GET";
                    if (oAuth.IsNotNull())
                    {
                        // Parameters are assigned before AddToRequest so that call sees this
                        // request's values. The OAuth object is changed in place and keeps them
                        // afterwards.
                        oAuth.Parameters = parameters;
                        oAuth.AddToRequest(httpReq);
                    }

                    if (credentials.IsNotNull())
                    {
                        httpReq.Credentials = credentials;
                    }

                    break;

                case HttpType.Post:
                    dataUrl = url + parameters.ToPostString();

                    // ASCII encoding gives one byte per character, so bytes.Length is the exact
                    // ContentLength set below.
                    bytes = new ASCIIEncoding().GetBytes(parameters.ToPostString());

                    httpReq = System.Net.WebRequest.Create(url).As<HttpWebRequest>();
                    httpReq.Method = "POST";
                    if (oAuth.IsNotNull())
                    {
                        oAuth.Parameters = parameters;
                        oAuth.AddToRequest(httpReq);
                    }
                    // ContentLength and ContentType must be set before GetRequestStream opens the
                    // body, because HttpWebRequest rejects header changes once writing has begun.
                    httpReq.ContentLength = bytes.Length;
                    httpReq.ContentType = "application/x-www-form-urlencoded";

                    if (credentials.IsNotNull())
                    {
                        httpReq.Credentials = credentials;
                    }

                    using (var stream = httpReq.GetRequestStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                        stream.Close();
                    }
                    break;

            }

            // For both methods the response is read here. HTTP error statuses come out of
            // GetResponse as WebException and are not caught, so they reach the caller.
            var httpRes = httpReq.GetResponse().As<HttpWebResponse>();
            using (Stream httpResStream = httpRes.GetResponseStream())
            {
                // StreamReader picks the text encoding from a byte-order mark or defaults to
                // UTF-8, and ignores any charset in the response headers.
                using (var sr = new StreamReader(httpResStream))
                {
                    returnString = sr.ReadToEnd();
                    sr.Close();
                }
            }

            return returnString;
        }
    }
}
