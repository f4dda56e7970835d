using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Validation.Tools.IdentifyDevice
{
    /// <summary>
    /// Interaction logic for IdentifyDeviceView.xaml
    /// </summary>
    public partial class IdentifyDeviceView : UserControl
    {
        public IdentifyDeviceView()
        {
            InitializeComponent();
        }
    }
}
