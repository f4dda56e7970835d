/*
 * Code-behind for the actuator parameters view. Every text change in a bound TextBox passes that
 * box's DataContext, which is expected to be a ProductParameters item, to the view model's
 * ParamSelectionChanged command.
 */
using System.Windows;
using System.Windows.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Common.Controls;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Design;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.UI.Panels.Converter;
using JaldeMex.Omega.Common.Controls.OmegaProduct;

namespace JaldeMex.Omega.UI.Panels.ActuatorParameters
{
    /// <summary>
    /// Interaction logic for ActuatorParametersControl.xaml
    /// </summary>
    public partial class ActuatorParametersControl : UserControl
    {
        public ActuatorParametersControl()
        {
            InitializeComponent();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            ActuatorParameterViewModel vm = this.DataContext as ActuatorParameterViewModel;
            TextBox textBox = sender as TextBox;
            // Each keystroke applies the edit and rebuilds the whole parameter list.
            vm.ParamSelectionChanged.Execute(textBox.DataContext);

        }
    }
}
