/*
 * Code-behind for the advanced parameter editor of one KNX device, with an
 * AdditionnalDeviceParametersViewModel as its DataContext. It records which ProductParameters a
 * text box is editing when the box gains focus. When the box loses focus, it runs the view model's
 * ParamSelectionChanged command with that item, so the edit is checked and applied. It also blocks
 * bring-into-view requests and closes combo drop-downs once a value is picked.
 */
using JaldeMex.Omega.Services.KnxTopology.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.Services.Extension;

namespace JaldeMex.Omega.UI.Panels.KnxTopology
{
    /// <summary>
    /// Logique d'interaction pour AdditionnalDeviceParameters.xaml
    /// </summary>
    public partial class AdditionnalDeviceParameters : UserControl
    {
        /// <summary>
        /// Built once in the constructor; the focus handlers run its command.
        /// </summary>
        private AdditionnalDeviceParametersViewModel deviceParamsViewModel;
        /// <summary>
        /// Set on GotFocus and cleared on every LostFocus; it is used only when the box's
        /// DataContext is no longer a ProductParameters at focus loss.
        /// </summary>
        private ProductParameters focusedProductParameters;

        public AdditionnalDeviceParameters(KnxDevice selectedDevice)
        {
            InitializeComponent();

            deviceParamsViewModel = new AdditionnalDeviceParametersViewModel(selectedDevice);

            this.DataContext = deviceParamsViewModel;
        }

        private void Grid_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops it from bubbling to ancestors, so focusing a child
            // does not scroll the grid.
            e.Handled = true;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            // Closes the list as soon as a value is chosen.
            combo.IsDropDownOpen = false;
        }
        private void TextBox_GotFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (txt.DataContext is ProductParameters)
            {
                this.focusedProductParameters = (ProductParameters)txt.DataContext;
            }
        }

        private void TextBox_LostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (txt.DataContext is ProductParameters)
            {
                // The box's current DataContext takes precedence over the item saved at focus
                // gain.
                this.deviceParamsViewModel.ParamSelectionChanged.Execute(txt.DataContext);
            }
            else if (this.focusedProductParameters != null)
            {
                this.deviceParamsViewModel.ParamSelectionChanged.Execute(this.focusedProductParameters);
            }

            // Cleared so that a later LostFocus cannot reuse an item from an earlier edit.
            this.focusedProductParameters = null;
        }
    }
}
