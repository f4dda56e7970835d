/*
 * Raises a bubbling LinkClicked routed event from this node when OnNodeClicked runs. The event
 * carries the node's LinkViewModel, so an ancestor can react to clicks on the link it belongs to.
 */
using System.Windows;
using System.Windows.Input;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using System.Windows.Controls;
using System.Windows.Markup;

namespace JaldeMex.Omega.UI.Design.Controls
{
    /// <summary>
    /// Interaction logic for MultifloorLinkNodeControl.xaml
    /// </summary>
    public partial class MultifloorLinkNodeControl : UserControl
    {
        public static readonly RoutedEvent LinkClickedEvent = EventManager.RegisterRoutedEvent("LinkClicked",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MultifloorLinkNodeControl));

        public event RoutedEventHandler LinkClicked
        {
            add { this.AddHandler(LinkClickedEvent, value); }
            remove { this.RemoveHandler(LinkClickedEvent, value); }
        }

        public MultifloorLinkNodeControl()
        {
            this.InitializeComponent();
        }

        private void OnNodeClicked(object sender, MouseButtonEventArgs e)
        {
            // The DataContext is cast directly, so it must be a LinkViewModel or null here; any
            // other type throws InvalidCastException.
            this.RaiseEvent(new LinkClickedEventArgs(
                (LinkViewModel)this.DataContext, null, this, LinkClickedEvent));
        }
    }
}
