/*
 * Names the button sets a dialog can show; a field left unset defaults to None, which is 0.
 */
namespace JaldeMex.Omega.Common.Controls
{
    public enum DialogButtons
    {
        None,
        Ok,
        OkCancel,
        YesNo,
        YesNoCancel,
        Close,
        Stop,
        OkDelete,
        /// <summary>
        /// NoYes and YesCancel both equal YesNo, and Yes equals Ok, so a switch or comparison
        /// cannot tell these apart.
        /// </summary>
        OK = Ok, OKCancel = OkCancel, OK_CANCEL = OkCancel, YES_NO_CANCEL = YesNoCancel, NoYes = YesNo, YesCancel = YesNo, Yes = Ok // names the callers use
    }
}
