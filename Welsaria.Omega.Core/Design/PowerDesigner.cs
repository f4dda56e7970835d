using System.Linq;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Can a load be wired to an actuator function?
    /// </summary>
    public enum ConnectabilityStatus
    {
        Ok,
        NotConnectable,
        OK = Ok,
        CONNECTABLE = Ok
    }

    /// <summary>
    /// Wiring of loads to actuator functions and panels; each change is saved before it returns.
    /// </summary>
    public static class PowerDesigner
    {
        /// <summary>
        /// Wire the load to an actuator function (null: unwire it)
        /// </summary>
        public static void ApplyToBusFunction(PowerDevice load, IFunction function, ActivationProcessor processor = null)
        {
            load.connectedFunction?.connectedLoads.Remove(load);
            load.connectedFunction = function as BusFunction;
            load.connectedFunction?.connectedLoads.Add(load);
            load.Save();
        }

        /// <summary>
        /// Wire an actuator function to the load
        /// </summary>
        public static void ApplyToPowerDevice(BusFunction function, PowerDevice load)
        {
            ApplyToBusFunction(load, function);
        }

        /// <summary>
        /// Can the load be wired to the function: the actuator channel takes every connection code the load takes, wired to no other load when onlyFree
        /// </summary>
        public static ConnectabilityStatus IsConnectable(PowerDevice load, BusFunction function, bool onlyFree = true)
        {
            var connectable = Takes(function.Channel.Type, load)
                              && (!onlyFree || function.connectedLoads.TrueForAll(l => l == load));
            return connectable ? ConnectabilityStatus.Ok : ConnectabilityStatus.NotConnectable;
        }

        /// <summary>
        /// Does a channel of the type take every connection code the load takes?
        /// </summary>
        internal static bool Takes(ChannelType type, PowerDevice load)
        {
            var offered = type.Datapoints.Where(d => d.Flags == DatapointFlag.I).Select(d => d.MainCC?.Id).ToList();
            return load.GetDatapoints().All(d => offered.Contains(d.MainCC?.Id));
        }

        /// <summary>
        /// Set the panel where the load is wired
        /// </summary>
        public static void SetPanel(PowerDevice load, Domain panel)
        {
            load.panel = panel;
            load.Save();
        }
    }
}
