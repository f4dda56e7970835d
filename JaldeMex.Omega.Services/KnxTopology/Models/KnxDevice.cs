/*
 * View model for one bus device in the KNX topology report, built from a BusDevice and its catalog
 * product. The constructor fills the name, the parent name from the device's domain path, and the
 * label. It then sets the power rating for TP1 power supplies or the physical address for all
 * other devices, so each instance starts with only one of the two set. Instances sort by Name
 * through IComparable.
 */
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Toolkit;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System;

namespace JaldeMex.Omega.Services.KnxTopology.Models
{
    public class KnxDevice : CatalogProductViewModel, IComparable
    {
        private string name;
        private string parentName;
        private KnxDeviceType type;
        private BusDevice busDevice;
        private double powerDevice;
        private string physicalAddress;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged();
            }
        }

        public string ParentName
        {
            get { return parentName; }
            set
            {
                parentName = value;
                OnPropertyChanged();
            }
        }

        public KnxDeviceType Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged();
            }
        }

        public BusDevice BusDevice
        {
            get { return busDevice; }
            set
            {
                busDevice = value;
                OnPropertyChanged();
            }
        }

        public double PowerDevice
        {
            get { return powerDevice; }
            set
            {
                powerDevice = value;
                OnPropertyChanged();
            }
        }

        public string PhysicalAddress
        {
            get { return physicalAddress; }
            set
            {
                physicalAddress = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// busDevice must be non-null, because it is read for the base constructor call before the
        /// body runs.
        /// </summary>
        public KnxDevice(string name, KnxDeviceType type, BusDevice busDevice) : base(busDevice.CatalogProduct)
        {
            this.name = name;
            parentName = busDevice.Domain.GetShortPath(false, "-");
            this.type = type;
            this.busDevice = busDevice;
            Label = name;

            // Power supplies skip the address step, so their PhysicalAddress stays null unless set
            // later.
            if (busDevice.BusType == BusType.TP1_POWER_SUPPLY)
                PowerDevice = Welsaria.Omega.Core.Design.Tp1PowerSupplyDeviceDesigner.GetPower(busDevice);
            else
            {
                UpdatePhysicalAddress();
            }
        }

        public void UpdatePhysicalAddress()
        {
            // PhysicalDevice must be an SModeDevice, or the cast throws InvalidCastException.
            // Rerun this after its Line or Ia changes to refresh the address.
            string lineAddress = Welsaria.Omega.Core.Design.LineDesigner.AddressToString(((SModeDevice)BusDevice.PhysicalDevice).Line.Address);
            string deviceAddress = ((SModeDevice)BusDevice.PhysicalDevice).Ia.ToString();
            // Joins the line address and Ia with a dot; e.g. a line string of 1.2 and Ia 7 give
            // 1.2.7.
            PhysicalAddress = lineAddress + "." + deviceAddress;
        }

        #region IComparableImplementation
        /// <summary>
        /// compare two devices by name
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // obj must be a KnxDevice: other types throw on the cast, and null throws when Name is
            // read.
            KnxDevice device = (KnxDevice)obj;
            return ComparerHelper.CompareStringsWithDigit(Name, device.Name);
        }
        #endregion
    }
}
