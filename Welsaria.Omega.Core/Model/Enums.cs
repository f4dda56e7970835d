namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// Kind of a domain of the installation (building, floor, zone, panel, ...).
    /// Several names stand for the same kind: the parts name them differently.
    /// </summary>
    public enum DomainType
    {
        Installation,
        Building,
        Floor,
        Room,
        Zone,
        Distribution,
        Function,
        Trade,
        Travelling,
        Unit,
        Subdomain,
        Module,
        Media,
        IP,
        KnxGroupAddress,
        Product,
        ADDRESS_TABLE,
        FLOOR = Floor,
        Workspace = Floor,
        ZONE = Zone,
        THIRD_LEVEL = Zone,
        SUBZONE = Subdomain,
        SECOND_LEVEL = Subdomain,
        PANEL = Distribution
    }

    /// <summary>
    /// Kind of a device; None (or Product) selects every device.
    /// </summary>
    public enum DeviceType
    {
        None,
        BusDevice,
        PowerDevice,
        Link,
        Product = None,
        Bus = BusDevice,
        Load = PowerDevice
    }

    /// <summary>
    /// Configuration state of a bus device.
    /// </summary>
    public enum BusDeviceBusState
    {
        Unconfigured,
        Configured,
        Virtual,
        NotConfigured = Unconfigured
    }

    /// <summary>
    /// Kind of a link between functions.
    /// </summary>
    public enum LinkType
    {
        Unassigned,
        Binary,
        Trigger,
        Scene,
        CciThreshold,
        FU,
        knxMultiFloorLink
    }

    /// <summary>
    /// Kind of the functions that a link or a query selects; All selects every function.
    /// </summary>
    public enum FunctionType
    {
        All,
        Unknown,
        Switch,
        Send,
        Power,
        Bus,
        BinaryOutput,
        KnxGroupAddress
    }

    /// <summary>
    /// Level of the KNX topology.
    /// </summary>
    public enum KnxLevel
    {
        Area,
        Line,
        Segment
    }

    /// <summary>
    /// Role of a device in the KNX topology.
    /// </summary>
    public enum KnxDeviceType
    {
        Device,
        Actuator,
        PowerSupply,
        Coupler,
        Router,
        Repeater,
        ACTUATOR = Actuator,
        SENSOR = Device
    }

    /// <summary>
    /// Medium of a KNX line.
    /// </summary>
    public enum KnxMediumType
    {
        KnxTP,
        KnxIP,
        TP1 = KnxTP,
        IP = KnxIP
    }

    /// <summary>
    /// Steps reported while the installation is computed.
    /// </summary>
    public enum ComputationStep
    {
    }
}
