/*
 * Three image sizes for a product picture, from small icon to full image.
 */
namespace JaldeMex.Omega.Common.Controls.Catalog
{
    public enum ProductImageSize
    {
        IconSmall = 0,
        IconMedium = 1,
        FullImage = 2,
    }
}
