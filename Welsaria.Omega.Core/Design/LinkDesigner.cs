using System.Linq;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Changes made to links; each change is saved before it returns.
    /// </summary>
    public static class LinkDesigner
    {
        public static Link CreateLink(Domain domain, string name)
        {
            var link = new Link(domain.Installation, domain, name, LinkType.Unassigned);
            domain.links.Add(link);
            domain.Installation.Save();
            return link;
        }

        public static void DeleteLink(Domain domain, Link link)
        {
            domain.links.Remove(link);
            domain.Installation.Save();
        }

        /// <summary>
        /// Save the changes made to the properties of a link
        /// </summary>
        public static void ModifyLink(Link link)
        {
            link.Installation.Save();
        }

        /// <summary>
        /// Place the link on the plan of a domain (the option is kept as the callers pass it; the change is saved in both cases)
        /// </summary>
        public static void SetMap(Link link, Domain domain, double x, double y, bool option = true)
        {
            link.SetMap(domain, x, y);
            link.Installation.Save();
        }

        /// <summary>
        /// Add a member to a link (the option is kept as the callers pass it; the change is saved in both cases)
        /// </summary>
        public static void AddConnectionMember(Link link, AbstractLinkMember member, bool option = true)
        {
            if (link.GetMember(member.Function) == null)
            {
                member.link = link;
                link.members.Add(member);
            }
            link.Installation.Save();
        }

        /// <summary>
        /// Remove a member from a link, with the group addresses forced on its function (the option is kept as the callers
        /// pass it; the change is saved in both cases)
        /// </summary>
        public static void DeleteMember(Link link, AbstractLinkMember member, bool option = true)
        {
            link.members.Remove(member);
            link.forcedGroupAddresses.RemoveAll(g => g.Function == member?.Function);
            link.Installation.Save();
        }

        /// <summary>
        /// Can the function join the link: it is not in it yet and it can be linked to every function already in it
        /// </summary>
        public static bool IsLinkable(IFunction function, Link link, bool checkMembers = true)
        {
            return link.GetMember(function) == null && (!checkMembers || link.GetFunctions().All(f => IsLinkable(function, f)));
        }

        /// <summary>
        /// Can two functions be linked: not both only inputs, not both only outputs
        /// </summary>
        public static bool IsLinkable(IFunction function, IFunction other)
        {
            return function != other
                   && !(function.Direction == FunctionDirection.Input && other.Direction == FunctionDirection.Input)
                   && !(function.Direction == FunctionDirection.Output && other.Direction == FunctionDirection.Output);
        }

        /// <summary>
        /// Force a group address on a datapoint of a function of the link
        /// </summary>
        public static GroupAddress CreateForcedGroupAddress(Link link, IFunction function, string datapointId, int address)
        {
            var groupAddress = new GroupAddress(link, function, datapointId, address, true);
            link.forcedGroupAddresses.Add(groupAddress);
            link.Installation.Save();
            return groupAddress;
        }

        /// <summary>
        /// Remove a forced group address from a datapoint of a function of the link
        /// </summary>
        public static void DeleteForcedGroupAddress(Link link, IFunction function, string datapointId, int address)
        {
            link.forcedGroupAddresses.RemoveAll(g => g.Function == function && g.DatapointId == datapointId && g.Address == address);
            link.Installation.Save();
        }
    }
}
