using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// A device on a bus (KNX sensor, actuator, coupler, controller, ...), made from a catalog product.
    /// The project file keeps the id of its catalog entry; the product comes from the library.
    /// </summary>
    public class BusDevice : Device
    {
        private readonly string catalogProductId;
        private string referenceModel;
        internal readonly List<BusFunction> functions = new List<BusFunction>();
        internal readonly Dictionary<string, string> parameterValues = new Dictionary<string, string>();
        internal readonly SModeDevice physicalDevice = new SModeDevice();
        [JsonIgnore] private CatalogProduct catalogProduct;

        [JsonConstructor]
        private BusDevice() { }

        internal BusDevice(Domain domain, CatalogProduct product, string name) : base(domain, name)
        {
            catalogProductId = product.Id;
            catalogProduct = product;
            // designed, not addressed on the bus yet: its first commissioning gives it its individual address (006)
            BusState = BusDeviceBusState.Virtual;
            foreach (var channel in product.Product.Channels)
            {
                functions.Add(new BusFunction(this, channel));
            }
        }

        public override DeviceType DeviceType => DeviceType.BusDevice;

        /// <summary>
        /// The catalog product of the device
        /// </summary>
        public CatalogProduct CatalogProduct => catalogProduct ?? (catalogProduct = LibraryManager.Catalog.FirstOrDefault(p => p.Id == catalogProductId));

        /// <summary>
        /// The library product of the device
        /// </summary>
        public Product Product => CatalogProduct?.Product;

        public BusType BusType => CatalogProduct.BusType;

        public BusDeviceBusState BusState { get; internal set; }

        /// <summary>
        /// The chosen commercial reference of the product (null: the product's first one)
        /// </summary>
        public ProductReference Reference
        {
            get => referenceModel == null ? null : Product?.References.FirstOrDefault(r => r.Model == referenceModel);
            set => referenceModel = value?.Model;
        }

        public string PresetId { get; set; }

        /// <summary>
        /// The KNX physical device: line, segment and individual address
        /// </summary>
        public object PhysicalDevice => physicalDevice;

        /// <summary>
        /// The active functions of the device: those whose channel has no activation or one met by its parameter values
        /// </summary>
        public List<BusFunction> GetFunctions()
        {
            return GetFunctions(id => GetParameters().FirstOrDefault(p => p.Definition.Id == id)?.Value);
        }

        /// <summary>
        /// The functions active with the given parameter values (by parameter id)
        /// </summary>
        internal List<BusFunction> GetFunctions(System.Func<string, string> parameterValue)
        {
            return functions.Where(f => f.Channel?.Activation == null || f.Channel.Activation.Values.Contains(parameterValue(f.Channel.Activation.ParameterId))).ToList();
        }

        /// <summary>
        /// Every function of the device
        /// </summary>
        public List<BusFunction> GetAllFunctions()
        {
            return functions.ToList();
        }

        /// <summary>
        /// The function of the given product channel
        /// </summary>
        public BusFunction GetFunction(string channelId)
        {
            return functions.FirstOrDefault(f => f.ChannelId == channelId);
        }

        /// <summary>
        /// The parameters of the device: all of them, or only the basic ones
        /// </summary>
        public List<BusParameter> GetParameters(bool withAdvanced = true)
        {
            return Product.Parameters.Where(p => withAdvanced || p.IsBasic).Select(p => new BusParameter(this, parameterValues, p)).ToList();
        }

        internal override void ForgetLibrary()
        {
            catalogProduct = null;
        }

        public bool IsLineCoupler()
        {
            return Design.BusDeviceDesigner.IsLineCoupler(this);
        }

        public bool IsIpCoupler()
        {
            return Design.BusDeviceDesigner.IsIpCoupler(this);
        }
    }

    /// <summary>
    /// The KNX side of a bus device: its line, segment and individual address on the line.
    /// </summary>
    [JsonObject(MemberSerialization.Fields)]
    public class SModeDevice
    {
        public Line Line { get; internal set; }
        public int Segment { get; internal set; }
        public int Ia { get; internal set; }
    }
}
