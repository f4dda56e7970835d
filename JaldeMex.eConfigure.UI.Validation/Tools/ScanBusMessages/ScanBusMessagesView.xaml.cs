using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Validation.Tools.ScanBusMessages
{
    /// <summary>
    /// Interaction logic for ScanBusMessagesView.xaml
    /// </summary>
    public partial class ScanBusMessagesView : UserControl
    {
        public ScanBusMessagesView()
        {
            InitializeComponent();
        }
    }
}
