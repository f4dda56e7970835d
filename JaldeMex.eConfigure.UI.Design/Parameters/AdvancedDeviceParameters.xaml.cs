/*
 * Code-behind for a user control that builds its own view model from the product, floor and
 * activation processor and uses it as the DataContext. The handlers pass text box focus changes
 * and combo box selection changes to that view model's commands. GotFocus remembers the parameter
 * behind the focused text box. LostFocus falls back to that remembered parameter when the text box
 * losing focus has no parameter of its own, then clears it. Preset changes pass the previously
 * selected preset rather than the new one.
 */
using System.Windows;
using System.Windows.Controls;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Domains;
using Welsaria.Omega.Core.Design;
using NLog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.UI.Design.Resources;
using JaldeMex.Omega.Services.Extension;

namespace JaldeMex.Omega.UI.Design.Parameters
{
    /// <summary>
    /// Interaction logic for AdvancedDeviceParameters.xaml
    /// </summary>
    public partial class AdvancedDeviceParameters : UserControl
    {
        /// <summary>
        /// Created once in the constructor and made the DataContext; the handlers read DataContext
        /// rather than this field.
        /// </summary>
        private AdvancedDeviceParameterViewModel advancedParameterViewModel;
        /// <summary>
        /// Parameter whose text box last got focus; written by TextBox_GotFocus, read and reset to
        /// null by TextBox_LostFocus.
        /// </summary>
        ProductParameters focusedProductParameters;

        public AdvancedDeviceParameters(ProductViewModel selectedProduct,FloorViewModel selectedFloor,ActivationProcessor proc)
        {
            this.InitializeComponent();
            advancedParameterViewModel = new AdvancedDeviceParameterViewModel(selectedProduct,selectedFloor,proc);
            DataContext = advancedParameterViewModel;
        }

        private void Grid_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Stop the ScrollViewer from jumping to items when they are selected
            e.Handled = true;

        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Only ProductParameters contexts are stored; any other context leaves the previously
            // remembered value in place.
            if(textBox.DataContext is ProductParameters)
            {
                focusedProductParameters = (ProductParameters)textBox.DataContext;
            }
        }

        private void PresetSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AdvancedDeviceParameterViewModel advancedParameterViewModel = (AdvancedDeviceParameterViewModel)DataContext;
            // CanExecute is asked with null, so the check cannot depend on which preset was
            // picked.
            if (advancedParameterViewModel.PresetSelectionChangedCanExecute(null))
            {
                // RemovedItems[0] is the preset being left, so the view model gets the old item;
                // the first selection, with nothing removed, runs nothing, and a non-ComboItem
                // arrives as null.
                if (e.RemovedItems.Count > 0)
                    advancedParameterViewModel.PresetSelectionChangedExecute(e.RemovedItems[0] as ComboItem);
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            AdvancedDeviceParameterViewModel advancedParameterViewModel = DataContext as AdvancedDeviceParameterViewModel;
            TextBox textBox = sender as TextBox;
            // The text box's own parameter wins; the remembered one from GotFocus is used only
            // when this context is something else.
            if (textBox.DataContext is ProductParameters)
            {
                if (advancedParameterViewModel.ParamSelectionChanged.CanExecute(textBox.DataContext))
                {
                    advancedParameterViewModel.ParamSelectionChanged.Execute(textBox.DataContext);
                }
            }
            else if (focusedProductParameters != null)
            {
                if (advancedParameterViewModel.ParamSelectionChanged.CanExecute(focusedProductParameters))
                {
                    advancedParameterViewModel.ParamSelectionChanged.Execute(focusedProductParameters);
                }
            }
            // Cleared on every exit so a later LostFocus cannot reuse a parameter from an earlier
            // focus.
            focusedProductParameters = null;
        }

        private void Param_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections raised while the control is still being built and bindings fill the
            // combos are ignored.
            if (!this.IsLoaded)
            {
                return;
            }

            ComboBox combo = sender as ComboBox;
            AdvancedDeviceParameterViewModel itemViewModel = DataContext as AdvancedDeviceParameterViewModel;
            if (combo == null || itemViewModel == null)
            {
                return;
            }

            ProductParameters parameter = combo.DataContext as ProductParameters;
            if (parameter == null)
            {
                return;
            }

            // Both lists must be non-empty: the first assignment from nothing (RemovedItems.Count
            // 0) and a clear to nothing (AddedItems.Count 0) are skipped, so only a real change
            // from one value to another runs the command.
            if (e.AddedItems.Count == 0 || e.RemovedItems.Count == 0)
            {
                return;
            }

            // The check goes through the view model's method while the run goes through its
            // command object.
            if (itemViewModel.ParamSelectionChangedCanExecute(parameter))
            {
                itemViewModel.ParamSelectionChanged.Execute(parameter);
            }
        }
    }
}
