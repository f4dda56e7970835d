/*
 * Client-side wrapper for the project manager service. Every call is forwarded to m_proxy, which
 * is either a WCF channel over net.tcp to the local host or an in-process EtsProjectManager passed
 * in by the caller. Faults that arrive as FaultException<T> are unwrapped by rethrowing their
 * Detail, so callers catch the plain exception types the service packed, such as
 * DeviceNotFoundException or EtsDownloadFailedException. Only IsAvailableAsync handles
 * communication errors: it logs them, reports false, and rebuilds a faulted channel so the next
 * call gets a fresh one.
 */
using NLog;
using Knx.Ets.Sdk.Storage;
using System;
using System.ServiceModel;
using Welsaria.Omega.Core.Configuration.Ets.Model;
using System.Threading.Tasks;
using Welsaria.Omega.Core.Configuration.Ets;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    class EtsProjectManagerProxy : IEtsProjectManager
    {
        static private NLog.Logger LOG = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Remote endpoint, kept so that connection errors can be logged with its URI.
        /// </summary>
        private EndpointAddress m_endpointAddress;
        /// <summary>
        /// Holds either the WCF channel or an in-process implementation; every interface method
        /// delegates to it.
        /// </summary>
        private IEtsProjectManager m_proxy;

        public EtsProjectManagerProxy()
        {
            CreateRemoteProxy();
        }
        

        private void CreateRemoteProxy()
        {
            NetTcpBinding tcpBinding = new NetTcpBinding();
            // SERVICE_URI is a format string whose single placeholder receives the host name,
            // which is always localhost here.
            m_endpointAddress = new EndpointAddress(string.Format(EtsProjectManager.SERVICE_URI, "localhost"));

            // The channel is created without keeping a ChannelFactory, so after a fault the only
            // way to recover is to call this method again and replace m_proxy.
            m_proxy = ChannelFactory<IEtsProjectManager>.CreateChannel(tcpBinding, m_endpointAddress);

        }

        /// <summary>
        /// Bypasses WCF and calls the given manager directly, so no channel or endpoint is created.
        /// </summary>
        public EtsProjectManagerProxy(EtsProjectManager etsProjectManager)
        {
            m_proxy = etsProjectManager;
        }
        
        #region :: IEtsProjectManager implementation ::

        public async Task<bool> IsAvailableAsync()
        {
            try
            {
                return await m_proxy.IsAvailableAsync();
            }
            catch (FaultException<Exception> fault)
            {
                // A fault from the service's catch-all provider carries a new Exception that holds
                // only the original message, so the caller gets a plain Exception.
                throw fault.Detail;
            }
            catch (CommunicationObjectFaultedException e)
            {
                // This catch must come before CommunicationException because it derives from it. A
                // faulted channel can't be reused, so a new one is built and the next call tries
                // again.
                LOG.Error(e, $"Failed to connect to {m_endpointAddress.Uri}");
                CreateRemoteProxy();
                return false;
            }
            catch (CommunicationException e)
            {
                // Other communication failures, such as no service listening, are reported as
                // unavailable without replacing the channel.
                LOG.Error(e, $"Failed to connect to {m_endpointAddress.Uri}");
                return false;
            }
        }

	
        public async Task<uint> GetSupportedDevicesCount()
        {
            try
            {
                // Unlike IsAvailableAsync, this method does not catch communication failures, so
                // they reach the caller unchanged.
                return await m_proxy.GetSupportedDevicesCount();
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }


        public async Task<bool> IsConnectionAvailableAsync(string deviceId)
        {
            try
            {
                return await m_proxy.IsConnectionAvailableAsync(deviceId);
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }

        public async Task ClearAsync()
        {
            try
            {
                // Each catch matches only its exact FaultException<T>, because fault types with
                // different detail types are unrelated. A fault with any other detail type
                // propagates as is.
                await m_proxy.ClearAsync();
            }
            catch (FaultException<DeviceEditingLockedException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<InvalidOperationException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }


        public async Task AddBuildingPartAsync(string id, string name, BuildingPartType type, string parentId)
        {
            try
            {
                await m_proxy.AddBuildingPartAsync(id, name, type, parentId);
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }

        public async Task AddDeviceAsync(string id, string h2p, string orderNumber, string name, int line, string mainLineMedium, int ia, string buildingPart, bool withConfigurationLoaded)
        {
            try
            {
                await m_proxy.AddDeviceAsync(id, h2p, orderNumber, name, line, mainLineMedium, ia, buildingPart, withConfigurationLoaded);
            }
            catch (FaultException<H2PNotFoundException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }

        public async Task SetParameterAsync(string deviceId, string id, string value)
        {
            try
            {
                await m_proxy.SetParameterAsync(deviceId, id, value);
            }
            catch (FaultException<ParameterNotSetException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<ParameterNotFoundException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<DeviceNotFoundException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<IndexOutOfRangeException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }

        
        public async Task LinkDatapointAsync(string deviceId, int index, int address, bool sending, bool transmit, string addressName)
        {
            try
            {
                await m_proxy.LinkDatapointAsync(deviceId, index, address, sending, transmit, addressName);
            }
            catch (FaultException<InvalidProjectException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<DatapointNotFoundException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<DeviceNotFoundException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }

        public async Task ConfigureAsync(string deviceId, bool withIndividualAddress, bool withParameters)
        {
            try
            {
                // An EtsDownloadFailedException rethrown here keeps its Id, because that exception
                // serializes the field.
                await m_proxy.ConfigureAsync(deviceId, withIndividualAddress, withParameters);
            }
            catch (FaultException<DeviceNotFoundException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<EtsDownloadFailedException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }

        public async Task UnloadAsync(string deviceId, bool withIndividualAddress)
        {
            try
            {
                await m_proxy.UnloadAsync(deviceId, withIndividualAddress);
            }
            catch (FaultException<DeviceNotFoundException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<EtsDownloadFailedException> fault)
            {
                throw fault.Detail;
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }

        public async Task CancelPendingOperationsAsync()
        {
            try
            {
                await m_proxy.CancelPendingOperationsAsync();
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }
        

	    public async Task<int> GetConfigurationProgressAsync()
        {
            try
            {
                return await m_proxy.GetConfigurationProgressAsync();
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }

        public async Task<DownloadTerminationState> GetConfigurationTerminationStateAsync()
        {
            try
            {
                return await m_proxy.GetConfigurationTerminationStateAsync();
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
        }
        #endregion
    }
}
