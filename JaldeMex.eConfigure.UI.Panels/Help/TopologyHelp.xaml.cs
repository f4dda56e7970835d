using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Panels.Help
{
    /// <summary>
    /// Interaction logic for TopologyHelp.xaml
    /// </summary>
    public partial class TopologyHelp : UserControl
    {
        public TopologyHelp()
        {
            InitializeComponent();
        }
    }
}
