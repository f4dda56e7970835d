using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Report.AbstractModel
{
    /// <summary>
    /// The abstract model of a report: the installation written as XML, for the report templates (XSLT) to lay out.
    /// report: metadata/entry[@key], inventory/device, topology/line/device (+ topology/invalid/device), loads/load,
    /// panels/panel/device/channel/load, floors/floor/link/member/parameter, scenes/scene/value.
    /// </summary>
    public static class ReportModel
    {
        public static XDocument Create(Installation installation, IDictionary<string, string> metadata, Func<BusDevice, bool> hasValidTopology)
        {
            var busDevices = installation.GetDevices(DeviceType.BusDevice).Cast<BusDevice>().Where(d => d.BusType != Library.Products.BusType.VIRTUAL).ToList();
            var loads = installation.GetDevices(DeviceType.PowerDevice).Cast<PowerDevice>().ToList();

            return new XDocument(new XElement("report",
                new XElement("metadata", metadata.Select(m => new XElement("entry", new XAttribute("key", m.Key), m.Value ?? string.Empty))),
                new XElement("inventory", busDevices
                    .GroupBy(d => d.Reference?.Id ?? d.CatalogProduct.Model)
                    .OrderBy(g => g.Key)
                    .Select(g => new XElement("device",
                        new XAttribute("reference", g.Key),
                        new XAttribute("designation", g.First().CatalogProduct.Label() ?? string.Empty),
                        new XAttribute("quantity", g.Count()),
                        new XAttribute("consumption", Number(g.Sum(d => d.CatalogProduct.Consumption))),
                        new XAttribute("modules", Number(g.Sum(d => d.CatalogProduct.DinSize)))))),
                new XElement("topology",
                    installation.GetLines().OrderBy(l => l.Address).Select(line => new XElement("line",
                        new XAttribute("address", LineDesigner.AddressToString(line.Address)),
                        line.GetDevices().Where(d => hasValidTopology(d)).Select(d => Device(d, "device")))),
                    new XElement("invalid", busDevices.Where(d => !hasValidTopology(d)).Select(d => Device(d, "device")))),
                new XElement("loads", loads.Select(Load)),
                new XElement("panels", installation.GetAllDomains().Where(d => d.DomainType == DomainType.Distribution).Select(panel => new XElement("panel",
                    new XAttribute("name", panel.Name ?? string.Empty),
                    panel.GetBusDevices().Select(d => Device(d, "device",
                        d.GetFunctions().Where(f => f.IsConnected).Select(f => new XElement("channel",
                            new XAttribute("name", f.Name ?? string.Empty),
                            f.GetConnectedFunctions().OfType<PowerDevice>().Select(Load)))))))),
                new XElement("floors", installation.GetAllDomains().Where(d => d.DomainType == DomainType.Floor).Select(floor => new XElement("floor",
                    new XAttribute("name", floor.GetShortPath()),
                    new[] { floor }.Concat(floor.GetAllChildren()).SelectMany(d => d.GetLinks()).Select(link => new XElement("link",
                        new XAttribute("name", link.Name ?? string.Empty),
                        link.GetFunctions().Select(Member)))))),
                new XElement("scenes", installation.GetScenes().Select(scene => new XElement("scene",
                    new XAttribute("name", scene.Name ?? string.Empty),
                    scene.Link.GetFunctions().SelectMany(f => Enumerable.Range(1, 2).Select(i => scene.GetValue(f, i)).Where(v => v != null).Select(v => new XElement("value",
                        new XAttribute("device", f.GetDevice().Name ?? string.Empty),
                        new XAttribute("location", Location(f.GetDevice())),
                        new XAttribute("channel", f.Name ?? string.Empty),
                        new XAttribute("index", v.Index),
                        new XAttribute("value", v.Value ?? string.Empty)))))))));
        }

        private static XElement Device(BusDevice device, string name, params object[] content)
        {
            var physical = device.PhysicalDevice as SModeDevice;
            return new XElement(name,
                new XAttribute("name", device.Name ?? string.Empty),
                new XAttribute("location", Location(device)),
                new XAttribute("reference", device.Reference?.Id ?? device.CatalogProduct.Model),
                new XAttribute("designation", device.CatalogProduct.Label() ?? string.Empty),
                new XAttribute("address", physical?.Line != null ? LineDesigner.AddressToString(physical.Line.Address) + "." + physical.Ia : string.Empty),
                new XAttribute("segment", physical?.Segment ?? 0),
                content);
        }

        private static XElement Load(PowerDevice load)
        {
            return new XElement("load",
                new XAttribute("name", load.Name ?? string.Empty),
                new XAttribute("location", Location(load)),
                new XAttribute("designation", load.Product.Label() ?? string.Empty),
                new XAttribute("preset", load.Preset?.Label() ?? load.PresetId ?? string.Empty));
        }

        private static XElement Member(IFunction function)
        {
            return new XElement("member",
                new XAttribute("role", function.Channel?.Type.Direction == FunctionDirection.Output ? "input" : "output"),
                new XAttribute("device", function.GetDevice().Name ?? string.Empty),
                new XAttribute("location", Location(function.GetDevice())),
                new XAttribute("channel", function.Name ?? string.Empty),
                new XAttribute("preset", function.Preset?.Label() ?? function.PresetId ?? string.Empty),
                function.GetParameters(false).Where(p => p.Definition.IsVisible).Select(p => new XElement("parameter",
                    new XAttribute("name", p.Definition.Label() ?? p.Definition.Id),
                    new XAttribute("value", p.Value ?? string.Empty))),
                function.GetConnectedFunctions().OfType<PowerDevice>().Select(Load));
        }

        private static string Location(AbstractDevice device)
        {
            return device.Domain?.GetShortPath() ?? string.Empty;
        }

        private static string Number(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
