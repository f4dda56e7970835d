using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Products;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// A load (light, blind, heater, ...) made from a power product; it is itself a function of the links and is
    /// wired to a function of an actuator in a panel.
    /// </summary>
    public class PowerDevice : Device, IFunction
    {
        private readonly string productId;
        internal readonly Dictionary<string, string> parameterValues = new Dictionary<string, string>();
        internal BusFunction connectedFunction;
        internal Domain panel;
        internal readonly List<PanelConnector> panelConnectors = new List<PanelConnector>();
        [JsonIgnore] private Product product;

        [JsonConstructor]
        public PowerDevice() { }

        internal PowerDevice(Domain domain, Product product, string name) : base(domain, name)
        {
            productId = product.Id;
            this.product = product;
        }

        public override DeviceType DeviceType => DeviceType.PowerDevice;

        public Product Product => product ?? (product = LibraryManager.PowerProducts.FirstOrDefault(p => p.Id == productId));

        public Channel Channel => Product?.Channels.FirstOrDefault();
        AbstractDevice IFunction.Device => this;
        int IFunction.DeviceId => Id;
        public FunctionType FunctionType => FunctionType.Power;
        public FunctionDirection Direction => Channel.Type.Direction;
        public string PresetId { get; set; }

        /// <summary>
        /// The presets of the load's channel type
        /// </summary>
        public IEnumerable<ChannelTypePreset> Presets => Channel?.Type.Presets;

        public ChannelTypePreset Preset => Presets?.FirstOrDefault(p => p.Id == PresetId);

        /// <summary>
        /// Is the load wired to a function of an actuator?
        /// </summary>
        public bool IsConnected => connectedFunction != null;

        public bool IsLinked => IsInLink();

        /// <summary>
        /// The panel where the load is wired
        /// </summary>
        public Domain Panel => panel;

        internal override void ForgetLibrary()
        {
            product = null;
        }

        public AbstractDevice GetDevice()
        {
            return this;
        }

        /// <summary>
        /// The actuator functions the load is wired to
        /// </summary>
        public List<IFunction> GetConnectedFunctions()
        {
            return connectedFunction == null ? new List<IFunction>() : new List<IFunction> { connectedFunction };
        }

        public IEnumerable<Datapoint> GetDatapoints()
        {
            return Channel.Type.Datapoints;
        }

        /// <summary>
        /// The load as the only function of itself
        /// </summary>
        public List<IFunction> GetFunctions()
        {
            return new List<IFunction> { this };
        }

        public bool IsInLink()
        {
            return GetLinks().Any();
        }

        public List<PanelConnector> GetPanelConnectors()
        {
            return panelConnectors.ToList();
        }

        public BusParameter GetParameter(string parameterId, bool withAdvanced)
        {
            return GetParameters(withAdvanced).FirstOrDefault(p => p.Definition.Id == parameterId);
        }

        /// <summary>
        /// The parameters of the load: all of them, or only the basic ones
        /// </summary>
        public List<BusParameter> GetParameters(bool withAdvanced = true)
        {
            return Channel.Type.Parameters.Where(p => withAdvanced || p.IsBasic).Select(p => new BusParameter(this, parameterValues, p)).ToList();
        }

        /// <summary>
        /// Set the panel where the load is wired and save
        /// </summary>
        public void SetPanel(Domain panelDomain)
        {
            Design.PowerDesigner.SetPanel(this, panelDomain);
        }
    }
}
