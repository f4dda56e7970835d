/*
 * Tells parameter items from datapoint items; Parameter is 0, Datapoint 1.
 */
namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters.Controls
{
    public enum ItemType
    {
        Parameter,
        Datapoint
    }
}
