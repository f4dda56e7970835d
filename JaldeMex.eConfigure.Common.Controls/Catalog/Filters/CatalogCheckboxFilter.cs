using Welsaria.Omega.Core.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters
{
    /// <summary>
    /// Represents a checkbox component to be inserted in the filters catalog panel.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class CatalogCheckboxFilter<T> : CatalogFilter<T>
    {
        /// <summary>
        /// Backing field for IsChecked. Writing it directly skips the IsChecked change
        /// notification.
        /// </summary>
        protected bool isChecked;

        /// <summary>
        /// Gets the checkbox label.
        /// </summary>
        /// <returns>String containing the label.</returns>
        public abstract string getFilterLabel();

        /// <summary>
        /// Custom filtering logic that needed to be implemented by implementing filter
        /// </summary>
        /// <param name="catalog">The catalog yet to be filtered</param>
        /// <param name="activatedFiltersList">Reference of the list to store filters that actually filtered the catalog</param>
        /// <returns>Filtered catalog</returns>
        public abstract override IEnumerable<T> FilterCatalog(IEnumerable<T> catalog, ObservableCollection<FilterActivated<T>> activatedFiltersList);

        /// <summary>
        /// Gets or sets whether the checkbox is checked.
        /// </summary>
        /// <value>True or false</value>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // Notification is raised only on a real change, so resetting a filter that is
                // already unchecked raises nothing.
                if (value != isChecked)
                {
                    isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// Convenience method to provide public access to the filter label
        /// </summary>
        public string FilterLabel
        {
            get
            {
                // The label is computed again on every read, and no change notification is raised
                // for FilterLabel.
                return getFilterLabel();
            }
        }

        /// <summary>
        /// To be called by the CatalogViewModel when Catalog is loaded or Installation is selected
        /// </summary>
        /// <param name="catalog">The entire catalog</param>
        public override void InitFilter(IEnumerable<T> catalog, Installation installation)
        {
            // The catalog and installation are ignored here. Each catalog load or installation
            // selection simply starts the checkbox unchecked.
            IsChecked = false;
        }

        /// <summary>
        /// This method is used to reset the filter state to do "NoFiltering"
        /// </summary>
        public override void ResetFilter()
        {
            IsChecked = false;
        }
    }
}
