namespace JaldeMex.Omega.UI.Design.Domains
{
    /// <summary>
    /// Describes the available type of zone used in House and Floor view.
    /// </summary>
    public enum ZoneType
    {
        /// <summary>
        /// Gets or sets the zone.
        /// </summary>
        Zone,

        /// <summary>
        /// Gets or sets the sub-zone.
        /// </summary>
        SubZone,

        /// <summary>
        /// Gets or sets the zone which is not placed.
        /// </summary>
        NotPlacedYet,
    }
}
