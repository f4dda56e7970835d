/*
 * Offers a combo of power product categories for the load catalog and narrows a load list to the
 * products in the selected category. The first option is always "All", which the base class
 * selects on init and reset, and which leaves the catalog unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.Omega.Common.Controls.Resources;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogLoadFilter
{
    /// <summary>
    /// Filter on product studio product category, working on an entire load list. 
    /// </summary>
    public class CatalogLoadComboCategoryFilter : CatalogComboFilter<CatalogProductViewModel>
    {
        private readonly IEnumerable<Welsaria.Omega.Core.Library.ProductCategories.ProductCategory> categories = LibraryManager.PowerProductCategories;

        // Default(All) value
        public override IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<CatalogProductViewModel> catalog,
            Installation installation)
        {

            IEnumerable<CatalogComboItem> possibleOptions =
                new List<CatalogComboItem> { new CatalogComboItem { Tag = "All", Label = Resources_Controls.cmbAllCategories } };
            // Options follow the category order from the library, and each is tagged with its
            // category Id so that FilterCatalog can look the category up again.
            return possibleOptions.Concat(categories.Select(c => new CatalogComboItem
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
                // Where is deferred, so SelectedItem.Tag and the category lookup are read when the
                // result is enumerated, once per product, and changing the selection before
                // enumeration changes the result. First throws if no category has that Id.
                catalog = catalog.Where(p => p.LoadModel.IsInCategory(categories.First(c => c.Id == SelectedItem.Tag)));
                
                //Matching filter gather for custom catalog save and restore
                activatedFiltersList.Add(new FilterActivated<CatalogProductViewModel>() { Filter = this, Label = SelectedItem.Label });
            }

            return catalog;
        }
    }
}
