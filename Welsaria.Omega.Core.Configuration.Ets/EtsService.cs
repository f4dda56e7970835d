/*
 * Server-side base for the ETS services. It is hosted as a single instance that handles one call
 * at a time, and it holds the Project and a local-mode flag for subclasses. As a service behavior,
 * it installs an ErrorHandler on each channel dispatcher. That handler turns exceptions into SOAP
 * faults, trying the subclass's FaultProviders first and then a catch-all for Exception. Each
 * FaultProvider<TException> claims errors assignable to its type and builds a
 * FaultException<TException>, whose detail the client proxies unwrap.
 */
using Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Linq;
using Welsaria.Omega.Core.Configuration.Ets.Model;
using Knx.Ets.Sdk.DeviceApplicationSet;
using Knx.Ets.Sdk.Network;
using NLog;
using Knx.Ets.Sdk.Storage;
using Knx.Ets.Common.Types.Enumerations;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    abstract class EtsService : IServiceBehavior
    {
        protected abstract IEnumerable<IFaultProvider> FaultProviders { get; }
        
        protected Project Project { get; }
        protected bool IsLocalMode { get; }

        public EtsService(Project project, bool localMode)
        {
            Project = project;
            IsLocalMode = localMode;
        }
        
        #region :: IServiceBehavior implementation ::
        
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
            // There's nothing much to do here
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // Attach each ErrorHandler to the given channels
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                dispatcher.ErrorHandlers.Add(new ErrorHandler(FaultProviders));
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // There's nothing much to do here
        }
        
        #endregion
        #region :: ErrorHandler Implementation ::
        class ErrorHandler : IErrorHandler
        {
            private List<IFaultProvider> m_providers;

            public ErrorHandler(IEnumerable<IFaultProvider> providers)
            {
                m_providers = new List<IFaultProvider>(providers);
                // This provider is added last, so it applies only when no subclass provider
                // matched. Since every error is an Exception, the client always receives a fault,
                // whose detail keeps only the message.
                m_providers.Add(new FaultProvider<Exception>(ex => new Exception(ex.Message)));
            }
            
            /// <summary>
            /// Select is lazy, so FirstOrDefault stops at the first non-null message; later
            /// providers neither run nor log the error.
            /// </summary>
            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                // Use the first fault produced by a provider.
                fault = m_providers.Select(p => p.ProvideFault(error, version)).FirstOrDefault(f => f != null);
            }

            public bool HandleError(Exception error)
            {
                return false;
            }
        }
        #endregion
    }
    
    class FaultProvider<TException> : IFaultProvider where TException : Exception
    {
        static private NLog.Logger LOG = NLog.LogManager.GetCurrentClassLogger();
        
        public static Func<TException, TException> DEFAULT_CONSTRUCTOR = ex => Activator.CreateInstance<TException>();
        /// <summary>
        /// Requires a public constructor of TException that takes one string. The fault's reason
        /// text and code still come from the original exception whichever constructor is used.
        /// </summary>
        public static Func<TException, TException> MESSAGE_CONSTRUCTOR = ex => (TException)Activator.CreateInstance(typeof(TException), ex.Message);
        
        private Func<TException, TException> m_constructor;
        public FaultProvider(Func<TException, TException> constructor)
        {
            m_constructor = constructor;
        }
        
        public Message ProvideFault(Exception error, MessageVersion version)
        {
            // Create a Fault and a FaultException wrapping it.
            if (error is TException ex)
            {
                LOG.Error(ex);
                // The detail type is TException even when the error is a derived type, and that
                // derived type's name appears only in the fault code. For example, an error
                // derived from TException still reaches the client as FaultException<TException>.
                FaultException<TException> fe = new FaultException<TException>(m_constructor.Invoke(ex), ex.Message, FaultCode.CreateReceiverFaultCode(new FaultCode(ex.GetType().Name)));
                return Message.CreateMessage(version, fe.CreateMessageFault(), fe.Action);
            }

            // Returning null tells ErrorHandler to try the next provider.
            return null;
        }
    }
}
