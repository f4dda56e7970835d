using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welsaria.Omega.Core.Configuration.Ets;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Products.SMode;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Configuration.SMode
{
    /// <summary>
    /// Configures a KNX S-Mode bus device through ETS: puts the device in the ETS project (building parts, line, individual
    /// address, parameters, group addresses of its links), downloads or unloads it and follows the operation to its end.
    /// </summary>
    public class SModeConfigurator
    {
        /// <summary>
        /// Step of a pending operation, reported with its progress in percent.
        /// </summary>
        public enum ProgressStep
        {
            /// <summary>The programming button of the device must be pressed.</summary>
            ProgrammingMode,

            /// <summary>The configuration is sent to the device.</summary>
            Configuration
        }

        // Time between two looks at the pending ETS operation, in ms
        private const int PollDelay = 100;

        private readonly BusDevice device;
        private readonly IEtsProjectManager projectManager = EtsProjectManagerFactory.Create();
        private readonly IEtsRuntimeNetwork runtimeNetwork = EtsRuntimeNetworkFactory.Create();
        private bool pending;

        public SModeConfigurator(BusDevice device)
        {
            this.device = device;
        }

        private string DeviceId => device.Id.ToString();

        /// <summary>
        /// Is ETS ready to build projects and to reach the bus?
        /// </summary>
        public async Task<bool> IsReadyAsync()
        {
            return await projectManager.IsAvailableAsync() && await runtimeNetwork.IsAvailableAsync();
        }

        /// <summary>
        /// Download the device: its individual address (in programming mode) and/or its parameters and group addresses
        /// </summary>
        public Task ConfigureAsync(bool withIndividualAddress, bool withParameters, CancellationToken token, IProgress<Tuple<ProgressStep, int>> progress = null)
        {
            return RunAsync(true, withIndividualAddress, token, progress, () => projectManager.ConfigureAsync(DeviceId, withIndividualAddress, withParameters));
        }

        /// <summary>
        /// Download the device with its individual address for a test: the device keeps its bus state
        /// </summary>
        public Task ConfigureForTestingAsync(CancellationToken token, IProgress<Tuple<ProgressStep, int>> progress = null, bool withParameters = true, bool clearProject = true)
        {
            return RunAsync(clearProject, true, token, progress, () => projectManager.ConfigureAsync(DeviceId, true, withParameters));
        }

        /// <summary>
        /// Unload the application of the device, and its individual address when asked
        /// </summary>
        public Task UnloadAsync(bool withIndividualAddress, CancellationToken token, IProgress<Tuple<ProgressStep, int>> progress = null)
        {
            return RunAsync(true, false, token, progress, () => projectManager.UnloadAsync(DeviceId, withIndividualAddress));
        }

        /// <summary>
        /// The device got its configuration: it is configured
        /// </summary>
        public void ApplySuccess()
        {
            BusDeviceDesigner.SetBusState(device, BusDeviceBusState.Configured, true);
        }

        /// <summary>
        /// The configuration of the device failed: a configured device is no more
        /// </summary>
        public void ApplyFailure()
        {
            if (device.BusState == BusDeviceBusState.Configured)
            {
                BusDeviceDesigner.SetBusState(device, BusDeviceBusState.Unconfigured, true);
            }
        }

        private async Task RunAsync(bool clearProject, bool withIndividualAddress, CancellationToken token, IProgress<Tuple<ProgressStep, int>> progress, Func<Task> start)
        {
            if (pending)
            {
                throw new InvalidOperationException("The configurator has a pending operation");
            }
            pending = true;
            try
            {
                await BuildAsync(clearProject, !withIndividualAddress);
                if (!await projectManager.IsConnectionAvailableAsync(DeviceId))
                {
                    throw new BusInterfaceNotAvailableException("ETS has no bus interface to reach the device");
                }
                token.ThrowIfCancellationRequested();
                await start();
                await FollowAsync(token, progress);
            }
            finally
            {
                pending = false;
            }
        }

        /// <summary>
        /// Put the device in the ETS project: in the building parts of its domains, on its line, with its parameters and
        /// the group addresses of its links. A device already addressed is put there as loaded.
        /// </summary>
        private async Task BuildAsync(bool clearProject, bool loaded)
        {
            if (clearProject)
            {
                await projectManager.ClearAsync();
            }

            var domains = new List<Domain>();
            for (var domain = device.Domain; domain != null; domain = domain.Parent)
            {
                domains.Insert(0, domain);
            }
            string buildingPart = null;
            foreach (var domain in domains)
            {
                await projectManager.AddBuildingPartAsync(domain.Id.ToString(), domain.Name, GetBuildingPartType(domain.DomainType), buildingPart);
                buildingPart = domain.Id.ToString();
            }
            await AddDeviceAsync(projectManager, device, device.Name, buildingPart, loaded, groupAddress => groupAddress.Link.Name);
        }

        /// <summary>
        /// Put the device in the ETS project under the name given, in the building part, on its line with its individual
        /// address, its parameters and the group addresses of its links (named by groupAddressName)
        /// </summary>
        internal static async Task AddDeviceAsync(IEtsProjectManager projectManager, BusDevice device, string name, string buildingPart, bool loaded, Func<GroupAddress, string> groupAddressName)
        {
            string id = device.Id.ToString();
            var physicalDevice = (SModeDevice)device.PhysicalDevice;
            var product = (SModeProduct)device.Product.Extension;
            string medium = physicalDevice.Line?.MainMediumType == KnxMediumType.KnxIP ? "IP" : "TP";
            await projectManager.AddDeviceAsync(id, product.H2p, product.OrderNumber, name, physicalDevice.Line?.Address ?? 0, medium, physicalDevice.Ia, buildingPart, loaded);

            foreach (var mapping in product.Parameters)
            {
                await projectManager.SetParameterAsync(id, GetEtsParameterId(mapping.Sid), device.GetParameters().First(p => p.Definition.Id == mapping.Parameter.Id).Value);
            }
            foreach (var function in device.GetFunctions())
            {
                var channel = (SModeChannel)function.Channel.Extension;
                foreach (var mapping in channel.Parameters)
                {
                    await projectManager.SetParameterAsync(id, GetEtsParameterId(mapping.Sid), function.GetParameter(mapping.Parameter.Id, true).Value);
                }

                // an output communication object sends to the first group address it is linked to
                var sending = new HashSet<int>();
                foreach (var groupAddress in function.GetGroupAddresses(false))
                {
                    foreach (var mapping in channel.Datapoints.Where(d => d.Datapoint?.Id == groupAddress.DatapointId))
                    {
                        int index = int.Parse(mapping.Sid);
                        bool send = mapping.Datapoint.Flags == DatapointFlag.O && sending.Add(index);
                        await projectManager.LinkDatapointAsync(id, index, groupAddress.Address, send, send, groupAddressName(groupAddress));
                    }
                }
            }
        }

        /// <summary>
        /// Follow the pending ETS operation to its end, reporting its steps; cancel it when the token asks
        /// </summary>
        private async Task FollowAsync(CancellationToken token, IProgress<Tuple<ProgressStep, int>> progress)
        {
            DownloadTerminationState state;
            bool canceled = false;
            while ((state = await projectManager.GetConfigurationTerminationStateAsync()) == DownloadTerminationState.Running)
            {
                if (token.IsCancellationRequested && !canceled)
                {
                    canceled = true;
                    await projectManager.CancelPendingOperationsAsync();
                }
                int value = await projectManager.GetConfigurationProgressAsync();
                progress?.Report(value == (int)DownloadProgressState.ProgModeRequested
                    ? Tuple.Create(ProgressStep.ProgrammingMode, 0)
                    : Tuple.Create(ProgressStep.Configuration, value));
                await Task.Delay(PollDelay);
            }

            switch (state)
            {
                case DownloadTerminationState.Canceled:
                    token.ThrowIfCancellationRequested();
                    throw new EtsDownloadCanceledException($"The operation on device {DeviceId} was canceled in ETS");
                case DownloadTerminationState.Failed:
                    throw new EtsDownloadFailedException(DeviceId);
            }
            progress?.Report(Tuple.Create(ProgressStep.Configuration, 100));
        }

        /// <summary>
        /// ETS identifiers read "manufacturer_application_parameter": ETS finds a parameter of a device by its own part
        /// </summary>
        private static string GetEtsParameterId(string sid)
        {
            var parts = sid.Split(new[] { '_' }, 3);
            return parts.Length == 3 && parts[1].StartsWith("A-") ? parts[2] : sid;
        }

        internal static BuildingPartType GetBuildingPartType(DomainType domainType)
        {
            switch (domainType)
            {
                case DomainType.Building:
                    return BuildingPartType.Building;
                case DomainType.Floor:
                    return BuildingPartType.Floor;
                case DomainType.Zone:
                case DomainType.Room:
                    return BuildingPartType.Room;
                case DomainType.Distribution:
                    return BuildingPartType.DistributionBoard;
                default:
                    return BuildingPartType.BuildingPart;
            }
        }
    }
}
