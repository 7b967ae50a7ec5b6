/*
 * Keeps the signed-in user in ASP.NET session state under one key, doing nothing when no request
 * or session is available, and saves a user only after its own Login reports success.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Web;
using WELVOVIO.Framework.Core.Common;
using WELVOVIO.Framework.Core.Extensions;

namespace WELVOVIO.Framework.Core.Web
{
    public class AuthenticationSession
    {
        /// <summary>
        /// Key shared by Clear, GetUser and Save.
        /// </summary>
        public const string SESSION_ID = "AuthSession";

        public static void Clear()
        {
            if (IsSessionAvailable())
                HttpContext.Current.Session[SESSION_ID] = null;
        }

        public static IAuthenticationUser GetUser()
        {
            IAuthenticationUser authSession = null;
            if (IsSessionAvailable())
                authSession = HttpContext.Current.Session[SESSION_ID] as IAuthenticationUser;

            return authSession;
        }

        private static bool IsSessionAvailable() => HttpContext.Current != null && HttpContext.Current.Session != null;

        public static bool Login(IAuthenticationUser user)
        {
            // Login runs even without a session, so the returned flag can be true while nothing
            // was saved.
            var authStatus = user.Login();

            if (IsSessionAvailable())
                if (authStatus == AuthenticationStatus.Success)
                    Save(user);

            return authStatus == AuthenticationStatus.Success;
        }

        public static void Logout(bool shouldRedirect = true)
        {
            Clear();

            if (shouldRedirect)
            {
                // Logout(false) only clears the session; otherwise the redirect goes through
                // HttpContext.Current, so it needs a live request.
                var loginUrl = Config.GetWebAppSettingsValue("AuthLoginUrl");
                if (!String.IsNullOrEmpty(loginUrl))
                    HttpContext.Current.Response.Redirect(loginUrl);
            }
        }
        /// <summary>
        /// Saves a session object and sets the timeout. Values are retrieved from web.config file.
        /// </summary>
        /// <param name="user"></param>
        public static void Save(IAuthenticationUser user)
        {
            if (IsSessionAvailable())
            {
                HttpContext.Current.Session[SESSION_ID] = user;
                // Session.Timeout is in minutes, so the default keeps the user for 120 idle
                // minutes.
                HttpContext.Current.Session.Timeout = Config.GetWebAppSettingsValue("AuthSessionTimeout").To(120);
            }
        }
    }
}
