using log4net;

namespace JaldeMex.SoftwareUpdate {
    internal static class Global {
        internal static readonly ILog Log = LogManager.GetLogger(typeof(Global));
    }
}
