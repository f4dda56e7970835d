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
        Device = Bus, Normal = Bus, Load = Power, LOAD = Power, PowerSupply = Power, NonKnxLoad = Power // names the callers use
    }
}
