#region Imports

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

#endregion

namespace WELVOVIO.Framework.Core.Collections
{
    /// <summary>
    /// Represents a subset of a collection of items that can be individually accessed by index 
    /// and contains metadata about the superset collection that this subset was created from.
    /// </summary>
    /// <typeparam name="T">The type of object the List should hold.</typeparam>
    [CollectionDataContract]
    public class PagedList<T> : List<T>, IPagedList<T>
    {
        #region IPagedList Members

        /// <summary>
        /// Gets the index of the current page.
        /// </summary>
        [DataMember]
        public int PageIndex { get; private set; }

        [DataMember]
        public int PageSize { get; private set; }


        /// <summary>
        /// Gets the total number of items in all pages.
        /// </summary>
        [DataMember]
        public int TotalCount { get; private set; }

        /// <summary>
        /// Gets the total number of pages.
        /// </summary>
        [DataMember]
        public int TotalPages { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Constructor - needed for WCF serialization.
        /// </summary>
        public PagedList() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">An IQueryable to create the list from.</param>
        /// <param name="pageIndex">The index of the page.</param>
        /// <param name="pageSize">The size of the page.</param>
        public PagedList(IQueryable<T> source, int pageIndex, int pageSize)
        {
            LoadProperties(source.Count(), pageIndex, pageSize);

            if (pageSize > 0)
            { AddRange(source.Skip(pageIndex * pageSize).Take(pageSize).ToList()); }
            else
            { AddRange(source.ToList()); }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">An IEnumerable to create the list from.</param>
        /// <param name="pageIndex">The index of the page.</param>
        /// <param name="pageSize">The size of the page.</param>
        public PagedList(IEnumerable<T> source, int pageIndex, int pageSize)
        {
            LoadProperties(source.Count(), pageIndex, pageSize);

            if (pageSize > 0)
            { AddRange(source.Skip(pageIndex * pageSize).Take(pageSize).ToList()); }
            else
            { AddRange(source.ToList()); }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">A List to create the list from.</param>
        /// <param name="pageIndex">The index of the page.</param>
        /// <param name="pageSize">The size of the page.</param>
        public PagedList(List<T> source, int pageIndex, int pageSize)
        {
            LoadProperties(source.Count(), pageIndex, pageSize);

            if (pageSize > 0)
            { AddRange(source.Skip(pageIndex * pageSize).Take(pageSize).ToList()); }
            else
            { AddRange(source.ToList()); }
        }


        private void LoadProperties(int totalCount, int pageIndex, int pageSize)
        {
            TotalCount = totalCount;
            // A page size below one puts every item on one page.
            TotalPages = pageSize > 0 ? totalCount / pageSize : (totalCount > 0 ? 1 : 0);

            if (pageSize > 0 && totalCount % pageSize > 0)
            { TotalPages++; }

            PageIndex = pageIndex;
            PageSize = pageSize;
        }
 
        #endregion
    }
}
