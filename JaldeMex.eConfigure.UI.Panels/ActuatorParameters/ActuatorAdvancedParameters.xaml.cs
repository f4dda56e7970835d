/*
 * A WPF control that builds its view model from the chosen actuator and a basic flag, then turns
 * text-box focus changes into calls of the view model's ParamSelectionChanged command. GotFocus
 * remembers the ProductParameters behind the focused text box. LostFocus runs the command with the
 * text box's own ProductParameters, or else with the remembered one, then forgets it. Other
 * handlers close a combo box's drop-down after a choice and stop bring-into-view requests from the
 * grid.
 */
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.UI.Panels.ActuatorCatalog;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Panels.ActuatorParameters
{
    /// <summary>
    /// Interaction logic for ActuatorAdvancedParameters.xaml
    /// </summary>
    public partial class ActuatorAdvancedParameters : UserControl
    {
        #region Constructor and members

        /// <summary>
        /// Holds a value only from a text box gaining focus until the next LostFocus, which always
        /// clears it.
        /// </summary>
        ProductParameters focusedProductParameters;

        public ActuatorAdvancedParameters(ActuatorViewModel selectedActuator, bool isBasic)
        {
            InitializeComponent();

            // TextBox_LostFocus casts DataContext back to this view model type to reach its
            // command.
            DataContext = new ActuatorAdvancedParametersViewModel(selectedActuator, isBasic);
        }

        #endregion

        #region Ui Events

        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var comboboxControl = sender as System.Windows.Controls.ComboBox;

            comboboxControl.IsDropDownOpen = false;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textboxControl = sender as System.Windows.Controls.TextBox;

            if (textboxControl.DataContext is ProductParameters)
            {
                focusedProductParameters = (ProductParameters)textboxControl.DataContext;
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var tempDataContext = DataContext as ActuatorAdvancedParametersViewModel;

            var textboxControl = sender as System.Windows.Controls.TextBox;

            if (textboxControl.DataContext is ProductParameters)
            {
                tempDataContext.ParamSelectionChanged.Execute(textboxControl.DataContext);
            }
            else
            {
                // Fallback when the text box's own context is not a ProductParameters: the one
                // remembered at GotFocus is used, and nothing runs if none was remembered.
                if (focusedProductParameters != null)
                {
                    tempDataContext.ParamSelectionChanged.Execute(focusedProductParameters);
                }
            }

            focusedProductParameters = null;
        }

        private void Grid_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops it bubbling to ancestors, so no enclosing
            // scrolling element scrolls to the child that asked.
            e.Handled = true;
        }
        #endregion
    }
}
