// Stand-in for the KNX ETS SDK (ETS is a host program this machine lacks): the ETS root of the in-memory
// project with its catalog and bus interface, the online operations (download, unload) that complete,
// report progress and raise their events, and the runtime access to the bus that answers from the
// in-memory devices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Knx.Ets.Common.Types;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Network;
using Knx.Ets.Sdk.PlugIn;
using Knx.Ets.Sdk.UnifiedCatalog;

namespace Knx.Ets.Sdk.Project
{
    public class Root
    {
        private readonly Project m_project;
        private int m_lastId;
        private CancellationTokenSource m_pending;

        internal Root(Project project)
        {
            m_project = project;
        }

        public IList<UnifiedManufacturer> UnifiedManufacturers { get; } = new List<UnifiedManufacturer>();

        public KnxMasterData KnxMasterData { get; } = new KnxMasterData();

        /// <summary>The devices a project may hold: without a licence ETS runs as its demo, 5 devices.</summary>
        public uint LicenseDeviceLimit { get; } = 5;

        /// <summary>The bus interface that ETS is connected through (1.1.255); null when there is none.</summary>
        public GatewayConfiguration BusInterface { get; set; } = new GatewayConfiguration { IndividualAddress = 0x11FF };

        /// <summary>The last value written on the bus to each group address.</summary>
        public IDictionary<ushort, byte[]> GroupValues { get; } = new Dictionary<ushort, byte[]>();

        /// <summary>The delay between two progress steps of an online operation, in ms.</summary>
        public int OnlineOperationStepDelay { get; set; } = 20;

        internal string NewId(string prefix) => prefix + "-" + Interlocked.Increment(ref m_lastId);

        public bool IsConnectionAvailable(Device device) => BusInterface != null;

        /// <summary>Starts downloading to the device; false when another online operation is pending.</summary>
        public bool StartDownload(Device device, LoadDeviceOptions options)
        {
            bool withIndividualAddress = options != LoadDeviceOptions.ChannelParameterChanges;
            return StartOnlineOperation(device, withIndividualAddress, () =>
            {
                if (withIndividualAddress)
                {
                    device.IndividualAddressLoaded = true;
                    device.CommunicationPartLoaded = true;
                }
                if (options != LoadDeviceOptions.RuntimeMemoryAllLoadFunctions)
                {
                    device.ParametersLoaded = true;
                }
                if (options == LoadDeviceOptions.All)
                {
                    device.ApplicationProgramLoaded = true;
                    device.MediumConfigLoaded = true;
                }
            });
        }

        /// <summary>Starts unloading the device; false when another online operation is pending.</summary>
        public bool StartUnload(Device device, bool withIndividualAddress)
        {
            return StartOnlineOperation(device, false, () =>
            {
                device.ApplicationProgramLoaded = false;
                device.ParametersLoaded = false;
                device.CommunicationPartLoaded = false;
                if (withIndividualAddress)
                {
                    device.IndividualAddressLoaded = false;
                }
            });
        }

        public void CancelPendingOperations()
        {
            m_pending?.Cancel();
        }

        /// <summary>
        /// Runs an online operation in the background: the device is reached in programming mode or at its
        /// individual address, the progress goes from 0 to 100 %, then the state event ends it.
        /// </summary>
        private bool StartOnlineOperation(Device device, bool inProgrammingMode, Action complete)
        {
            var pending = new CancellationTokenSource();
            if (Interlocked.CompareExchange(ref m_pending, pending, null) != null)
            {
                return false;
            }
            Task.Run(async () =>
            {
                OnlineOperationState state = OnlineOperationState.Finished;
                if (BusInterface == null || device.Line == null || (!inProgrammingMode && FindBusDevice(device.IndividualAddress) != device))
                {
                    state = OnlineOperationState.Error;
                }
                else
                {
                    if (inProgrammingMode)
                    {
                        m_project.RaiseOnlineOperationsEvent(new OnlineOperationProgModeEventArgs(device));
                    }
                    for (uint progress = 0; progress <= 100 && state == OnlineOperationState.Finished; progress += 10)
                    {
                        if (pending.IsCancellationRequested)
                        {
                            state = OnlineOperationState.Cancelled;
                        }
                        else
                        {
                            m_project.RaiseOnlineOperationsEvent(new OnlineOperationProgressChangedEventArgs(device, progress));
                            await Task.Delay(OnlineOperationStepDelay);
                        }
                    }
                    if (state == OnlineOperationState.Finished)
                    {
                        complete();
                    }
                }
                m_pending = null;
                m_project.RaiseOnlineOperationsEvent(new OnlineOperationStateChangedEventArgs(device, state));
            });
            return true;
        }

        /// <summary>The device that answers on the bus at the individual address, if any.</summary>
        internal Device FindBusDevice(ushort individualAddress) =>
            m_project.DefaultInstallation.AllDevices.FirstOrDefault(d => d.Line != null && d.IndividualAddressLoaded && d.IndividualAddress == individualAddress);

        public KnxCommunicationSync CreateSyncKnxGroupCommunication() => new KnxCommunicationSync(this, RequireBusInterface());

        public NetworkManagement CreateNetworkManagement(Line line) => new NetworkManagement(this, RequireBusInterface());

        public DeviceManagement CreateDeviceManagement(ushort individualAddress, int timeout, bool connectionless)
        {
            RequireBusInterface();
            return new DeviceManagement(this, individualAddress);
        }

        private GatewayConfiguration RequireBusInterface() => BusInterface ?? throw new InvalidOperationException("No bus interface is connected");
    }
}

namespace Knx.Ets.Sdk.PlugIn
{
    public enum LoadDeviceOptions
    {
        /// <summary>Individual address, application program, parameters and group addresses.</summary>
        All,

        /// <summary>Individual address and group addresses.</summary>
        RuntimeMemoryAllLoadFunctions,

        /// <summary>Changed parameters only.</summary>
        ChannelParameterChanges
    }
}

namespace Knx.Ets.Sdk.DeviceApplicationSet
{
    public enum ResourceAddressSpace
    {
        ProcessMemory
    }
}
