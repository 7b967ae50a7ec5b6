/*
 * Tests the HttpRequest helpers against a real HttpListener, checking what actually arrives:
 * method, path, query, form body and the OAuth header. Serve picks a free port, starts the
 * listener, runs the client call on another task and answers "ok", which the helper must return.
 * One OAuth test recomputes the signature from the received request; another compares against a
 * known signature made with a fixed timestamp and nonce.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using WELVOVIO.Framework.Core.Common;
using Xunit;
using HttpRequest = WELVOVIO.Framework.Core.Common.HttpRequest;

namespace WELVOVIO.Framework.Core.Tests
{
    public class HttpRequestTests
    {
        // "a" and "a1" sort differently by name than as "name=value" text.
        static readonly Dictionary<string, string> Args = new Dictionary<string, string> { { "a", "x y&z" }, { "a1", "2" } };

        // Runs call(root) against a one-shot listener on 127.0.0.1; gives the request it got and its body.
        static HttpListenerRequest Serve(Func<string, string> call, out string body)
        {
            // Binding a TcpListener to port 0 finds a free port; it is released so HttpListener
            // can take the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            try
            {
                var got = listener.GetContextAsync();
                var reply = Task.Run(() => call(root));
                // If the client task ends before any request arrives, Wait raises its exception
                // instead of leaving got.Result to block forever.
                if (Task.WaitAny(got, reply) == 1) reply.Wait();
                var context = got.Result;
                // The body is read before replying, since the client is still waiting for the
                // response.
                body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var ok = Encoding.ASCII.GetBytes("ok");
                context.Response.OutputStream.Write(ok, 0, ok.Length);
                context.Response.Close();
                // The helper must return the response text.
                Assert.Equal("ok", reply.Result);
                return context.Request;
            }
            finally { listener.Close(); }
        }

        [Theory]
        [InlineData("api", true)]
        [InlineData("api?key=1", true)]
        [InlineData("api/", false)]
        public void GetSendsTheParametersInTheQuery(string path, bool withArgs)
        {
            // "api?key=1" checks that parameters join an existing query; "api/" with an empty
            // dictionary checks that nothing extra is added.
            var request = Serve(root => HttpRequest.Get(root + path, withArgs ? Args : new Dictionary<string, string>()), out _);
            var query = HttpUtility.ParseQueryString(request.Url.Query);
            Assert.Equal("GET", request.HttpMethod);
            Assert.Equal("/" + path.Split('?')[0], request.Url.AbsolutePath);
            // "x y&z" only survives the round trip if its space and ampersand were encoded.
            Assert.Equal(withArgs ? "x y&z" : null, query["a"]);
            Assert.Equal(path.Contains("key") ? "1" : null, query["key"]);
        }

        [Fact]
        public void PostSendsTheParametersAsAFormBody()
        {
            var request = Serve(root => HttpRequest.Post(root + "api", Args), out var body);
            Assert.Equal("POST", request.HttpMethod);
            Assert.Equal("application/x-www-form-urlencoded", request.ContentType);
            Assert.Equal("x y&z", HttpUtility.ParseQueryString(body)["a"]);
        }

        [Theory]
        [InlineData("POST", "api")]
        [InlineData("GET", "api?key=1")]
        public void WithOAuthTheSignatureFitsTheRequestSent(string method, string path)
        {
            // The consumer secret contains "&", so the signing key has to percent-encode it.
            var oAuth = new OAuth("ck", "c&s", "tk", "ts");
            var request = Serve(root => method == "GET" ? HttpRequest.GetWithOAuth(root + path, Args, oAuth) : HttpRequest.PostWithOAuth(root + path, Args, oAuth), out var body);
            var header = request.Headers["Authorization"];
            Assert.StartsWith("OAuth ", header);

            // RFC 5849 section 3.4 worked out again from what the server got: query, form body and header.
            var all = HttpUtility.ParseQueryString(request.Url.Query.TrimStart('?') + "&" + body + "&" + header.Substring(6).Replace("\"", "").Replace(",", "&"));
            var signature = all["oauth_signature"];
            all.Remove("oauth_signature");
            Func<string, string> e = Uri.EscapeDataString;
            // Pairs are encoded, then sorted ordinally by name and then by the whole text. Sorting
            // the plain text would put "a1=2" before "a=x%20y%26z", because '1' sorts before '='.
            var pairs = all.AllKeys.Where(k => k != null).SelectMany(k => all.GetValues(k), (k, v) => e(k) + "=" + e(v))
                .OrderBy(p => p.Split('=')[0], StringComparer.Ordinal).ThenBy(p => p, StringComparer.Ordinal);
            // Base string: the method, the URL without its query, and the parameter string, each
            // percent-encoded and joined by "&".
            var text = request.HttpMethod + "&" + e(request.Url.GetLeftPart(UriPartial.Path)) + "&" + e(string.Join("&", pairs));
            // The key is the encoded consumer secret "c%26s", then "&", then the token secret
            // "ts".
            var hash = new HMACSHA1(Encoding.ASCII.GetBytes("c%26s&ts")).ComputeHash(Encoding.ASCII.GetBytes(text));
            Assert.Equal(Convert.ToBase64String(hash), signature);
        }

        [Fact]
        public void OAuthGivesTheRfc5849Signature()
        {
            var request = (HttpWebRequest)WebRequest.Create("http://photos.example.net/photos");
            new OAuth("dpf43f3p2l4k3l03", "kd94hf93k423kf44", "nnch734d00sl2jdk", "pfkkdhi9sl3r4s00")
            {
                // A fixed timestamp and nonce make the signature deterministic, so it can be
                // compared with a known value.
                Timestamp = "137131202",
                Nonce = "chapoH",
                Parameters = new Dictionary<string, string> { { "file", "vacation.jpg" }, { "size", "original" } }
            }.AddToRequest(request);
            Assert.Contains("oauth_signature=\"MdpQcU8iPSUjWoN%2FUDMsK2sui9I%3D\"", request.Headers["Authorization"]);
        }
    }
}
