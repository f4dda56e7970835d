namespace JaldeMex.SesuBrick
{
    /// <summary>
    /// Platform that is related to the product that is calling the SESU connect library
    /// </summary>
    public enum Platform
    {
        /// <summary>
        /// Windows32Bit is 0, so a default Platform value is Windows32Bit, not DetectAutomatically.
        /// </summary>
        Windows32Bit,
        Windows64Bit,
        DetectAutomatically
    }
}
