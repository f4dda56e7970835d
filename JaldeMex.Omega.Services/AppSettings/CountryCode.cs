namespace JaldeMex.Omega.Services.AppSettings
{
    /// <summary>
    /// Country of a catalog (ALL: every product of the library)
    /// </summary>
    public enum CountryCode
    {
        ALL,
        DE,
        AT,
        CH,
        FR,
        IT,
        DK,
        SE,
        NO,
        TR,
        PL,
        FI,
        RU,
        PT,
        ES,
        CL,
        BE,
        AU,
        MX,
        CO,
        BR,
        US
    }
}
