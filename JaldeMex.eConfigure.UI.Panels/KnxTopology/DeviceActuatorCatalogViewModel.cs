/*
 * Lists the KNX devices that are not yet associated, narrowed by whatever panel or floor is
 * selected. Setting SelectedFloorPanel raises PropertyChanged, which this class handles itself by
 * rebuilding Products and AllProducts and then calling ApplyFilters. A selected panel yields
 * sensors whose bus device sits in that panel's domain. A selected floor yields actuators on that
 * floor or in domains one or two levels below it. RemoveDeviceFromCatalog and AddDevice then
 * update both lists in step without a full rebuild.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Services.KnxTopology;
using JaldeMex.Omega.Services.KnxTopology.Models;
using JaldeMex.Omega.Services.Extension;

namespace JaldeMex.Omega.UI.Panels.KnxTopology
{
    public class DeviceActuatorCatalogViewModel : CatalogViewModel
    {
        #region Private inner members

        /// <summary>
        /// Expected to hold a Panels.Domains.Panel or a Panels.Domains.OmegaFloor; any other
        /// non-null value rebuilds the catalog as empty.
        /// </summary>
        private object selectedFloorPanel;

        #endregion Private inner members

        #region Public Properties

        public object SelectedFloorPanel
        {
            get { return selectedFloorPanel; }
            set
            {
                selectedFloorPanel = value;
                OnPropertyChanged("SelectedFloorPanel");
            }
        }

        #endregion Public Properties

        #region Constructors

        public DeviceActuatorCatalogViewModel(Installation installation, object selectedFloorPanel) : base(installation)
        {
            // Subscribing before the assignment below lets the constructor's own assignment
            // trigger the first catalog build; in the reverse order the catalog would start empty.
            this.PropertyChanged += DeviceActuatorCatalogViewModel_PropertyChanged;

            this.SelectedFloorPanel = selectedFloorPanel;
        }

        private void DeviceActuatorCatalogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFloorPanel")
            {
                InitializeProducts();
                ApplyFilters();
            }
        }

        #endregion Constructors

        #region Public methods

        public override void InitializeProducts()
        {
            // With no selection the existing Products and AllProducts are kept unchanged rather
            // than cleared.
            if (selectedFloorPanel != null)
            {
                List<KnxDevice> devices = new List<KnxDevice>();

                // Filter on the device with domain id equal to selected Panel Id
                if (selectedFloorPanel is Panels.Domains.Panel)
                {
                    Panels.Domains.Panel selectedPanel = (Panels.Domains.Panel)selectedFloorPanel;
                    devices = KnxTopologyManager.NotAssociatedDevices.Where(d => d.Type == KnxDeviceType.SENSOR
                                                                                && d.BusDevice.DomainId == selectedPanel.DomainPanel.Id).ToList();
                }
                // Filter device which belong to floor
                else if (selectedFloorPanel is Panels.Domains.OmegaFloor)
                {
                    Panels.Domains.OmegaFloor selectedFloor = (Panels.Domains.OmegaFloor)selectedFloorPanel;
                    devices = KnxTopologyManager.NotAssociatedDevices.Where(d => d.Type == KnxDeviceType.ACTUATOR
                                                                                && IsDeviceInFloor(d.BusDevice, selectedFloor.Id)).ToList();

                }

                // Add products to catalog
                Products.Clear();
                // AddSorted keeps Products ordered; AllProducts is then taken as a separate list
                // copy, so later removals must be applied to both.
                devices.ForEach(t => Products.AddSorted(t));
                AllProducts = Products.ToList();
            }

        }

        /// <summary>
        /// Matches by bus device id rather than by reference, and casts every product to KnxDevice;
        /// a missing entry is only written to the console.
        /// </summary>
        public void RemoveDeviceFromCatalog(KnxDevice device)
        {
            // Remove device from Products
            CatalogProductViewModel deleteDevice = Products.FirstOrDefault(p => ((KnxDevice)p).BusDevice.Id == device.BusDevice.Id);
            if (deleteDevice != null)
            {
                Products.Remove(deleteDevice);
            }
            else
            {
                System.Console.WriteLine("Error KNX device {0} not found in Products", device.Name);
            }

            // Remove device from AllProducts
            CatalogProductViewModel deleteDeviceAll = AllProducts.FirstOrDefault(p => ((KnxDevice)p).BusDevice.Id == device.BusDevice.Id);
            if (deleteDeviceAll != null)
            {
                AllProducts.Remove(deleteDeviceAll);
            }
            else
            {
                System.Console.WriteLine("Error KNX device {0} not found in AllProducts", device.Name);
            }
       
        }

        public void AddDevice(KnxDevice device)
        {
            bool addDevice = false;
            Domain domainDevice = device.BusDevice.Domain;
            // Resolves the device to its floor or address-table domain: FLOOR or ADDRESS_TABLE
            // stays as is, a domain whose parent is a FLOOR uses the parent, anything else uses
            // the grandparent, e.g. SECOND_LEVEL under THIRD_LEVEL under FLOOR resolves to the
            // floor.
            Domain domain = domainDevice.DomainType == DomainType.ADDRESS_TABLE || domainDevice.DomainType == DomainType.FLOOR ?
                                                                                                            domainDevice : (domainDevice.Parent.DomainType == DomainType.FLOOR ?
                                                                                                                                        domainDevice.Parent: domainDevice.Parent.Parent);
            // The device is added only when that resolved domain matches the current selection;
            // otherwise the call does nothing.
            if (SelectedFloorPanel is Panels.Domains.Panel)
            {
                if (((Panels.Domains.Panel)SelectedFloorPanel).DomainPanel.Id == domain.Id)
                {
                    addDevice = true;
                }
            }
            else if (SelectedFloorPanel is Panels.Domains.OmegaFloor)
            {
                if (((Panels.Domains.OmegaFloor)SelectedFloorPanel).Floor.Id == domain.Id)
                {
                    addDevice = true;
                }
            }

            if (addDevice)
            {
                Products.AddSorted(device);
                // Unlike Products, AllProducts gets the device appended at the end, unsorted.
                AllProducts.Add(device);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Counts a device as on the floor when its domain is the FLOOR itself, a THIRD_LEVEL whose
        /// parent is the floor, or a SECOND_LEVEL whose grandparent is the floor; any other domain
        /// type returns false.
        /// </summary>
        private static bool IsDeviceInFloor(BusDevice device, int floorId)
        {
            return device.Domain.DomainType == DomainType.FLOOR && device.DomainId == floorId ||
                   device.Domain.DomainType == DomainType.THIRD_LEVEL && device.Domain.Parent.Id == floorId ||
                   device.Domain.DomainType == DomainType.SECOND_LEVEL && device.Domain.Parent.Parent.Id == floorId;
        }

        #endregion Private methods

        #region Protected methods

        /// <summary>
        /// Left empty, so this catalog defines no filters of its own.
        /// </summary>
        protected override void InitializeFilters()
        {
        }

        #endregion Protected methods
    }
}    
