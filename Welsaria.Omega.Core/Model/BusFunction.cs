using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Products;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// The function of one channel of a bus device.
    /// </summary>
    [JsonObject(MemberSerialization.Fields, IsReference = true)]
    public class BusFunction : IFunction
    {
        private readonly int id;
        private readonly BusDevice device;
        private readonly string channelId;
        internal readonly Dictionary<string, string> parameterValues = new Dictionary<string, string>();
        internal readonly List<PowerDevice> connectedLoads = new List<PowerDevice>();
        internal readonly List<PanelConnector> panelConnectors = new List<PanelConnector>();

        [JsonConstructor]
        private BusFunction() { }

        internal BusFunction(BusDevice device, Channel channel)
        {
            this.device = device;
            channelId = channel.Id;
            id = device.Domain.Installation.NextId();
            IsVisible = true;
        }

        public int Id => id;
        internal string ChannelId => channelId;
        private string name;

        /// <summary>
        /// Name of the function: the one given, or the label of its channel
        /// </summary>
        public string Name
        {
            get => name ?? Channel?.Label();
            set => name = value;
        }
        public Channel Channel => device.Product?.Channels.FirstOrDefault(c => c.Id == channelId);
        public AbstractDevice Device => device;
        public int DeviceId => device.Id;
        public FunctionType FunctionType => FunctionType.Bus;
        public FunctionDirection Direction => Channel.Type.Direction;
        public string PresetId { get; set; }
        public ChannelTypePreset Preset => Channel?.Type.Presets.FirstOrDefault(p => p.Id == PresetId);

        /// <summary>
        /// Is the function shown in the panels?
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Is a load wired to the function?
        /// </summary>
        public bool IsConnected => connectedLoads.Any();

        public bool IsLinked => IsInLink();

        public AbstractDevice GetDevice()
        {
            return device;
        }

        /// <summary>
        /// The loads wired to the function
        /// </summary>
        public List<IFunction> GetConnectedFunctions()
        {
            return connectedLoads.Cast<IFunction>().ToList();
        }

        public IEnumerable<Datapoint> GetDatapoints()
        {
            return Channel.Type.Datapoints;
        }

        public List<Link> GetLinks()
        {
            return device.Domain.Installation.GetAllLinks().Where(l => l.GetMember(this) != null).ToList();
        }

        public bool IsInLink()
        {
            return GetLinks().Any();
        }

        /// <summary>
        /// The group addresses of the function in its links (only the forced ones when onlyForced)
        /// </summary>
        public List<GroupAddress> GetGroupAddresses(bool onlyForced)
        {
            // the installation numbers the addresses of every link at once: take them once, not once per link
            var addresses = onlyForced ? GetLinks().SelectMany(l => l.GetGroupAddresses(true)) : device.Domain.Installation.GetGroupAddresses();
            return addresses.Where(g => g.Function == this).ToList();
        }

        /// <summary>
        /// The panel connectors where the function is wired
        /// </summary>
        public List<PanelConnector> GetPanelConnectors()
        {
            return panelConnectors.ToList();
        }

        public BusParameter GetParameter(string parameterId, bool withAdvanced)
        {
            return GetParameters(withAdvanced).FirstOrDefault(p => p.Definition.Id == parameterId);
        }

        /// <summary>
        /// The parameters of the function: all of them, or only the basic ones
        /// </summary>
        public List<BusParameter> GetParameters(bool withAdvanced = true)
        {
            return Channel.Type.Parameters.Where(p => withAdvanced || p.IsBasic).Select(p => new BusParameter(this, parameterValues, p)).ToList();
        }

        public void Save()
        {
            device.Save();
        }
    }
}
