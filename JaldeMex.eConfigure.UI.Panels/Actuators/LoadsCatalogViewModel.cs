/*
 * Builds a catalog of the selected floor's power devices that have no panel, and keeps it in step
 * as devices are added or removed. Setting SelectedFloor raises a property change, and the handler
 * rebuilds Products and AllProducts and then calls ApplyFilters. Loads are gathered from the floor
 * domain and the domains returned by GetAllChildren. Products and AllProducts are separate lists,
 * so adding or removing a device updates both of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using Welsaria.Omega.Core.Design;
using JaldeMex.Omega.UI.Panels.Domains;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Services.Extension;
using System.Windows;

namespace JaldeMex.Omega.UI.Panels.Actuators
{
    public class LoadsCatalogViewModel : CatalogViewModel
    {

        private OmegaFloor selectedFloor;
        public OmegaFloor SelectedFloor
        {
            get { return selectedFloor; }
            set { selectedFloor = value; OnPropertyChanged("SelectedFloor"); }
        }

        public LoadsCatalogViewModel(Welsaria.Omega.Core.Model.Installation installation, OmegaFloor selectedFloor)
            : base(installation)
        {

            // The handler is attached before SelectedFloor is assigned, so the assignment on the
            // next line fills the catalog for the first time.
            this.PropertyChanged += LoadsCatalogViewModel_PropertyChanged;
            this.SelectedFloor = selectedFloor;
        }

        private void LoadsCatalogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFloor")
            {
                this.InitializeProducts();
                this.ApplyFilters();
            }
        }

        public override void InitializeProducts()
        {
            // With no floor selected, the existing Products are left as they are.
            if (SelectedFloor != null)
            {
                List<LoadsProductViewModel> loadsCatalogProducts = new List<LoadsProductViewModel>();

                this.Products.Clear();

                GetAllLoadsInDomain(loadsCatalogProducts, this.SelectedFloor.Floor);

                loadsCatalogProducts.ForEach(p => this.Products.AddSorted(p));

                // AllProducts is a separate list copied from Products, so later removals from
                // Products do not change it.
                this.AllProducts = this.Products.ToList();
            }
        }

        public static int GetAllLoadsInDomain(List<LoadsProductViewModel> catalogProducts, Domain domain)
        {
            int count = 0;

            // Only a floor-type domain contributes its own devices; its children are scanned
            // either way. The returned count equals the number of entries added.
            if (domain.DomainType == DomainType.Floor)
            {
                count += GetPowerDevices(catalogProducts, domain);
            }

            foreach (Domain d in domain.GetAllChildren())
            {
                count += GetPowerDevices(catalogProducts, d);
            }

            return count;
        }

        private static int GetPowerDevices(IList<LoadsProductViewModel> catalogProducts, Domain domain)
        {
            int count = 0;

            // Devices already assigned to a panel are left out of the catalog.
            var loadsInDomain = domain.GetPowerDevices().Where(d => d.Panel == null).ToList();

            if (loadsInDomain.Count > 0)
            {
                foreach (PowerDevice load in loadsInDomain)
                {
                    LoadsProductViewModel p = new LoadsProductViewModel(load);

                    catalogProducts.Add(p);

                    count++;
                }
            }

            return count;
        }

        protected override void InitializeFilters()
        {
            this.ComboFilters = CatalogFilterHelper.GetCatalogLoadComboFilters();
            this.CheckboxFilters = CatalogFilterHelper.GetCatalogLoadCheckboxFilters();
        }

        public void RemoveDeviceFromCatalog(LoadsProductViewModel load)
        {
            // Matching is by Load.Id, so a different view model that wraps the same device is
            // still found.
            var productToRemove = this.Products.FirstOrDefault(p => (p as LoadsProductViewModel).Load.Id == load.Load.Id);

            if (productToRemove != null)
                this.Products.Remove(productToRemove);
            else
                Console.WriteLine("Error load {0} not found in Products", load.Name);

            var allProductsToRemove = this.AllProducts.FirstOrDefault(p => (p as LoadsProductViewModel).Load.Id == load.Load.Id);

            if (allProductsToRemove != null)
                this.AllProducts.Remove(allProductsToRemove);
            else
                Console.WriteLine("Error load {0} not found in AllProducts", load.Name);
        }

        public void AddDevice(LoadsProductViewModel device)
        {
            // The floor is found by walking up at most two levels. For a load in a floor domain,
            // the floor's Id is used. If the domain's parent is a floor, the parent's Id is used.
            // Otherwise the grandparent's Id is compared with the selected floor.
            bool isOnSelectedFloor = this.SelectedFloor.Floor.Id == (device.Load.Domain.DomainType == DomainType.Floor ? device.Load.Domain.Id : device.Load.Domain.Parent.DomainType == DomainType.Floor ? device.Load.Domain.Parent.Id : device.Load.Domain.Parent.Parent.Id);
            if (isOnSelectedFloor)
            {
                // Products keeps its sort order, while AllProducts simply has the device appended.
                this.Products.AddSorted(device);
                this.AllProducts.Add(device);
            }
        }

    }
}
