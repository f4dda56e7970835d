using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Commissioning.Addressing
{
    /// <summary>
    /// Interaction logic for AddressingView.xaml: the devices being commissioned, one after the other.
    /// </summary>
    public partial class AddressingView : UserControl
    {
        public AddressingView(CommissioningViewModel commissioningViewModel)
        {
            InitializeComponent();
            DataContext = commissioningViewModel;
        }
    }
}
