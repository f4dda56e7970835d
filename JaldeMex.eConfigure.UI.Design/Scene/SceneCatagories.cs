namespace JaldeMex.Omega.UI.Design.Scene
{
    /// <summary>
    /// Represents the categories of scene(s).
    /// Multiple file  loaded based on the categories selected
    /// </summary>
    public enum SceneCatagories
    {
        /// <summary>
        /// Heating category
        /// </summary>
        Heating,

        /// <summary>
        /// Blinds or shutters category
        /// </summary>
        Blinds,

        /// <summary>
        /// Cooling category
        /// </summary>
        Cooling,

        /// <summary>
        /// Shutters category
        /// </summary>
        Shutters,

        /// <summary>
        /// Ventilation category
        /// </summary>
        Ventilation,

        /// <summary>
        /// Lighting category
        /// </summary>
        Lighting,
    }
}
