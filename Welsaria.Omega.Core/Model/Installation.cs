using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// The installation of a project: buildings and their domains, KNX lines, scenes and the blobs that the
    /// application stores with the project. It is the content of the project file (see <see cref="DatabaseFactory"/>).
    /// </summary>
    [JsonObject(MemberSerialization.Fields)]
    public class Installation
    {
        private int lastId;
        internal readonly List<Domain> buildings = new List<Domain>();
        internal readonly List<Line> lines = new List<Line>();
        internal readonly List<Scene> scenes = new List<Scene>();
        private readonly Dictionary<string, byte[]> blobs = new Dictionary<string, byte[]>();
        private int unusableStart, unusableStop;

        /// <summary>
        /// Give the next free identifier of the installation
        /// </summary>
        internal int NextId()
        {
            return ++lastId;
        }

        /// <summary>
        /// Get the buildings of the installation
        /// </summary>
        public List<Domain> GetBuildings()
        {
            return buildings.ToList();
        }

        /// <summary>
        /// Get every domain of the installation (buildings and all their children)
        /// </summary>
        public List<Domain> GetAllDomains()
        {
            return buildings.SelectMany(b => new[] { b }.Concat(b.GetAllChildren())).ToList();
        }

        /// <summary>
        /// Get the panels (distribution domains) of the installation, where the devices of the bus are wired
        /// </summary>
        public List<Domain> GetPanels(BusType busType)
        {
            return GetAllDomains().Where(d => d.DomainType == DomainType.Distribution).ToList();
        }

        /// <summary>
        /// Get the bus devices of the given bus in the whole installation
        /// </summary>
        public List<BusDevice> GetBusDevices(BusType busType)
        {
            return buildings.SelectMany(b => b.GetAllBusDevices()).Where(d => d.BusType == busType).ToList();
        }

        /// <summary>
        /// Get the devices of the given kind in the whole installation (DeviceType.None / Product: every device)
        /// </summary>
        public List<AbstractDevice> GetDevices(DeviceType deviceType)
        {
            return GetAllDomains().SelectMany(d => d.devices)
                .Where(d => deviceType == DeviceType.None || d.DeviceType == deviceType).ToList();
        }

        /// <summary>
        /// Get the KNX lines of the installation
        /// </summary>
        public List<Line> GetLines()
        {
            return lines.ToList();
        }

        /// <summary>
        /// Get the scenes of the installation
        /// </summary>
        public List<Scene> GetScenes()
        {
            return scenes.ToList();
        }

        /// <summary>
        /// Get the links of the installation
        /// </summary>
        internal IEnumerable<Link> GetAllLinks()
        {
            return GetAllDomains().SelectMany(d => d.links).Concat(scenes.Select(s => s.Link));
        }

        /// <summary>
        /// The group addresses of the links: the forced ones, and for each other datapoint of a bus function the address
        /// its link gives that datapoint (one per link and datapoint, numbered from 1/0/1 on, skipping the forced ones and
        /// the unusable range)
        /// </summary>
        public List<GroupAddress> GetGroupAddresses()
        {
            var result = new List<GroupAddress>();
            var links = GetAllLinks().ToList();
            var used = new HashSet<int>(links.SelectMany(l => l.forcedGroupAddresses).Select(g => g.Address));
            var next = FirstGroupAddress;
            foreach (var link in links)
            {
                var addresses = new Dictionary<string, int>();
                foreach (var function in link.GetFunctions().OfType<BusFunction>())
                {
                    foreach (var datapoint in function.GetDatapoints())
                    {
                        var forced = link.forcedGroupAddresses.FirstOrDefault(g => g.Function == function && g.DatapointId == datapoint.Id);
                        if (forced != null)
                        {
                            result.Add(forced);
                            continue;
                        }
                        if (!addresses.TryGetValue(datapoint.Id, out var address))
                        {
                            do
                            {
                                next++;
                            }
                            while (used.Contains(next) || (next >= unusableStart && next <= unusableStop));
                            address = addresses[datapoint.Id] = next;
                        }
                        result.Add(new GroupAddress(link, function, datapoint.Id, address, false));
                    }
                }
            }
            return result;
        }

        // 1/0/0: the group addresses given to the links come after it
        private const int FirstGroupAddress = 1 << 11;

        /// <summary>
        /// Set the group addresses that must not be given to the links ("main/middle/sub" to "main/middle/sub", both
        /// included); none when an end is not a group address
        /// </summary>
        public void SetUnusableGroupAddresses(string start, string stop)
        {
            try
            {
                unusableStart = Strings.StringToGa(start);
                unusableStop = Strings.StringToGa(stop);
            }
            catch (Exception)
            {
                unusableStart = unusableStop = 0;
            }
        }

        /// <summary>
        /// Store a blob of data in the project file
        /// </summary>
        public void SaveBlob(string blobId, byte[] data)
        {
            blobs[blobId] = data;
            Save();
        }

        /// <summary>
        /// Read a blob of data from the project file, null when there is none
        /// </summary>
        public byte[] GetBlob(string blobId)
        {
            return blobs.TryGetValue(blobId, out var data) ? data : null;
        }

        /// <summary>
        /// Remove a blob of data from the project file
        /// </summary>
        public void DeleteBlob(string blobId)
        {
            if (blobs.Remove(blobId))
            {
                Save();
            }
        }

        /// <summary>
        /// Write the installation to its project file
        /// </summary>
        public void Save()
        {
            DatabaseFactory.Save(this);
        }
    }
}
