/*
 * Builds the signed-in page: it adds the site stylesheet and script, shows who is signed in, and
 * renders the navigation menu with the current page marked. The navigation is taken from the
 * session or, when the session has none, loaded from Navigation.xml.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using WELVOVIO.Framework.Core.Extensions;
using WELVOVIO.Framework.Core.Web;

namespace Example
{
    public class Default : AuthenticationPage
    {
        protected Literal UserName, Menu;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.AddCss(ResolveUrl("~/site.css"));
            this.AddJavaScript(ResolveUrl("~/site.js"));
            // The whole text is HTML-encoded, so markup in a user's name is shown as text; with no
            // signed-in user it reads nobody.
            UserName.Text = HttpUtility.HtmlEncode(AuthenticationUser == null ? "nobody"
                : $"{AuthenticationUser.FirstName} ({AuthenticationUser.Username}, #{AuthenticationUser.ID})");

            var nav = NavigationSession.GetNavigation() ?? new Navigation(Server.MapPath("~/Navigation.xml"));
            // Substring(1) drops the leading ~, so ~/Default.aspx is selected as /Default.aspx.
            nav.SelectPoint(Request.AppRelativeCurrentExecutionFilePath.Substring(1));
            Menu.Text = nav.Points.SelectRecursive(p => p.Points).Where(p => p.IsVisible)
                .Select(p => $"<a href=\"{ResolveUrl(p.Url)}\"{(p.IsSelected ? " class=\"selected\"" : "")}>{p.DisplayName}</a>")
                .ToList().ToHTMLList(false, "nav");
        }

        protected void LogOut_Click(object sender, EventArgs e) => Logout();
    }
}
