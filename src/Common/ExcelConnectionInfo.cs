#region Imports

using System.Text;

#endregion

namespace WELVOVIO.Framework.Core.Common
{
    public class ExcelConnectionInfo : IConnectionInfo
    {
        #region Properties

        /// <summary>
        /// The path of the workbook.
        /// </summary>
        public string DataSource { get; private set; }
        /// <summary>
        /// Constructed OLE DB connection string.
        /// </summary>
        /// <returns></returns>
        public string Build()
        {
            var sb = new StringBuilder();

            sb.Append("Provider=Microsoft.ACE.OLEDB.12.0;");
            sb.Append("Data Source=");
            sb.Append(DataSource);
            sb.Append(";");
            sb.Append("Extended Properties=\"Excel 12.0;");
            sb.Append(IsFirstRowColumnHeaders ? "HDR=YES" : "HDR=NO");
            if (IsAllDataText)
            { sb.Append(";IMEX=1"); }
            sb.Append("\";");

            return sb.ToString();
        }
        /// <summary>
        /// All data is read as text.
        /// </summary>
        public bool IsAllDataText { get; private set; }
        /// <summary>
        /// The first row holds the column names.
        /// </summary>
        public bool IsFirstRowColumnHeaders { get; private set; }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="isFirstRowColumnHeaders"></param>
        /// <param name="isAllDataText"></param>
        public ExcelConnectionInfo(string filePath, bool isFirstRowColumnHeaders, bool isAllDataText)
        {
            this.DataSource              = filePath;
            this.IsFirstRowColumnHeaders = isFirstRowColumnHeaders;
            this.IsAllDataText           = isAllDataText;
        }
    }
}
