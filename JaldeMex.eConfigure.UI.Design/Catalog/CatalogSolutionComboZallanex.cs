/*
 * Narrows a catalog of products to one of three solution groups: all of them, those flagged
 * IsZallanex, or those not flagged. InitFilterPossibleItems supplies the three combo entries.
 * FilterCatalog switches on the Tag of the selected entry. When the tag is "All", the catalog
 * passes through unchanged. For any other tag, the matching items are copied into a new list, and
 * this filter is recorded in the activated-filters list under the entry's label.
 */
namespace JaldeMex.Omega.UI.Design.Catalog
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using JaldeMex.Omega.Common.Controls.Catalog;
    using JaldeMex.Omega.Common.Controls.Catalog.Filters;
    using JaldeMex.Omega.UI.Design.Solution;
    using Welsaria.Omega.Core.Model;

    public class CatalogSolutionComboZallanex : CatalogComboFilter<CatalogProductViewModel>
    {
        /// <summary>
        /// The list is fixed, because neither catalog nor installation is read. The tags here are
        /// the exact strings that FilterCatalog matches in its switch.
        /// </summary>
        public override IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<CatalogProductViewModel> catalog, Installation installation)
        {
            return new List<CatalogComboItem>
            {
                new CatalogComboItem("All", Resources.Resources_Design.cmbAllSolutions),
                new CatalogComboItem("Zallanex", "Zallanex"),
                new CatalogComboItem("Custom", "Custom"),
            };
        }

        public override IEnumerable<CatalogProductViewModel> FilterCatalog(IEnumerable<CatalogProductViewModel> catalog, ObservableCollection<FilterActivated<CatalogProductViewModel>> activatedFiltersList)
        {
            // With "All" nothing is filtered, and no activated-filter entry is added.
            if (this.SelectedItem.Tag != "All")
            {
                List<CatalogProductViewModel> filteredCatalog = new List<CatalogProductViewModel>();
                foreach (CatalogProductViewModel item in catalog)
                {
                    // Every item in the catalog must be a SolutionCatalogProductViewModel; any
                    // other type throws InvalidCastException here.
                    var solutionCat = (SolutionCatalogProductViewModel)item;
                    // A tag other than the two cases below adds no items, so the result would be
                    // empty.
                    switch (this.SelectedItem.Tag)
                    {
                        case "Zallanex":
                            if (solutionCat.IsZallanex)
                            {
                                filteredCatalog.Add(item);
                            }

                            break;
                        case "Custom":
                            if (!solutionCat.IsZallanex)
                            {
                                filteredCatalog.Add(item);
                            }

                            break;
                    }
                }

                catalog = filteredCatalog;
                // Runs once for each call that filtered, after the list is built, so the caller
                // can show which filter narrowed the catalog.
                activatedFiltersList.Add(
                    new FilterActivated<CatalogProductViewModel> { Filter = this, Label = this.SelectedItem.Label });
            }

            return catalog;
        }
    }
}
