using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Products;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// A domain of the installation: building, floor, zone, panel, ... It holds child domains, devices and links.
    /// </summary>
    [JsonObject(MemberSerialization.Fields, IsReference = true)]
    public class Domain
    {
        private readonly int id;
        private readonly Installation installation;
        internal Domain parent;
        internal readonly List<Domain> children = new List<Domain>();
        internal readonly List<AbstractDevice> devices = new List<AbstractDevice>();
        internal readonly List<Link> links = new List<Link>();
        private byte[] image;

        [JsonConstructor]
        private Domain() { }

        internal Domain(Installation installation, Domain parent, DomainType domainType, string name)
        {
            this.installation = installation;
            this.parent = parent;
            id = installation.NextId();
            DomainType = domainType;
            Name = name;
        }

        public int Id => id;
        public string Name { get; set; }
        public string Description { get; set; }
        public DomainType DomainType { get; private set; }

        /// <summary>
        /// Shape of the domain on its plan ("rect|..." or "poly|...")
        /// </summary>
        public string Shape { get; set; }

        public Domain Parent => parent;

        /// <summary>
        /// Names of the domains from the building down to this one, separated by " - "
        /// </summary>
        public string GetPath()
        {
            return parent == null ? Name : parent.GetPath() + " - " + Name;
        }

        /// <summary>
        /// Names of the domains below the building down to this one (without the floor unless withFloor), joined by the separator
        /// </summary>
        public string GetShortPath(bool withFloor = true, string separator = " - ")
        {
            var names = new List<string>();
            for (var domain = this; domain?.parent != null; domain = domain.parent)
            {
                if (withFloor || domain.DomainType != DomainType.Floor)
                {
                    names.Insert(0, domain.Name);
                }
            }
            return string.Join(separator, names);
        }
        public Installation Installation => installation;

        public List<Domain> GetChildren()
        {
            return children.ToList();
        }

        /// <summary>
        /// Get the children of the domain and all their children
        /// </summary>
        public List<Domain> GetAllChildren()
        {
            return children.SelectMany(c => new[] { c }.Concat(c.GetAllChildren())).ToList();
        }

        /// <summary>
        /// Get the bus devices of the given bus placed in this domain
        /// </summary>
        public List<BusDevice> GetBusDevices(BusType busType)
        {
            return devices.OfType<BusDevice>().Where(d => d.BusType == busType).ToList();
        }

        /// <summary>
        /// Get the bus devices of every bus placed in this domain
        /// </summary>
        public List<BusDevice> GetBusDevices()
        {
            return devices.OfType<BusDevice>().ToList();
        }

        /// <summary>
        /// Get the bus devices of this domain and of all its children
        /// </summary>
        internal IEnumerable<BusDevice> GetAllBusDevices()
        {
            return devices.OfType<BusDevice>().Concat(children.SelectMany(c => c.GetAllBusDevices()));
        }

        /// <summary>
        /// Get the power devices (loads) placed in this domain
        /// </summary>
        public List<PowerDevice> GetPowerDevices()
        {
            return devices.OfType<PowerDevice>().ToList();
        }

        /// <summary>
        /// Get the power devices wired in this domain (a panel): those connected to a function of a device of this domain
        /// </summary>
        public List<PowerDevice> GetAssociatedPowerDevices()
        {
            return installation.GetDevices(DeviceType.PowerDevice).Cast<PowerDevice>().Where(p => p.Panel == this).ToList();
        }

        /// <summary>
        /// Get the links of this domain
        /// </summary>
        public List<Link> GetLinks()
        {
            return links.ToList();
        }

        /// <summary>
        /// Get the plan image of the domain
        /// </summary>
        public byte[] GetImage()
        {
            return image;
        }

        /// <summary>
        /// Set the plan image of the domain and save it
        /// </summary>
        public void SetImage(byte[] data)
        {
            image = data;
            installation.Save();
        }
    }
}
