using System;
using System.Collections.Generic;

namespace NoMansSaveEditor
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The first element with the largest key, or the default for an empty sequence.
        /// </summary>
        public static T MaxBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var comparer = Comparer<TKey>.Default;
            T best = default(T);
            TKey bestKey = default(TKey);
            bool any = false;
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (!any || comparer.Compare(key, bestKey) > 0)
                {
                    best = item;
                    bestKey = key;
                    any = true;
                }
            }
            return best;
        }
    }
}
