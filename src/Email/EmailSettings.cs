/*
 * Holds plain SMTP connection settings for EmailManager.Send: host, port, SSL flag and an optional
 * login.
 */
namespace WELVOVIO.Framework.Core.Email
{
    public class EmailSettings
    {
        #region Properties

        public string Password { get; set; }

        public int Port { get; set; }

        public string Server { get; set; }

        public bool UseSSL { get; set; }

        public string UserName { get; set; }

        #endregion
    }
}
