/*
 * Code-behind for a WPF user control whose constructor only loads its layout from markup; it holds
 * no state or logic.
 */
namespace JaldeMex.Omega.UI.Design.Controls.Group_Address
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ChannelItemControl.xaml
    /// </summary>
    public partial class ChannelItemControl : UserControl
    {
        public ChannelItemControl()
        {
            InitializeComponent();
        }
    }
}
