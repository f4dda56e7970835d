/*
 * Describes one dialog button: its caption, its description and the result it yields.
 */
namespace JaldeMex.Omega.Common.Controls
{
    public class DialogButtonItem
    {
        public string Caption { get; set; }

        public string Description { get; set; }

        public DialogButtonResult Result { get; set; }
    }
}
