/*
 * Reads a workbook through an OLE DB connection: the constructor checks that the file exists,
 * builds a connection string from the header and text options, then loads every listed table into
 * an ExcelSheet before returning. Callers read the results through Sheets once construction
 * finishes, and nothing shown reloads them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using WELVOVIO.Framework.Core.Common;
using WELVOVIO.Framework.Core.Database;
using WELVOVIO.Framework.Core.Extensions;

namespace WELVOVIO.Framework.Core.Web
{
    public class ExcelReader
    {
        private string _connectionString = string.Empty;
        private DatabaseManager _dbManager;

        #region Properties

        public bool HasSheets
        {
            get
            {
                // Sheets is assigned before loading, and a missing file throws, so a constructed
                // reader never has a null list here.
                return this.Sheets.Count > 0;
            }
        }

        public List<ExcelSheet> Sheets { get; private set; }

        #endregion

        /// <summary>
        /// The chained constructors default to headers in the first row and all cells read as text.
        /// </summary>
        public ExcelReader(string filePath)
            : this(filePath, true)
        {
        }

        public ExcelReader(string filePath, bool isFirstRowColumnHeaders)
            : this(filePath, isFirstRowColumnHeaders, true)
        {
        }

        public ExcelReader(string filePath, bool isFirstRowColumnHeaders, bool isAllDataText)
        {
            if (File.Exists(filePath))
            {
                _connectionString = new ExcelConnectionInfo(filePath, isFirstRowColumnHeaders, isAllDataText).Build();
                _dbManager = new DatabaseManager(_connectionString, DataProvider.OleDb);
                this.Sheets = new List<ExcelSheet>();

                this.LoadSheets();
            }
            else
            {
                throw new FileNotFoundException(StringExtensions.FormatLine("The file {0} does not exist.", filePath));
            }
        }

        private void LoadSheets()
        {
            ExcelSheet sheet = null;
            string tableName = string.Empty;

            // The connection is opened only when it is closed and closed only when it is open, so
            // a connection in any other state is left alone.
            if (_dbManager.Connection.State == ConnectionState.Closed)
            {
                _dbManager.Connection.Open();
            }

            try
            {
                // Each row of the Tables schema supplies one table name to query.
                DataTable sheetNames = ((OleDbConnection)_dbManager.Connection).GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                foreach (DataRow dr in sheetNames.Rows)
                {
                    tableName = dr["TABLE_NAME"].IfNullOrDBNull("").ToString();
                    // Names ending in "$_" are skipped. Every other name is queried whole, and the
                    // brackets let a name contain spaces.
                    if (!tableName.EndsWith("$_"))
                    {
                        sheet = new ExcelSheet(tableName);
                        sheet.Data = _dbManager.GetDataSet(StringExtensions.FormatLine("SELECT * FROM [{0}]", sheet.Name));

                        this.Sheets.Add(sheet);
                    }
                }
            }
            finally
            {
                if (_dbManager.Connection.State == ConnectionState.Open)
                {
                    _dbManager.Connection.Close();
                }
            }
        }
    }
}
