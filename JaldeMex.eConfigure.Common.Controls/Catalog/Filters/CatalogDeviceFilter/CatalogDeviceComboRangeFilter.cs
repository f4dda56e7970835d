/*
 * Lists the ranges of a catalog's products as combo choices, and keeps the products that belong to
 * a selected range. Choices come from each product's first device reference. FilterCatalog,
 * however, accepts a product when any of its references has the selected range, and its result is
 * materialised into a list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls.Resources;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogDeviceFilter
{
    /// <summary>
    /// Filter on ranges
    /// </summary>
    public class CatalogDeviceComboRangeFilter : CatalogComboFilter<CatalogProductViewModel>
    {
        /// <summary>
        /// Holds LibraryManager.Catalog as it was read when the filter was created. The methods
        /// shown here do not use it.
        /// </summary>
        private readonly IEnumerable<CatalogProduct> catalogs = LibraryManager.Catalog;
   
        /// <summary>
        /// Init possible items for filter
        /// </summary>
        /// <param name="catalog">catalog</param>
        /// <param name="installation">installation</param>
        /// <returns>new filter possible items</returns>
        public override IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<CatalogProductViewModel> catalog,
            Installation installation)
        {
            var ranges = new List<CatalogComboItem>
            {
                new CatalogComboItem
                {
                    Tag = "All",
                    Label = Resources_Controls.cmbAllRanges
                }
            }; 

            foreach (var product in catalog)
            {
                // A first reference with no range adds no item, and a range already present is
                // skipped, so each range appears once after "All".
                if (product.DeviceModel.References.First().Range != null && ranges.Where(c => c.Tag == product.DeviceModel.References.First().Range).Count() == 0)
                {
                    ranges.Add(new CatalogComboItem(product.DeviceModel.References.First().Range, product.DeviceModel.References.First().Range));
                }
            }

            return ranges;
        }

        /// <summary>
        /// Filters the catalogue based on device ranges.
        /// </summary>
        /// <param name="catalog">a catalogue</param>
        /// <param name="activatedFiltersList">a list of activated filters</param>
        /// <returns>a filtered catalogue.</returns>
        public override IEnumerable<CatalogProductViewModel> FilterCatalog(IEnumerable<CatalogProductViewModel> catalog,
            ObservableCollection<FilterActivated<CatalogProductViewModel>> activatedFiltersList)
        {
            if (SelectedItem.Tag != "All")
            {
                // ToList runs the query at once, so SelectedItem is read now. A product whose
                // second reference has the range also matches, even though the item list was built
                // from first references only.
                catalog = catalog.Where((p => p.DeviceModel.References.Any(r => r.Range == SelectedItem.Tag))).ToList();
                activatedFiltersList.Add(new FilterActivated<CatalogProductViewModel> { Filter = this, Label = SelectedItem.Label });
            }

            return catalog;
        }
    }
}
