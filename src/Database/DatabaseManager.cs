/*
 * Wraps one provider-neutral connection and one command object, both created once from a
 * DataProvider value and reused by every call. Each operation starts with
 * InitConnectionAndCommand, which closes any open connection, reopens it and resets the command's
 * text, timeout, type and parameters. The stored-procedure variants then switch the command type
 * and add their parameters. Scalar, non-query, DataSet and DataTable methods close the connection
 * in finally. Reader methods return a reader opened with CommandBehavior.CloseConnection, so the
 * connection closes when the caller disposes the reader. Because this state is shared, calls on
 * one instance must not overlap, and a returned reader must be finished before the next call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace WELVOVIO.Framework.Core.Database
{
    /// <summary>
    /// This class is DataProvider independant.
    /// </summary>
    public sealed class DatabaseManager
    {
        /// <summary>
        /// Single command reused by every call; its text, type, timeout and parameters are
        /// overwritten each time, so nothing set by one call carries into the next.
        /// </summary>
        private DbCommand _command;
        /// <summary>
        /// Created once in the constructor and never replaced; each operation reopens it.
        /// </summary>
        private DbConnection _connection;
        /// <summary>
        /// Kept in step with _connection.ConnectionString by the constructor and by the
        /// ConnectionString setter.
        /// </summary>
        private string _connectionString = string.Empty;
        private DataProvider _provider;

        public delegate List<T> ProcessDataReader<T>(DbDataReader reader);

        // DataProviders
        #region DataProviders

        /// <summary>
        /// Gets the underlying DbConnection object that was created by the specified DbProviderFactory object.
        /// </summary>
        public DbConnection Connection
        {
            get { return _connection; }
        }

        /// <summary>
        /// Gets or sets the string used to open a Sql Server database.
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionString; }
            // Writing here also updates the live connection, so the next Open uses the new value.
            set { _connectionString = value; _connection.ConnectionString = value; }
        }

        /// <summary>
        /// Gets the type of the desired data provider.
        /// </summary>
        public DataProvider Provider
        {
            get { return _provider; }
        }

        #endregion

        /// <summary>
        /// Defaults the provider to DataProvider.SqlServer.
        /// </summary>
        public DatabaseManager(string connectionString) : this(connectionString, DataProvider.SqlServer)
        {
        }

        public DatabaseManager(string connectionString, DataProvider provider)
        {
            _connectionString = connectionString;
            _provider = provider;
            // The factory supplies provider-specific connection and command objects, and the
            // connection string is applied before any Open.
            _connection = DatabaseFactory.GetConnection(provider);
            _connection.ConnectionString = _connectionString;
            _command = DatabaseFactory.GetCommand(provider);
        }

        #region Interface

        /// <summary>
        /// 执行业务特定语句
        /// </summary>
        /// <param name="sql">执行的语句</param>
        /// <returns>执行结果</returns>
        public int ExecuteNonQuery(string sql)
        {
            // 60 is the CommandTimeout in seconds. Every overload without a timeout argument
            // passes this same default.
            return ExecuteNonQuery(sql, 60);
        }

        public int ExecuteNonQuery(string sql, int timeout)
        {
            var result = 0;

            try
            {
                // Leaves the command as plain text with no parameters, so the SQL runs exactly as
                // given.
                InitConnectionAndCommand(sql, timeout);

                // Returns the provider's rows-affected count for the statement.
                result = _command.ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the connection is closed whenever this method
                // returns or throws.
                _connection.Close();
            }

            return result;
        }

        /// <summary>
        /// 执行返回单条记录记录业务特定语句
        /// </summary>
        /// <param name="sql">执行的语句</param>
        /// <returns>执行结果</returns>
        public object ExecuteScalar(string sql)
        {
            return ExecuteScalar(sql, 60);
        }

        public object ExecuteScalar(string sql, int timeout)
        {
            object result = null;
            try
            {
                InitConnectionAndCommand(sql, timeout);

                // Yields the first column of the first row, or null when the query returns no
                // rows.
                result = _command.ExecuteScalar();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _connection.Close();
            }

            return result;
        }

        public DataSet ExecuteStoredProcedure(string procedureName)
        {
            return ExecuteStoredProcedure(procedureName, 60, null);
        }

        public DataSet ExecuteStoredProcedure(string procedureName, List<DbParameter> parameters)
        {
            return ExecuteStoredProcedure(procedureName, 60, parameters);
        }

        public DataSet ExecuteStoredProcedure(string procedureName, int timeout)
        {
            return ExecuteStoredProcedure(procedureName, timeout, null);
        }

        /// <summary>
        /// Executes a stored procedure by name, return Dataset.
        /// </summary>
        /// <param name="procedureName">stored procedure name.</param>
        /// <param name="timeout">specify execution timeout.</param>
        /// <returns>DataSet.</returns>
        public DataSet ExecuteStoredProcedure(string procedureName, int timeout, List<DbParameter> parameters)
        {
            var ds = new DataSet();
            try
            {
                // Init sets CommandType.Text and clears parameters, so switching to
                // StoredProcedure and adding parameters must come after it.
                InitConnectionAndCommand(procedureName, timeout);
                // prepare procedure parameters
                _command.Parameters.Clear();
                _command.CommandType = CommandType.StoredProcedure;
                // A null or empty list runs the procedure with no parameters.
                if (parameters != null && parameters.Count > 0)
                {
                    _command.Parameters.AddRange(parameters.ToArray());
                }

                // initialize data adapter so that we can fill the dataset
                var da = DatabaseFactory.GetDataAdapter(_provider, _command);

                // The adapter uses the already open connection. Each result set the procedure
                // returns becomes a table in ds, named Table, Table1 and so on; finally then
                // closes the connection.
                da.Fill(ds);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _connection.Close();
            }

            return ds;
        }

        public int ExecuteStoredProcedureNonQuery(string procedureName)
        {
            return ExecuteStoredProcedureNonQuery(procedureName, 60, null);
        }

        public int ExecuteStoredProcedureNonQuery(string procedureName, int timeout)
        {
            return ExecuteStoredProcedureNonQuery(procedureName, timeout, null);
        }

        public int ExecuteStoredProcedureNonQuery(string procedureName, List<DbParameter> parameters)
        {
            return ExecuteStoredProcedureNonQuery(procedureName, 60, parameters);
        }

        /// <summary>
        /// Executes a stored procedure by name, return int.
        /// </summary>
        /// <param name="procedureName">stored procedure name.</param>
        /// <param name="timeout">specify execution timeout.</param>
        /// <returns>Row affected.</returns>
        public int ExecuteStoredProcedureNonQuery(string procedureName, int timeout, List<DbParameter> parameters)
        {
            var result = 0;

            try
            {
                InitConnectionAndCommand(procedureName, timeout);

                // prepare procedure parameters
                _command.Parameters.Clear();
                _command.CommandType = CommandType.StoredProcedure;
                if (parameters != null && parameters.Count > 0)
                {
                    _command.Parameters.AddRange(parameters.ToArray());
                }

                // Returns the rows-affected count that the provider reports for the procedure.
                result = _command.ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // close the database connection				
                _connection.Close();
            }

            return result;
        }

        public DbDataReader ExecuteStoredProcedureReader(string procedureName)
        {
            return ExecuteStoredProcedureReader(procedureName, 60, null);
        }

        public DbDataReader ExecuteStoredProcedureReader(string procedureName, int timeout)
        {
            return ExecuteStoredProcedureReader(procedureName, timeout, null);
        }

        public DbDataReader ExecuteStoredProcedureReader(string procedureName, List<DbParameter> parameters)
        {
            return ExecuteStoredProcedureReader(procedureName, 60, parameters);
        }

        public DbDataReader ExecuteStoredProcedureReader(string procedureName, int timeout, List<DbParameter> parameters)
        {
            DbDataReader result = null;

            try
            {
                InitConnectionAndCommand(procedureName, timeout);

                // prepare procedure parameters
                _command.Parameters.Clear();
                _command.CommandType = CommandType.StoredProcedure;
                if (parameters != null && parameters.Count > 0)
                {
                    _command.Parameters.AddRange(parameters.ToArray());
                }

                // There is no finally here, because CloseConnection ties the connection's lifetime
                // to the reader. The caller must dispose the reader to close the connection. If
                // ExecuteReader throws, the connection stays open until the next call's
                // CheckConnection closes it.
                result = _command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Executes the stored procedure scalar.
        /// </summary>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <returns></returns>
        public object ExecuteStoredProcedureScalar(string procedureName)
        {
            return ExecuteStoredProcedureScalar(procedureName, 60);
        }

        /// <summary>
        /// Executes the stored procedure scalar.
        /// </summary>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public object ExecuteStoredProcedureScalar(string procedureName, int timeout)
        {
            return ExecuteStoredProcedureScalar(procedureName, timeout, null);
        }

        /// <summary>
        /// Executes the stored procedure scalar.
        /// </summary>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public object ExecuteStoredProcedureScalar(string procedureName, List<DbParameter> parameters)
        {
            return ExecuteStoredProcedureScalar(procedureName, 60, parameters);
        }

        /// <summary>
        /// Executes a stored procedure by name, return scalar.
        /// </summary>
        /// <param name="procedureName">stored procedure name.</param>
        /// <param name="timeout">specify execution timeout.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Scalar value.</returns>
        public object ExecuteStoredProcedureScalar(string procedureName, int timeout, List<DbParameter> parameters)
        {
            object result = null;
            try
            {
                InitConnectionAndCommand(procedureName, timeout);

                // prepare procedure parameters
                _command.Parameters.Clear();
                _command.CommandType = CommandType.StoredProcedure;
                if (parameters != null && parameters.Count > 0)
                {
                    _command.Parameters.AddRange(parameters.ToArray());
                }

                // Returns the first column of the first row the procedure returns; a procedure
                // that returns no rows gives null.
                result = _command.ExecuteScalar();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _connection.Close();
            }
            return result;
        } //func:ExecuteStoredProcedureScalar	

        /// <summary>
        /// 获取返回集合记录业务特定语句
        /// </summary>
        /// <param name="sql">执行的语句</param>
        /// <returns>执行结果</returns>
        public DataSet GetDataSet(string sql)
        {
            return GetDataSet(sql, 60);
        }

        public DataSet GetDataSet(string sql, int timeout)
        {
            return GetDataSet(sql, timeout, null);
        }

        /// <summary>
        /// 获取返回集合记录业务特定语句
        /// </summary>
        /// <param name="sql">执行的语句</param>
        /// <param name="parameters">参数</param>
        /// <returns>执行结果</returns>
        public DataSet GetDataSet(string sql, List<DbParameter> parameters)
        {
            return GetDataSet(sql, 60, parameters);
        }

        public DataSet GetDataSet(string sql, int timeout, List<DbParameter> parameters)
        {
            var result = new DataSet();

            try
            {
                // CommandType stays Text, so sql is query text whose placeholders are filled from
                // parameters.
                InitConnectionAndCommand(sql, timeout);

                // prepare procedure parameters
                if (parameters != null && parameters.Count > 0)
                {
                    // These are added after Init's Clear, so only this call's parameters are
                    // attached.
                    _command.Parameters.AddRange(parameters.ToArray());
                }

                // initialize data adapter so that we can fill the dataset
                var da = DatabaseFactory.GetDataAdapter(_provider, _command);

                da.Fill(result);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _connection.Close();
            }

            return result;
        }

        /// <summary>
        /// 获取返回集合记录业务特定语句，通过DBReader循环结果
        /// </summary>
        /// <param name="sql">执行的语句</param>
        /// <returns>执行结果</returns>
        public DbDataReader GetDataReader(string sql)
        {
            return GetDataReader(sql, 60);
        }

        public DbDataReader GetDataReader(string sql, int timeout)
        {
            try
            {
                InitConnectionAndCommand(sql, timeout);
                // The caller owns the reader, and disposing it closes the shared connection. Any
                // other call on this instance before that closes the connection under the reader
                // through CheckConnection.
                return _command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取指定SQL语句的DataTable
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataTable(string sql)
        {
            return GetDataTable(sql, 60);
        }

        public DataTable GetDataTable(string sql, int timeout)
        {
            var dt = new DataTable();

            try
            {
                InitConnectionAndCommand(sql, timeout);

                // initialize data adapter so that we can fill the dataset
                var da = DatabaseFactory.GetDataAdapter(_provider, _command);

                // Filling a DataTable loads only the first result set the query returns.
                da.Fill(dt);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _connection.Close();
            }

            return dt;
        }

        public List<T> GetListFromStoredProc<T>(string sql) where T : IDataReaderCreatable, new()
        {
            // An empty array makes the stored procedure run with no parameters.
            var dbParams = new DbParameter[0];
            return GetListFromStoredProc<T>(sql, dbParams);
        }

        public List<T> GetListFromStoredProc<T>(string command, DbParameter[] parameters) where T : IDataReaderCreatable, new()
        {
            var list = new List<T>();

            try
            {
                // The timeout is fixed at 60 seconds for this path.
                InitConnectionAndCommand(command, 60);

                _command.CommandType = CommandType.StoredProcedure;
                _command.Parameters.Clear();
                _command.Parameters.AddRange(parameters);

                // Disposing the reader at the end of the using block closes the connection through
                // CloseConnection, so this method needs no finally.
                using (var reader = _command.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    while (reader.Read())
                    {
                        // Each row builds a fresh T through its parameterless constructor, and T
                        // reads its own columns from the reader's current row. List items come out
                        // in the same order as the reader's rows.
                        var t = new T();
                        t.Create(reader);

                        list.Add(t);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Checks the connection.
        /// </summary>
        private void CheckConnection()
        {
            // Closing first means the Open that follows never meets an already open connection. It
            // also cuts off any reader still using that connection.
            if (_connection.State == ConnectionState.Open)
            {
                _connection.Close();
            }
        }

        /// <summary>
        /// Common setup for every operation. The order is close, then open, then fill in the
        /// command fields, because opening a connection that is already open throws.
        /// </summary>
        private void InitConnectionAndCommand(string commandText, int timeout)
        {
            // check whether the connection is open, if so, close it
            CheckConnection();

            // create connection & command object and then open the database connection
            _connection.Open();

            // prepare data command
            _command.Connection = _connection;
            _command.CommandText = commandText;
            _command.CommandTimeout = timeout;
            // Resetting the type on every call stops a StoredProcedure type from an earlier call
            // leaking into text queries.
            _command.CommandType = CommandType.Text;
            // Clearing here removes the previous call's parameters before this call adds its own.
            _command.Parameters.Clear();
        }

        #endregion
    }
}
