/*
 * Pairs a sheet name, fixed at construction, with a replaceable DataSet that starts empty.
 */
using System.Data;

namespace WELVOVIO.Framework.Core.Web
{
    public class ExcelSheet
    {
        public DataSet Data { get; set; }
        public string Name { get; private set; }

        public ExcelSheet(string name)
        {
            Data = new DataSet();
            Name = name;
        }
    }
}
