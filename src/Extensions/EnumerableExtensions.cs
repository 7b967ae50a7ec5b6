using System;
using System.Collections.Generic;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action for each item.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// Yields every item and, depth first, the items below it.
        /// </summary>
        public static IEnumerable<T> SelectRecursive<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> childSelector)
        {
            foreach (var item in source)
            {
                yield return item;

                var children = childSelector(item);
                if (children != null)
                    foreach (var child in children.SelectRecursive(childSelector))
                        yield return child;
            }
        }
    }
}
