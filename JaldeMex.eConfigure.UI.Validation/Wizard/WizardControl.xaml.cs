/*
 * Code-behind for a wizard user control that only loads its XAML markup and holds no logic.
 */
namespace JaldeMex.Omega.UI.Validation.Wizard
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for WizardControl.xaml
    /// </summary>
    public partial class WizardControl : UserControl
    {
        public WizardControl()
        {
            InitializeComponent();
        }
    }
}
