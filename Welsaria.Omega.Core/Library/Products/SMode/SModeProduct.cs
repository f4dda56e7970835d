using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Commons;

namespace Welsaria.Omega.Core.Library.Products.SMode
{
    /// <summary>
    /// What a KNX S-Mode (TP) product holds: its ETS order number and application, and its parameters mapped to ETS.
    /// </summary>
    public class SModeProduct
    {
        public string OrderNumber { get; set; }

        /// <summary>
        /// ETS hardware-to-program identifier.
        /// </summary>
        public string H2p { get; set; }

        public List<SModeParameter> Parameters { get; set; } = new List<SModeParameter>();

        internal void Link(Product product)
        {
            foreach (var p in Parameters)
                p.Owner = product;
        }
    }

    /// <summary>
    /// What a catalog entry of a TP product holds: its bus consumption (mA).
    /// </summary>
    public class SModeCatalogEntry
    {
        public double Consumption { get; set; }
    }

    /// <summary>
    /// What a channel of a TP product holds: its datapoints and parameters mapped to ETS.
    /// </summary>
    public class SModeChannel
    {
        public List<SModeDatapoint> Datapoints { get; set; } = new List<SModeDatapoint>();

        public List<SModeParameter> Parameters { get; set; } = new List<SModeParameter>();

        internal void Link(Channel channel)
        {
            foreach (var p in Parameters)
                p.Owner = channel;
            foreach (var d in Datapoints)
                d.Channel = channel;
        }
    }

    /// <summary>
    /// A parameter of a product, or of the type of a channel, mapped to an ETS parameter (Sid).
    /// </summary>
    public class SModeParameter
    {
        private Parameter parameter;

        [JsonIgnore]
        public object Owner { get; internal set; }

        public string Sid { get; set; }

        /// <summary>
        /// Parameter mapped, written by its identifier.
        /// </summary>
        [JsonIgnore]
        public Parameter Parameter
        {
            get { return parameter ?? (parameter = (Owner as IWithParameters ?? (Owner as Channel)?.Type)?.Parameters.FirstOrDefault(p => p.Id == ParameterId)); }
            set { parameter = value; ParameterId = value?.Id; }
        }

        [JsonProperty("Parameter")]
        internal string ParameterId { get; set; }

        public SModeParameter(object owner)
        {
            Owner = owner;
        }
    }

    /// <summary>
    /// A datapoint mapped to an ETS communication object (Sid: its number).
    /// </summary>
    public class SModeDatapoint
    {
        private Datapoint datapoint;

        [JsonIgnore]
        public Channel Channel { get; internal set; }

        public string Sid { get; set; }

        /// <summary>
        /// Datapoint mapped, written by its identifier.
        /// </summary>
        [JsonIgnore]
        public Datapoint Datapoint
        {
            get { return datapoint ?? (datapoint = Channel?.Type?.Datapoints.FirstOrDefault(d => d.Id == DatapointId)); }
            set { datapoint = value; DatapointId = value?.Id; }
        }

        [JsonProperty("Datapoint")]
        internal string DatapointId { get; set; }

        public SModeDatapoint(Channel channel)
        {
            Channel = channel;
        }
    }
}
