/*
 * Dialog results in which TestAgain equals Test and Save equals Commit.
 */
namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyDevices
{
    public enum ThirdPartyDeviceDialogButtonResult
    {
        Cancel = 0,
        Test,
        Commit,
        TestAgain = Test,
        Save = Commit,
    }
}
