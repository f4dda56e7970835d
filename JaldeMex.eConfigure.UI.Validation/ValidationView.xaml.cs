/*
 * Code-behind for a validation view: it builds its own ValidationViewModel, binds it as the data
 * context, and disposes it when the control is unloaded.
 */
using JaldeMex.Omega.UI.Validation.Model;

namespace JaldeMex.Omega.UI.Validation
{
    using System.Windows;
    using System.Windows.Controls;
    using Common.Controls;
    using Resources;
    using Services.ProjectManagement;
    using Services.Standalone;
    using Services.Standalone.NetworkInterfaces;

    /// <summary>
    /// Interaction logic for ValidationView.xaml
    /// </summary>
    public partial class ValidationView : UserControl
    {
        private readonly ValidationViewModel viewModel;
        public ValidationView()
        {
            InitializeComponent();
            viewModel = new ValidationViewModel();
            DataContext = viewModel;
            // Unloaded is the only place this class releases the view model.
            Unloaded += ValidationView_Unloaded;
        }

        private void ValidationView_Unloaded(object sender, RoutedEventArgs e)
        {
            viewModel.Dispose();
        }
    }
}
