using System;
using JaldeMex.Omega.UI.Validation.Helpers;
using JaldeMex.Omega.UI.Validation.Model;

namespace JaldeMex.Omega.UI.Validation.Tools.ScanBusMessages
{
    /// <summary>
    /// A telegram seen on the bus.
    /// </summary>
    public class BusMessage
    {
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Individual address of the sender
        /// </summary>
        public int Source { get; set; }

        public string SourceAddress => BusHelper.AddressToString(Source);
        public string DestinationAddress { get; set; }
        public string Service { get; set; }
        public string Priority { get; set; }

        /// <summary>
        /// The sender matched with the project's devices
        /// </summary>
        public BusDevice Device { get; set; }
    }
}
