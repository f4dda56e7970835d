namespace JaldeMex.Omega.UI.Design.Domains
{
    /// <summary>
    /// Describes the available zone shape type.
    /// </summary>
    public enum ZoneShapeType
    {
        /// <summary>
        /// Gets or sets the rectangle.
        /// </summary>
        Rectangle,

        /// <summary>
        /// Gets or sets the polygon.
        /// </summary>
        Polygon,
    }
}
