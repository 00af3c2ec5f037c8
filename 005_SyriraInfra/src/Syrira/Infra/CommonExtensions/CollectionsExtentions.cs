using System.Collections.Generic;
using System.Linq;

namespace Syrira.Infra.CommonExtensions
{
    public static class CollectionsExtentions
    {
        /// <summary>
        /// True for a null sequence as well as for one without items.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        public static bool SafeAny<T>(this IEnumerable<T> items)
        {
            return !items.IsNullOrEmpty();
        }

        /// <summary>
        /// A null sequence gives an empty one, so callers can chain ToList() on the result.
        /// </summary>
        public static IEnumerable<T> SafeTake<T>(this IEnumerable<T> items, int count)
        {
            return items == null ? Enumerable.Empty<T>() : items.Take(count);
        }
    }
}
