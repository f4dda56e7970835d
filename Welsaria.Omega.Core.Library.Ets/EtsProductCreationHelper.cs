/*
 * Turns an ETS project device into a third-party product model and then edits that model through
 * extension methods. CreateProduct builds the product with its catalog entry, reference and
 * "general" section. GetParameters and GetDatapoints read the device's active parameters and com
 * objects, which callers then add as parameters, channel-type datapoints and channels. Mappings
 * from ETS ids to model parameters and datapoints live in the S-mode extension objects of the
 * product or channel, keyed by Sid. Parameter and datapoint creation use the first section and the
 * first subunit, so CreateProduct or CreateChannelType must run before them.
 */
using Knx.Ets.Sdk.Project;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Library.Products.SMode;
using Welsaria.Omega.Core.Library.Products.Tp1PowerSupply;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welsaria.Omega.Core.Library.Ets
{
    public static class EtsProductCreationHelper
    {
        /// <summary>
        /// Result of CanMapDatapoint and CanMapParameter; of these cases, MapParameter enforces
        /// only NotConfigurable by itself.
        /// </summary>
        public enum MappingCompatibility
        {
            Compatible,
            NotCompatible,
            NotConfigurable,
            AlreadyMapped
        }

        /// <summary>
        /// Tag strings that SetLineCoupler and SetIpCoupler add to or remove from Product.Tags.
        /// </summary>
        private const string LINE_COUPLER_TAG = "line-coupler";
        private const string IP_COUPLER_TAG = "ip-coupler";

        public static Product CreateProduct(Device device, bool isPowerSupply = false)
        {   
            var etsProd = device.Product;
            string id = etsProd.OrderNumber;
            // When an application program exists, its number and version are appended in hex:
            // order number "X1" with number 161 and version 18 gives "X1_A1_12". Otherwise the id
            // is the bare order number.
            if (device.Hardware2Program.ApplicationProgram != null)
                id += $"_{device.Hardware2Program.ApplicationProgram.ApplicationNumber:X}_{device.Hardware2Program.ApplicationProgram.ApplicationVersion:X}";
            var prod = new Product()
            {
                ProductType = ProductType.TP,
                BusType = isPowerSupply ? BusType.TP1_POWER_SUPPLY : BusType.TP,
                Id = id,
                Version = "1.0",
                IsThirdParty = true
            };
            // Reading CatalogItem can throw NullReferenceException; it is swallowed, and the
            // manufacturer then falls back to "unknown".
            Knx.Ets.Sdk.Product.CatalogItem catItem = null;
            try
            {
                catItem = device.CatalogItem;
            }
            catch (NullReferenceException) { }
                    
            
            var prodRef = new ProductReference(prod)
            {
                Id = prod.Id,
                Manufacturer = catItem?.ParentManufacturer.Name ?? "unknown",
                Model = etsProd.OrderNumber,
                IsTemplate = true
            };
            prod.References.Add(prodRef);
            // DinSize is the width in 18 mm modules, rounded up to a half module: 36 mm gives 4 +
            // 0.49 = 4.49 → 4 → 2, and 37 mm gives 4.11 + 0.49 = 4.60 → 5 → 2.5. Products that are
            // not rail-mounted get 0.
            var prodCatEntry = new CatalogEntry(prod)
            {
                Id = id,
                Model = etsProd.OrderNumber,
                Mounting = etsProd.IsRailMounted ? Mounting.DIN : Mounting.NONE,
                DinSize = etsProd.IsRailMounted ? Math.Round(((etsProd.WidthInMillimeter / 18f) * 2f) + 0.49) / 2f : 0
            };
            prodCatEntry.SetLabel(etsProd.Text);
            prod.CatalogEntries.Add(prodCatEntry);
            prodCatEntry.References.Add(prodRef);
            var mainSect = new Section(prod)
            {
                Id = "general",
                Order = 1
            };
            mainSect.SetLabel("General");
            prod.Sections.Add(mainSect);
            // The casts rely on Extension having the type that matches the BusType set above:
            // SModeProduct for TP and Tp1PowerSupplyProduct for a power supply.
            if (prod.BusType == BusType.TP)
            {
                SModeProduct smode = (SModeProduct)prod.Extension;
                smode.OrderNumber = device.Product.OrderNumber;
                smode.H2p = device.Hardware2Program.Id;
                SModeCatalogEntry catEntry = (SModeCatalogEntry)prodCatEntry.Extension;
                catEntry.Consumption = etsProd.Parent.BusCurrent;
            }
            else if (prod.BusType == BusType.TP1_POWER_SUPPLY)
            {
                Tp1PowerSupplyProduct ps = (Tp1PowerSupplyProduct)prod.Extension;
                // The cast to int drops any fraction of the bus current.
                ps.Power = (int)etsProd.Parent.BusCurrent;
            }
            return prod;
        }

        /// <summary>
        /// Only parameters that pass IsActiveParameter are returned. The same paramTypes dictionary
        /// instance is handed to every EtsParameter constructor within one call.
        /// </summary>
        public static IEnumerable<EtsParameter> GetParameters(Device device)
        {
            var parameters = new List<EtsParameter>();
            var paramTypes = new Dictionary<string, ParameterType>();
            foreach (ParameterInstanceRef paramInstRef in device.ParameterInstanceRefs)
            {

                if (EtsParameter.IsActiveParameter(paramInstRef))
                {
                    EtsParameter etsParam = new EtsParameter(paramInstRef, paramTypes);
                    parameters.Add(etsParam);
                }
            }
            return parameters;
        }

        /// <summary>
        /// A com object can yield two entries with the same Number: an output when the transmit or
        /// read flag is set, and an input when the write flag is set. An active object with none of
        /// these flags yields nothing, and inactive objects are skipped.
        /// </summary>
        public static IEnumerable<EtsDatapoint> GetDatapoints(Device device)
        {
            var dps = new List<EtsDatapoint>();
            foreach (ComObjectInstanceRef instRef in device.ComObjectInstanceRefs)
            {
                if (instRef.IsActive)
                {
                    if (instRef.TransmitFlag || instRef.ReadFlag) //output
                    {
                        var dp = new EtsDatapoint(instRef, true);
                        dps.Add(dp);

                    }
                    if (instRef.WriteFlag) //but also input
                    {
                        var dp = new EtsDatapoint(instRef, false);
                        dps.Add(dp);
                    }
                }
            }
            return dps;
        }

        public static Parameter CreateParameter(this IWithParameters withParams, EtsParameter parameter)
        {
            // Order is one more than the current parameter count, so the first parameter gets 1.
            // The parameter also goes into the first section, which must exist or First() throws.
            Parameter param = new Parameter(withParams, true, parameter.Id, withParams.Parameters.Count + 1)
            {
                Type = parameter.ParameterType,
                DefaultValue = parameter.Value,
                IsConfigurable = parameter.IsConfigurable,

            };
            param.SetLabel(parameter.Label);
            withParams.Parameters.Add(param);
            withParams.Sections.First().Parameters.Add(param);
            // Only configurable parameters on a Product get an SModeParameter, whose Sid is the
            // ETS parameter id. Parameters on other IWithParameters holders get no mapping here.
            if (param.IsConfigurable && withParams is Product p)
            {
                SModeProduct smodeProd = (SModeProduct)p.Extension;
                var map = new SModeParameter(p) { Sid = parameter.Id, Parameter = param  };
                smodeProd.Parameters.Add(map);
            }
            return param;
        }

        public static void DeleteParameter(this IWithParameters withParams, Parameter parameter)
        {
            // Removes the parameter from Parameters only; its section membership and any
            // SModeParameter from CreateParameter are not touched.
            withParams.Parameters.Remove(parameter);
        }

        /// <summary>
        /// Builds the single bidirectional subunit and the "general" section that CreateDatapoint
        /// and CreateParameter reach through First().
        /// </summary>
        public static ChannelType CreateChannelType(string id, FunctionDirection direction)
        {
            var ct = new ChannelType()
            {
                Id = id,
                Direction = direction
            };
            var subUnit = new Subunit(ct)
            {
                Id = "subunit",
                Direction = SubunitDirection.BIDIRECTIONAL,
                Order = 1
            };
            ct.Subunits.Add(subUnit);
            var mainSect = new Section(ct)
            {
                Id = "general",
                Order = 1
            };
            mainSect.SetLabel("General");
            ct.Sections.Add(mainSect);


            return ct;
        }

        public static Datapoint CreateDatapoint(this ChannelType channelType, EtsDatapoint datapoint)
        {
            // The id joins the ETS number with O or I, so both directions of one com object, such
            // as "5-O" and "5-I", can coexist. Order is one past channelType.Datapoints.Count.
            var dp = new Datapoint(channelType.Subunits.First(), $"{datapoint.Number}-{(datapoint.IsOutput?"O":"I")}")
            {
                Order = channelType.Datapoints.Count + 1,
                Flags = datapoint.IsOutput ? DatapointFlag.O : DatapointFlag.I,

            };

            dp.SetLabel(datapoint.Label);
            channelType.Subunits.First().Datapoints.Add(dp);
            return dp;
        }

        public static void DeleteDatapoint(this ChannelType channelType, Datapoint datapoint)
        {
            // Removal goes through the datapoint's own Subunit, which need not be the first one.
            datapoint.Subunit.Datapoints.Remove(datapoint);
        }

        public static Channel CreateChannel(this Product prod, ChannelType channelType, string label)
        {
            var channel = new Channel(prod) { Type = channelType, IsVisibleByDefault = true };
            channel.SetLabel(label);
            prod.AddChannel(channel);
            return channel;
        }

        public static void DeleteChannel(this Product prod, Channel channel)
        {
            prod.Channels.Remove(channel);
        }

        public static MappingCompatibility CanMapDatapoint(this Channel channel, EtsDatapoint etsDatapoint, Datapoint datapoint)
        {
            // Sizes in bits are compared first: a 1-bit ETS datapoint against a MainCC of size 8
            // is NotCompatible, and existing mappings are not checked.
            if ((etsDatapoint.Size != datapoint.MainCC.Size)) return MappingCompatibility.NotCompatible;

            SModeChannel prodExt = (SModeChannel)channel.Extension;
            // The result is AlreadyMapped only when the same ETS number is already linked to this
            // same datapoint. The Sid holds no direction, so the input and output of one number
            // count alike.
            if (prodExt.Datapoints.Any(m => m.Sid == etsDatapoint.Number.ToString() && m.Datapoint.Id == datapoint.Id))
                return MappingCompatibility.AlreadyMapped;
            return MappingCompatibility.Compatible;
        }

        public static SModeDatapoint MapDatapoint(this Channel channel, EtsDatapoint etsDatapoint, Datapoint datapoint)
        {
            // Adds the mapping without any size or duplicate check; CanMapDatapoint is where those
            // checks happen.
            var mapping = new SModeDatapoint(channel) { Datapoint = datapoint, Sid = etsDatapoint.Number.ToString() };
            SModeChannel prodExt = (SModeChannel)channel.Extension;
            prodExt.Datapoints.Add(mapping);
            return mapping;
        }

        public static void UnmapDatapoint(this Channel channel, SModeDatapoint mapping)
        {
            SModeChannel prodExt = (SModeChannel)channel.Extension;
            prodExt.Datapoints.Remove(mapping);
        }

        public static MappingCompatibility CanMapParameter(this Channel channel, EtsParameter etsParameter, Parameter parameter)
        {
            // Checks run in order: non-configurable first, then the type match by ExternalId, then
            // whether the target parameter is already mapped from any ETS parameter.
            if (!etsParameter.IsConfigurable) return MappingCompatibility.NotConfigurable;
            if (parameter.Type.ExternalId != etsParameter.ParameterType.ExternalId) return MappingCompatibility.NotCompatible;

            SModeChannel prodExt = (SModeChannel)channel.Extension;
            if (prodExt.Parameters.Any(m=>m.Parameter.Id == parameter.Id))
                return MappingCompatibility.AlreadyMapped;
            return MappingCompatibility.Compatible;
        }

        public static SModeParameter MapParameter(this Channel channel, EtsParameter etsParameter, Parameter parameter)
        {
            // Unlike MapDatapoint, this rejects a non-configurable source with ArgumentException,
            // but it still skips the type and duplicate checks.
            if (!etsParameter.IsConfigurable)
            {
                throw new ArgumentException("The ETS parameter is not configurable and should not be mapped", "etsParameter");
            }
            var mapping = new SModeParameter(channel) { Parameter = parameter, Sid = etsParameter.Id };
            SModeChannel prodExt = (SModeChannel)channel.Extension;
            prodExt.Parameters.Add(mapping);
            return mapping;
        }

        public static void UnmapParameter(this Channel channel, SModeParameter mapping)
        {
            SModeChannel prodExt = (SModeChannel)channel.Extension;
            prodExt.Parameters.Remove(mapping);
        }

        public static void SetLineCoupler(this Product prod, bool lineCoupler)
        {
            if (lineCoupler)
            {
                prod.Tags.Add(LINE_COUPLER_TAG);
            }
            else
            {
                prod.Tags.Remove(LINE_COUPLER_TAG);
            }
        }

        public static void SetIpCoupler(this Product prod, bool ipCoupler)
        {
            if (ipCoupler)
            {
                prod.Tags.Add(IP_COUPLER_TAG);
            }
            else
            {
                prod.Tags.Remove(IP_COUPLER_TAG);
            }
        }

        public static void SetConsumption(this Product prod, double consumption)
        {
            // Only TP products carry consumption, stored on the first catalog entry's
            // SModeCatalogEntry; for other bus types the call does nothing.
            if (prod.BusType == BusType.TP)
            {
                ((SModeCatalogEntry)prod.CatalogEntries.First().Extension).Consumption = consumption;
            }
        }

        /// <summary>
        /// These setters all write into the en-US localization through Utils.SetL10N, each under
        /// its own key: "label", "shortLabel", "desc" or "basicLabel".
        /// </summary>
        public static void SetShortLabel(this Product prod, string label)
        {
            Utils.SetL10N(prod.Localizations, "shortLabel", label);
        }

        public static void SetLabel(this CatalogEntry entry, string label)
        {
            Utils.SetL10N(entry.Localizations, "label", label);
        }

        public static void SetDescription(this CatalogEntry entry, string description)
        {
            Utils.SetL10N(entry.Localizations, "desc", description);
        }

        public static void SetLabel(this Channel channel, string label)
        {
            Utils.SetL10N(channel.Localizations, "label", label);
        }

        public static void SetLabel(this Parameter parameter, string label)
        {
            Utils.SetL10N(parameter.Localizations, "label", label);
        }

        public static void SetBasicLabel(this Parameter parameter, string label)
        {
            Utils.SetL10N(parameter.Localizations, "basicLabel", label);
        }

        public static void SetLabel(this Section section, string label)
        {
            Utils.SetL10N(section.Localizations, "label", label);
        }

        public static void SetLabel(this ListItem item, string label)
        {
            Utils.SetL10N(item.Localizations, "label", label);
        }

        public static void SetLabel(this Datapoint datapoint, string label)
        {
            Utils.SetL10N(datapoint.Localizations, "label", label);
        }
    }
}
