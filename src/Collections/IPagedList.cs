/*
 * Describes one page of a larger result by its index, its size and the overall totals.
 */
namespace WELVOVIO.Framework.Core.Collections
{
    public interface IPagedList<T>
    {
        int PageIndex { get; }

        int PageSize { get; }

        int TotalCount { get; }

        int TotalPages { get; }
    }
}
