using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.Omega.Common.Toolkit
{
    /// <summary>
    /// Natural ordering of names holding numbers ("Line 2" before "Line 10").
    /// </summary>
    public static class ComparerHelper
    {
        /// <summary>
        /// Compares two strings, the runs of digits by their numeric value and the rest as text (ignoring case).
        /// </summary>
        /// <returns>Less than zero when <paramref name="first"/> comes first, zero when equal, greater than zero otherwise.</returns>
        public static int CompareStringsWithDigit(string first, string second)
        {
            first = first ?? string.Empty;
            second = second ?? string.Empty;

            int i = 0, j = 0;
            while (i < first.Length && j < second.Length)
            {
                if (char.IsDigit(first[i]) && char.IsDigit(second[j]))
                {
                    int startI = i, startJ = j;
                    while (i < first.Length && char.IsDigit(first[i])) i++;
                    while (j < second.Length && char.IsDigit(second[j])) j++;

                    string numberI = first.Substring(startI, i - startI).TrimStart('0');
                    string numberJ = second.Substring(startJ, j - startJ).TrimStart('0');
                    int result = numberI.Length != numberJ.Length
                        ? numberI.Length.CompareTo(numberJ.Length)
                        : string.CompareOrdinal(numberI, numberJ);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                else
                {
                    int result = string.Compare(first[i].ToString(), second[j].ToString(), StringComparison.CurrentCultureIgnoreCase);
                    if (result != 0)
                    {
                        return result;
                    }

                    i++;
                    j++;
                }
            }

            return (first.Length - i).CompareTo(second.Length - j);
        }

        /// <summary>
        /// Sorts items naturally by the text of one of their properties.
        /// </summary>
        /// <param name="items">Items to sort.</param>
        /// <param name="propertyName">Name of the property read on each item.</param>
        /// <returns>The items in natural order.</returns>
        public static List<object> NaturalSort(IEnumerable items, string propertyName)
        {
            return items.Cast<object>()
                .OrderBy(item => item?.GetType().GetProperty(propertyName)?.GetValue(item)?.ToString(),
                         Comparer<string>.Create(CompareStringsWithDigit))
                .ToList();
        }
    }
}
