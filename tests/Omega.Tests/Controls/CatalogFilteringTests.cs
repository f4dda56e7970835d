using System.Linq;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Xunit;

namespace Omega.Tests.Controls
{
    [Collection("LibraryManager")]
    public class CatalogFilteringTests
    {
        // The device catalog of the design tab (014 DeviceCatalogViewModel), on the test products.
        private class DeviceCatalog : CatalogViewModel
        {
            public DeviceCatalog() : base(null) { }

            public override void InitializeProducts()
            {
                CoreCatalogProducts = LibraryManager.Catalog.Where(p => p.ProductId.StartsWith("C-") && p.ProductId != "C-PARAM" && p.BusType != BusType.VIRTUAL && !p.IsThirdParty);
            }

            protected override void InitializeFilters()
            {
                ComboFilters = CatalogFilterHelper.GetCatalogDeviceComboFilters();
                CheckboxFilters = CatalogFilterHelper.GetCatalogDeviceCheckboxFilters();
            }
        }

        private class LoadCatalog : CatalogViewModel
        {
            public LoadCatalog() : base(null) { }

            public override void InitializeProducts()
            {
                CoreProducts = LibraryManager.PowerProducts.Where(p => p.Id.StartsWith("C-"));
            }

            protected override void InitializeFilters()
            {
                ComboFilters = CatalogFilterHelper.GetCatalogLoadComboFilters();
                CheckboxFilters = CatalogFilterHelper.GetCatalogLoadCheckboxFilters();
            }
        }

        private class VirtualDeviceCatalog : CatalogViewModel
        {
            public VirtualDeviceCatalog() : base(null) { }

            public override void InitializeProducts()
            {
                CoreCatalogProducts = LibraryManager.Catalog.Where(p => p.ProductId.StartsWith("C-") && p.ProductId != "C-PARAM" && p.BusType == BusType.VIRTUAL);
            }

            protected override void InitializeFilters()
            {
                ComboFilters = CatalogFilterHelper.GetCatalogVirtualDeviceComboFilters(CoreCatalogProducts.ToList());
                CheckboxFilters = CatalogFilterHelper.GetCatalogVirtualDeviceCheckboxFilters();
            }
        }

        private class ThirdPartyCatalog : CatalogViewModel
        {
            public ThirdPartyCatalog() : base(null) { }

            public override void InitializeProducts()
            {
                CoreCatalogProducts = LibraryManager.Catalog.Where(p => p.ProductId.StartsWith("C-") && p.ProductId != "C-PARAM");
            }

            protected override void InitializeFilters()
            {
                ComboFilters = CatalogFilterHelper.GetCatalogThirdPartyDeviceComboFilters(CoreCatalogProducts.Where(p => p.IsThirdParty));
            }
        }

        public CatalogFilteringTests()
        {
            TestLibrary.EnsureLoaded();
        }

        private static string[] Shown(CatalogViewModel catalog)
        {
            return catalog.Products.Select(p => p.Model).OrderBy(m => m).ToArray();
        }

        private static void Select(CatalogComboFilter<CatalogProductViewModel> filter, string tag)
        {
            filter.SelectedItem = filter.PossibleItems.Single(i => i.Tag == tag);
        }

        [Fact]
        public void DeviceFilters_CategoryRangeManufacturerAndObsolete()
        {
            var catalog = new DeviceCatalog();
            var category = catalog.ComboFilters.OfType<JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogDeviceFilter.CatalogComboCategoryFilter>().Single();
            var range = catalog.ComboFilters.OfType<JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogDeviceFilter.CatalogDeviceComboRangeFilter>().Single();
            var manufacturer = catalog.ComboFilters.OfType<JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogDeviceFilter.CatalogComboManufacturerFilter>().Single();
            var obsolete = catalog.CheckboxFilters.Single();

            // Obsolete products are left out until asked for; every combo starts on "All".
            Assert.Equal(new[] { "C-DIMMER", "C-SENSOR" }, Shown(catalog));
            Assert.Empty(catalog.ActivatedFilters);
            Assert.Equal(new[] { "All", "Test sensors", "Test actuators" }, category.PossibleItems.Select(i => i.Tag));
            Assert.Equal(new[] { "All", "Alpha", "Beta" }, range.PossibleItems.Select(i => i.Tag));
            Assert.Equal(new[] { "All", "JaldeMex", "Acme" }, manufacturer.PossibleItems.Select(i => i.Tag));

            Select(category, "Test actuators");
            Assert.Equal(new[] { "C-DIMMER" }, Shown(catalog));
            Assert.Equal(new[] { "Test actuators" }, catalog.ActivatedFilters.Select(f => f.Label));

            obsolete.IsChecked = true;
            Assert.Equal(new[] { "C-DIMMER", "C-OLD" }, Shown(catalog));

            Select(range, "Alpha");
            Assert.Equal(new[] { "C-OLD" }, Shown(catalog));

            Select(manufacturer, "Acme");
            Assert.Empty(catalog.Products);
            Assert.Equal(4, catalog.ActivatedFilters.Count);

            category.ResetFilter();
            range.ResetFilter();
            Assert.Equal(new[] { "C-DIMMER" }, Shown(catalog));
        }

        [Fact]
        public void Search_MatchesLabelOrModelIgnoringCase_WithinTheFilters()
        {
            var catalog = new DeviceCatalog();

            catalog.SearchString = "DIMMER act";
            Assert.Equal(new[] { "C-DIMMER" }, Shown(catalog));

            catalog.SearchString = "c-sens";
            Assert.Equal(new[] { "C-SENSOR" }, Shown(catalog));

            Select(catalog.ComboFilters.First(), "Test actuators");
            Assert.Empty(catalog.Products);

            catalog.SearchString = "  ";
            Assert.Equal(new[] { "C-DIMMER" }, Shown(catalog));
        }

        [Fact]
        public void CategoryFilters_OfLoadsVirtualAndThirdPartyDevices()
        {
            var loads = new LoadCatalog();
            Assert.Equal(new[] { "C-BLIND", "C-LIGHT" }, Shown(loads));
            Select(loads.ComboFilters.Single(), "t-shutters");
            Assert.Equal(new[] { "C-BLIND" }, Shown(loads));
            Assert.Equal("Test shutters", loads.ActivatedFilters.Single().Label);

            var virtualDevices = new VirtualDeviceCatalog();
            Assert.Equal(new[] { "All", "t-sensors" }, virtualDevices.ComboFilters.Single().PossibleItems.Select(i => i.Tag));
            Select(virtualDevices.ComboFilters.Single(), "t-sensors");
            Assert.Equal(new[] { "C-VIRTUAL" }, Shown(virtualDevices));

            var thirdParty = new ThirdPartyCatalog();
            Assert.Equal(new[] { "All", "t-actuators" }, thirdParty.ComboFilters.Single().PossibleItems.Select(i => i.Tag));
            Select(thirdParty.ComboFilters.Single(), "t-actuators");
            Assert.Equal(new[] { "C-DIMMER", "C-OLD", "C-THIRD" }, Shown(thirdParty));
        }
    }
}
