using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.ChannelTypes;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// A link between functions (sensors, actuator channels, loads) of a domain, with its position on the plans.
    /// </summary>
    [JsonObject(MemberSerialization.Fields, IsReference = true)]
    public class Link
    {
        private readonly int id;
        private readonly Domain domain;
        private readonly Installation installation;
        internal readonly List<AbstractLinkMember> members = new List<AbstractLinkMember>();
        internal readonly List<GroupAddress> forcedGroupAddresses = new List<GroupAddress>();
        private readonly Dictionary<int, LinkMap> maps = new Dictionary<int, LinkMap>();

        [JsonConstructor]
        private Link() { }

        internal Link(Installation installation, Domain domain, string name, LinkType linkType)
        {
            this.installation = installation;
            this.domain = domain;
            id = installation.NextId();
            Name = name;
            LinkType = linkType;
        }

        public int Id => id;
        public string Name { get; set; }
        public LinkType LinkType { get; set; }
        public Domain Domain => domain;
        public Installation Installation => installation;

        /// <summary>
        /// Position of the link on the plan of its own domain; else on the first floor it is placed on (multi-floor links),
        /// else the origin (scene links, placed on no plan)
        /// </summary>
        public LinkMap Map => GetMap(domain) ?? maps.Values.FirstOrDefault() ?? new LinkMap(0, 0);

        /// <summary>
        /// Position of the link on the plan of the given domain (multi-floor links have one per floor)
        /// </summary>
        public LinkMap GetMap(Domain onDomain)
        {
            return onDomain != null && maps.TryGetValue(onDomain.Id, out var map) ? map : null;
        }

        internal void SetMap(Domain onDomain, double x, double y)
        {
            maps[onDomain.Id] = new LinkMap(x, y);
        }

        public List<AbstractLinkMember> GetMembers(FunctionType functionType = FunctionType.All)
        {
            return members.Where(m => m.IsOfType(functionType)).ToList();
        }

        public AbstractLinkMember GetMember(IFunction function)
        {
            return members.FirstOrDefault(m => m.Function == function);
        }

        public List<IFunction> GetFunctions(FunctionType functionType = FunctionType.All)
        {
            return GetMembers(functionType).Select(m => m.Function).ToList();
        }

        /// <summary>
        /// The group addresses of the link (only the forced ones when onlyForced)
        /// </summary>
        public List<GroupAddress> GetGroupAddresses(bool onlyForced)
        {
            return onlyForced ? forcedGroupAddresses.ToList() : installation.GetGroupAddresses().Where(g => g.Link == this).ToList();
        }

        /// <summary>
        /// Delete the link from its domain and save
        /// </summary>
        public void Delete()
        {
            Design.LinkDesigner.DeleteLink(domain, this);
        }
    }

    /// <summary>
    /// Position of a device or a link on a plan.
    /// </summary>
    [JsonObject(MemberSerialization.Fields)]
    public class LinkMap
    {
        public LinkMap(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
    }

    /// <summary>
    /// A function taking part in a link.
    /// </summary>
    [JsonObject(MemberSerialization.Fields, IsReference = true)]
    public abstract class AbstractLinkMember
    {
        internal Link link;

        public abstract IFunction Function { get; }
        public int FunctionId => Function.Id;

        /// <summary>
        /// Id of the link the member is in
        /// </summary>
        public int LinkId => link.Id;

        /// <summary>
        /// Remove the member from its link and save
        /// </summary>
        public void Delete()
        {
            Design.LinkDesigner.DeleteMember(link, this);
        }

        /// <summary>
        /// Does the member's function belong to the given kind of functions?
        /// </summary>
        internal bool IsOfType(FunctionType functionType)
        {
            switch (functionType)
            {
                case FunctionType.KnxGroupAddress:
                case FunctionType.Bus:
                    return Function is BusFunction;
                case FunctionType.BinaryOutput:
                    return Function is BusFunction && Function.Direction == FunctionDirection.Output;
                case FunctionType.Power:
                    return Function is PowerDevice;
                case FunctionType.Switch:
                    return Function.Direction != FunctionDirection.Input;
                case FunctionType.Send:
                    return Function.Direction != FunctionDirection.Output;
                default:
                    return true;
            }
        }
    }

    /// <summary>
    /// A channel function of a bus device taking part in a link.
    /// </summary>
    public class BusLinkMember : AbstractLinkMember
    {
        private readonly BusFunction function;

        [JsonConstructor]
        private BusLinkMember() { }

        public BusLinkMember(BusFunction function)
        {
            this.function = function;
        }

        public override IFunction Function => function;
    }

    /// <summary>
    /// A load taking part in a link.
    /// </summary>
    public class PowerLinkMember : AbstractLinkMember
    {
        private readonly PowerDevice function;

        [JsonConstructor]
        private PowerLinkMember() { }

        public PowerLinkMember(PowerDevice powerDevice)
        {
            function = powerDevice;
        }

        public override IFunction Function => function;
    }
}
