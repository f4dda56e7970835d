using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Choices of the semi-automatic panel composition: the manufacturers of the actuators (empty: any),
    /// and the spare channels to keep free per kind of actuator channel (the channel type attribute "PowerDeviceType").
    /// </summary>
    public class PanelBuilderPreferences
    {
        public List<string> Manufacturers { get; } = new List<string>();

        public Dictionary<string, int> Spares { get; } = new Dictionary<string, int>();
    }

    /// <summary>
    /// Progress of a panel composition: loads to wire, loads wired.
    /// </summary>
    public class PanelCompositionProgress
    {
        public int LoadsCount { get; internal set; }

        public int ConnectedLoads { get; internal set; }
    }

    /// <summary>
    /// Composes a panel: wires loads onto free actuator channels of the panel, adding DIN actuators of the catalog where none is free,
    /// then adds actuators until each kind of channel used keeps its spare channels free. Each change is saved before it returns.
    /// </summary>
    public class PanelBuilder
    {
        private const string PowerDeviceTypeAttribute = "PowerDeviceType";

        private readonly Domain panel;
        private readonly PanelBuilderPreferences preferences;
        private readonly List<BusDevice> createdDevices = new List<BusDevice>();

        public PanelBuilder(Domain panel, PanelBuilderPreferences preferences)
        {
            this.panel = panel;
            this.preferences = preferences ?? new PanelBuilderPreferences();
        }

        /// <summary>
        /// The actuators added by the composition
        /// </summary>
        public IEnumerable<BusDevice> CreatedDevices => createdDevices;

        /// <summary>
        /// Wire the loads; a load that no actuator of the catalog can take stays unwired
        /// </summary>
        public void Compose(List<PowerDevice> loads, CancellationToken cancellationToken, PanelCompositionProgress progress)
        {
            progress = progress ?? new PanelCompositionProgress();
            progress.LoadsCount = loads.Count;
            var usedProducts = new Dictionary<string, CatalogProduct>();
            foreach (var load in loads.Where(l => !l.IsConnected))
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                var function = FreeFunctions().FirstOrDefault(f => PowerDesigner.IsConnectable(load, f) == ConnectabilityStatus.Ok);
                if (function == null)
                {
                    var product = ChooseProduct(load);
                    if (product == null)
                    {
                        continue;
                    }
                    function = AddActuator(product).GetFunctions().First(f => PowerDesigner.IsConnectable(load, f) == ConnectabilityStatus.Ok);
                }
                usedProducts[Kind(function)] = function.GetDevice() is BusDevice device ? device.CatalogProduct : null;
                Connect(load, function);
                progress.ConnectedLoads++;
            }

            foreach (var used in usedProducts.Where(u => u.Value != null))
            {
                preferences.Spares.TryGetValue(used.Key, out var spares);
                while (FreeFunctions().Count(f => Kind(f) == used.Key) < spares && !cancellationToken.IsCancellationRequested)
                {
                    AddActuator(used.Value);
                }
            }
        }

        private IEnumerable<BusFunction> FreeFunctions()
        {
            return panel.GetBusDevices(BusType.TP)
                .SelectMany(d => d.GetFunctions())
                .Where(f => f.Channel != null && f.Channel.ShowInPanel && !f.IsConnected && !f.GetPanelConnectors().Any());
        }

        /// <summary>
        /// The kind of an actuator channel: its "PowerDeviceType" attribute, else its channel type
        /// </summary>
        private static string Kind(BusFunction function)
        {
            var type = function.Channel.Type;
            return type.Attributes.FirstOrDefault(a => a.Id == PowerDeviceTypeAttribute)?.Value ?? type.Id;
        }

        /// <summary>
        /// The DIN actuator of the catalog (of the preferred manufacturers) whose channel takes the load with the fewest datapoints
        /// </summary>
        private CatalogProduct ChooseProduct(PowerDevice load)
        {
            return LibraryManager.Catalog
                .Where(p => p.Mounting == Mounting.DIN && p.BusType == BusType.TP && !p.IsDeprecated && !p.IsLineCoupler() && !p.IsIpCoupler())
                .Where(p => !preferences.Manufacturers.Any() || p.References.Any(r => preferences.Manufacturers.Contains(r.Manufacturer)))
                .Select(p => new { Product = p, Channel = p.Product.Channels.Where(c => c.ShowInPanel && PowerDesigner.Takes(c.Type, load)).OrderBy(c => c.Type.Datapoints.Count).FirstOrDefault() })
                .Where(c => c.Channel != null)
                .OrderBy(c => c.Channel.Type.Datapoints.Count)
                .Select(c => c.Product)
                .FirstOrDefault();
        }

        private BusDevice AddActuator(CatalogProduct product)
        {
            var device = DomainDesigner.CreateBusDevice(panel, product, product.ShortLabel());
            createdDevices.Add(device);
            return device;
        }

        private void Connect(PowerDevice load, BusFunction function)
        {
            load.SetPanel(panel);
            var connector = PanelDesigner.CreatePanelConnector(panel);
            PanelDesigner.CreateConnection(connector, load);
            PanelDesigner.CreateConnection(connector, function);
        }
    }
}
