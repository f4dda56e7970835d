/*
 * Defines two commissioning states numbered from 1, so default 0 matches neither.
 */
namespace JaldeMex.Omega.UI.Commissioning
{
    public enum CommissioningStateType
    {
        Unconfigured = 1,
        Localized = 2
    }
}
