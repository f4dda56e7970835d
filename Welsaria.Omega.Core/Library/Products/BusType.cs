namespace Welsaria.Omega.Core.Library.Products
{
    /// <summary>
    /// Bus a product is connected to.
    /// </summary>
    public enum BusType
    {
        /// <summary>KNX twisted pair.</summary>
        TP,
        /// <summary>Power supply of a KNX TP line.</summary>
        TP1_POWER_SUPPLY,
        /// <summary>IP (controllers).</summary>
        IP,
        /// <summary>Modbus RS485, behind a controller.</summary>
        RS485,
        /// <summary>Virtual device, on no bus.</summary>
        VIRTUAL
    }

    /// <summary>
    /// How a product is mounted.
    /// </summary>
    public enum Mounting
    {
        NONE,
        DIN,
        AMBIENT,
        // names 002 uses
        Din = DIN,
        DinRail = DIN,
        Ambient = AMBIENT,
        FlushMounted = AMBIENT
    }
}
