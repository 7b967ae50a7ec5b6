namespace WELVOVIO.Framework.Core.Database
{
    public interface IDatabaseManager
    {
        /// <summary>
        /// Opens the database.
        /// </summary>
        void Open();

        /// <summary>
        /// Begins the transaction.
        /// </summary>
        void BeginTransaction();

        /// <summary>
        /// Commits the transaction.
        /// </summary>
        void Commit();

        /// <summary>
        /// Rolls back the transaction.
        /// </summary>
        void RollBack();
    }
}
