/*
 * Code-behind for the product parameters panel, which expects a ProductParametersViewModel as its
 * DataContext. On load and after each carousel step, it asks the view model to update the selected
 * product channel, passing false on load and true after a step. The advanced button opens
 * AdvancedDeviceParameters in a modal dialog, built from the view model's product, floor and
 * processor. Only when that dialog ends with OK does the view model pull the advanced values back.
 * Text box and combo box edits are passed to the view model's ParamSelectionChanged command.
 */
using System.Windows.Controls;
using System.Windows;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Domains;
using Welsaria.Omega.Core.Design;
using NLog;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.UI.Design.Resources;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Design.Parameters
{
    /// <summary>
    /// Interaction logic for ProductParametersView.xaml
    /// </summary>
    public partial class ProductParametersView : UserControl
    {
        public ProductParametersView()
        {
            InitializeComponent();
            // The channel update waits for Loaded, when the DataContext inherited from the parent
            // is in place.
            this.Loaded += ProductParametersView_Loaded;
        }

        private void ProductParametersView_Loaded(object sender, RoutedEventArgs e)
        {
            ProductParametersViewModel productParametersViewModel = DataContext as ProductParametersViewModel;
            // This runs with false, unlike the carousel buttons, which pass true.
            productParametersViewModel.UpdateSelectedProductChannel(false);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ProductParametersViewModel productParametersViewModel = DataContext as ProductParametersViewModel;
            // The dialog gets the same product, floor and processor objects as this view model, so
            // both views work on one product.
            AdvancedDeviceParameters advancedDeviceParameters = new AdvancedDeviceParameters(productParametersViewModel.SelectedProduct, productParametersViewModel.SelectedFloor, productParametersViewModel.Proc);
            // The main window owns the dialog, which has OK and Cancel buttons and a title from
            // the design resources.
            DialogButtonResult result = ModalDialogWindow.ShowModalDialog(
                Application.Current.MainWindow,
                advancedDeviceParameters,
                true,
                Resources_Design.txtDeviceParameters,
                DialogButtons.OkCancel,
                DialogIcon.None);
            // Only OK triggers RefreshParamsFromAdvanced; after Cancel this handler does nothing
            // more.
            if (result == DialogButtonResult.OK)
            {
                productParametersViewModel.RefreshParamsFromAdvanced();
            }
        }

        private void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ProductParametersViewModel productParametersViewModel = DataContext as ProductParametersViewModel;
            TextBox textBox = sender as TextBox;
            // If the sender is not a TextBox, the null-conditional gives a null param and the
            // handler returns.
            ProductParameters param = textBox?.DataContext as ProductParameters;
            if (productParametersViewModel == null || param == null)
            {
                return;
            }
            // Unlike the combo and preset handlers here, the command runs without a CanExecute
            // check.
            productParametersViewModel.ParamSelectionChanged.Execute(param);
        }

        private void ParamsCarouselPreviousButton_Click(object sender, RoutedEventArgs e)
        {
            if (ParamsCarousel.HasItems)
            {
                // The index wraps backwards: with 4 items, index 0 moves to 3.
                if (ParamsCarousel.SelectedIndex == 0)
                {
                    ParamsCarousel.SelectedIndex = ParamsCarousel.Items.Count - 1;
                }
                else
                {
                    ParamsCarousel.SelectedIndex = ParamsCarousel.SelectedIndex - 1;
                }
                ProductParametersViewModel productParametersViewModel = DataContext as ProductParametersViewModel;
                // The channel update runs only after the new index is set, so it sees the newly
                // shown item.
                productParametersViewModel.UpdateSelectedProductChannel(true);
            }
        }

        private void ParamsCarousselNextButton_Click(object sender, RoutedEventArgs e)
        {
            if (ParamsCarousel.HasItems)
            {
                // The index wraps forwards: with 4 items, index 3 moves to 0.
                if (ParamsCarousel.Items.Count - 1 == ParamsCarousel.SelectedIndex)
                {
                    ParamsCarousel.SelectedIndex = 0;
                }
                else
                {
                    ParamsCarousel.SelectedIndex = ParamsCarousel.SelectedIndex + 1;
                }
                ProductParametersViewModel productParametersViewModel = DataContext as ProductParametersViewModel;
                productParametersViewModel.UpdateSelectedProductChannel(true);
            }
        }

        private void PresetSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ProductParametersViewModel itemViewModel = DataContext as ProductParametersViewModel;
            // The preset check runs only when the DataContext really is this view model type.
            if (itemViewModel != null && itemViewModel.PresetSelectionChangedCanExecute(null))
            {
                // As in the advanced dialog, the previously selected preset is passed, and nothing
                // runs when no item was removed.
                if (e.RemovedItems.Count > 0)
                    itemViewModel.PresetSelectionChangedExecute(e.RemovedItems[0] as ComboItem);
            }
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo selections raised while the view is still loading and binding its items are
            // ignored.
            if (!this.IsLoaded)
            {
                return;
            }

            ComboBox combo = sender as ComboBox;
            ProductParametersViewModel itemViewModel = DataContext as ProductParametersViewModel;
            if (combo == null || itemViewModel == null)
            {
                return;
            }

            ProductParameters parameter = combo.DataContext as ProductParameters;
            if (parameter == null)
            {
                return;
            }

            // The command runs only when one value replaces another: the first fill from empty, or
            // a clear to empty, does nothing.
            if (e.AddedItems.Count == 0 || e.RemovedItems.Count == 0)
            {
                return;
            }

            if (itemViewModel.ParamSelectionChangedCanExecute(parameter))
            {
                itemViewModel.ParamSelectionChanged.Execute(parameter);
            }
        }
    }
}
