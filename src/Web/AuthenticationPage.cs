/*
 * Gives pages a login gate during initialisation: when the session holds no user, test mode builds
 * a user from the configured assembly and type settings and logs it in, and otherwise the response
 * is redirected to the configured login URL.
 */
using System;
using System.Web.UI;
using WELVOVIO.Framework.Core.Common;
using WELVOVIO.Framework.Core.Extensions;

namespace WELVOVIO.Framework.Core.Web
{

    public class AuthenticationPage : Page
    {
        /// <summary>
        /// Read from session on each access, so it reflects a login done later in the same request.
        /// </summary>
        public IAuthenticationUser AuthenticationUser => AuthenticationSession.GetUser();

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            if (AuthenticationUser == null)
            {
                if (AuthenticationConfig.IsTestMode)
                {
                    Try.CatchAndLog(() =>
                    {
                        IAuthenticationUser user = AuthenticationConfig.UserAssemblyFileName.CreateInstanceFromPath<IAuthenticationUser>(AuthenticationConfig.UserClassNamespace);
                        if (user != null)
                        {
                            user.Username = AuthenticationConfig.TestUser;
                            user.Password = AuthenticationConfig.TestPassword;
                            // Handle any required fields while being in TestMode.
                            var fields = AuthenticationConfig.RequiredAuthorizationFields;
                            if (fields.Keys.Count > 0)
                                foreach (var field in fields)
                                    user.SetPropertyValue(field.Key, field.Value);

                            // The result is ignored; a failed login saves nothing, so the next
                            // request runs this block again.
                            AuthenticationSession.Login(user);
                        }
                    }, null);
                }
                else
                {
                    string loginUrl = AuthenticationConfig.LoginUrl;

                    // "~/Login.aspx" is resolved as is, while "/Login.aspx" and "Login.aspx" both
                    // become "~/Login.aspx"; an empty setting skips the redirect and the page
                    // renders without a user.
                    if (loginUrl.IsNotEmptyOrWhiteSpace())
                        if (loginUrl.StartsWith("~/"))
                            Response.Redirect(this.Page.ResolveUrl(loginUrl));
                        else if (loginUrl.StartsWith("/"))
                            Response.Redirect(this.Page.ResolveUrl($"~{loginUrl}"));
                        else
                            Response.Redirect(this.Page.ResolveUrl($"~/{loginUrl}"));
                }
            }
        }
        /// <summary>
        /// Logout of the current session.
        /// </summary>
        public void Logout()
        {
            AuthenticationSession.Logout();
        }
    }
}
