/*
 * Turns a list of catalog combo items into a visibility, so that a filter is shown only when it
 * offers a real choice.
 */
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;

namespace JaldeMex.Omega.Common.Controls
{
    /// <summary>
    /// SingleElementListToVisibilityConverter used to compute combobox filters visibility. If 
    /// list size < 2, visibility is Collapse
    /// </summary>
    public class SingleElementListToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Convert method implementation
        /// </summary>
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo culture)
        {
            // Null gives Collapsed, and so does a value that is not a sequence of
            // CatalogComboItem.
            if (value == null) return Visibility.Collapsed;
            IEnumerable<CatalogComboItem> source = value as IEnumerable<CatalogComboItem>;
            if (source != null)
            {
                // Entries tagged "All" are dropped before counting. A list of All and A has one
                // real option and collapses, while All, A and B has two and is visible.
                var filterListFiltered = source.Where(x => x.Tag != "All").ToList();
                if (filterListFiltered != null)
                {
                    if (filterListFiltered.Count > 1)
                    {
                        return Visibility.Visible;
                    }
                }
            }
            return Visibility.Collapsed;
        }
        
        /// <summary>
        /// ConvertBack method implementation
        /// </summary>
        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo culture)
        {
            // Only one-way bindings are supported; converting back throws.
            throw new NotImplementedException();
        }
    }
}
