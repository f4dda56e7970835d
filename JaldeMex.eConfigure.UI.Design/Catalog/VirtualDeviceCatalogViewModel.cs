/*
 * Fills the virtual device catalog with the library entries on the virtual bus and builds its
 * filters from those entries.
 */
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System.Linq;

namespace JaldeMex.Omega.UI.Design.Catalog
{
    /// <summary>
    /// Represent the view model for the catalog view of the virtual devices
    /// </summary>
    public class VirtualDeviceCatalogViewModel : CatalogViewModel
    {
        public VirtualDeviceCatalogViewModel(Installation installation) : base(installation)
        {
        }

        public override void InitializeProducts()
        {
            // This uses the same virtual bus test that the device catalog uses to leave entries
            // out, so each entry appears in only one of the two.
            CoreCatalogProducts = LibraryManager.Catalog.Where(c => c.BusType == BusType.VIRTUAL);
        }

        protected override void InitializeFilters()
        {
            // This reads CoreCatalogProducts, so InitializeProducts must run first; ToList gives
            // the helper a fixed list instead of the lazy query.
            ComboFilters = CatalogFilterHelper.GetCatalogVirtualDeviceComboFilters(CoreCatalogProducts.ToList());
            CheckboxFilters = CatalogFilterHelper.GetCatalogVirtualDeviceCheckboxFilters();
        }
    }
}
