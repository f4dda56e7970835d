using System.Collections.Generic;
using System.Linq;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Changes made to bus devices; each change is saved before it returns.
    /// </summary>
    public static class BusDeviceDesigner
    {
        public static void ModifyDevice(BusDevice device)
        {
            device.Save();
        }

        /// <summary>
        /// Set the configuration state of the device (the option is kept as the callers pass it; the change is saved in both cases)
        /// </summary>
        public static void SetBusState(BusDevice device, BusDeviceBusState state, bool option)
        {
            device.BusState = state;
            device.Save();
        }

        /// <summary>
        /// Is the device configured (commissioned on the bus)?
        /// </summary>
        public static bool IsConfigured(BusDevice device)
        {
            return device.BusState == BusDeviceBusState.Configured;
        }

        /// <summary>
        /// Is the device a KNX line coupler (a product tagged "line-coupler")?
        /// </summary>
        public static bool IsLineCoupler(BusDevice device)
        {
            return device.CatalogProduct != null && IsLineCoupler(device.CatalogProduct);
        }

        public static bool IsLineCoupler(this CatalogProduct product)
        {
            return product.Product.Tags.Contains(LineCouplerTag);
        }

        /// <summary>
        /// Is the device a KNX IP coupler (a product tagged "ip-coupler")?
        /// </summary>
        public static bool IsIpCoupler(BusDevice device)
        {
            return device.CatalogProduct != null && IsIpCoupler(device.CatalogProduct);
        }

        public static bool IsIpCoupler(this CatalogProduct product)
        {
            return product.Product.Tags.Contains(IpCouplerTag);
        }

        private const string LineCouplerTag = "line-coupler";
        private const string IpCouplerTag = "ip-coupler";

        /// <summary>
        /// The commercial model of the device: its chosen reference, or the product's first one
        /// </summary>
        public static string Model(BusDevice device)
        {
            return (device.Reference ?? device.Product.References.FirstOrDefault())?.Model;
        }

        /// <summary>
        /// Apply a product preset to the device (null: no preset): its parameter values go through the activation
        /// processor (a new one, committed here, when none is given), which is committed when commit is set (else the caller commits it)
        /// </summary>
        public static void ApplyPreset(BusDevice device, Preset preset, ActivationProcessor processor, bool commit)
        {
            device.PresetId = preset?.Id;
            ApplyPresetValues(device, device.GetParameters(true), preset, processor, commit);
        }

        /// <summary>
        /// Give the parameters the values of the preset through the activation processor (a new one of the device,
        /// committed here, when none is given), commit it when asked, and save the device
        /// </summary>
        internal static void ApplyPresetValues(AbstractDevice device, List<BusParameter> parameters, Preset preset, ActivationProcessor processor, bool commit)
        {
            var proc = processor ?? new ActivationProcessor(device);
            foreach (var value in preset?.Values ?? new Dictionary<string, string>())
            {
                var parameter = parameters.FirstOrDefault(p => p.Definition.Id == value.Key);
                if (parameter != null)
                {
                    var processing = proc.GetProcessingParameter(parameter);
                    processing.Value = value.Value;
                    proc.AddUpdatedParameter(processing);
                }
            }
            if (commit || processor == null)
            {
                proc.Commit();
            }
            device.Save();
        }
    }
}
