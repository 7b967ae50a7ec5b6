/*
 * Runs the DatabaseManager through ODBC against a live database, checking queries, stored
 * procedures, readers and that the connection is closed after each call. Each test gets a fresh
 * instance, so the constructor recreates the table and procedures and inserts rows 1 to 3 before
 * every test. The connection string comes from the WELVOVIO_TEST_ODBC environment variable or a
 * local default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using WELVOVIO.Framework.Core.Database;
using WELVOVIO.Framework.Core.Web;
using Xunit;

namespace WELVOVIO.Framework.Core.Tests
{
    public class DatabaseTests
    {
        readonly DatabaseManager db = new DatabaseManager(Environment.GetEnvironmentVariable("WELVOVIO_TEST_ODBC")
            ?? "Driver={MariaDB Unicode};Server=localhost;Database=welvovio_test;Uid=welvovio;Pwd=welvovio;", DataProvider.Odbc);

        /// <summary>
        /// ODBC binds ? placeholders by position, so the parameters carry only values, in order.
        /// </summary>
        static List<DbParameter> P(params object[] values) => values.Select(v => (DbParameter)new OdbcParameter { Value = v }).ToList();

        public DatabaseTests()
        {
            // CREATE OR REPLACE drops earlier rows, so each test sees exactly three.
            db.ExecuteNonQuery("CREATE OR REPLACE TABLE dm_item (id INT PRIMARY KEY, name VARCHAR(20))");
            db.ExecuteNonQuery("CREATE OR REPLACE PROCEDURE dm_add(i INT, n VARCHAR(20)) INSERT INTO dm_item VALUES (i, n)");
            db.ExecuteNonQuery("CREATE OR REPLACE PROCEDURE dm_list(m INT) SELECT id, name FROM dm_item WHERE id >= m ORDER BY id");
            db.ExecuteNonQuery("CREATE OR REPLACE PROCEDURE dm_count(m INT) SELECT COUNT(*) FROM dm_item WHERE id >= m");
            foreach (var i in new[] { 1, 2, 3 })
                db.ExecuteStoredProcedureNonQuery("{call dm_add(?, ?)}", P(i, "n" + i));
        }

        [Fact]
        public void NonQueryAndScalarRunTextAndCloseTheConnection()
        {
            // Three rows are updated; the scalar then shows the upper-cased names.
            Assert.Equal(3, db.ExecuteNonQuery("UPDATE dm_item SET name = UPPER(name)"));
            Assert.Equal("N1,N2,N3", db.ExecuteScalar("SELECT GROUP_CONCAT(name ORDER BY id) FROM dm_item"));
            Assert.Equal(ConnectionState.Closed, db.Connection.State);
            // A failing statement still leaves the connection closed.
            Assert.Throws<OdbcException>(() => db.ExecuteNonQuery("UPDATE dm_none SET x = 1"));
            Assert.Equal(ConnectionState.Closed, db.Connection.State);
        }

        [Fact]
        public void DataSetTableAndReaderReturnRows()
        {
            // Only ids above 1 match, giving n2 and n3.
            var ds = db.GetDataSet("SELECT name FROM dm_item WHERE id > ? ORDER BY id", P(1));
            Assert.Equal(new[] { "n2", "n3" }, ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["name"]));
            var dt = db.GetDataTable("SELECT id, name FROM dm_item ORDER BY id");
            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal("n1", dt.Rows[0]["name"]);
            // The reader is disposed by the using block.
            using (var reader = db.GetDataReader("SELECT name FROM dm_item ORDER BY id DESC"))
            {
                Assert.True(reader.Read());
                Assert.Equal("n3", reader.GetString(0));
            }
            Assert.Equal(2, db.GetDataSet("SELECT id FROM dm_item WHERE id < 3").Tables[0].Rows.Count);
        }

        [Fact]
        public void StoredProceduresTakeParameters()
        {
            // dm_list(2) returns ids 2 and 3.
            Assert.Equal(2, db.ExecuteStoredProcedure("{call dm_list(?)}", P(2)).Tables[0].Rows.Count);
            // Convert.ToInt64 compares the count whatever integer type the driver boxes.
            Assert.Equal(3L, Convert.ToInt64(db.ExecuteStoredProcedureScalar("{call dm_count(?)}", P(1))));
            // dm_list(3) returns only id 3, so a second Read is false.
            using (var reader = db.ExecuteStoredProcedureReader("{call dm_list(?)}", P(3)))
            {
                Assert.True(reader.Read());
                Assert.Equal("n3", reader["name"]);
                Assert.False(reader.Read());
            }
            // After the reader is disposed the connection is closed.
            Assert.Equal(ConnectionState.Closed, db.Connection.State);
            Assert.Equal(1, db.ExecuteStoredProcedureNonQuery("{call dm_add(?, ?)}", P(4, "n4")));
        }

        [Fact]
        public void SettingTheConnectionStringReachesTheConnection()
        {
            // The wrong password makes the first call throw.
            var manager = new DatabaseManager(new OdbcConnectionStringBuilder(db.ConnectionString) { ["Pwd"] = "wrong" }.ConnectionString, DataProvider.Odbc);
            Assert.Throws<OdbcException>(() => manager.ExecuteScalar("SELECT 1"));
            // The new string must reach the connection used by the next call.
            manager.ConnectionString = db.ConnectionString;
            Assert.Equal(3L, Convert.ToInt64(manager.ExecuteScalar("SELECT COUNT(*) FROM dm_item")));
        }

        /// <summary>
        /// Fills Name from the name column of the current row.
        /// </summary>
        class Item : IDataReaderCreatable
        {
            public string Name;
            public void Create(DbDataReader reader) => Name = (string)reader["name"];
        }

        [Fact]
        public void ListFromStoredProcCreatesEachRow()
        {
            // Procedure rows with id 2 and up become one Item each, in order.
            Assert.Equal(new[] { "n2", "n3" }, db.GetListFromStoredProc<Item>("{call dm_list(?)}", P(2).ToArray()).Select(i => i.Name));
            Assert.Equal(ConnectionState.Closed, db.Connection.State);
        }

        [Fact]
        public void ExcelReaderNamesAMissingFile()
        {
            var path = Path.Combine(Path.GetTempPath(), "dm_missing.xlsx");
            // The exception message must name the missing path.
            Assert.Contains(path, Assert.Throws<FileNotFoundException>(() => new ExcelReader(path)).Message);
        }
    }
}
