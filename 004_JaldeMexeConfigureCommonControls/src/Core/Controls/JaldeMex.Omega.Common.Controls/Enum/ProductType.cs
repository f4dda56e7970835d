namespace JaldeMex.Omega.Common.Controls.OmegaProduct
{
    /// <summary>
    /// Product Type 
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// Bus product
        /// </summary>
        Bus,
        /// <summary>
        /// Power product
        /// </summary>
        Power,
    }
}
