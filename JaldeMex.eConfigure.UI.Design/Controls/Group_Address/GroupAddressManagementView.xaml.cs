/*
 * Code-behind for a WPF view that wraps the given link view model in its own view model and sets
 * that as DataContext for the markup's bindings. It also scrolls its scroll viewer directly from
 * mouse-wheel input.
 */
namespace JaldeMex.Omega.UI.Design.Controls.Group_Address
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Welsaria.Omega.Core.Design;
    using Strings = Welsaria.Omega.Core.Design.Strings;

    /// <summary>
    /// Interaction logic for GroupAddressManagementView.xaml
    /// </summary>
    public partial class GroupAddressManagementView : UserControl
    {
        public GroupAddressManagementView(JaldeMex.Omega.UI.Design.OmegaProduct.LinkViewModel linkViewModel)
        {
            this.InitializeComponent();
            GroupAddressManagementViewModel dataContext = new GroupAddressManagementViewModel(linkViewModel);
            this.DataContext = dataContext;
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer ptr = (ScrollViewer)sender;
            // A wheel turn away from the user gives a positive Delta, such as 120, which lowers
            // the offset by 120 and moves the view up. Marking the event handled stops the default
            // scroll.
            ptr.ScrollToVerticalOffset(ptr.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
