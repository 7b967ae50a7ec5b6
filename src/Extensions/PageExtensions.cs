/*
 * Adds a stylesheet link or a script element to the page's server-side head, from a URL.
 */
using System.Web.UI;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class PageExtensions
    {
        public static void AddCss(this Page page, string url)
        {
            var link = new System.Web.UI.HtmlControls.HtmlLink();
            link.Href = url;
            link.Attributes["rel"] = "stylesheet";
            link.Attributes["type"] = "text/css";
            // Page.Header is only set when the page has <head runat="server">. Each call appends a
            // new element after those already there, without checking whether the URL is already
            // present.
            page.Header.Controls.Add(link);
        }
        public static void AddJavaScript(this Page page, string url)
        {
            var script = new System.Web.UI.HtmlControls.HtmlGenericControl("script");
            script.Attributes["type"] = "text/javascript";
            script.Attributes["language"] = "javascript";
            script.Attributes["src"] = url;
            // The script element has no body, so the browser loads its code from the src URL.
            page.Header.Controls.Add(script);
        }
    }
}
