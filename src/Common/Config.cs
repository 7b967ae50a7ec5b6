#region Imports

using System.Configuration;
using System.Web.Configuration;

#endregion

namespace WELVOVIO.Framework.Core.Common
{
    /// <summary>
    /// Enables reading from the web.config.
    /// </summary>
    public class Config
    {
        #region AppSettings

        /// <summary>
        /// Gets only the appSettings connection string from the config file.
        /// </summary>
        /// <param name="item">The name of the appSetting variable to be queried.</param>
        /// <returns></returns>
        public static string GetAppSettingsConnectionString(string item)
        {
            try
            { return ConfigurationManager.ConnectionStrings[item].ConnectionString; }
            catch
            { return ""; }
        }

        /// <summary>
        /// Gets only the appSettings value from the config file.
        /// </summary>
        /// <param name="item">The name of the appSetting variable to be queried.</param>
        /// <returns></returns>
        public static string GetAppSettingsValue(string item)
        {
            try
            { return ConfigurationManager.AppSettings[item]; }
            catch
            { return ""; }
        }

        #endregion

        #region WebConfig

        /// <summary>
        /// Gets only the webconfig connection string from the config file.
        /// </summary>
        /// <param name="item">The name of the appSetting variable to be queried.</param>
        /// <returns></returns>
        public static string GetWebConfigConnectionString(string item)
        {
            try
            { return WebConfigurationManager.ConnectionStrings[item].ConnectionString; }
            catch
            { return ""; }
        }

        /// <summary>
        /// Gets only the webconfig value from the config file.
        /// </summary>
        /// <param name="item">The name of the appSetting variable to be queried.</param>
        /// <returns></returns>
        public static string GetWebAppSettingsValue(string item)
        {
            try
            { return WebConfigurationManager.AppSettings[item]; }
            catch
            { return ""; }
        }

        #endregion
    }
}
