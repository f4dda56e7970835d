using JaldeMex.Omega.Services.Standalone.NetworkInterfaces;

namespace JaldeMex.Omega.UI.Commissioning.Network
{
    /// <summary>
    /// Individual address of the bus interface: ETS connects through it with the address the program commissions from.
    /// </summary>
    public static class FalconHelper
    {
        public const string InterfaceIndividualAddress = "1.1.255";

        /// <summary>
        /// Gives the interface the commissioning address; true when its address changed (ETS must reconnect).
        /// </summary>
        public static bool SetIndividualAddress(DisplayConnectionInterface connectionInterface)
        {
            if (connectionInterface.Address == InterfaceIndividualAddress)
            {
                return false;
            }
            connectionInterface.Address = InterfaceIndividualAddress;
            return true;
        }
    }
}
