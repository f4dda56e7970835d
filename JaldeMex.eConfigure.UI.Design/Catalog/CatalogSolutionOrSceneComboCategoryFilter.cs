/*
 * Provides a catalog combo filter that narrows a mixed list of solutions and scenes to one product
 * category. InitFilterPossibleItems supplies fixed combo items whose tags are the keys
 * FilterCatalog switches on and whose labels come from localized resources. When a category is
 * chosen, FilterCatalog tests solutions through their category flags and scenes through their
 * category list, then records itself in the shared activated-filters list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using JaldeMex.Omega.UI.Design.Solution;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.UI.Design.Resources;
using JaldeMex.Omega.UI.Design.Scene;

namespace JaldeMex.Omega.UI.Design.Catalog
{
    public class CatalogSolutionOrSceneComboCategoryFilter : CatalogComboFilter<CatalogProductViewModel>
    {
        private IEnumerable<Welsaria.Omega.Core.Library.ProductCategories.ProductCategory> categories = LibraryManager.Categories;

        public override IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<CatalogProductViewModel> catalog, Installation installation)
        {
            // The tags must match the case labels in FilterCatalog exactly, and for scenes also
            // the strings stored in their Categories; the installation and catalog arguments are
            // not used.
            var listComboItem = new List<CatalogComboItem>
            {
                new CatalogComboItem("All", Resources.Resources_Design.cmbAllCategories),
                new CatalogComboItem("Heating", Resources.Resources_Design.txtHeating),
                new CatalogComboItem("Blinds", Resources.Resources_Design.txtBlinds),
                new CatalogComboItem("Cooling", Resources.Resources_Design.txtCooling),
                new CatalogComboItem("Shutters", Resources.Resources_Design.txtShutters),
                new CatalogComboItem("Ventilation", Resources.Resources_Design.txtVentilation),
                new CatalogComboItem("Lighting", Resources.Resources_Design.txtLighting)
            };
            return listComboItem;
        }

        public override IEnumerable<CatalogProductViewModel> FilterCatalog(IEnumerable<CatalogProductViewModel> catalog,
                                                                               ObservableCollection<FilterActivated<CatalogProductViewModel>> activatedFiltersList)
        {
            // With "All" selected, the catalog is returned unchanged and nothing is added to the
            // activated-filters list.
            if (SelectedItem.Tag != "All")
            {
                var filteredCatalog = new List<CatalogProductViewModel>();
                foreach (var item in catalog)
                {
                    // An item that is neither a solution nor a scene never matches, and a tag
                    // outside these six cases keeps no items at all.
                    switch (SelectedItem.Tag)
                    {
                        case "Heating":
                            // For example, with "Cooling" selected in that case, a solution is
                            // kept when its Solution.IsCooling is true, a scene is kept when its
                            // Categories contain "Cooling", and every other item is dropped.
                            if(((item is SolutionCatalogProductViewModel && ((SolutionCatalogProductViewModel) item).Solution.IsHeating) || 
                                (item is SceneViewModel && ((SceneViewModel) item).Categories.Contains(SelectedItem.Tag))))
                                filteredCatalog.Add(item);
                            break;
                        case "Blinds":
                            if (((item is SolutionCatalogProductViewModel && ((SolutionCatalogProductViewModel)item).Solution.IsBlinds) ||
                                 (item is SceneViewModel && ((SceneViewModel)item).Categories.Contains(SelectedItem.Tag))))
                                filteredCatalog.Add(item);
                            break;
                        case "Cooling":
                            if (((item is SolutionCatalogProductViewModel && ((SolutionCatalogProductViewModel)item).Solution.IsCooling) ||
                                 (item is SceneViewModel && ((SceneViewModel)item).Categories.Contains(SelectedItem.Tag))))
                                filteredCatalog.Add(item);
                            break;
                        case "Shutters":
                            if (((item is SolutionCatalogProductViewModel && ((SolutionCatalogProductViewModel)item).Solution.IsShutters) ||
                                 (item is SceneViewModel && ((SceneViewModel)item).Categories.Contains(SelectedItem.Tag))))
                                filteredCatalog.Add(item);
                            break;
                        case "Ventilation":
                            if (((item is SolutionCatalogProductViewModel && ((SolutionCatalogProductViewModel)item).Solution.IsVentilation) ||
                                 (item is SceneViewModel && ((SceneViewModel)item).Categories.Contains(SelectedItem.Tag))))
                                filteredCatalog.Add(item);
                            break;
                        case "Lighting":
                            if (((item is SolutionCatalogProductViewModel && ((SolutionCatalogProductViewModel)item).Solution.IsLighting) ||
                                 (item is SceneViewModel && ((SceneViewModel)item).Categories.Contains(SelectedItem.Tag))))
                                filteredCatalog.Add(item);
                            break;
                    }
                }
                catalog = filteredCatalog;
                // The filter records itself and the selected label, which lets the
                // activated-filters list show it and refer back to it.
                activatedFiltersList.Add(new FilterActivated<CatalogProductViewModel>() {Filter = this, Label = SelectedItem.Label});
            }
            return catalog;
        }
    }
}
