using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.ProductCategories;
using Welsaria.Omega.Core.Library.Products.SMode;
using Welsaria.Omega.Core.Library.Products.Tp1PowerSupply;

namespace Welsaria.Omega.Core.Library.Products
{
    /// <summary>
    /// A product of the library: its references, catalog entries, channels, parameters and presets.
    /// </summary>
    public class Product : LibraryItem, IWithParameters
    {
        private object extension;

        public string Version { get; set; }

        public ProductType ProductType { get; set; }

        public BusType BusType { get; set; }

        public bool IsThirdParty { get; set; }

        public List<string> Tags { get; set; } = new List<string>();

        /// <summary>
        /// Identifiers of the categories of the product.
        /// </summary>
        public ObservableCollection<string> Categories { get; set; } = new ObservableCollection<string>();

        public List<ProductReference> References { get; set; } = new List<ProductReference>();

        public List<CatalogEntry> CatalogEntries { get; set; } = new List<CatalogEntry>();

        public IList<Parameter> Parameters { get; set; } = new List<Parameter>();

        public IList<Section> Sections { get; set; } = new List<Section>();

        public List<Channel> Channels { get; set; } = new List<Channel>();

        public List<Preset> Presets { get; set; } = new List<Preset>();

        /// <summary>
        /// Place (1-based) and span of the product's icon in the grid of its channels, when it has one.
        /// </summary>
        public int? IconRow { get; set; }

        public int? IconCol { get; set; }

        public int? IconWidth { get; set; }

        public int? IconHeight { get; set; }

        /// <summary>
        /// What the product holds for its bus: SModeProduct (TP) or Tp1PowerSupplyProduct (TP1_POWER_SUPPLY).
        /// </summary>
        [JsonIgnore]
        public object Extension
        {
            get
            {
                if (extension == null)
                {
                    if (BusType == BusType.TP)
                        extension = new SModeProduct();
                    else if (BusType == BusType.TP1_POWER_SUPPLY)
                        extension = new Tp1PowerSupplyProduct();
                }
                return extension;
            }
        }

        [JsonProperty("SMode", NullValueHandling = NullValueHandling.Ignore)]
        internal SModeProduct SModeExtension
        {
            get { return BusType == BusType.TP ? (SModeProduct)Extension : null; }
            set { extension = value; }
        }

        [JsonProperty("Tp1PowerSupply", NullValueHandling = NullValueHandling.Ignore)]
        internal Tp1PowerSupplyProduct Tp1PowerSupplyExtension
        {
            get { return BusType == BusType.TP1_POWER_SUPPLY ? (Tp1PowerSupplyProduct)Extension : null; }
            set { extension = value; }
        }

        /// <summary>
        /// Adds a channel to the product, numbering it when it has no identifier yet.
        /// </summary>
        public void AddChannel(Channel channel)
        {
            channel.Product = this;
            if (channel.Id == null)
            {
                int number = Channels.Count + 1;
                while (Channels.Any(c => c.Id == "channel" + number))
                    number++;
                channel.Id = "channel" + number;
                channel.Order = Channels.Count + 1;
            }
            Channels.Add(channel);
        }

        public bool IsInCategory(ProductCategory category)
        {
            return category != null && Categories.Contains(category.Id);
        }

        /// <summary>
        /// Joins the parts of the product to it once read.
        /// </summary>
        internal void Link()
        {
            foreach (var e in CatalogEntries)
                e.Link(this);
            foreach (var s in Sections)
                s.Link(this);
            foreach (var c in Channels)
                c.Link(this);
            (extension as SModeProduct)?.Link(this);
        }
    }
}
