using System.Collections.Generic;

namespace JaldeMex.Omega.UI.Validation.Event
{
    /// <summary>
    /// The devices a diagnostic tool opened from the wizard has found (<see cref="Model.BusDevice"/> items).
    /// </summary>
    public class ToolResultEventMessage
    {
        public List<object> Results { get; set; }
    }
}
