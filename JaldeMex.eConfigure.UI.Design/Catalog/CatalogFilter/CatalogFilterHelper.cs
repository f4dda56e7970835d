/*
 * Builds the filter sets for the solution and scene catalogs, each as a new ObservableCollection
 * of newly created filters, so every caller gets its own filter instances and its own selection
 * state.
 */
using System.Collections.ObjectModel;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using JaldeMex.Omega.UI.Design.Catalog;

namespace JaldeMex.Omega.UI.Design.Catalog.CatalogFilter
{
    public static class CatalogFilterHelper
    {
        public static ObservableCollection<CatalogComboFilter<CatalogProductViewModel>> GetCatalogSolutionComboFilters()
        {
            return new ObservableCollection<CatalogComboFilter<CatalogProductViewModel>>
            {
                new CatalogSolutionOrSceneComboCategoryFilter(),
                new CatalogSolutionComboZallanex()
            };
        }

        /// <summary>
        /// Returns an empty collection, so the solution catalog has no checkbox filters.
        /// </summary>
        public static ObservableCollection<CatalogCheckboxFilter<CatalogProductViewModel>> GetCatalogSolutionCheckboxFilters()
        {
            return new ObservableCollection<CatalogCheckboxFilter<CatalogProductViewModel>>
            {
            };
        }

        /// <summary>
        /// The scene catalog gets only the category combo, because the other solution combo filter
        /// is not added here.
        /// </summary>
        public static ObservableCollection<CatalogComboFilter<CatalogProductViewModel>> GetCatalogSceneComboFilters()
        {
            return new ObservableCollection<CatalogComboFilter<CatalogProductViewModel>>
            {
                new CatalogSolutionOrSceneComboCategoryFilter ()
            };
        }
    }
}
