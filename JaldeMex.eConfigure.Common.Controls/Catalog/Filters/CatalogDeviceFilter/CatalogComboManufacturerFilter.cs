/*
 * Offers the manufacturers found in a catalog as combo choices, and narrows the catalog to one of
 * them. For each product, only the manufacturer of the first device reference is used. That holds
 * both when collecting distinct items behind the leading "All" item and when FilterCatalog
 * compares against the selected Tag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NLog;
using JaldeMex.Omega.Common.Controls.Resources;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogDeviceFilter
{
    /// <summary>
    /// Filter on manufacturers
    /// </summary>
    public class CatalogComboManufacturerFilter : CatalogComboFilter<CatalogProductViewModel>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Init possible items for filter
        /// </summary>
        /// <param name="catalog">catalog</param>
        /// <param name="installation">installation</param>
        /// <returns>new filter possible items</returns>
        public override IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<CatalogProductViewModel> catalog,
            Installation installation)
        {
            var manufacturersList = new ObservableCollection<CatalogComboItem>
            {
                new CatalogComboItem
                {
                    // FilterCatalog treats this tag as meaning that no filtering is applied.
                    Tag = "All",
                    Label = Resources_Controls.cmbAllManufacturers
                }
            };   
                
            // A null catalog is logged and yields only the "All" item.
            if (catalog == null)
            {
                Logger.Error("InitFilterPossibleItems : a not-null catalog is necessary to init filter possible items");
                return manufacturersList;
            }
                
            foreach (var product in catalog)
            {
                // Later references of the same device model are not considered. A product whose
                // first reference names "X" counts as an "X" product.
                var manufacturer = product.DeviceModel.References.Select(r => r.Manufacturer).First();

                var isExist = false;
                // The loop keeps scanning after a match. isExist just records whether any item's
                // Tag equals the manufacturer, including the "All" item.
                foreach (var m in manufacturersList)
                {
                    if (manufacturer.Equals(m.Tag))
                    {
                        isExist = true;
                    }
                }

                if (!isExist)
                {
                    manufacturersList.Add(new CatalogComboItem
                    {
                        Tag = manufacturer,
                        Label = manufacturer
                    });
                }
            }

            return manufacturersList;
        }

        /// <summary>
        /// Filters the catalogue based on manufacturers.
        /// </summary>
        /// <param name="catalog">a catalogue</param>
        /// <param name="activatedFiltersList">a list of activated filters</param>
        /// <returns>a filtered catalogue.</returns>
        public override IEnumerable<CatalogProductViewModel> FilterCatalog(IEnumerable<CatalogProductViewModel> catalog,
            ObservableCollection<FilterActivated<CatalogProductViewModel>> activatedFiltersList)
        {
            if (SelectedItem.Tag != "All")
            {
                // The comparison repeats the first-reference rule of InitFilterPossibleItems, so
                // each product matches the item it produced there. The query stays deferred and
                // reads SelectedItem when it is enumerated.
                catalog = catalog.Where((p => p.DeviceModel.References.Select(r => r.Manufacturer).First()
                    .ToString() == SelectedItem.Tag));

                activatedFiltersList.Add(new FilterActivated<CatalogProductViewModel> { Filter = this, Label = SelectedItem.Label });
            }

            return catalog;
        }
    }
}
