using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// The service side of the ETS add-in: serves the project that ETS hands over to the project manager and runtime
    /// network proxies of Omega (<see cref="EtsProjectManager.SERVICE_URI"/>, <see cref="EtsRuntimeNetwork.SERVICE_URI"/>).
    /// </summary>
    public class EtsServiceHost : IDisposable
    {
        static private NLog.Logger LOG = NLog.LogManager.GetCurrentClassLogger();

        private List<ServiceHost> m_hosts = new List<ServiceHost>();

        /// <summary>
        /// Opens the services on the project ETS has loaded (any previous ones are closed first).
        /// </summary>
        /// <param name="project">The ETS project.</param>
        public void Start(Object project)
        {
            Stop();
            Open(new EtsProjectManager(project, false), typeof(IEtsProjectManager), EtsProjectManager.SERVICE_URI);
            Open(new EtsRuntimeNetwork(project, false), typeof(IEtsRuntimeNetwork), EtsRuntimeNetwork.SERVICE_URI);
        }

        private void Open(EtsService service, Type contract, string uri)
        {
            string address = string.Format(uri, "localhost");
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, new NetTcpBinding(), address);
            host.Open();
            m_hosts.Add(host);
            LOG.Info("{0} served at {1}", contract.Name, address);
        }

        /// <summary>
        /// Closes the services (when ETS closes the project).
        /// </summary>
        public void Stop()
        {
            foreach (var host in m_hosts)
            {
                host.Abort();
            }
            m_hosts.Clear();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
