/*
 * Builds the choices of a category combo filter from the products' category paths, and narrows a
 * catalog to the chosen category. InitFilterPossibleItems splits each product's Categories string
 * on " / " and collects the distinct parts after a leading "All" item. FilterCatalog then uses the
 * combo's SelectedItem and skips filtering when its Tag is "All".
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NLog;
using JaldeMex.Omega.Common.Controls.Resources;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogDeviceFilter
{
    public class CatalogComboCategoryFilter : CatalogComboFilter<CatalogProductViewModel>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Init possible items for the filter.
        /// </summary>
        /// <param name="catalog">catalog</param>
        /// <param name="installation">installation</param>
        /// <returns>new filter possible items</returns>
        public override IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<CatalogProductViewModel> catalog,
            Installation installation)
        {
            var categoriesList = new ObservableCollection<CatalogComboItem>
            {
                new CatalogComboItem
                {
                    // The "All" tag is the value FilterCatalog checks in order to leave the
                    // catalog unfiltered.
                    Tag = "All",
                    Label = Resources_Controls.cmbAllCategories
                }
            };
            
            // On a null catalog the list still holds the "All" item, so the combo has one entry.
            if (catalog == null)
            {
                Logger.Error("InitFilterPossibleItems : a not-null catalog is necessary to init filter possible items");
                return categoriesList;
            }

            foreach (var product in catalog)
            {
                foreach (var category in product.Categories.Split(new[] { " / " }, System.StringSplitOptions.None))
                {
                    // An empty or "-" segment stops reading that product's remaining segments. For
                    // "Lighting / - / Dimmers", only "Lighting" is taken.
                    if (string.IsNullOrEmpty(category) || category == "-")
                    {
                        break;
                    }
                    var newCat = new CatalogComboItem
                    {
                        Tag = category,
                        Label = category
                    };
                    // Tags are compared with case-sensitive string equality, so "Sensors" and
                    // "sensors" become two items. Only the first occurrence of a category adds an
                    // item, which keeps the list in order of first appearance.
                    if (categoriesList.FirstOrDefault((c => c.Tag == newCat.Tag)) == null)
                    {
                        categoriesList.Add(newCat);
                    }
                }
            }
            return categoriesList;
        }

        /// <summary>
        /// Filters the catalogue based on categories.
        /// </summary>
        /// <param name="catalog">a catalogue</param>
        /// <param name="activatedFiltersList">a list of activated filters</param>
        /// <returns>a filtered catalogue.</returns>
        public override IEnumerable<CatalogProductViewModel> FilterCatalog(IEnumerable<CatalogProductViewModel> catalog,
            ObservableCollection<FilterActivated<CatalogProductViewModel>> activatedFiltersList)
        {
            if (SelectedItem.Tag != "All")
            {
                // The test runs on the whole Categories string, so a product matches when the tag
                // appears anywhere in it. The lambda reads SelectedItem when the result is
                // enumerated, not at this line.
                catalog = catalog.Where((p => p.Categories.Contains(SelectedItem.Tag)));

                activatedFiltersList.Add(new FilterActivated<CatalogProductViewModel> { Filter = this, Label = SelectedItem.Label });
            }

            return catalog;
        }
    }
}
