using JaldeMex.Omega.Common.Toolkit;
using Welsaria.Omega.Core.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters
{
    /// <summary>
    /// Represents a reusable base class for implementing the catalog filter logic
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class CatalogFilter<T> : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Called as convenience to initialize the filter logic(E.g: Filling the ComboBox possible items)
        /// </summary>
        /// <param name="catalog">The entire catalog</param>
        public abstract void InitFilter(IEnumerable<T> catalog, Installation installation);

        /// <summary>
        /// Called as convenience to reset filter logic to make the filtering to not happen anymore
        /// (E.g: In a ComboBox with a default filter value of "All" selects the "All" value)
        /// </summary>
        public abstract void ResetFilter();

        /// <summary>
        /// Custom filtering logic that needed to be implemented by implementing filter
        /// </summary>
        /// <param name="catalog">The catalog yet to be filtered</param>
        /// <param name="activatedFiltersList">Reference of the list to store filters that actually filtered the catalog</param>
        /// <returns>Filtered catalog</returns>
        public abstract IEnumerable<T> FilterCatalog(IEnumerable<T> catalog, ObservableCollection<FilterActivated<T>> activatedFiltersList);
    }
}
