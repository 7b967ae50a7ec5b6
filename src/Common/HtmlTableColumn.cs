/*
 * Holds the settings for one column of an HTML table: the column to read, header text, CSS style
 * strings for header and data cells, and two flags. Every constructor sets the column name and
 * header style, and the rest come from optional arguments. Anything not passed can be set
 * afterwards through the public setters.
 */
#region Imports

using System;

#endregion

namespace WELVOVIO.Framework.Core.Common
{
    /// <summary>
    /// Simplifies passing parameters into the HTML Table assembler.
    /// </summary>
    public class HtmlTableColumn
    {
        #region Properties

        public string HeaderStyle { get; set; }
        public string DataStyle { get; set; }
        public string HeaderText { get; set; }
        public string ColumnName { get; set; }
        public Boolean MultiColumn { get; set; }
        public Boolean RemoveColumnNameFromHeader { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// HeaderText is never set by any constructor, so it stays null until assigned.
        /// </summary>
        public HtmlTableColumn(string columnName, string headerStyle)
        {
            HeaderStyle = headerStyle;
            ColumnName = columnName;
            MultiColumn = false;
            RemoveColumnNameFromHeader = false;
            // DataStyle is an empty string rather than null whenever the caller does not pass one.
            DataStyle = "";
        }

        /// <summary>
        /// MultiColumn and RemoveColumnNameFromHeader are not assigned here, so both keep the bool
        /// default of false. DataStyle is taken as given and may be null.
        /// </summary>
        public HtmlTableColumn(string columnName, string headerStyle, string dataStyle)
        {
            ColumnName = columnName;
            HeaderStyle = headerStyle;
            DataStyle = dataStyle;
        }

        public HtmlTableColumn(string columnName, string headerStyle, Boolean multiColumn)
        {
            ColumnName = columnName;
            HeaderStyle = headerStyle;
            MultiColumn = multiColumn;
            RemoveColumnNameFromHeader = false;
            DataStyle = "";
        }


        public HtmlTableColumn(string columnName, string headerStyle, Boolean multiColumn, Boolean removeColumnNameFromHeader)
        {
            ColumnName = columnName;
            HeaderStyle = headerStyle;
            MultiColumn = multiColumn;
            RemoveColumnNameFromHeader = removeColumnNameFromHeader;
            DataStyle = "";
        }

        public HtmlTableColumn(string columnName, string headerStyle, string dataStyle, Boolean multiColumn, Boolean removeColumnNameFromHeader)
        {
            ColumnName = columnName;
            HeaderStyle = headerStyle;
            MultiColumn = multiColumn;
            RemoveColumnNameFromHeader = removeColumnNameFromHeader;
            DataStyle = dataStyle;
        }

        #endregion
    }
}
