/*
 * Builds the filter sets a catalog view can show, with one static factory per catalog kind
 * (devices, loads, virtual devices, third-party devices) and per filter style (combo or checkbox).
 * Each call creates new filter instances in a new collection, so a selection made in one returned
 * set is never shared with another. The virtual and third-party combo filters take the product
 * list at construction, and the others need no input. Callers then initialize each filter through
 * InitFilter before calling FilterCatalog.
 */
using JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogThirdPartyDeviceFilter;
using JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogVirtualDeviceFilter;
using Welsaria.Omega.Core.Library.Catalog;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogDeviceFilter;
using JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogLoadFilter;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters
{
    /// <summary>
    /// Filter Helper, used to create and instantiate catalog filters
    /// </summary>
    public static class CatalogFilterHelper
    {
        public static ObservableCollection<CatalogComboFilter<CatalogProductViewModel>> GetCatalogDeviceComboFilters()
        {
            // Enumerating the result yields the filters in insertion order: Category, Range,
            // Manufacturer.
            return new ObservableCollection<CatalogComboFilter<CatalogProductViewModel>>
            {
                //Adding Category, Range and Manufacturer filters
                new CatalogComboCategoryFilter(),
                new CatalogDeviceComboRangeFilter(),
                new CatalogComboManufacturerFilter()
            };
        }

        public static ObservableCollection<CatalogCheckboxFilter<CatalogProductViewModel>> GetCatalogDeviceCheckboxFilters()
        {
            return new ObservableCollection<CatalogCheckboxFilter<CatalogProductViewModel>>
            {
                //Adding checkbox filter to filter out obsolete devices
                new CatalogCheckboxObsoleteFilter()
            };
        }

        public static ObservableCollection<CatalogComboFilter<CatalogProductViewModel>> GetCatalogLoadComboFilters()
        {
            return new ObservableCollection<CatalogComboFilter<CatalogProductViewModel>>()
            {
                new CatalogLoadComboCategoryFilter()
            };
        }

        public static ObservableCollection<CatalogCheckboxFilter<CatalogProductViewModel>> GetCatalogLoadCheckboxFilters()
        {
            // Loads have no checkbox filters, so this returns an empty collection rather than
            // null, and callers can enumerate it without a check.
            return new ObservableCollection<CatalogCheckboxFilter<CatalogProductViewModel>>()
            {};
        }

        public static ObservableCollection<CatalogComboFilter<CatalogProductViewModel>> GetCatalogVirtualDeviceComboFilters(List<CatalogProduct> products)
        {
            // The product list passed in goes straight to the category filter's constructor.
            return new ObservableCollection<CatalogComboFilter<CatalogProductViewModel>>
            {
                //Adding category filter
                new CatalogVirtualDeviceComboCategoryFilter(products)
            };
        }

        public static ObservableCollection<CatalogCheckboxFilter<CatalogProductViewModel>> GetCatalogVirtualDeviceCheckboxFilters()
        {
            return new ObservableCollection<CatalogCheckboxFilter<CatalogProductViewModel>>
            {
            };
        }

        public static ObservableCollection<CatalogComboFilter<CatalogProductViewModel>> GetCatalogThirdPartyDeviceComboFilters(IEnumerable<CatalogProduct> products)
        {
            // As with the virtual device filters, the products go to the filter's constructor, and
            // that filter keeps only the library categories used by at least one of these
            // products.
            return new ObservableCollection<CatalogComboFilter<CatalogProductViewModel>>
            {
                //Adding category filter
                new CatalogThirdPartyDeviceComboCategoryFilter(products)
            };
        }
    }
}
