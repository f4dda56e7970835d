/*
 * Builds a product-category combo filter over catalog product view models: the constructor keeps
 * the library categories used by the given products, InitFilterPossibleItems offers them after an
 * "All" entry, and FilterCatalog narrows the catalog to the selected category.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.Omega.Common.Controls.Resources;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ProductCategories;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogVirtualDeviceFilter
{
    /// <summary>
    /// Filter on product studio product category, working on an device list.
    /// </summary>
    internal class CatalogVirtualDeviceComboCategoryFilter : CatalogComboFilter<CatalogProductViewModel>
    {
        private readonly IEnumerable<ProductCategory> categories;
        private System.Collections.Generic.List<Welsaria.Omega.Core.Library.Catalog.CatalogProduct> products;

        public CatalogVirtualDeviceComboCategoryFilter(List<CatalogProduct> products)
        {
            this.products = products;
            // Only categories whose Id appears in at least one product's Categories are kept, so
            // categories with no products never become combo items.
            categories = LibraryManager.Categories.Where(c => products.Any(p => p.Categories.Contains(c.Id)));
        }

        public override IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<CatalogProductViewModel> catalog,
            Installation installation)
        {
            // "All" goes first because the base InitFilter and ResetFilter select
            // PossibleItems.First() as the no-filtering default.
            return new List<CatalogComboItem>
                       {
                           new CatalogComboItem
                               {
                                   Tag = "All",
                                   Label = Resources_Controls.cmbAllCategories
                               }
                       }.Concat(categories.Select(
                           c => new CatalogComboItem
                           {
                               Tag = c.Id,
                               Label = LocalizationManager.Label(c)
                           }));
        }

        public override IEnumerable<CatalogProductViewModel> FilterCatalog(IEnumerable<CatalogProductViewModel> catalog, ObservableCollection<FilterActivated<CatalogProductViewModel>> activatedFiltersList)
        {
            //Selected Overview tag is used to filter by overview device category
            if (SelectedItem.Tag != "All")
            {
                // The Where is lazy, so each product's DeviceModel is tested against the category
                // matching the selected Tag only when the result is enumerated.
                catalog =
				catalog.Where(p => p.DeviceModel.IsInCategory(categories.First(c => c.Id == SelectedItem.Tag)));

                //Matching filter gather for custom catalog save and restore
                activatedFiltersList.Add(new FilterActivated<CatalogProductViewModel>() { Filter = this, Label = SelectedItem.Label });
            }

            // With "All" selected, the catalog comes back unchanged and nothing is recorded as
            // activated.
            return catalog;
        }
    }
}
