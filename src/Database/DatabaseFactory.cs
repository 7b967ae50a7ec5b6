/*
 * Maps a DataProvider to its ADO.NET DbProviderFactory and creates connections, commands and data
 * adapters from it, so callers do not depend on one provider's classes. Each call looks the
 * factory up again, and each lookup returns the provider's shared Instance.
 */
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace WELVOVIO.Framework.Core.Database
{
    /// <summary>
    /// Creates the connection, command and data adapter of a DataProvider through its DbProviderFactory.
    /// </summary>
    public static class DatabaseFactory
    {
        public static DbConnection GetConnection(DataProvider provider)
        {
            return GetFactory(provider).CreateConnection();
        }

        public static DbCommand GetCommand(DataProvider provider)
        {
            return GetFactory(provider).CreateCommand();
        }

        public static DbDataAdapter GetDataAdapter(DataProvider provider, DbCommand command)
        {
            var adapter = GetFactory(provider).CreateDataAdapter();
            // The adapter fills through this command, so the command's connection and text must be
            // set before Fill is called.
            adapter.SelectCommand = command;
            return adapter;
        }

        private static DbProviderFactory GetFactory(DataProvider provider)
        {
            switch (provider)
            {
                case DataProvider.Odbc:
                    return OdbcFactory.Instance;
                case DataProvider.OleDb:
                    return OleDbFactory.Instance;
                // Any value other than Odbc or OleDb, an undefined one included, gives SQL Server.
                default:
                    return SqlClientFactory.Instance;
            }
        }
    }
}
