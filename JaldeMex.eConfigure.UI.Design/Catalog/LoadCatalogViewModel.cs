/*
 * Fills the load catalog from the country's power catalog and attaches its combo and checkbox
 * filters.
 */
using System.Linq;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using JaldeMex.Omega.Services.AppSettings;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.UI.Design.Catalog
{
    public class LoadCatalogViewModel : CatalogViewModel
    {
        public LoadCatalogViewModel(Installation installation) : base(installation)
        {
        }

        public override void InitializeProducts()
        {
            // A product is dropped when its first catalog entry is deprecated; any later entries
            // are not checked, and First throws if a product has none.
            CoreProducts = CountryCatalog.Instance.CatalogPower.Where(p => !p.CatalogEntries.First().IsDeprecated);
        }

        protected override void InitializeFilters()
        {
            ComboFilters = CatalogFilterHelper.GetCatalogLoadComboFilters();
            CheckboxFilters = CatalogFilterHelper.GetCatalogLoadCheckboxFilters();
        }
    }
}
