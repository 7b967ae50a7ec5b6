/*
 * Names three data access providers: Odbc, OleDb and SqlServer.
 */
namespace WELVOVIO.Framework.Core.Database
{
    public enum DataProvider
    {
        Odbc,
        OleDb,
        SqlServer
    }
}
