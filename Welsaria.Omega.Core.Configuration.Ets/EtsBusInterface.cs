namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Represents a "IP/Tunnelling" or "USB" KNX bus interface.
    /// </summary>
    public abstract class EtsBusInterface
    {
        /// <summary>
        /// Gets the assigned individual address in ETS.
        /// </summary>
        public string IndividualAddress { get; }

        /// <summary>
        /// Initializes a bus interface from the given parameters.
        /// </summary>
        /// <param name="individualAddress">The assigned individual address in ETS.</param>
        public EtsBusInterface(string individualAddress)
        {
            // The address string is stored as given, with no format check, and null passes
            // through; having no setter, it is fixed for the life of the instance.
            IndividualAddress = individualAddress;
        }
    }
}
