using System.Data.Common;

namespace WELVOVIO.Framework.Core.Database
{
    /// <summary>
    /// Implemented by a class that is able to create
    /// its own instance from a DbDataReader.
    /// </summary>
    public interface IDataReaderCreatable
    {
        /// <summary>
        /// Creates the instance from DbDataReader. Assumes the
        /// reader in at the record to create from.
        /// </summary>
        /// <param name="reader">DataReader to create instance from.</param>
        void Create(DbDataReader reader);
    }
}
