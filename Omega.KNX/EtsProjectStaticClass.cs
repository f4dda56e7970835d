/*
 * Keeps one ETS project process-wide in a static property, null until set.
 */
using Knx.Ets.Sdk.Project;

namespace JaldeMex.Omega.KNX
{
    public static class EtsProjectStaticClass
    {
        public static Project EtsProject { get; set; }
    }
}
