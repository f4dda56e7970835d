/*
 * Channel directions, each with a Description text; None's text is a single space, so it shows
 * blank.
 */
using System.ComponentModel;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ChannelCreation
{
    public enum DirectionEnum
    {
        [Description(" ")]
        None = 0,
        [Description("Input")]
        Input,
        [Description("Output")]
        Output,
        [Description("Functional")]
        Functional
    }
}
