using System;
using System.Collections.Generic;
using System.Linq;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Changes made to the installation of the open project file; each change is saved before it returns.
    /// </summary>
    public static class InstallationDesigner
    {
        /// <summary>
        /// The installation of the open project file
        /// </summary>
        public static Installation GetInstallation()
        {
            return DatabaseFactory.CurrentInstallation;
        }

        public static Domain CreateBuilding(Installation installation, string name, string description)
        {
            var building = new Domain(installation, null, DomainType.Building, name) { Description = description };
            installation.buildings.Add(building);
            installation.Save();
            return building;
        }

        public static void DeleteBuilding(Installation installation, Domain building)
        {
            installation.buildings.Remove(building);
            installation.Save();
        }

        public static Line CreateLine(Installation installation, int address)
        {
            var line = new Line(installation, address);
            installation.lines.Add(line);
            installation.Save();
            return line;
        }

        public static void DeleteLine(Installation installation, Line line)
        {
            installation.lines.Remove(line);
            installation.Save();
        }

        /// <summary>
        /// Bring the installation in line with the library: its devices take their products again from the
        /// library as it is loaded now, then save
        /// </summary>
        public static void SyncWithLibrary(Installation installation)
        {
            foreach (var device in installation.GetDevices(DeviceType.None))
            {
                device.ForgetLibrary();
            }
            installation.Save();
        }

        /// <summary>
        /// Links with fewer than two members
        /// </summary>
        public static List<Link> CheckLinkComplete(Installation installation)
        {
            return installation.GetAllDomains().SelectMany(d => d.links).Where(l => l.members.Count < 2).ToList();
        }

        /// <summary>
        /// Functions that can't take part in the link they are in
        /// </summary>
        public static List<Tuple<IFunction, Link>> CheckFunctionCompatible(Installation installation)
        {
            return installation.GetAllDomains().SelectMany(d => d.links)
                .SelectMany(l => l.GetFunctions().Where(f => l.GetFunctions().Any(o => o != f && !LinkDesigner.IsLinkable(f, o))).Select(f => Tuple.Create(f, l)))
                .ToList();
        }

        /// <summary>
        /// Ids of the loads wired to no actuator function
        /// </summary>
        public static List<int> CheckPowerConnected(Installation installation)
        {
            return installation.GetDevices(DeviceType.PowerDevice).Cast<PowerDevice>().Where(p => !p.IsConnected).Select(p => p.Id).ToList();
        }

        /// <summary>
        /// Ids of the loads in no link
        /// </summary>
        public static List<int> CheckPowerLinked(Installation installation)
        {
            return installation.GetDevices(DeviceType.PowerDevice).Cast<PowerDevice>().Where(p => !p.IsInLink()).Select(p => p.Id).ToList();
        }
    }
}
