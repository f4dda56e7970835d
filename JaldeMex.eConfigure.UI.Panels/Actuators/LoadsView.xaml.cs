namespace JaldeMex.Omega.UI.Panels.Actuators
{
    /// <summary>
    /// Members take implicit values 0 to 7 in declaration order, so inserting or reordering one
    /// shifts the number of any value stored or cast as int.
    /// </summary>
    public enum PowerDeviceType
    {
        /// <summary>
        /// switching sole
        /// </summary>
        switching10A,

        /// <summary>
        /// switching sole
        /// </summary>
        switching16A,

        /// <summary>
        /// switching sole
        /// </summary>
        switching16Acurrent,

        /// <summary>
        /// dimming sole
        /// </summary>
        dimming250W,

        /// <summary>
        /// dimming sole
        /// </summary>
        dimming500W,

        /// <summary>
        /// dimming sole
        /// </summary>
        dimming1000W,

        /// <summary>
        /// garage door sole
        /// </summary>
        garage10A,

        /// <summary>
        /// shutter sole
        /// </summary>
        shutter230V
    }
}
