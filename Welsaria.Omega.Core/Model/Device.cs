using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// A device placed in a domain of the installation, with its position on the plans of the domains.
    /// </summary>
    [JsonObject(MemberSerialization.Fields, IsReference = true)]
    public abstract class AbstractDevice
    {
        private int id;
        internal Domain domain;
        private readonly Dictionary<int, LinkMap> maps = new Dictionary<int, LinkMap>();

        protected AbstractDevice() { }

        protected AbstractDevice(Domain domain, string name)
        {
            this.domain = domain;
            id = domain.Installation.NextId();
            Name = name;
        }

        public int Id => id;
        public string Name { get; set; }
        public Domain Domain => domain;
        public int DomainId => domain.Id;
        public abstract DeviceType DeviceType { get; }

        /// <summary>
        /// Position of the device on the plan of the given domain, null when it is not placed there
        /// </summary>
        public LinkMap GetMap(Domain onDomain)
        {
            return onDomain != null && maps.TryGetValue(onDomain.Id, out var map) ? map : null;
        }

        /// <summary>
        /// Forget the library objects taken for the device, so they are taken again from the library
        /// </summary>
        internal virtual void ForgetLibrary() { }

        internal void SetMap(Domain onDomain, double x, double y)
        {
            maps[onDomain.Id] = new LinkMap(x, y);
        }

        /// <summary>
        /// Links in which a function of this device is a member
        /// </summary>
        public List<Link> GetLinks()
        {
            return domain.Installation.GetAllLinks().Where(l => l.GetMembers().Any(m => m.Function.GetDevice() == this)).Distinct().ToList();
        }

        /// <summary>
        /// Write the installation of the device to its project file
        /// </summary>
        public void Save()
        {
            domain.Installation.Save();
        }
    }

    /// <summary>
    /// A device made from a product of the library: a bus device or a load.
    /// </summary>
    public abstract class Device : AbstractDevice
    {
        protected Device() { }

        protected Device(Domain domain, string name) : base(domain, name) { }

        /// <summary>
        /// Remove the device from its domain and from the links, then save
        /// </summary>
        public void Delete()
        {
            Design.DomainDesigner.DeleteDevice(Domain, this, true);
        }
    }
}
