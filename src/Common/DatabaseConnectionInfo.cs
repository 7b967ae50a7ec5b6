#region Imports

using System.Linq;
using System.Text;

#endregion

namespace WELVOVIO.Framework.Core.Common
{
    public class DatabaseConnectionInfo : IConnectionInfo
    {
        #region Properties

        /// <summary>
        /// The Source. Typically a server name.
        /// </summary>
        public string DataSource { get; private set; }
        /// <summary>
        /// Constructed connection string.
        /// </summary>
        /// <returns></returns>
        public string Build()
        {
            var sb = new StringBuilder();

            sb.Append("Data Source=");
            sb.Append(DataSource);
            sb.Append(";");
            sb.Append("Initial Catalog=");
            sb.Append(Database);
            sb.Append(";");
            sb.Append("Persist Security Info=True;");
            sb.Append("User ID=");
            sb.Append(Username);
            sb.Append(";");
            sb.Append("Password=");
            sb.Append(Password);
            sb.Append(";");

            return sb.ToString();
        }
        /// <summary>
        /// The name of the database.
        /// </summary>
        public string Database { get; private set; }
        /// <summary>
        /// The password for the database.
        /// </summary>
        public string Password { get; private set; }
        /// <summary>
        /// The username for the database.
        /// </summary>
        public string Username { get; private set; }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="server"></param>
        /// <param name="database"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public DatabaseConnectionInfo(string server, string database, string username, string password)
        {
            this.Database   = database;
            this.DataSource = server;
            this.Username   = username;
            this.Password   = password;
        }
    }
}
