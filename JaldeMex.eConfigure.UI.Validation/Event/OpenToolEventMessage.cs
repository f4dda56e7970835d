using JaldeMex.Omega.UI.Validation.Model;

namespace JaldeMex.Omega.UI.Validation.Event
{
    /// <summary>
    /// Asks the validation view to open a diagnostic tool (None: close the tools).
    /// </summary>
    public class OpenToolEventMessage
    {
        public DiagnosticToolType Tool { get; set; }
    }
}
