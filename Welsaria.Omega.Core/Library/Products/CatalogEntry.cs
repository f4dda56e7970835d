using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.Products.SMode;

namespace Welsaria.Omega.Core.Library.Products
{
    /// <summary>
    /// An entry of the catalog for a product: the model shown, its mounting and its references.
    /// </summary>
    public class CatalogEntry : LibraryItem
    {
        private object extension;
        private List<string> referenceIds;

        [JsonIgnore]
        public Product Product { get; internal set; }

        public string Model { get; set; }

        public Mounting Mounting { get; set; }

        /// <summary>
        /// Width on a DIN rail, in modules.
        /// </summary>
        public double DinSize { get; set; }

        public bool IsDeprecated { get; set; }

        public Icon Icon { get; set; }

        /// <summary>
        /// References of the entry, written by their identifiers.
        /// </summary>
        [JsonIgnore]
        public List<ProductReference> References { get; } = new List<ProductReference>();

        [JsonProperty("References", ObjectCreationHandling = ObjectCreationHandling.Replace)]
        internal List<string> ReferenceIds
        {
            get { return References.Select(r => r.Id).ToList(); }
            set { referenceIds = value; }
        }

        /// <summary>
        /// What the entry holds for its product's bus: SModeCatalogEntry (TP).
        /// </summary>
        [JsonIgnore]
        public object Extension
        {
            get
            {
                if (extension == null && Product?.BusType == BusType.TP)
                    extension = new SModeCatalogEntry();
                return extension;
            }
        }

        [JsonProperty("SMode", NullValueHandling = NullValueHandling.Ignore)]
        internal SModeCatalogEntry SModeExtension
        {
            get { return Extension as SModeCatalogEntry; }
            set { extension = value; }
        }

        public CatalogEntry(Product product)
        {
            Product = product;
        }

        internal void Link(Product product)
        {
            Product = product;
            if (referenceIds != null)
            {
                References.AddRange(referenceIds.Select(id => product.References.FirstOrDefault(r => r.Id == id)).Where(r => r != null));
                referenceIds = null;
            }
        }
    }
}
