using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Panels.Help
{
    /// <summary>
    /// Interaction logic for ActuatorsHelp.xaml
    /// </summary>
    public partial class ActuatorsHelp : UserControl
    {
        public ActuatorsHelp()
        {
            InitializeComponent();
        }
    }
}
