namespace JaldeMex.Omega.Common.Toolkit
{
    /// <summary>
    /// Size of a product image or icon.
    /// </summary>
    public enum ImageSize
    {
        Small,
        Medium,
        Large
    }
}
