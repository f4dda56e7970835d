namespace Welsaria.Omega.Core.Library.SMode
{
    using Welsaria.Omega.Core.Model;

    /// <summary>
    /// Names given to the domains (buildings, floors, rooms) of an installation in an ETS project.
    /// </summary>
    public interface IDomainNamingStrategy
    {
        string GetName(Domain domain);
    }

    /// <summary>
    /// Names given to the devices of an installation in an ETS project.
    /// </summary>
    public interface IDeviceNamingStrategy
    {
        string GetName(BusDevice device);
    }

    /// <summary>
    /// Names given to the group addresses of an installation in an ETS project.
    /// </summary>
    public interface IGroupAddressNamingStrategy
    {
        string GetName(GroupAddress address);
    }
}
