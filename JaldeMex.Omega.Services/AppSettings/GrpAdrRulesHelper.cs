using System.Collections.Generic;

namespace JaldeMex.Omega.Services.AppSettings
{
    /// <summary>
    /// Rule that gives group addresses to the links
    /// </summary>
    public enum GroupAddressScheme
    {
        Incremental
    }

    /// <summary>
    /// Names of the group address rules, as the preferences keep them
    /// </summary>
    public static class GrpAdrRulesHelper
    {
        public static Dictionary<GroupAddressScheme, string> GetGrpRulesNames()
        {
            return new Dictionary<GroupAddressScheme, string>
            {
                { GroupAddressScheme.Incremental, GetGrpSchemeFromId(GroupAddressScheme.Incremental) }
            };
        }

        public static string GetGrpSchemeFromId(GroupAddressScheme scheme)
        {
            return scheme.ToString();
        }
    }
}
