/*
 * Code-behind for a WPF user control that only loads its layout from markup and holds no state or
 * logic.
 */
namespace JaldeMex.Omega.UI.Design.Controls.Group_Address
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GroupAddressControl.xaml
    /// </summary>
    public partial class GroupAddressControl : UserControl
    {
        public GroupAddressControl()
        {
            InitializeComponent();
        }

    }
}
