/*
 * Hosts the parameters editor. The constructor binds the given view model and loads it from the
 * device through UpdateViewModel. When the control unloads, SaveToDevice writes the edits back, so
 * the device model receives the channel changes only then.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters
{
    /// <summary>
    /// Interaction logic for ParametersView.xaml
    /// </summary>
    public partial class ParametersView : UserControl
    {
        private readonly ParametersViewModel viewModel;

        public ParametersView(ParametersViewModel viewModel)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            DataContext = viewModel;
            this.viewModel.UpdateViewModel();
            Unloaded += ParametersView_Unloaded;
        }

        private void ParametersView_Unloaded(object sender, RoutedEventArgs e)
        {
            viewModel.SaveToDevice();
        }
    }
}
