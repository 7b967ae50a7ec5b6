/*
 * Tests navigation, authentication and session helpers from the Web namespace. Load writes a small
 * navigation tree to a temp file: Home holds A, B and C, C holds D, and a hidden Blog point uses
 * URL-rewrite titles. The session tests put a hand-built session into HttpContext.Current, and
 * Dispose clears that static after each test so it does not leak into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using WELVOVIO.Framework.Core.Extensions;
using WELVOVIO.Framework.Core.Web;
using Xunit;

namespace WELVOVIO.Framework.Core.Tests
{
    public class WebTests : IDisposable
    {
        class User : IAuthenticationUser
        {
            public int ID { get; set; }
            public string Email { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Password { get; set; }
            public string Username { get; set; }
            /// <summary>
            /// Only the password "pw" logs in; anything else is an invalid password.
            /// </summary>
            public AuthenticationStatus Login() => Password == "pw" ? AuthenticationStatus.Success : AuthenticationStatus.InvalidPassword;
        }

        class TestPage : AuthenticationPage
        {
            /// <summary>
            /// OnInit is protected; this runs the page's start-up logic without a request pipeline.
            /// </summary>
            public void Start() => OnInit(EventArgs.Empty);
        }

        /// <summary>
        /// xUnit disposes the instance after each test, so the context is reset every time.
        /// </summary>
        public void Dispose() => HttpContext.Current = null;

        static Navigation Load()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "<NavigationPoints><Point Name='Home' Url='~/home.aspx'><Point Name='A' Url='~/a.aspx?x=1'/><Point Name='B' Url='~/b.aspx'/>"
                + "<Point Name='C' Url='~/c.aspx'><Point Name='D' Url='~/d.aspx'/></Point></Point><Point Name='Blog' Url='~/blog/' UsesUrlRewriteTitle='true' Visible='false'/></NavigationPoints>");
            return new Navigation(file);
        }

        /// <summary>
        /// SelectRecursive yields each point before its children, so the names come out in document
        /// order.
        /// </summary>
        static string Names(Navigation nav, Func<NavigationPoint, bool> where) =>
            string.Join(",", nav.Points.SelectRecursive(p => p.Points).Where(where).Select(p => p.Name));

        [Fact]
        public void SelectPointSelectsThePointAndItsRootParent()
        {
            var nav = Load();
            // Path matching ignores case. Selecting a nested point also selects its top-level
            // ancestor, but not C in between.
            nav.SelectPoint("/D.aspx");
            Assert.Equal("Home,D", Names(nav, p => p.IsSelected));
            Assert.Equal("D", nav.CurrentPoint.Name);
            nav.SelectPoint("/a.aspx");
            Assert.Equal("Home,A", Names(nav, p => p.IsSelected));
            // Passing false selects only the matched point, not its root.
            nav.SelectPoint("/d.aspx", false);
            Assert.Equal("D", Names(nav, p => p.IsSelected));
            // Blog uses URL-rewrite titles, so a path below /blog/ selects it.
            nav.SelectPoint("/blog/a-title");
            Assert.Equal("Blog", Names(nav, p => p.IsSelected));
            // An unknown path clears the selection and CurrentPoint.
            nav.SelectPoint("/none.aspx");
            Assert.Equal("", Names(nav, p => p.IsSelected));
            Assert.Null(nav.CurrentPoint);
        }

        [Fact]
        public void VisibilityOfAPointAndOfItsSiblings()
        {
            var nav = Load();
            Assert.Equal("Blog", Names(nav, p => !p.IsVisible));
            // Names match without regard to case: "blog" finds Blog.
            nav.SetPointVisibility("blog", true);
            nav.SetPointVisibility("D", false);
            // Hides every sibling of A but not A itself; D stays hidden from the call before.
            nav.SetSiblingPointVisibility("a", false);
            Assert.Equal("B,C,D", Names(nav, p => !p.IsVisible));
            // Home's only top-level sibling is Blog, which is already visible again, so nothing
            // changes.
            nav.SetSiblingPointVisibility("Home", true);
            Assert.Equal("B,C,D", Names(nav, p => !p.IsVisible));
        }

        [Fact]
        public void IndexerSetterReplacesTheNamedPoint()
        {
            var nav = Load();
            // Lookup ignores case; the replacement carries Home's children over.
            nav["home"] = new NavigationPoint { Name = "Start", Points = nav["Home"].Points };
            // A nested point can be replaced too; E has no children.
            nav["D"] = new NavigationPoint { Name = "E" };
            // A name that matches nothing adds nothing to the tree.
            nav["none"] = new NavigationPoint { Name = "F" };
            Assert.Equal("Start,A,B,C,E,Blog", Names(nav, p => true));
        }

        static HttpSessionStateContainer StartSession()
        {
            var session = new HttpSessionStateContainer("s", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            HttpContext.Current = new HttpContext(new System.Web.HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, session);
            return session;
        }

        [Fact]
        public void PageInTestModeSignsTheTestUserIn()
        {
            // Mono's web.config lookup with a context set needs the application's virtual path.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            StartSession();
            // Start runs OnInit, which here signs in a user whose ID and first name match the
            // RequiredAuthorizationFields pairs checked in the last test.
            new TestPage().Start();
            var user = AuthenticationSession.GetUser();
            Assert.Equal("tester", user.Username);
            Assert.Equal(7, user.ID);
            Assert.Equal("Ada", user.FirstName);
        }

        [Fact]
        public void SessionKeepsTheSignedInUserAndTheNavigation()
        {
            var session = StartSession();

            Assert.False(AuthenticationSession.Login(new User { Password = "bad" }));
            // A failed login leaves the session empty.
            Assert.Equal(0, session.Count);
            var user = new User { Password = "pw" };
            Assert.True(AuthenticationSession.Login(user));
            Assert.Same(user, AuthenticationSession.GetUser());
            AuthenticationSession.Logout(false);
            Assert.Null(AuthenticationSession.GetUser());

            var nav = Load();
            // Load ran with a session in place, and GetNavigation returns that very instance, so
            // constructing a Navigation stores it in the session.
            Assert.Same(nav, NavigationSession.GetNavigation());
            NavigationSession.Clear();
            Assert.Null(NavigationSession.GetNavigation());
        }

        [Fact]
        public void RequiredFieldsAreCommaSeparatedPairs()
        {
            // Runs with no current context, so the value cannot come from a session.
            HttpContext.Current = null;
            Assert.Equal(new Dictionary<string, string> { { "ID", "7" }, { "FirstName", "Ada" } }, AuthenticationConfig.RequiredAuthorizationFields);
        }
    }
}
