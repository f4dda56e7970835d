/*
 * Fills the device catalog with physical devices and attaches its combo filters.
 */
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using JaldeMex.Omega.Services.AppSettings;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System.Linq;
using JaldeMex.Omega.UI.Design.Resources;

namespace JaldeMex.Omega.UI.Design.Catalog
{
    /// <summary>
    /// Represent the view model for the catalog view of the Ambient Tree
    /// </summary>
    public class DeviceCatalogViewModel : CatalogViewModel
    {
        public DeviceCatalogViewModel(Installation installation) : base(installation)
        {
        }

        public override void InitializeProducts()
        {
            // Keeps only entries whose bus is not virtual and that are not third party, so virtual
            // devices appear only in their own catalog; Where is lazy, so the source is read when
            // the result is enumerated.
            CoreCatalogProducts = CountryCatalog.Instance.CatalogAmbientWithoutObsolete
                .Where(c => c.BusType != BusType.VIRTUAL && !c.IsThirdParty);
        }

        protected override void InitializeFilters()
        {
            // No checkbox filters are assigned here.
            ComboFilters = CatalogFilterHelper.GetCatalogDeviceComboFilters();
        }
    }
}
