/*
 * Wraps each KNX topology enum value in one shared instance that carries a display name from the
 * topology resources. Callers convert in both directions through ToEnum and GetTypeFromEnum, and
 * ToString yields the display name.
 */
using JaldeMex.Omega.Services.Resources;

namespace JaldeMex.Omega.Services.KnxTopology
{
  public sealed class KnxTopologyType
  {
    public static readonly KnxTopologyType TpBackbone = new KnxTopologyType(EnumKnxTopologyType.TpBackbone, Resources_Topology.txtTopologyTypeTp);
    public static readonly KnxTopologyType IpBackbone = new KnxTopologyType(EnumKnxTopologyType.IpBackbone, Resources_Topology.txtTopologyTypeIpBackbone);
    public static readonly KnxTopologyType IpMainLine = new KnxTopologyType(EnumKnxTopologyType.IpMainLine, Resources_Topology.txtTopologyTypeIpMainLine);
    
    private readonly string name;
    private readonly EnumKnxTopologyType type;

    /// <summary>
    /// The constructor is private, so the three static fields are the only instances and callers
    /// can compare them by reference.
    /// </summary>
    private KnxTopologyType(EnumKnxTopologyType type, string name)
    {
      this.type = type;
      this.name = name;
    }

    public override string ToString() => name;

    public EnumKnxTopologyType ToEnum()
    {
      return type;
    }

    /// <summary>
    /// Any value outside the three named cases, including an undefined cast integer, falls back to
    /// TpBackbone instead of throwing.
    /// </summary>
    public static KnxTopologyType GetTypeFromEnum(EnumKnxTopologyType type)
    {
      switch (type)
      {
        case EnumKnxTopologyType.TpBackbone:
          return TpBackbone;
        case EnumKnxTopologyType.IpBackbone:
          return IpBackbone;
        case EnumKnxTopologyType.IpMainLine:
          return IpMainLine;
        default:
          return TpBackbone;
      }
    }
  }
}
