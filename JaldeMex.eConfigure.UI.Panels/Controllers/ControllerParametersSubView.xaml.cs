/*
 * Code-behind for a user control that only builds its markup-defined content when constructed.
 */
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Panels.Controllers
{
    /// <summary>
    /// Interaction logic for ControllerParametersSubView.xaml
    /// </summary>
    public partial class ControllerParametersSubView : UserControl
    {
        public ControllerParametersSubView()
        {
            // Creates the element tree declared in the XAML; without it the control shows nothing.
            InitializeComponent();
        }
    }
}
