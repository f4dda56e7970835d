// In Welsaria.Omega.Core (not Library.Products): the parts that import Library.Products also import
// JaldeMex.Omega.Common.Controls.OmegaProduct, whose own ProductType would then be ambiguous.
namespace Welsaria.Omega.Core
{
    /// <summary>
    /// Kind of a library product.
    /// </summary>
    public enum ProductType
    {
        TP
    }
}
