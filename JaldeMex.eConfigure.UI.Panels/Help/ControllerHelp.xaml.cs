using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Panels.Help
{
    /// <summary>
    /// Interaction logic for ControllerHelp.xaml
    /// </summary>
    public partial class ControllerHelp : UserControl
    {
        public ControllerHelp()
        {
            InitializeComponent();
        }
    }
}
