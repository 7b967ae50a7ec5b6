/*
 * Holds the items of a paged result as a settable sequence of T.
 */
using System.Collections.Generic;

namespace WELVOVIO.Framework.Core.Collections
{
    public interface IWCFPagedList<T> 
    {
        IEnumerable<T> Data { get; set; }
    }
}
