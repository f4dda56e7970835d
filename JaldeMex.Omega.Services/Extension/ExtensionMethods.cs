/*
 * Small collection and string helpers: ordered insertion, first-per-key filtering, culture-aware
 * case-insensitive search, and add, remove and count operations marshalled to the WPF application
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace JaldeMex.Omega.Services.Extension
{
    public static class ExtensionMethods
    {
        public static void AddSorted<T>(this IList<T> list, T item, IComparer<T> comparer = null)
        {
            if (comparer == null)
                comparer = Comparer<T>.Default;

            int i = 0;
            // Linear scan to the first element not less than item, so item lands before existing
            // equal elements; e.g. inserting 3 into [1,3,5] stops at index 1, giving [1,3,3,5].
            // Order holds only if the list is already sorted by the same comparer.
            while (i < list.Count && comparer.Compare(list[i], item) < 0)
                i++;

            list.Insert(i, item);
        }

        /// <summary>
        /// Distincts by.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <typeparam name="TKey">The type of the key.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="keySelector">The key selector.</param>
        /// <returns></returns>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                // Lazy: keeps the first element for each key and drops later ones as enumeration
                // proceeds.
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        /// Containses IgnoreCase
        /// </summary>
        /// <param name="container"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool ContainsIgnoreCase(this string container, string str)
        {
            return System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(container, str, System.Globalization.CompareOptions.IgnoreCase) >= 0;
        }

        public static void AddOnUi<T>(this ICollection<T> collection, T item)
        {
            var addAction = new Action<T>(collection.Add);

            // BeginInvoke only queues the add and returns before the item is in the collection.
            Application.Current.Dispatcher.BeginInvoke(addAction, item);
        }

        public static void RemoveOnUi<T>(this ICollection<T> collection, T item)
        {
            var removeAction = new Func<T, bool>(collection.Remove);

            Application.Current.Dispatcher.BeginInvoke(removeAction, item);
        }

        public static int CountOnUi<T>(this ICollection<T> collection)
        {
            var countAction = Application.Current.Dispatcher.BeginInvoke(new Func<int>(() =>
            {
                return collection.Count;
            }));

            // Blocks until the dispatcher runs the lambda, so this must be called from a thread
            // other than the dispatcher's; same-priority operations run in order, so earlier
            // AddOnUi and RemoveOnUi calls are counted.
            countAction.Task.Wait();

            return (int)countAction.Result;
        }
    }
}
