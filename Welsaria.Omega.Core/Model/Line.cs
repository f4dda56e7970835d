using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Products;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// A KNX line of the installation (address "area.line" packed as area * 16 + line).
    /// </summary>
    [JsonObject(MemberSerialization.Fields, IsReference = true)]
    public class Line
    {
        private readonly Installation installation;

        [JsonConstructor]
        private Line() { }

        internal Line(Installation installation, int address)
        {
            this.installation = installation;
            Address = address;
        }

        public int Address { get; private set; }
        public KnxMediumType MainMediumType { get; set; }

        /// <summary>
        /// The bus devices on the line
        /// </summary>
        public List<BusDevice> GetDevices()
        {
            return installation.GetAllDomains().SelectMany(d => d.devices).OfType<BusDevice>()
                .Where(d => d.physicalDevice.Line == this).ToList();
        }

        /// <summary>
        /// The bus devices on the given segment of the line (segment 0: on every segment)
        /// </summary>
        public List<BusDevice> GetDevices(int segment)
        {
            return GetDevices().Where(d => segment == 0 || d.physicalDevice.Segment == segment).ToList();
        }

        /// <summary>
        /// The bus devices of the given bus on the given segment of the line
        /// </summary>
        public List<BusDevice> GetDevices(int segment, BusType busType)
        {
            return GetDevices(segment).Where(d => d.BusType == busType).ToList();
        }

        public void Save()
        {
            installation.Save();
        }
    }
}
