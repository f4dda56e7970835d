using Welsaria.Omega.Core.Library.Commons;

namespace Welsaria.Omega.Core.Library.ProductCategories
{
    /// <summary>
    /// A category of products (sensors, actuators, lights, ...).
    /// </summary>
    public class ProductCategory : LibraryItem
    {
        public int Order { get; set; }
    }
}
