using System;
using System.Web;
using WELVOVIO.Framework.Core.Extensions;

namespace WELVOVIO.Framework.Core.Web{

    public class NavigationSession
    {
        public const string SESSION_NAME = "Navigation";

        public static void Clear()
        {
            if (IsSessionAvailable())
            {
                HttpContext.Current.Session[SESSION_NAME] = null;
            }
        }

        public static Navigation GetNavigation()
        {
            Navigation navigation = null;

            if (IsSessionAvailable()) //test should be enough, but just in case...
            {
                navigation = HttpContext.Current.Session[SESSION_NAME] as Navigation;
            }

            return navigation;
        }

        private static Boolean IsSessionAvailable()
        {
            return (HttpContext.Current != null && HttpContext.Current.Session != null);
        }

        public static void Save(Navigation nav)
        {
            if (IsSessionAvailable()) //test should be enough, but just in case...
            {
                HttpContext.Current.Session[SESSION_NAME] = nav;
                //The session Timeout value is updated to 120 minutes (2 hours).
                HttpContext.Current.Session.Timeout = 120;
            }
        }
    }
}
