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
        OkDelete
    }
}
