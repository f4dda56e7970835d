using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Commissioning.Network
{
    /// <summary>
    /// Interaction logic for InterfaceModal.xaml
    /// </summary>
    public partial class InterfaceModal : UserControl
    {
        public readonly InterfaceModalViewModel interfaceModalViewModel = new InterfaceModalViewModel();

        public InterfaceModal()
        {
            InitializeComponent();
            DataContext = interfaceModalViewModel;
        }
    }
}
