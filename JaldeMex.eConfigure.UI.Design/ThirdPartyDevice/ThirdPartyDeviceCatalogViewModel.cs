/*
 * Lists the third-party devices with ambient mounting for the design view. InitializeProducts
 * picks those products from the library catalog and wraps each in a
 * ThirdPartyDeviceCatalogProductViewModel, the constructor fills Products sorted by label, and the
 * combo filters are built from the same core products.
 */
namespace JaldeMex.Omega.UI.Design.ThirdPartyDevice
{
    using System.Linq;
    using System.Collections.Generic;
    using Welsaria.Omega.Core.Model;
    using Welsaria.Omega.Core.Library.Catalog;
    using JaldeMex.Omega.Common.Toolkit;
    using JaldeMex.Omega.Services.AppSettings;
    using Welsaria.Omega.Core.Library.Products;
    using JaldeMex.Omega.Common.Controls.Catalog;
    using JaldeMex.Omega.Common.Controls.Catalog.Filters;
    using JaldeMex.Omega.UI.Design.ThirdPartyDevice;

    /// <summary>
    /// View Model for third party devices catalog.
    /// </summary>
    public class ThirdPartyDeviceCatalogViewModel : CatalogViewModel
    {
        #region Private Fields

        readonly DesignViewModel designViewModel;
        IEnumerable<ThirdPartyDeviceCatalogProductViewModel> productViewModels;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogViewModel"/> class.
        /// </summary>
        public ThirdPartyDeviceCatalogViewModel(
         Installation installation, DesignViewModel parent) : base(installation)
        {
            designViewModel = parent;
            Products.Clear();
            // Relies on productViewModels having been set by InitializeProducts before this line.
            // Natural sort on Label puts "Item 2" before "Item 10".
            ComparerHelper.NaturalSort(productViewModels, "Label").ForEach(s => Products.Add(s as CatalogProductViewModel));

            // AllProducts keeps a separate copy of the full sorted list.
            AllProducts = this.Products.ToList();

        }
        #endregion Constructor

        #region Private Methods

        public override void InitializeProducts()
        {
            var thirdPartyDevCatalog = LibraryManager.Catalog
                .Where(c => c.IsThirdParty && c.Mounting == Mounting.AMBIENT);

            // Select is deferred, so each enumeration of productViewModels creates new tile view
            // models.
            productViewModels = thirdPartyDevCatalog.Select(p => new ThirdPartyDeviceCatalogProductViewModel(p, designViewModel));

            CoreCatalogProducts = thirdPartyDevCatalog;
        }

        protected override void InitializeFilters()
        {
            // Needs CoreCatalogProducts, which InitializeProducts sets.
            ComboFilters = CatalogFilterHelper.GetCatalogThirdPartyDeviceComboFilters(CoreCatalogProducts);
        }

        #endregion

    }
}
