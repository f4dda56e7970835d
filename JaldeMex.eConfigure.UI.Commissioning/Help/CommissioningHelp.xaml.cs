using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Commissioning.Help
{
    /// <summary>
    /// Interaction logic for CommissioningHelp.xaml
    /// </summary>
    public partial class CommissioningHelp : UserControl
    {
        public CommissioningHelp()
        {
            InitializeComponent();
        }
    }
}
