/*
 * Code-behind for the device-creation view. It uses the given DeviceCreationViewModel as
 * DataContext, moves keyboard focus to the device combo box, and sends every toggle-button check
 * or uncheck to CategoriesChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyDevices
{
    /// <summary>
    /// Interaction logic for DeviceCreation.xaml
    /// </summary>
    public partial class DeviceCreation : UserControl
    {
        public DeviceCreationViewModel ViewModel { get; set; }

        public DeviceCreation(DeviceCreationViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            this.DataContext = ViewModel;

            // Focus is queued on the dispatcher at Input priority instead of being set here, so it
            // runs after construction has finished.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(()
                =>
            {
                SelectDeviceCombo.Focus();
                Keyboard.Focus(this.SelectDeviceCombo);
            }));
        }

        private void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
        {
            ViewModel.CategoriesChanged();
        }

        private void ToggleButton_OnUnchecked(object sender, RoutedEventArgs e)
        {
            ViewModel.CategoriesChanged();
        }
    }
}
