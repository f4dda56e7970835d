using System.ServiceModel.Channels;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Represents a WCF service that creates a fault message from the actual exception.
    /// </summary>
    /// <remarks>
    /// https://docs.microsoft.com/fr-fr/dotnet/framework/wcf/samples/fault-contract-alpha
    /// </remarks>
    internal interface IFaultProvider
    {
        /// <summary>
        /// Generates a detailed fault message of the WCF service exception.
        /// </summary>
        /// <param name="error">The detected exception that have to be transmitted to the client.</param>
        /// <param name="version">The message WCF version.</param>
        /// <returns>A WCF fault message containing detected exception informations.</returns>
        Message ProvideFault(System.Exception error, MessageVersion version);
    }
}
