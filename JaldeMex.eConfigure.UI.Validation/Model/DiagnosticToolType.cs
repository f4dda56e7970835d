namespace JaldeMex.Omega.UI.Validation.Model
{
    /// <summary>
    /// Defines different diagnostic tool tpes.
    /// </summary>
    public enum  DiagnosticToolType
    {
        /// <summary>
        /// None is 0 and the default; later values follow declaration order.
        /// </summary>
        None,
        ScanLine,
        Identification,
        IdentificationLine,
        IdentificationIndividual,
        IdentificationBus,
        BusMonitoring
    }
}
