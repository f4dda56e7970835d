/*
 * Same proxy pattern for the runtime network service. EtsRuntimeNetworkProxy forwards memory,
 * property, group-write and ping calls to either a net.tcp channel on the local host or an
 * in-process EtsRuntimeNetwork, turning FaultException<T> back into its detail exception. Every
 * await uses ConfigureAwait(false), so continuations don't resume on the caller's synchronization
 * context. EtsRuntimeNetworkFactory chooses the variant: if a project object was registered
 * through EtsServiceFactory.SetEtsProject, it wraps a local EtsRuntimeNetwork around it; otherwise
 * it returns a remote proxy.
 */
using NLog;
using System;
using System.ServiceModel;
using Welsaria.Omega.Core.Configuration.Ets.Model;
using System.Threading.Tasks;
using Welsaria.Omega.Core.Configuration.Ets;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    class EtsRuntimeNetworkProxy: IEtsRuntimeNetwork
    {
        static private NLog.Logger LOG = NLog.LogManager.GetCurrentClassLogger();

        private EndpointAddress m_endpointAddress;
        /// <summary>
        /// Holds either the channel or the in-process instance; all interface calls go through it.
        /// </summary>
        private IEtsRuntimeNetwork m_proxy;

        public EtsRuntimeNetworkProxy()
        {
            CreateRemoteProxy();
        }


        private void CreateRemoteProxy()
        {
            NetTcpBinding tcpBinding = new NetTcpBinding();

            // The address comes from EtsRuntimeNetwork.SERVICE_URI with localhost filled into its
            // placeholder.
            m_endpointAddress = new EndpointAddress(string.Format(EtsRuntimeNetwork.SERVICE_URI, "localhost"));

            m_proxy = ChannelFactory<IEtsRuntimeNetwork>.CreateChannel(tcpBinding, m_endpointAddress);

        }

        /// <summary>
        /// In-process variant built by the factory; no endpoint is set up.
        /// </summary>
        public EtsRuntimeNetworkProxy(EtsRuntimeNetwork etsRuntimeNetwork)
        {
            m_proxy = etsRuntimeNetwork;
        }

        #region :: IEtsRuntimeNetwork implementation ::

        public async Task<bool> IsAvailableAsync()
        {
            try
            {
                return await m_proxy.IsAvailableAsync().ConfigureAwait(false);
            }
            catch (FaultException<Exception> fault)
            {
                throw fault.Detail;
            }
            catch (CommunicationObjectFaultedException e)
            {
                // Must come before CommunicationException, its base class. The faulted channel is
                // replaced so that later calls don't reuse it.
                LOG.Error(e, $"Failed to connect to {m_endpointAddress.Uri}");
                CreateRemoteProxy();
                return false;
            }
            catch (CommunicationException e)
            {
                // Other connection failures report false and keep the current channel.
                LOG.Error(e, $"Failed to connect to {m_endpointAddress.Uri}");
                return false;
            }
        }
        
        public async Task GroupCommunicationWriteAsync(int groupAddress, bool less7Bits, byte[] data)
        {
            try
            {
                // Communication failures are not caught here and reach the caller. Only faults
                // with an InvalidOperationException or Exception detail are unwrapped.
                await m_proxy.GroupCommunicationWriteAsync(groupAddress, less7Bits, data).ConfigureAwait(false);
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

        public async Task WriteMemoryAsync(int ia, uint address, byte[] data, byte[] mask = null, bool verify = false)
        {
            try
            {
                // mask and verify default to null and false and are forwarded unchanged; what they
                // do is decided by the implementation behind m_proxy.
                await m_proxy.WriteMemoryAsync(ia, address, data, mask, verify).ConfigureAwait(false);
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

        public async Task<byte[]> ReadMemoryAsync(int ia, uint address, uint size)
        {
            try
            {
                // size is passed through without any check here, and the returned bytes come
                // straight from the implementation.
                return await m_proxy.ReadMemoryAsync(ia, address, size).ConfigureAwait(false);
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

        public async Task<ushort> ReadMaskVersionAsync(int ia)
        {
            try
            {
                return await m_proxy.ReadMaskVersionAsync(ia).ConfigureAwait(false);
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

        public async Task<byte> ReadObjectIndex(int ia, ushort objectType, byte occurence)
        {
            try
            {
                return await m_proxy.ReadObjectIndex(ia, objectType, occurence).ConfigureAwait(false);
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

        public async Task WritePropertyAsync(int ia, byte objectIndex, byte propertyId, PropertyType propertyType, ushort startElement, ushort count, byte[] data, byte[] mask = null, bool verify = false)
        {
            try
            {
                await m_proxy.WritePropertyAsync(ia, objectIndex, propertyId, propertyType, startElement, count, data, mask, verify).ConfigureAwait(false);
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

        public async Task<byte[]> ReadPropertyAsync(int ia, byte objectIndex, byte propertyId, PropertyType propertyType, ushort startElement, ushort count, uint size)
        {
            try
            {
                return await m_proxy.ReadPropertyAsync(ia, objectIndex, propertyId, propertyType, startElement, count, size).ConfigureAwait(false);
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

        
        public async Task<bool> PingAsync(int ia)
        {
            try
            {
                return await m_proxy.PingAsync(ia).ConfigureAwait(false);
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
        #endregion
    }

    public class EtsRuntimeNetworkFactory : EtsServiceFactory
    {
        public static IEtsRuntimeNetwork Create()
        {
            // m_etsProject is the static field inherited from EtsServiceFactory and shared by
            // every factory subclass, so the result depends on whether SetEtsProject was called
            // beforehand.
            if (m_etsProject != null)
            {
                // The registered object is passed on as it is, and the second argument is always
                // true on this path.
                return new EtsRuntimeNetworkProxy(new EtsRuntimeNetwork(m_etsProject, true));
            }

            // With no project registered, calls go over net.tcp to a service on the local host.
            return new EtsRuntimeNetworkProxy();
        }
    }
}
