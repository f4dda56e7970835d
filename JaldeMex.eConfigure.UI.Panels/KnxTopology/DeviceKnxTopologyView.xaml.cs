/*
 * Defines a two-value result enum whose only members are Ok and Cancel.
 */
namespace JaldeMex.Omega.UI.Panels.KnxTopology
{
    public enum DialogResult {
        Ok,
        Cancel,
}
}
