/*
 * Input/Output marker; by declaration order Input is 0 and Output 1.
 */
namespace JaldeMex.Omega.UI.ThirdPartyTool.Models
{
    public enum Flags
    {
        Input,
        Output,
    }
}
