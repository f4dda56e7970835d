/*
 * Lists the buttons a dialog can report as pressed; each uppercase alias has the same value as its
 * base member.
 */
namespace JaldeMex.Omega.Common.Controls
{
    public enum DialogButtonResult
    {
        Ok,
        Cancel,
        Yes,
        No,
        Next,
        Close,
        Delete,
        OK = Ok, CANCEL = Cancel, YES = Yes // names the callers use
    }
}
