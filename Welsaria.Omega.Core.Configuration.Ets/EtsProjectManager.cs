/*
 * Builds a KNX project through the ETS SDK for a remote caller: it empties the default
 * installation, then adds building parts, lines, devices, group addresses and parameter values,
 * and keeps dictionaries from caller ids or numeric addresses to the SDK objects it created.
 * Devices must be added before SetParameterAsync, LinkDatapointAsync, ConfigureAsync or
 * UnloadAsync, which look them up by caller id and throw DeviceNotFoundException otherwise. A
 * configure or unload call only starts an SDK operation for one device; the online-operation event
 * handler then turns progress and state events for that device into m_progress and m_state, which
 * callers poll through the two getter methods. Every method runs synchronously and returns an
 * already completed task.
 */
using Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.UnifiedCatalog;
using NLog;
using Welsaria.Omega.Domain.Logic;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Implements IEtsProjectManager on top of EtsService, which supplies Project and IsLocalMode
    /// here.
    /// </summary>
    internal class EtsProjectManager : EtsService, IEtsProjectManager
    {
        private static Logger LOG = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Composite format string whose {0} slot takes the host part of a TCP endpoint on port
        /// 8879.
        /// </summary>
        public const string SERVICE_URI = "net.tcp://{0}:8879/ProjectManagerService";

        /// <summary>
        /// These delegate types let ConfigureReal and UnloadReal be handed, with their arguments,
        /// to Dispatcher.Invoke.
        /// </summary>
        private delegate void ConfigureDelegate(string deviceId, bool withIndividualAddress, bool withParameters);
        private delegate void UnloadDelegate(string deviceId, bool withIndividualAddress);

        #region cached data

        /// <summary>
        /// The default installation of the project; all adds and deletes go through it.
        /// </summary>
        private Knx.Ets.Sdk.Project.Installation m_inst;
        /// <summary>
        /// Keyed by the caller's own device id, not the SDK's Device.Id; a second add with the same
        /// id replaces the entry but leaves the earlier device in the project.
        /// </summary>
        private Dictionary<string, Device> m_devices = new Dictionary<string, Device>();
        private Dictionary<string, BuildingPart> m_buildingParts = new Dictionary<string, BuildingPart>();
        private Dictionary<UInt16, Line> m_lines = new Dictionary<UInt16, Line>();
        /// <summary>
        /// Keyed by the raw 16-bit three-level group address.
        /// </summary>
        private Dictionary<UInt16, GroupAddress> m_groupAddresses = new Dictionary<UInt16, GroupAddress>();

        #endregion

        /// <summary>
        /// The project arrives as object and is cast to Project, so any other type fails with
        /// InvalidCastException.
        /// </summary>
        public EtsProjectManager(object project, bool localMode)
            : base((Project)project, localMode)
        {
            m_inst = Project.DefaultInstallation;
            // The handler is stored once so the same delegate instance can be added before each
            // operation and removed when it ends.
            m_onlineOperationHandler = project_OnOnlineOperationsEvents;
            // Each lambda builds a fresh exception of the listed type from the fields of the
            // caught one, so DeviceId, Id, Current, Expected, H2P and Index carry over.
            FaultProviders = new IFaultProvider[] {
                new FaultProvider<DeviceEditingLockedException>(FaultProvider<DeviceEditingLockedException>.DEFAULT_CONSTRUCTOR),
                new FaultProvider<H2PNotFoundException>(ex => new H2PNotFoundException(ex.H2P)),
                new FaultProvider<ParameterNotSetException>(ex => new ParameterNotSetException(ex.DeviceId, ex.Id, ex.Current, ex.Expected)),
                new FaultProvider<ParameterNotFoundException>(ex => new ParameterNotFoundException(ex.DeviceId, ex.Id)),
                new FaultProvider<DeviceNotFoundException>(ex => new DeviceNotFoundException(ex.Id)),
                new FaultProvider<EtsDownloadFailedException>(ex => new EtsDownloadFailedException(ex.Id)),
                new FaultProvider<IndexOutOfRangeException>(FaultProvider<IndexOutOfRangeException>.MESSAGE_CONSTRUCTOR),
                new FaultProvider<InvalidProjectException>(FaultProvider<InvalidProjectException>.MESSAGE_CONSTRUCTOR),
                new FaultProvider<DatapointNotFoundException>(ex => new DatapointNotFoundException(ex.DeviceId, ex.Index)),
                new FaultProvider<InvalidOperationException>(FaultProvider<InvalidOperationException>.MESSAGE_CONSTRUCTOR)
            };
        }

        #region service methods

        public Task<bool> IsAvailableAsync()
        {
            return Task.FromResult<bool>(true);
        }

        public Task<uint> GetSupportedDevicesCount()
        {
            // Reports the device limit of the SDK licence.
            return Task.FromResult(m_inst.Root.LicenseDeviceLimit);
        }

        public Task<bool> IsConnectionAvailableAsync(string deviceId)
        {
            // An unknown device id yields false here rather than the DeviceNotFoundException the
            // other device methods throw.
            if (m_devices.TryGetValue(deviceId, out var dev))
            {
                return Task.FromResult(m_inst.Root.IsConnectionAvailable(dev));
            }
            else
                return Task.FromResult(false);
        }

        /// <summary>
        /// Deletes in the order group ranges, devices, areas, building parts, and empties each
        /// matching cache right after its delete so the dictionaries never point at removed
        /// objects.
        /// </summary>
        public Task ClearAsync()
        {
            LOG.Debug("Clearing project");
            //remove group addresses
            List<GroupRange> ranges = m_inst.GroupRanges.ToList();
            // Delete is only called with a non-empty list; the same guard is used for every
            // collection below.
            if (ranges.Count > 0)
            {
                m_inst.GroupRanges.Delete(ranges);
            }
            m_groupAddresses.Clear();

            //remove devices
            List<Device> devs = m_inst.AllDevices.ToList();
            if (devs.Count > 0)
            {
                m_inst.AllDevices.Delete(devs);
            }
            m_devices.Clear();

            //remove lines
            List<Area> areas = m_inst.Areas.Where(a => a.Address != 0).ToList();
            if (areas.Count > 0)
            {
                m_inst.Areas.Delete(areas);
            }
            m_lines.Clear();

            //remove building parts
            List<BuildingPart> parts = m_inst.Buildings.ToList();
            if (parts.Count > 0)
            {
                m_inst.Buildings.Delete(parts);
            }
            m_buildingParts.Clear();

            //re-add main line
            if (!IsLocalMode)
            {
                //get gateway address
                Knx.Ets.Sdk.Network.NetworkManagement mgmt = null;
                // Any failure creating network management, and a null result, both surface as the
                // same InvalidOperationException; the original exception is dropped.
                try
                {
                    mgmt = Project.Root.CreateNetworkManagement(null);
                }
                catch (Exception)
                {
                    throw new InvalidOperationException("Bus interface not available");
                }
                if (mgmt == null)
                    throw new InvalidOperationException("Bus interface not available");

                var conf = mgmt.LocalGatewayConfiguration;
                ushort mainLineAddress = (ushort)((conf.IndividualAddress >> 8) & 0xff);

                //create a line with the same address as the interface
                GetOrCreateLine(mainLineAddress, "TP");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// A null parentId adds the part at root silently; an unknown parentId logs a warning and
        /// also adds at root.
        /// </summary>
        public Task AddBuildingPartAsync(string id, string name, BuildingPartType type, string parentId)
        {
            LOG.Debug("Adding building part #{0} '{1}' with type {2} to parent {3}", id, name, type, parentId);

            BuildingPart parent = null;
            if (parentId != null)
            {
                if (!m_buildingParts.TryGetValue(parentId, out parent))
                {
                    LOG.Warn("Parent not found, adding to root");
                }
            }
            BuildingPart newPart = null;
            if (parent == null)
            {
                // The SDK returns a collection of created parts; First takes the single new one.
                // The enum is converted by numeric value, so both enums must keep matching values.
                newPart = m_inst.Buildings.Add(name, (Knx.Ets.Common.Types.Enumerations.BuildingPartType)type).First();
            }
            else
            {
                newPart = parent.BuildingParts.Add(name, (Knx.Ets.Common.Types.Enumerations.BuildingPartType)type).First();
            }
            // A repeated id replaces the cache entry; the earlier part stays in the project.
            m_buildingParts[id] = newPart;
            return Task.CompletedTask;
        }

        public Task AddDeviceAsync(string id, string h2p, string orderNumber, string name, int line, string mainLineMedium, int ia, string buildingPart, bool withConfigurationLoaded)
        {
            LOG.Debug("Adding device {0} with H2P {1} and order number {2} to line {3} with IA {4} and to building part {5} as {6}loaded", id, h2p, orderNumber, line, ia, buildingPart, withConfigurationLoaded ? "" : "not ");

            // Resolved before the line is created, so an unknown product throws
            // H2PNotFoundException without touching the topology.
            UnifiedCatalogItem catalogItem = FindProduct(h2p, orderNumber);
            Line l = GetOrCreateLine((UInt16)line, mainLineMedium);

            // ia is passed as the start of ascending allocation and, below, forced onto Address if
            // the allocator chose a different value.
            var addedDevices = m_inst.AllDevices.Add(catalogItem, 1, Knx.Ets.Common.Types.Strategies.AddressAllocations.ASCENDING, (UInt16)ia);
            // The new devices are linked to the line before the single device is taken out of the
            // returned collection.
            l.Link(addedDevices);
            Device device = addedDevices.First();

            if (device.Address != ia)
            {
                device.Address = (UInt16)ia;
            }
            if (name != null)
            {
                device.Name = name;
            }
            if (buildingPart != null)
            {
                // An unknown building part only logs a warning; the device is still added and
                // cached.
                if (m_buildingParts.TryGetValue(buildingPart, out var part))
                {
                    part.Link(device);
                }
                else
                {
                    LOG.Warn("Building part {0} not found", buildingPart);
                }
            }
            // Setting every load flag makes the project treat the device as already fully
            // programmed.
            if (withConfigurationLoaded)
            {
                device.IndividualAddressLoaded = true;
                device.ApplicationProgramLoaded = true;
                device.MediumConfigLoaded = true;
                device.CommunicationPartLoaded = true;
                device.ParametersLoaded = true;
            }
            m_devices[id] = device;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Parses the text according to the parameter's type, assigns it, then reads it back to
        /// confirm the SDK kept exactly that value.
        /// </summary>
        public Task SetParameterAsync(string deviceId, string id, string value)
        {
            if (m_devices.TryGetValue(deviceId, out var dev))
            {
                ParameterInstanceRef param = FindParameter(dev, id);
                if (param != null)
                {
                    // Any exception from parsing or assignment (format, overflow, null value, SDK
                    // rejection) is rethrown as ParameterNotSetException with the error message in
                    // place of the current value.
                    try
                    {
                        //set value
                        param.Value = ParseValue(param.ParameterRef.Parameter.ParameterType, value);
                    }
                    catch (Exception ex1)
                    {
                        throw new ParameterNotSetException(deviceId, id, ex1.Message, value);
                    }
                    //check value
                    string concrete = Convert.ToString(param.Value, CultureInfo.InvariantCulture);
                    if (concrete != value)
                    {
                        throw new ParameterNotSetException(deviceId, id, concrete, value);
                    }
                }
                else
                {
                    throw new ParameterNotFoundException(deviceId, id);
                }
            }
            else
            {
                throw new DeviceNotFoundException(deviceId);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Links the first active communication object whose Number equals index to the group
        /// address; sending sets the Send flag on that link only.
        /// </summary>
        public Task LinkDatapointAsync(string deviceId, int index, int address, bool sending, bool transmit, string addressName)
        {
            bool found = false;
            if (m_devices.TryGetValue(deviceId, out var dev))
            {
                // The group address is created before the object search, so it remains in the
                // project even when DatapointNotFoundException is thrown; this call also throws
                // InvalidProjectException for non-three-level projects.
                GroupAddress ga = GetOrCreateGroupAddress((UInt16)address, addressName);
                foreach (ComObjectInstanceRef com in dev.ComObjectInstanceRefs)
                {
                    if (com.IsActive && com.Number == index)
                    {
                        var connector = com.Link(ga);
                        // transmit can only switch TransmitFlag on; false leaves the flag as it
                        // was.
                        if (transmit)
                        {
                            com.TransmitFlag = true;
                        }
                        connector.Send = sending;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    throw new DatapointNotFoundException(deviceId, index);
                }
            }
            else
            {
                throw new DeviceNotFoundException(deviceId);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns once the download has been started, not finished; callers poll
        /// GetConfigurationProgressAsync and GetConfigurationTerminationStateAsync until the event
        /// handler sets progress 100 and a final state.
        /// </summary>
        public Task ConfigureAsync(string deviceId, bool withIndividualAddress, bool withParameters)
        {
            LOG.Debug("Configuring device {0} with{1} IA and with{2} parameters", deviceId, withIndividualAddress ? "" : "out", withParameters ? "" : "out");
            m_progress = 0;
            m_state = DownloadTerminationState.Running;
            try
            {
                // Runs directly when there is no dispatcher or the caller is on its thread;
                // otherwise the call is made synchronously through Dispatcher.Invoke.
                if (Dispatcher == null || Dispatcher.CheckAccess())
                {
                    ConfigureReal(deviceId, withIndividualAddress, withParameters);
                }
                else
                {
                    // Marks an exception raised on the dispatcher as handled and throws it again
                    // from the handler.
                    Dispatcher.UnhandledException += (sender, eventArgs) =>
                    {
                        eventArgs.Handled = true;
                        throw eventArgs.Exception;
                    };
                    Dispatcher.Invoke(new ConfigureDelegate(ConfigureReal), deviceId, withIndividualAddress, withParameters);
                }
            }
            catch (Exception)
            {
                m_progress = 100;
                m_state = DownloadTerminationState.Failed;
                throw;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stores the SDK id for event filtering, resets the per-run progress and programming-mode
        /// flag, and subscribes the handler before StartDownload so early events are not lost.
        /// </summary>
        private void ConfigureReal(string deviceId, bool withIndividualAddress, bool withParameters)
        {
            if (m_devices.TryGetValue(deviceId, out var dev))
            {
                m_configuredDeviceId = dev.Id;
                m_configProgress = 0;
                m_progModeRequested = false;
                Project.OnOnlineOperationsEvent += m_onlineOperationHandler;
                Knx.Ets.Sdk.PlugIn.LoadDeviceOptions options;
                // With the address and parameters the options are All; address only gives
                // RuntimeMemoryAllLoadFunctions; without the address withParameters is not
                // consulted and only channel parameter changes are loaded.
                if (withIndividualAddress)
                {
                    if (withParameters)
                    {
                        //all
                        options = Knx.Ets.Sdk.PlugIn.LoadDeviceOptions.All;
                    }
                    else
                    {
                        //only runtime mem + addresses
                        options = Knx.Ets.Sdk.PlugIn.LoadDeviceOptions.RuntimeMemoryAllLoadFunctions;
                    }
                }
                else
                {
                    //only parameters
                    options = Knx.Ets.Sdk.PlugIn.LoadDeviceOptions.ChannelParameterChanges;
                }
                // A false return from StartDownload is reported as EtsDownloadFailedException.
                if (!m_inst.Root.StartDownload(dev, options))
                {
                    throw new EtsDownloadFailedException(deviceId);
                }
            }
            else
            {
                throw new DeviceNotFoundException(deviceId);
            }
        }

        /// <summary>
        /// Same start, failure and polling contract as ConfigureAsync, but starts an unload instead
        /// of a download.
        /// </summary>
        public Task UnloadAsync(string deviceId, bool withIndividualAddress)
        {
            LOG.Debug("Unloading device {0} with{1} IA", deviceId, withIndividualAddress ? "" : "out");
            m_progress = 0;
            m_state = DownloadTerminationState.Running;
            try
            {
                if (Dispatcher == null || Dispatcher.CheckAccess())
                {
                    UnloadReal(deviceId, withIndividualAddress);
                }
                else
                {
                    Dispatcher.UnhandledException += (sender, eventArgs) =>
                    {
                        eventArgs.Handled = true;
                        throw eventArgs.Exception;
                    };
                    Dispatcher.Invoke(new UnloadDelegate(UnloadReal), deviceId, withIndividualAddress);
                }
            }
            catch (Exception)
            {
                m_progress = 100;
                m_state = DownloadTerminationState.Failed;
                throw;
            }
            return Task.CompletedTask;
        }

        private void UnloadReal(string deviceId, bool withIndividualAddress)
        {
            if (m_devices.TryGetValue(deviceId, out var dev))
            {
                m_configuredDeviceId = dev.Id;
                m_configProgress = 0;
                m_progModeRequested = false;
                Project.OnOnlineOperationsEvent += m_onlineOperationHandler;
                // withIndividualAddress goes straight to StartUnload; a false return uses the same
                // EtsDownloadFailedException as a failed download.
                if (!m_inst.Root.StartUnload(dev, withIndividualAddress))
                {
                    throw new EtsDownloadFailedException(deviceId);
                }
            }
            else
            {
                throw new DeviceNotFoundException(deviceId);
            }
        }

        /// <summary>
        /// If the SDK then raises a Cancelled state event for the device, the handler records the
        /// Canceled state.
        /// </summary>
        public Task CancelPendingOperationsAsync()
        {
            m_inst.Root.CancelPendingOperations();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The value is -100 before any operation, 0 to 100 as a percentage while running, the
        /// numeric value of DownloadProgressState.ProgModeRequested while programming mode is
        /// awaited, and 100 once ended.
        /// </summary>
        public Task<int> GetConfigurationProgressAsync()
        {
            return Task.FromResult(m_progress);
        }

        /// <summary>
        /// Holds the enum's default value until the first configure or unload call sets Running.
        /// </summary>
        public Task<DownloadTerminationState> GetConfigurationTerminationStateAsync()
        {
            return Task.FromResult(m_state);
        }

        #endregion

        #region helpers

        /// <summary>
        /// Linear search of the installation's areas; null when none has that address.
        /// </summary>
        private Area FindArea(UInt16 address)
        {
            foreach (var area in m_inst.Areas)
            {
                if (area.Address == address)
                {
                    return area;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search of one area's lines; null when none has that address.
        /// </summary>
        private Line FindLine(Area area, UInt16 address)
        {
            foreach (var line in area.Lines)
            {
                if (line.Address == address)
                {
                    return line;
                }
            }
            return null;
        }

        #endregion

        #region events

        private Project.OnlineOperationsEvents m_onlineOperationHandler;
        /// <summary>
        /// The SDK id of the device being configured or unloaded, compared against each event's
        /// device.
        /// </summary>
        private string m_configuredDeviceId;
        /// <summary>
        /// Last percentage reported, so repeated progress events with the same value are skipped.
        /// </summary>
        private UInt32 m_configProgress;
        /// <summary>
        /// Makes the programming-mode state be reported only once per operation.
        /// </summary>
        private bool m_progModeRequested;

        /// <summary>
        /// Evaluated on every access; Dispatcher.CurrentDispatcher returns the dispatcher of the
        /// calling thread and creates one if that thread has none.
        /// </summary>
        public Dispatcher Dispatcher => Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Set once in the constructor.
        /// </summary>
        protected override IEnumerable<IFaultProvider> FaultProviders { get; }

        /// <summary>
        /// Events for any device other than the one being configured are ignored; the rest are told
        /// apart by argument type as progress, state change or programming-mode request.
        /// </summary>
        void project_OnOnlineOperationsEvents(object sender, OnlineOperationEventArgs e)
        {
            if (((Knx.Ets.Sdk.DomObject)e.Device).Id == m_configuredDeviceId)
            {
                var progEvt = e as OnlineOperationProgressChangedEventArgs;
                if (progEvt != null)
                {
                    OnProgressUpdated(progEvt.ProgressInPercent);
                }
                else
                {
                    var stateEvt = e as OnlineOperationStateChangedEventArgs;
                    if (stateEvt != null)
                    {
                        // Only Cancelled, Error and Finished end the run; other states change
                        // nothing.
                        switch (stateEvt.State)
                        {
                            case Knx.Ets.Common.Types.OnlineOperationState.Cancelled:
                                OnConfigurationEnded(DownloadTerminationState.Canceled);
                                break;
                            case Knx.Ets.Common.Types.OnlineOperationState.Error:
                                OnConfigurationEnded(DownloadTerminationState.Failed);
                                break;
                            case Knx.Ets.Common.Types.OnlineOperationState.Finished:
                                OnConfigurationEnded(DownloadTerminationState.Success);
                                break;
                        }
                    }
                    else
                    {
                        var progModeEvt = e as OnlineOperationProgModeEventArgs;
                        if (progModeEvt != null)
                        {
                            if (!m_progModeRequested)
                            {
                                m_progModeRequested = true;
                                OnProgModeRequested();
                            }
                        }
                    }
                }
            }
        }

        private void OnProgModeRequested()
        {
            // Overwrites the percentage with the numeric value of ProgModeRequested until the next
            // differing progress report replaces it.
            m_progress = (int)DownloadProgressState.ProgModeRequested;
        }

        private void OnProgressUpdated(UInt32 progress)
        {
            // Because m_configProgress starts at 0 for each run, a first report of 0 changes
            // nothing and m_progress stays at the 0 set by the public method.
            if (progress != m_configProgress)
            {
                m_configProgress = progress;
                m_progress = (int)progress;
            }
        }

        /// <summary>
        /// -100 marks that no configure or unload call has run yet.
        /// </summary>
        private int m_progress = -100;

        /// <summary>
        /// Unsubscribes so later events are ignored, and forces progress to 100 whatever the
        /// outcome, so callers must read the state to learn the result.
        /// </summary>
        private void OnConfigurationEnded(DownloadTerminationState state)
        {
            Project.OnOnlineOperationsEvent -= m_onlineOperationHandler;
            m_state = state;
            m_progress = 100;
        }

        private DownloadTerminationState m_state;

        #endregion

        #region model preparations

        /// <summary>
        /// Splits h2p on '_' and takes the manufacturer number as four hex digits from index 2 of
        /// the first segment; the match prefix is the first two segments plus the first three
        /// '-'-parts of the third, ending in '-'. For "AB1234_x_p-q-r-s" the id is 0x1234 and the
        /// prefix is "AB1234_x_p-q-r-". Fewer than three segments or three parts throws before any
        /// search.
        /// </summary>
        private UnifiedCatalogItem FindProduct(string h2p, string orderNumber)
        {
            string[] split = h2p.Split('_');
            string[] divisions = split[2].Split('-');
            string h2pBase = split[0] + "_" + split[1] + "_" + string.Join("-", divisions, 0, 3) + "-";

            int mId = int.Parse(split[0].Substring(2, 4), NumberStyles.HexNumber);
            foreach (var manu in m_inst.Root.UnifiedManufacturers)
            {
                if (manu.KnxManufacturerId == mId)
                {
                    // Within a matching manufacturer an item with the prefix and the same order
                    // number is returned at once; otherwise the last prefix match is used. Further
                    // manufacturers with the same id are searched if none matches.
                    UnifiedCatalogItem ucpFallback = null;
                    foreach (var ucp in manu.AllCatalogItems)
                    {
                        if (ucp.Id.StartsWith(h2pBase))
                        {
                            ucpFallback = ucp;
                            if (orderNumber != null && ucp.OrderNumber == orderNumber)
                            {
                                //found an exact match
                                return ucp;
                            }
                        }
                    }
                    if (ucpFallback != null)
                    {
                        return ucpFallback;
                    }
                }
            }
            throw new H2PNotFoundException(h2p);
        }

        /// <summary>
        /// Matches the last "_"-separated part of either the parameter id or the parameter
        /// reference id; the leading "_" keeps "12" from matching an id ending in "_112". The first
        /// active match wins and inactive ones are skipped.
        /// </summary>
        private ParameterInstanceRef FindParameter(Device dev, string paramId)
        {
            string rid = "_" + paramId;
            foreach (var para in dev.ParameterInstanceRefs)
            {
                if (para.IsActive && (para.ParameterRef.Parameter.Id.EndsWith(rid) || para.ParameterRef.Id.EndsWith(rid)))
                {
                    return para;
                }
            }
            return null;
        }

        /// <summary>
        /// Splits the line address into area (high nibble) and line (low nibble), creating whatever
        /// is missing and caching the result under the full address passed in.
        /// </summary>
        private Line GetOrCreateLine(UInt16 address, string mainLineMedium)
        {
            Line line = null;
            if (!m_lines.TryGetValue(address, out line))
            {
                UInt16 lIdx = (UInt16)((address >> 4) & 0xf);
                UInt16 plIdx = (UInt16)(address & 0xf);
                var area = FindArea(lIdx);
                // A new area gets mainLineMedium on its first line; lines added later below always
                // use TP.
                if (area == null)
                {
                    area = m_inst.Areas.Add("area" + lIdx, 1, Knx.Ets.Common.Types.Strategies.AddressAllocations.ASCENDING, lIdx).First();
                    var medium = Project.Root.KnxMasterData.MediumTypes[mainLineMedium];
                    if (area.Lines[0].MediumType != medium)
                    {
                        area.Lines[0].ChangeMediumType(medium);
                    }
                }
                line = FindLine(area, plIdx);
                if (line == null)
                {
                    line = area.Lines.Add("line" + plIdx, 1, Knx.Ets.Common.Types.Strategies.AddressAllocations.ASCENDING, plIdx, Project.Root.KnxMasterData.MediumTypes["TP"]).First();
                }
                m_lines[address] = line;
            }
            return line;
        }

        /// <summary>
        /// Only three-level group address projects are accepted, otherwise InvalidProjectException
        /// is thrown.
        /// </summary>
        private GroupAddress GetOrCreateGroupAddress(UInt16 address, string name)
        {
            if (m_inst.Parent.GroupAddressStyle != Knx.Ets.Common.Types.Enumerations.GroupAddressStyle.Three)
                throw new InvalidProjectException("Group address style is not 3 levels");

            GroupAddress coa = null;
            if (!m_groupAddresses.TryGetValue(address, out coa))
            {
                // Splits the address 5/3/8 bits into main, middle and sub: 0x0A05 gives 1/2/5.
                // Missing main and middle ranges are created with generic names.
                UInt16 mIdx = (UInt16)((address >> 11) & 0x1f);
                UInt16 maIdx = (UInt16)((address >> 8) & 0x7);
                UInt16 raIdx = (UInt16)(address & 0xff);
                GroupRange range = null;
                foreach (var mga in m_inst.GroupRanges)
                {
                    if (mga.Address == mIdx)
                    {
                        range = mga;
                        break;
                    }
                }
                if (range == null)
                {
                    range = m_inst.GroupRanges.Add("main" + mIdx, 1, Knx.Ets.Common.Types.Strategies.AddressAllocations.ASCENDING, mIdx).First();
                }
                GroupRange middleRange = null;
                foreach (var oga in range.GroupRanges)
                {
                    if (oga.Address == maIdx)
                    {
                        middleRange = oga;
                        break;
                    }
                }
                if (middleRange == null)
                {
                    middleRange = range.GroupRanges.Add("middle" + maIdx, 1, Knx.Ets.Common.Types.Strategies.AddressAllocations.ASCENDING, maIdx).First();
                }
                foreach (var aga in middleRange.GroupAddresses)
                {
                    if (aga.Address == raIdx)
                    {
                        coa = aga;
                        break;
                    }
                }
                if (coa == null)
                {
                    // name only applies when the address is created; an existing address keeps its
                    // name, and a null name becomes "ga" plus the sub index.
                    coa = middleRange.GroupAddresses.Add(name ?? "ga" + raIdx, 1, Knx.Ets.Common.Types.Strategies.AddressAllocations.ASCENDING, raIdx).First();
                }
                m_groupAddresses[address] = coa;
            }
            return coa;
        }

        /// <summary>
        /// Restriction types are checked before number types; number types parse signed only when
        /// NumberType is 0. The integer parses use the current culture, while float uses invariant
        /// formatting.
        /// </summary>
        private object ParseValue(Knx.Ets.Sdk.Product.ParameterType paramType, string value)
        {
            var pr = paramType as Knx.Ets.Sdk.Product.ParameterTypeRestriction;
            if (pr != null)
            {
                return uint.Parse(value);
            }
            var pn = paramType as Knx.Ets.Sdk.Product.ParameterTypeNumber;
            if (pn != null)
            {
                if (pn.NumberType == 0)
                {
                    return int.Parse(value);
                }
                else
                {
                    return uint.Parse(value);
                }
            }
            else
            {
                // Compares the exact runtime type, so a subclass of ParameterTypeFloat is not
                // treated as a float here.
                if (paramType.GetType() == typeof(Knx.Ets.Sdk.Product.ParameterTypeFloat))
                {
                    return float.Parse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
                }
                else
                {
                    var pte = paramType as Knx.Ets.Sdk.Product.ParameterTypeText;
                    if (pte != null)
                    {
                        return value;
                    }
                    else
                    {
                        var ptt = paramType as Knx.Ets.Sdk.Product.ParameterTypeTime;
                        if (ptt != null)
                        {
                            return uint.Parse(value);
                        }
                    }
                }
            }
            // Unsupported parameter types throw FormatException carrying the type name, which
            // SetParameterAsync wraps into ParameterNotSetException.
            throw new FormatException(paramType.GetType().ToString());
        }

        #endregion
    }

    #region exceptions

    /// <summary>
    /// Carries the device and parameter ids across serialization under the same keys that
    /// GetObjectData writes and the protected constructor reads.
    /// </summary>
    [Serializable]
    public class ParameterNotFoundException : Exception
    {
        public string DeviceId { get; private set; }
        public string Id { get; private set; }
        public ParameterNotFoundException(string deviceId, string id)
        {
            this.DeviceId = deviceId;
            this.Id = id;
        }
        #region Serialization
        protected ParameterNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            DeviceId = info.GetString("DeviceId");
            Id = info.GetString("Id");
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("DeviceId", DeviceId);
            info.AddValue("Id", Id);
        }
        #endregion Serialization
    }

    /// <summary>
    /// Current holds either the read-back value or the error message from a failed assignment;
    /// Expected is the value the caller requested.
    /// </summary>
    [Serializable]
    public class ParameterNotSetException : Exception
    {
        public string DeviceId { get; private set; }
        public string Id { get; private set; }
        public string Current { get; private set; }
        public string Expected { get; private set; }
        public ParameterNotSetException(string deviceId, string id, string current, string expected)
        {
            this.DeviceId = deviceId;
            this.Id = id;
            this.Current = current;
            this.Expected = expected;
        }
        #region Serialization
        protected ParameterNotSetException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            DeviceId = info.GetString("DeviceId");
            Id = info.GetString("Id");
            Current = info.GetString("Current");
            Expected = info.GetString("Expected");
        }
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("DeviceId", DeviceId);
            info.AddValue("Id", Id);
            info.AddValue("Current", Current);
            info.AddValue("Expected", Expected);
        }
        #endregion Serialization
    }

    #endregion
}
