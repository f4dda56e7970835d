using System.Collections.Generic;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.ConnectionCodes;
using Welsaria.Omega.Core.Library.ParameterTypes;
using Welsaria.Omega.Core.Library.ProductCategories;
using Welsaria.Omega.Core.Library.Products;

namespace Welsaria.Omega.Core.Library.Catalog
{
    /// <summary>
    /// Content of a library file (plain JSON, alone or as "library.json" in a zip).
    /// </summary>
    internal class LibraryDocument
    {
        public List<ConnectionCode> ConnectionCodes { get; set; } = new List<ConnectionCode>();

        public List<ProductCategory> Categories { get; set; } = new List<ProductCategory>();

        public List<ParameterType> ParameterTypes { get; set; } = new List<ParameterType>();

        public List<ChannelType> ChannelTypes { get; set; } = new List<ChannelType>();

        public List<Product> Products { get; set; } = new List<Product>();
    }
}
