using System;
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

        public static int SafeCount<T>(this IEnumerable<T> items)
        {
            return items == null ? 0 : items.Count();
        }

        /// <summary>
        /// The last count items, or all of them when there are fewer; none for a null sequence.
        /// </summary>
        public static IEnumerable<T> SafeLast<T>(this IEnumerable<T> items, int count)
        {
            var list = items.ToSafeList();
            return list.Skip(Math.Max(0, list.Count - count));
        }

        public static List<T> ToSafeList<T>(this IEnumerable<T> items)
        {
            return items == null ? new List<T>() : items.ToList();
        }

        public static List<T> SafeToList<T>(this IEnumerable<T> items)
        {
            return items.ToSafeList();
        }

        /// <summary>
        /// A dictionary of the items where a repeated key keeps the first item's value; empty for a
        /// null sequence.
        /// </summary>
        public static Dictionary<TKey, TValue> SafeToDictionary<T, TKey, TValue>(this IEnumerable<T> items, Func<T, TKey> keySelector, Func<T, TValue> valueSelector)
        {
            var dictionary = new Dictionary<TKey, TValue>();
            foreach (var item in items.ToSafeList())
            {
                var key = keySelector(item);
                if (key != null && !dictionary.ContainsKey(key))
                {
                    dictionary.Add(key, valueSelector(item));
                }
            }
            return dictionary;
        }

        public static List<T> ToOneItemList<T>(this T item)
        {
            return new List<T> { item };
        }

        /// <summary>
        /// The value of the key, or the type's default when the dictionary is null or lacks the key.
        /// </summary>
        public static TValue SafeGetValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary != null && key != null && dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }

        /// <summary>
        /// Adds the key, or replaces its value when it is already there.
        /// </summary>
        public static void SafeAddKey<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }

        /// <summary>
        /// The keys whose value is true; none for a null dictionary.
        /// </summary>
        public static List<TKey> EnabledKeysWithinDictionary<TKey>(this Dictionary<TKey, bool> dictionary)
        {
            return dictionary == null ? new List<TKey>() : dictionary.Where(e => e.Value).Select(e => e.Key).ToList();
        }

        /// <summary>
        /// The items in a random order, a new order at each call.
        /// </summary>
        public static List<T> RandomizeListItems<T>(this IEnumerable<T> items)
        {
            var random = new Random();
            return items.OrderBy(e => random.Next()).ToList();
        }
    }
}
