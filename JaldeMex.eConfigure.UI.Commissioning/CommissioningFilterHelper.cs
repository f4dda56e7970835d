using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using JaldeMex.Omega.UI.Commissioning.Resources;

namespace JaldeMex.Omega.UI.Commissioning
{
    /// <summary>
    /// Filters of the two commissioning lists: the "all" list of each holds its combo filters then its checkbox filters,
    /// the same instances as the combo and checkbox lists asked afterwards.
    /// </summary>
    public static class CommissioningFilterHelper
    {
        private static List<CatalogComboFilter<DeviceViewModel>> devicesToConfigureComboFilters;
        private static List<CatalogComboFilter<DeviceViewModel>> configuredDevicesComboFilters;

        public static IEnumerable<CatalogFilter<DeviceViewModel>> GetAllCommissioningDevicesToConfigureFilters()
        {
            devicesToConfigureComboFilters = new List<CatalogComboFilter<DeviceViewModel>>
            {
                DomainFilter(), CategoryFilter(), BusFilter(),
                new CommissioningComboFilter(Resources_Commissioning.cmbAllStates,
                    d => new[] { d.IsAddressedButNotCommissioned ? Resources_Commissioning.txtAddressed : Resources_Commissioning.txtNotAddressed })
            };
            return devicesToConfigureComboFilters.ToList();
        }

        public static List<CatalogComboFilter<DeviceViewModel>> GetCommissioningDevicesToConfigureComboFilters() => devicesToConfigureComboFilters;

        public static List<CatalogCheckboxFilter<DeviceViewModel>> GetCommissioningDevicesToConfigureCheckboxFilters() => new List<CatalogCheckboxFilter<DeviceViewModel>>();

        public static IEnumerable<CatalogFilter<DeviceViewModel>> GetAllCommissioningConfiguredDevicesFilters()
        {
            configuredDevicesComboFilters = new List<CatalogComboFilter<DeviceViewModel>> { DomainFilter(), CategoryFilter(), BusFilter() };
            return configuredDevicesComboFilters.ToList();
        }

        public static List<CatalogComboFilter<DeviceViewModel>> GetCommissioningConfiguredDevicesComboFilters() => configuredDevicesComboFilters;

        public static List<CatalogCheckboxFilter<DeviceViewModel>> GetCommissioningConfiguredDevicesCheckboxFilters() => new List<CatalogCheckboxFilter<DeviceViewModel>>();

        private static CommissioningComboFilter DomainFilter() =>
            new CommissioningComboFilter(Resources_Commissioning.cmbAllDomains, d => new[] { d.ParentName });

        private static CommissioningComboFilter CategoryFilter() =>
            new CommissioningComboFilter(Resources_Commissioning.cmbAllCategories, d =>
                LibraryManager.Categories.Where(c => d.DeviceModel?.Product?.Categories.Contains(c.Id) == true).Select(c => c.Label()));

        private static CommissioningComboFilter BusFilter() =>
            new CommissioningComboFilter(Resources_Commissioning.cmbAllBuses, d => new[] { d.WelsariaDevice?.BusType.ToString() });

        /// <summary>
        /// Keeps the devices that have the selected value ("All": every device).
        /// </summary>
        private sealed class CommissioningComboFilter : CatalogComboFilter<DeviceViewModel>
        {
            private const string All = "All";
            private readonly string allLabel;
            private readonly Func<DeviceViewModel, IEnumerable<string>> values;

            public CommissioningComboFilter(string allLabel, Func<DeviceViewModel, IEnumerable<string>> values)
            {
                this.allLabel = allLabel;
                this.values = values;
            }

            public override IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<DeviceViewModel> catalog, Installation installation)
            {
                var items = new List<CatalogComboItem> { new CatalogComboItem(All, allLabel) };
                items.AddRange((catalog ?? Enumerable.Empty<DeviceViewModel>()).SelectMany(values)
                    .Where(v => !string.IsNullOrEmpty(v)).Distinct().OrderBy(v => v).Select(v => new CatalogComboItem(v, v)));
                return items;
            }

            public override IEnumerable<DeviceViewModel> FilterCatalog(IEnumerable<DeviceViewModel> catalog,
                ObservableCollection<FilterActivated<DeviceViewModel>> activatedFiltersList)
            {
                if (SelectedItem == null || SelectedItem.Tag == All)
                {
                    return catalog;
                }
                activatedFiltersList.Add(new FilterActivated<DeviceViewModel> { Filter = this, Label = SelectedItem.Label });
                return catalog.Where(d => values(d).Contains(SelectedItem.Tag));
            }
        }
    }
}
