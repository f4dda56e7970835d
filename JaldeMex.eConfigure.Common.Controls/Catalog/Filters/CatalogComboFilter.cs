using Welsaria.Omega.Core.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters
{
    /// <summary>
    /// Represents a combo component to be inserted in the filters catalog panel.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class CatalogComboFilter<T> : CatalogFilter<T>
    {
        protected CatalogComboItem selectedItem;
        protected ObservableCollection<CatalogComboItem> possibleItems;

        /// <summary>
        /// Gets or sets the possible items for the combo.
        /// </summary>
        /// <value>Enumeration of possible items.</value>
        public ObservableCollection<CatalogComboItem> PossibleItems
        {
            get { return possibleItems; }
            set
            {
                if (value != possibleItems)
                {
                    possibleItems = value;
                    OnPropertyChanged("PossibleItems");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected item for the combo.
        /// </summary>
        /// <value>A CatalogComboItem instance.</value>
        public CatalogComboItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (value != SelectedItem)
                {
                    selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// Called to filter the possible items in the filter combo
        /// </summary>
        /// <param name="catalog">The entire catalog</param>
        /// <returns></returns>
        public abstract IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<T> catalog, Installation installation);

        /// <summary>
        /// Custom filtering logic that needed to be implemented by implementing filter
        /// </summary>
        /// <param name="catalog">The catalog yet to be filtered</param>
        /// <param name="activatedFiltersList">Reference of the list to store filters that actually filtered the catalog</param>
        /// <returns>Filtered catalog</returns>
        public abstract override IEnumerable<T> FilterCatalog(IEnumerable<T> catalog, ObservableCollection<FilterActivated<T>> activatedFiltersList);

        /// <summary>
        /// Calls abstract method to initialize the possible items and selects the first one by default
        /// </summary>
        /// <param name="catalog">The entire catalog</param>
        public override void InitFilter(IEnumerable<T> catalog, Installation installation)
        {
            PossibleItems = new ObservableCollection<CatalogComboItem>(InitFilterPossibleItems(catalog, installation));
            SelectedItem = PossibleItems.First(); //Displaying "All" option on the ComboBox
        }

        /// <summary>
        /// This method is used to reset the filter state to do "NoFiltering"
        /// </summary>
        public override void ResetFilter()
        {
            SelectedItem = PossibleItems.First(); //Displaying "All" option on the ComboBox
        }
    }
}
