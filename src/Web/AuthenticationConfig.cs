/*
 * Exposes authentication settings as static properties that reread application settings on each
 * access, each passing a default to To for a missing value, and parses the required-fields setting
 * into a dictionary.
 */
using System.Collections.Generic;
using WELVOVIO.Framework.Core.Common;
using WELVOVIO.Framework.Core.Extensions;

namespace WELVOVIO.Framework.Core.Web
{
    public class AuthenticationConfig
    {
        public static bool IsTestMode => Config.GetAppSettingsValue("AuthTestMode").To(false);
        public static string LoginUrl => Config.GetAppSettingsValue("AuthLoginUrl").To(string.Empty);

        /// <summary>
        /// Required fields are comma delimited and may have a key value pair. 
        /// </summary>
        /// <br/>
        /// <code>
        /// {AuthRequiredFields, "EmailAddress=@Model.EmailAddress" /&gt;
        /// </code>
        public static Dictionary<string, string> RequiredAuthorizationFields
        {
            get
            {
                // A new dictionary is built on every read, so changes made to a returned one do
                // not persist.
                Dictionary<string, string> requiredFields = new Dictionary<string, string>();
                // "EmailAddress=x,Role=Admin" yields two entries; an item without exactly one '='
                // such as "Role" or "a=b=c" is skipped, and a repeated key makes Dictionary.Add
                // throw.
                string requiredFieldsKeyValuePairs = Config.GetAppSettingsValue("AuthRequiredFields").To(string.Empty);
                string[] requiredFieldKeyValues = requiredFieldsKeyValuePairs.SplitOnComma();
                foreach (string field in requiredFieldKeyValues)
                {
                    string[] keyValues = field.Split('=');
                    if (keyValues.Length == 2)
                        requiredFields.Add(keyValues[0], keyValues[1]);
                }
                return requiredFields;
            }
        }
        public static string SerializableUserClassNamespace => Config.GetAppSettingsValue("AuthSerializableUserNamespace").To(string.Empty);
        /// <summary>
        /// AuthenticationSession.Save reads the same key itself, through GetWebAppSettingsValue,
        /// rather than through this property.
        /// </summary>
        public static int SessionTimeout => Config.GetAppSettingsValue("AuthSessionTimeout").To(120);
        public static string TestPassword => Config.GetAppSettingsValue("AuthTestPassword").To(string.Empty);
        public static string TestUser => Config.GetAppSettingsValue("AuthTestUser").To(string.Empty);
        public static string UserAssemblyFileName => Config.GetAppSettingsValue("AuthUserAssemblyName").To(string.Empty);
        public static string UserClassNamespace => Config.GetAppSettingsValue("AuthUserNamespace").To(string.Empty);
    }
}
