using Welsaria.Omega.Core.Library.Commons;

namespace Welsaria.Omega.Core.Library.Products
{
    /// <summary>
    /// A commercial reference of a product: manufacturer, model, range, design and color.
    /// </summary>
    public class ProductReference : LibraryItem
    {
        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string Range { get; set; }

        public string Assortment { get; set; }

        public bool IsTemplate { get; set; }

        public bool IsDeprecated { get; set; }

        /// <summary>
        /// Picture of the reference (image file bytes), null when none.
        /// </summary>
        public byte[] Image { get; set; }

        public ProductReference(Product product)
        {
        }
    }
}
