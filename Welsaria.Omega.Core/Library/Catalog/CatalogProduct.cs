using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.ProductCategories;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Library.Products.SMode;

namespace Welsaria.Omega.Core.Library.Catalog
{
    /// <summary>
    /// A product as the catalog lists it: one catalog entry of a library product.
    /// </summary>
    public class CatalogProduct
    {
        public Product Product { get; }

        public CatalogEntry CatalogEntry { get; }

        public CatalogProduct(Product product, CatalogEntry catalogEntry)
        {
            Product = product;
            CatalogEntry = catalogEntry;
        }

        /// <summary>
        /// Identifier of the catalog entry.
        /// </summary>
        public string Id => CatalogEntry.Id;

        public string ProductId => Product.Id;

        public string Model => CatalogEntry.Model;

        public BusType BusType => Product.BusType;

        public Mounting Mounting => CatalogEntry.Mounting;

        public bool IsThirdParty => Product.IsThirdParty;

        public bool IsDeprecated => CatalogEntry.IsDeprecated;

        public double DinSize => CatalogEntry.DinSize;

        public Icon Icon => CatalogEntry.Icon;

        public ObservableCollection<string> Categories => Product.Categories;

        public List<ProductReference> References => CatalogEntry.References;

        /// <summary>
        /// Bus consumption (mA) of a TP product, else 0.
        /// </summary>
        public double Consumption => (CatalogEntry.Extension as SModeCatalogEntry)?.Consumption ?? 0;

        public bool IsInCategory(ProductCategory category) => Product.IsInCategory(category);
    }
}
