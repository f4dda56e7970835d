using System.Collections.Generic;
using System.Linq;
using JaldeMex.Omega.Services.ProjectManagement;
using Welsaria.Omega.Core.Configuration.Ets;
using Welsaria.Omega.Core.Model;
using BusDevice = JaldeMex.Omega.UI.Validation.Model.BusDevice;

namespace JaldeMex.Omega.UI.Validation.Helpers
{
    /// <summary>
    /// The services the validation tools work with: the bus (runtime network of ETS), the bus topology they found
    /// and the open project.
    /// </summary>
    public static class ServiceAccessor
    {
        /// <summary>
        /// The runtime network of ETS (the ETS project of this session, else the ETS add-in service)
        /// </summary>
        public static IEtsRuntimeNetwork RuntimeNetwork => EtsRuntimeNetworkFactory.Create();

        public static BusTopologyDesigner TopologyDesigner { get; } = new BusTopologyDesigner();

        public static ActiveProjectManager ActiveProjectManager { get; } = new ActiveProjectManager();
    }

    /// <summary>
    /// Keeps the devices found on the bus by the last scans.
    /// </summary>
    public class BusTopologyDesigner
    {
        public BusTopology Topology { get; } = new BusTopology();

        /// <summary>
        /// Records the devices found by a scan of the line: they replace those found there before
        /// </summary>
        public void SetLineDevices(int lineAddress, IEnumerable<BusDevice> found)
        {
            Topology.busDevices.RemoveAll(d => d.IndividualAddress >> 8 == lineAddress);
            Topology.busDevices.AddRange(found);
        }
    }

    /// <summary>
    /// The devices found on the bus.
    /// </summary>
    public class BusTopology
    {
        internal readonly List<BusDevice> busDevices = new List<BusDevice>();

        public IEnumerable<BusDevice> BusDevices => busDevices;

        /// <summary>
        /// Was the project device found on the bus
        /// </summary>
        public bool IsPhysicalDevicePresent(SModeDevice device)
        {
            return busDevices.Any(d => d.PhysicalDevice == device);
        }
    }

    /// <summary>
    /// The project open in the program.
    /// </summary>
    public class ActiveProjectManager
    {
        public ActiveProject Project => ProjectManagerService.CurrentProject == null ? null : new ActiveProject(ProjectManagerService.CurrentProject.Installation);
    }

    public class ActiveProject
    {
        internal ActiveProject(Installation installation)
        {
            Physical = new PhysicalProject(installation);
        }

        /// <summary>
        /// The physical (KNX) side of the project
        /// </summary>
        public PhysicalProject Physical { get; }
    }

    public class PhysicalProject
    {
        internal PhysicalProject(Installation installation)
        {
            Model = installation;
        }

        /// <summary>
        /// The installation: its lines and the devices on them
        /// </summary>
        public Installation Model { get; }
    }
}
