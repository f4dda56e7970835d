using System.Collections.Generic;
using System.Linq;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Protocol.Fieldbus.Knx;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Configuration.Controller
{
    /// <summary>
    /// A group address of the installation that an IP controller (homeLYnk, spaceLYnk, fellerLYnk) gets, with its KNX data type.
    /// </summary>
    public class ControllerGroupAddress
    {
        public GroupAddress GroupAddress { get; set; }
        public KnxDataType DataType { get; set; }
        public string Unit { get; set; }
    }

    /// <summary>
    /// A widget of the controller's touch application: one linked bus function of the installation, in its domain.
    /// </summary>
    public class ControllerWidget
    {
        public BusFunction Source { get; set; }
        public Domain Domain { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        /// <summary>Systems of the widget, separated by spaces.</summary>
        public string Systems { get; set; }
        /// <summary>Group address of each datapoint of the function, by datapoint id.</summary>
        public IDictionary<string, int> Objects { get; set; }
    }

    /// <summary>
    /// Configures an IP controller from the installation of its bus device: the group addresses and touch widgets it gets,
    /// and the bus state of the device once it is commissioned.
    /// </summary>
    public class ControllerConfigurator
    {
        private readonly BusDevice device;

        public ControllerConfigurator(BusDevice device)
        {
            this.device = device;
        }

        private Installation Installation => device?.Domain?.Installation;

        /// <summary>
        /// The group addresses of the installation's links, one per address; null without installation
        /// </summary>
        public IEnumerable<ControllerGroupAddress> GetGroupAddresses()
        {
            return Installation?.GetGroupAddresses()
                .GroupBy(ga => ga.Address)
                .Select(g => new ControllerGroupAddress { GroupAddress = g.First(), Unit = string.Empty })
                .ToList();
        }

        /// <summary>
        /// A widget for each bus function of the installation (only the linked ones when asked), typed by its channel type
        /// </summary>
        public List<ControllerWidget> GetWidgets(bool onlyLinked)
        {
            var widgets = new List<ControllerWidget>();
            if (Installation == null)
            {
                return widgets;
            }
            // the group addresses of every function, numbered once for the whole installation
            var groupAddresses = Installation.GetGroupAddresses().ToLookup(ga => ga.Function);
            foreach (var function in Installation.GetBuildings().SelectMany(b => b.GetAllBusDevices()).SelectMany(d => d.GetFunctions()))
            {
                var addresses = groupAddresses[function].ToList();
                if (function.Channel == null || (onlyLinked && !addresses.Any()))
                {
                    continue;
                }
                widgets.Add(new ControllerWidget
                {
                    Source = function,
                    Domain = function.Device.Domain,
                    Name = function.Name,
                    Type = function.Channel.Type.Id,
                    Systems = FunctionDesigner.GetBusinessCategory(function),
                    Objects = addresses.GroupBy(ga => ga.DatapointId).ToDictionary(g => g.Key, g => g.First().Address)
                });
            }
            return widgets;
        }

        /// <summary>
        /// The controller got its configuration: it is configured
        /// </summary>
        public void ApplySuccess()
        {
            if (device != null)
            {
                BusDeviceDesigner.SetBusState(device, BusDeviceBusState.Configured, true);
            }
        }

        /// <summary>
        /// The configuration of the controller failed: a configured controller is no more
        /// </summary>
        public void ApplyFailure()
        {
            if (device?.BusState == BusDeviceBusState.Configured)
            {
                BusDeviceDesigner.SetBusState(device, BusDeviceBusState.Unconfigured, true);
            }
        }
    }
}
