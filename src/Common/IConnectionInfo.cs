namespace WELVOVIO.Framework.Core.Common
{
    public interface IConnectionInfo
    {
        /// <summary>
        /// Gets the data source.
        /// </summary>
        /// <value>
        /// The data source.
        /// </value>
        string DataSource { get; }

        /// <summary>
        /// Builds this connection string.
        /// </summary>
        /// <returns>The connection string built.</returns>
        string Build();
    }
}
