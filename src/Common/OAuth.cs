#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using WELVOVIO.Framework.Core.Extensions;

#endregion

namespace WELVOVIO.Framework.Core.Common
{
    /// <summary>
    /// Signs a request with OAuth 1.0a HMAC-SHA1 (RFC 5849).
    /// </summary>
    public class OAuth
    {
        #region Properties

        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }
        /// <summary>
        /// Made fresh for each request when not given.
        /// </summary>
        public string Nonce { get; set; }
        /// <summary>
        /// The request's parameters (query or form body), signed beside the oauth_* ones.
        /// </summary>
        public Dictionary<string, string> Parameters { get; set; }
        /// <summary>
        /// Seconds since 1970-01-01 UTC; made fresh for each request when not given.
        /// </summary>
        public string Timestamp { get; set; }
        public string Token { get; set; }
        public string TokenSecret { get; set; }

        #endregion

        #region Construction

        public OAuth(string consumerKey, string consumerSecret, string token, string tokenSecret)
        {
            ConsumerKey = consumerKey;
            ConsumerSecret = consumerSecret;
            Token = token;
            TokenSecret = tokenSecret;
            Parameters = new Dictionary<string, string>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Signs the request and sets its Authorization header. The signed parameters are the oauth_* ones,
        /// Parameters and the pairs of the request's query that Parameters does not already hold.
        /// </summary>
        /// <param name="request"></param>
        public void AddToRequest(HttpWebRequest request)
        {
            var oauth = new Dictionary<string, string>
            {
                { "oauth_consumer_key", ConsumerKey },
                { "oauth_nonce", Nonce ?? Guid.NewGuid().ToString("N") },
                { "oauth_signature_method", "HMAC-SHA1" },
                { "oauth_timestamp", Timestamp ?? ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() }
            };
            if (Token.IsNotNullOrEmpty())
            { oauth.Add("oauth_token", Token); }

            var uri = request.RequestUri;
            var baseUri = uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant() + (uri.IsDefaultPort ? "" : ":" + uri.Port) + uri.AbsolutePath;
            var pairs = oauth.Concat(Parameters ?? new Dictionary<string, string>()).ToList();
            var query = HttpUtility.ParseQueryString(uri.Query);
            pairs.AddRange(query.AllKeys.Where(k => k != null).SelectMany(k => query.GetValues(k), (k, v) => new KeyValuePair<string, string>(k, v)).Where(kv => !pairs.Contains(kv)).ToList());
            var normalized = string.Join("&", pairs
                .Select(kv => new KeyValuePair<string, string>(kv.Key.UrlEncode(), kv.Value.UrlEncode()))
                .OrderBy(kv => kv.Key, StringComparer.Ordinal).ThenBy(kv => kv.Value, StringComparer.Ordinal)
                .Select(kv => kv.Key + "=" + kv.Value));
            var baseString = request.Method.ToUpperInvariant() + "&" + baseUri.UrlEncode() + "&" + normalized.UrlEncode();

            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(ConsumerSecret.UrlEncode() + "&" + TokenSecret.UrlEncode())))
            { oauth.Add("oauth_signature", Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)))); }

            request.Headers[HttpRequestHeader.Authorization] = "OAuth " + string.Join(",", oauth.Select(kv => string.Format("{0}=\"{1}\"", kv.Key.UrlEncode(), kv.Value.UrlEncode())));
        }

        #endregion
    }
}
