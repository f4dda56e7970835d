using System.Windows.Controls;

namespace JaldeMex.Omega.Common.Controls
{
    /// <summary>
    /// Text box whose text is validated by its owner (the zone name box): the owner reads the inner PART_TextBox.
    /// </summary>
    public partial class ValidatingTextBox : UserControl
    {
        public ValidatingTextBox()
        {
            InitializeComponent();
        }
    }
}
