/*
 * Code-behind for a user control whose list view passes mouse-wheel scrolling up to its parent
 * element instead of using it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Panels.Controllers
{
    /// <summary>
    /// Interaction logic for EndUserAccount.xaml
    /// </summary>
    public partial class EndUserAccount : UserControl
    {
        public EndUserAccount()
        {
            InitializeComponent();
        }

        private void UserAccountsListView_PreviewMouseWheel(object sender,
                                                            MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                // Marking the original handled keeps the list from scrolling; a copy with the same
                // delta is then raised on the parent, so an enclosing scroll area moves.
                e.Handled = true;
                var eventArg =
                    new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                // Assumes the sender is a Control whose logical parent is a UIElement.
                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
