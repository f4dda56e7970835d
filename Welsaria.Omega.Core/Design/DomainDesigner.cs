using System.Collections.Generic;
using System.Linq;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Changes made to the domains of the installation and to the devices they hold; each change is saved before it returns.
    /// </summary>
    public static class DomainDesigner
    {
        /// <summary>
        /// Create a child domain: a floor in a building, a zone in a floor, a sub-zone in a zone
        /// </summary>
        public static Domain CreateChild(Domain parent, string name)
        {
            var domainType = parent.DomainType == DomainType.Building ? DomainType.Floor
                : parent.DomainType == DomainType.Floor ? DomainType.Zone : DomainType.Subdomain;
            return AddChild(parent, domainType, name);
        }

        /// <summary>
        /// Create a panel (distribution domain) in a building
        /// </summary>
        public static Domain CreatePanel(Domain building, string name)
        {
            return AddChild(building, DomainType.Distribution, name);
        }

        private static Domain AddChild(Domain parent, DomainType domainType, string name)
        {
            var child = new Domain(parent.Installation, parent, domainType, name);
            parent.children.Add(child);
            parent.Installation.Save();
            return child;
        }

        public static void DeleteChild(Domain parent, Domain child)
        {
            parent.children.Remove(child);
            parent.Installation.Save();
        }

        /// <summary>
        /// Save the changes made to the properties of a domain
        /// </summary>
        public static void ModifyDomain(Domain domain)
        {
            domain.Installation.Save();
        }

        public static List<Domain> GetAllChildren(Domain domain)
        {
            return domain.GetAllChildren();
        }

        /// <summary>
        /// Move a domain into another one
        /// </summary>
        public static void MoveInto(Domain domain, Domain newParent)
        {
            domain.parent.children.Remove(domain);
            domain.parent = newParent;
            newParent.children.Add(domain);
            domain.Installation.Save();
        }

        /// <summary>
        /// Move a domain just before a sibling
        /// </summary>
        public static void MoveBefore(Domain domain, Domain sibling)
        {
            Reorder(domain, sibling, 0);
        }

        /// <summary>
        /// Move a domain just after a sibling
        /// </summary>
        public static void MoveAfter(Domain domain, Domain sibling)
        {
            Reorder(domain, sibling, 1);
        }

        private static void Reorder(Domain domain, Domain sibling, int offset)
        {
            var children = domain.parent.children;
            children.Remove(domain);
            children.Insert(children.IndexOf(sibling) + offset, domain);
            domain.Installation.Save();
        }

        public static BusDevice CreateBusDevice(Domain domain, CatalogProduct product, string name)
        {
            var device = new BusDevice(domain, product, name);
            domain.devices.Add(device);
            domain.Installation.Save();
            return device;
        }

        /// <summary>
        /// Create a KNX bus device on a line, at a segment and an individual address (null: the first free one)
        /// </summary>
        public static BusDevice CreateKnxDevice(Domain domain, CatalogProduct product, string name, Line line, int segment, int? individualAddress)
        {
            var device = CreateBusDevice(domain, product, name);
            SModeDeviceDesigner.UpdateIA(device, line, segment, individualAddress ?? SModeDeviceDesigner.GetFreeAddress(line));
            return device;
        }

        /// <summary>
        /// Copy a KNX bus device (name, preset, parameters) into a domain, on a line and a segment
        /// </summary>
        public static BusDevice CopyKnxDevice(Domain domain, BusDevice source, Line line, int segment)
        {
            var copy = CreateKnxDevice(domain, source.CatalogProduct, source.Name, line, segment, null);
            copy.PresetId = source.PresetId;
            copy.Reference = source.Reference;
            foreach (var value in source.parameterValues)
            {
                copy.parameterValues[value.Key] = value.Value;
            }
            foreach (var function in source.functions)
            {
                var copiedFunction = copy.GetFunction(function.ChannelId);
                copiedFunction.PresetId = function.PresetId;
                foreach (var value in function.parameterValues)
                {
                    copiedFunction.parameterValues[value.Key] = value.Value;
                }
            }
            domain.Installation.Save();
            return copy;
        }

        public static PowerDevice CreatePowerDevice(Domain domain, Product product, string name)
        {
            var device = new PowerDevice(domain, product, name);
            domain.devices.Add(device);
            domain.Installation.Save();
            return device;
        }

        /// <summary>
        /// Copy a load (name, preset, parameters) into a domain
        /// </summary>
        public static PowerDevice CopyPowerDevice(Domain domain, PowerDevice source)
        {
            var copy = new PowerDevice(domain, source.Product, source.Name) { PresetId = source.PresetId };
            foreach (var value in source.parameterValues)
            {
                copy.parameterValues[value.Key] = value.Value;
            }
            domain.devices.Add(copy);
            domain.Installation.Save();
            return copy;
        }

        /// <summary>
        /// Delete a device of a domain; with removeFromLinks, it also leaves the links, panels and scenes
        /// </summary>
        public static void DeleteDevice(Domain domain, AbstractDevice device, bool removeFromLinks)
        {
            domain.devices.Remove(device);
            if (removeFromLinks)
            {
                var functions = device is BusDevice busDevice ? busDevice.functions.Cast<IFunction>().ToList() : new List<IFunction> { (IFunction)device };
                foreach (var link in domain.Installation.GetAllLinks())
                {
                    link.members.RemoveAll(m => functions.Contains(m.Function));
                    link.forcedGroupAddresses.RemoveAll(g => functions.Contains(g.Function));
                }
                foreach (var function in functions)
                {
                    Disconnect(function);
                }
            }
            domain.Installation.Save();
        }

        private static void Disconnect(IFunction function)
        {
            if (function is PowerDevice load)
            {
                load.connectedFunction?.connectedLoads.Remove(load);
                load.connectedFunction = null;
            }
            else if (function is BusFunction busFunction)
            {
                busFunction.connectedLoads.ForEach(l => l.connectedFunction = null);
                busFunction.connectedLoads.Clear();
            }
        }

        /// <summary>
        /// Move a device into another domain
        /// </summary>
        public static void MoveDevice(Domain domain, AbstractDevice device)
        {
            device.Domain.devices.Remove(device);
            device.domain = domain;
            domain.devices.Add(device);
            domain.Installation.Save();
        }
    }
}
