/*
 * Collects design problems in an installation as lists that pair each offending device or link
 * with one of the shared static error objects. CheckDesignAndPanelsDevices runs three passes in a
 * fixed order: loads reported by InstallationDesigner.CheckPowerLinked, two-wire (TP) bus devices
 * without links that are not couplers, and loads reported by CheckPowerConnected.
 * CheckDesignAndPanelsLinks adds incompatible-function links and then incomplete links. Both
 * methods return an empty list for a null installation. Every entry of a given type refers to the
 * same static error instance.
 */
using NLog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Welsaria.Omega.Core.Design;

namespace JaldeMex.Omega.Services.Commissioning
{
	public static class DesignAndPanelStatusCheckingManager
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Error object referencing the detection of an unlinked load
        /// </summary>
        public static DesignAndPanelError UnlinkedLoadError = new DesignAndPanelError(DesignAndPanelError.DesignAndPanelErrorType.UnlinkedLoad, false);

		/// <summary>
		/// Used for TP bus devices with no links. Its second constructor argument is false, as for
		/// UnlinkedLoadError, while the three errors below pass true.
		/// </summary>
		public static DesignAndPanelError UnlinkedDeviceWarning = new DesignAndPanelError(DesignAndPanelError.DesignAndPanelErrorType.UnlinkedDevice, false);

		public static DesignAndPanelError UnconnectedLoadError = new DesignAndPanelError(DesignAndPanelError.DesignAndPanelErrorType.UnconnectedLoad, true);

		public static DesignAndPanelError IncompatibleLinkError = new DesignAndPanelError(DesignAndPanelError.DesignAndPanelErrorType.IncompatibleLink, true);

		public static DesignAndPanelError IncompleteLinkError = new DesignAndPanelError(DesignAndPanelError.DesignAndPanelErrorType.IncompleteLink, true);

		/// <summary>
		/// Retrieve the list of DeviceList with error
		/// </summary>
		/// <param name="installation"></param>
		/// <returns></returns>
		public static IList<Tuple<AbstractDevice, DesignAndPanelError>> CheckDesignAndPanelsDevices(Installation installation)
		{
			// Entries are appended in check order: unlinked loads, then unlinked bus devices, then
			// unconnected loads. Nothing is deduplicated, so a device returned by more than one
			// check appears once per check.
			IList<Tuple<AbstractDevice, DesignAndPanelError>> modifiedDeviceList = new List<Tuple<AbstractDevice, DesignAndPanelError>>();

		    // A null installation yields an empty list rather than an exception.
		    if (installation == null)
		    {
		        return modifiedDeviceList;
		    }

			// Fetched once and reused by both load passes to resolve the ids that
			// InstallationDesigner returns.
			var allLoadDevices = installation.GetDevices(DeviceType.Load);
			var allBusDevices = installation.GetDevices(DeviceType.Bus);

			//CHECK IF ALL LOADS ARE LINKED
			IList<int> unlinkedLoadIds = InstallationDesigner.CheckPowerLinked(installation);
			foreach (var unlinkedLoadId in unlinkedLoadIds)
			{
				//find device with id
				AbstractDevice device = allLoadDevices.FirstOrDefault(l => l.Id.Equals(unlinkedLoadId));

				// If no load has the returned id, FirstOrDefault gives null and the entry is still
				// added with a null device.
				modifiedDeviceList.Add(new Tuple<AbstractDevice, DesignAndPanelError>(
					device, UnlinkedLoadError));
			}

			// CHECK IF ALL BUS DEVICES HAVE A TOPOLOGICAL LINK
			foreach (BusDevice device in allBusDevices)
			{
				// All four conditions must hold: no links, TP bus type, not a line coupler and not
				// an IP coupler. Non-TP devices and couplers are never reported here even when
				// they have no links.
				if (device.GetLinks().Count == 0 && device.BusType == BusType.TP  && !device.IsLineCoupler() && !device.IsIpCoupler())
				{
					modifiedDeviceList.Add(new Tuple<AbstractDevice, DesignAndPanelError>(
						device, UnlinkedDeviceWarning));
				}
			}

			// CHECK IF ALL LOADS ARE CONNECTED
			IList<int> unconnectedLoadIds = InstallationDesigner.CheckPowerConnected(installation);
			foreach (var unconnectedLoadId in unconnectedLoadIds)
			{
				//find device with id
				AbstractDevice device = allLoadDevices.FirstOrDefault(l => l.Id.Equals(unconnectedLoadId));

				modifiedDeviceList.Add(new Tuple<AbstractDevice, DesignAndPanelError>(
					device, UnconnectedLoadError));
			}

			return modifiedDeviceList;
		}


		/// <summary>
		/// Retrieve the list of Links with error
		/// </summary>
		/// <param name="installation"></param>
		/// <returns></returns>
		public static IList<Tuple<Link, DesignAndPanelError>> CheckDesignAndPanelsLinks(Installation installation)
		{
			// Incompatible-link entries precede incomplete-link entries.
			IList<Tuple<Link, DesignAndPanelError>> modifiedLinkList = new List<Tuple<Link, DesignAndPanelError>>();

		    if (installation == null)
		    {
		        return modifiedLinkList;
		    }

			// Only the Link from each tuple is kept and the IFunction is dropped, so a link that
			// appears in several tuples produces several entries.
			IList<Tuple<IFunction, Link>> functionErrors = InstallationDesigner.CheckFunctionCompatible(installation);
			foreach (Tuple<IFunction, Link> incompatibleLink in functionErrors)
			{
				modifiedLinkList.Add(new Tuple<Link, DesignAndPanelError>(incompatibleLink.Item2, IncompatibleLinkError));
			}

			// Each returned Link is added as-is with IncompleteLinkError, with no lookup or
			// filtering.
			IList<Link> unlinkedLinkIds = InstallationDesigner.CheckLinkComplete(installation);
			foreach (Link link in unlinkedLinkIds)
			{
				modifiedLinkList.Add(new Tuple<Link, DesignAndPanelError>(link, IncompleteLinkError));
			}

			return modifiedLinkList;
		}

	}
}
