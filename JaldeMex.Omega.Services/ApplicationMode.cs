namespace JaldeMex.Omega.Services.AppSettings.ConfigSettings
{
    /// <summary>
    /// Mode the application runs in
    /// </summary>
    public enum ApplicationMode
    {
        DesignMode,
        TestMode,
        Setup,
        DESIGNMODE = DesignMode
    }
}

namespace JaldeMex.Omega.Services.AppSettings
{
    /// <summary>
    /// Edition of the software
    /// </summary>
    public enum SoftwareProduct
    {
        Lite,
        Expert
    }
}
