/*
 * Holds the tracking on/off switch and the server to report to. TrackingServer maps between a
 * stored key string and a display name, with three fixed instances for the known servers.
 */
namespace JaldeMex.Omega.Services.Tracking.Config
{
    public class TrackingConfiguration
    {
        /// <summary>
        /// Stores a TrackingServer key of the kind ToKey returns, not the display name;
        /// GetServerFromKey turns it back into a server.
        /// </summary>
        public string ServerType { get; set; }
        public bool IsTrackingEnabled { get; set; }
    }

    public sealed class TrackingServer
    {
        public static readonly TrackingServer Test = new TrackingServer("Test server", "AddressTest");
        public static readonly TrackingServer PreProd = new TrackingServer("Pre-prod server", "AddressPreProd");
        public static readonly TrackingServer Prod = new TrackingServer("Prod server", "AddressProd");
        private readonly string serverKey;
        private readonly string serverName;

        public TrackingServer(string serverName, string serverKey)
        {
            this.serverKey = serverKey;
            this.serverName = serverName;
        }

        public override string ToString()
        {
            return serverName;
        }

        public string ToKey()
        {
            return serverKey;
        }

        public static TrackingServer GetServerFromKey(string key)
        {
            switch (key)
            {
                case "AddressTest":
                    return Test;
                case "AddressPreProd":
                    return PreProd;
                case "AddressProd":
                    return Prod;
                default:
                    // Any unknown key, including null, falls back to the Test server rather than
                    // failing.
                    return Test;
            }
        }
    }
}
