using System.Collections.Generic;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.Products.SMode;

namespace Welsaria.Omega.Core.Library.Products
{
    /// <summary>
    /// A channel of a product, of a channel type.
    /// </summary>
    public class Channel : LibraryItem
    {
        private ChannelType type;
        private object extension;

        [JsonIgnore]
        public Product Product { get; internal set; }

        /// <summary>
        /// Type of the channel, written by its identifier.
        /// </summary>
        [JsonIgnore]
        public ChannelType Type
        {
            get { return type ?? (type = LibraryManager.GetChannelType(TypeId)); }
            set { type = value; TypeId = value?.Id; }
        }

        [JsonProperty("Type")]
        internal string TypeId { get; set; }

        public bool IsVisibleByDefault { get; set; }

        /// <summary>
        /// Visible in the switchboard panel.
        /// </summary>
        public bool ShowInPanel { get; set; }

        /// <summary>
        /// Shown even when it is the product's only channel.
        /// </summary>
        public bool ForceVisible { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Place (1-based) of the channel on the product's picture, when it has one.
        /// </summary>
        public int? Row { get; set; }

        public int? Col { get; set; }

        /// <summary>
        /// When the channel is active: for some values of a product parameter (null: always).
        /// </summary>
        public ChannelActivation Activation { get; set; }

        /// <summary>
        /// What the channel holds for its product's bus: SModeChannel (TP).
        /// </summary>
        [JsonIgnore]
        public object Extension
        {
            get
            {
                if (extension == null && Product?.BusType == BusType.TP)
                    extension = new SModeChannel();
                return extension;
            }
        }

        [JsonProperty("SMode", NullValueHandling = NullValueHandling.Ignore)]
        internal SModeChannel SModeExtension
        {
            get { return Extension as SModeChannel; }
            set { extension = value; }
        }

        public Channel(Product product)
        {
            Product = product;
        }

        internal void Link(Product product)
        {
            Product = product;
            (extension as SModeChannel)?.Link(this);
        }
    }

    /// <summary>
    /// The values of a product parameter for which a channel is active.
    /// </summary>
    public class ChannelActivation
    {
        public string ParameterId { get; set; }

        public List<string> Values { get; set; } = new List<string>();
    }
}
