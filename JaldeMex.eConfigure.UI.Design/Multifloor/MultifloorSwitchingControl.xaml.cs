using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design.Multifloor
{
    /// <summary>
    /// Interaction logic for MultifloorSwitchingControl.xaml: picks the other floor of a multi-floor link
    /// </summary>
    public partial class MultifloorSwitchingControl : UserControl
    {
        public MultifloorSwitchingControlViewModel ViewModel { get; }

        public MultifloorSwitchingControl(DesignViewModel design)
        {
            InitializeComponent();
            ViewModel = new MultifloorSwitchingControlViewModel(design);
            DataContext = ViewModel;
        }
    }
}
