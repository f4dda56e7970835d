/*
 * Code-behind for the scene parameters view. It marks combo box presses as user-driven so the view
 * model will accept the resulting selection change.
 */
using JaldeMex.Omega.UI.Design.Scene.Parameters;
using JaldeMex.Omega.UI.Design.Scene.Catalog;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Design.Scene.Parameters
{
    /// <summary>
    /// Interaction logic for SceneParametersView.xaml
    /// </summary>
    public partial class SceneParametersView : UserControl
    {
        public SceneParametersView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting this flag before the selection changes is what lets
        /// ParamSelectionChangedCanExecute return true.
        /// </summary>
        private void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as SceneParametersViewModel).IsUserInteraction = true;
        }
    }
}
