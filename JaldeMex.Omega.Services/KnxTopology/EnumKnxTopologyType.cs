namespace JaldeMex.Omega.Services.KnxTopology
{
    /// <summary>
    /// KNX topology of a project: TP backbone, IP backbone or IP main line
    /// </summary>
    public enum EnumKnxTopologyType
    {
        TpBackbone,
        IpBackbone,
        IpMainLine
    }
}
