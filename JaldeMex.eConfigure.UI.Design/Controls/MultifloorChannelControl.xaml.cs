/*
 * Turns drags on the inner Draggable element into three bubbling routed events (started, delta,
 * completed), raised from this control only while ProductControl's attached IsLinkable value is
 * true for it. Only the drag-start handler is attached for the control's whole life. The delta and
 * completed handlers are attached when a linkable drag starts and detached when it completes, so a
 * drag that begins while not linkable raises none of the three events. A left-button press also
 * runs the attached select-channel command and leaves the clicked channel as the only selected one
 * on its device.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using System.Windows.Markup;

namespace JaldeMex.Omega.UI.Design.Controls
{
    /// <summary>
    /// Interaction logic for MultifloorChannelControl.xaml
    /// </summary>
    public partial class MultifloorChannelControl : UserControl
    {
        public static readonly RoutedEvent MultifloorDragStartedEvent = EventManager.RegisterRoutedEvent("MultifloorDragStarted",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProductChannelControl));
        public static readonly RoutedEvent MultifloorDragDeltaEvent = EventManager.RegisterRoutedEvent("MultifloorDragDelta",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProductChannelControl));
        public static readonly RoutedEvent MultifloorDragCompletedEvent = EventManager.RegisterRoutedEvent("MultifloorDragCompleted",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProductChannelControl));

        public event RoutedEventHandler MultifloorDragStarted
        {
            add { this.AddHandler(MultifloorDragStartedEvent, value); }
            remove { this.RemoveHandler(MultifloorDragStartedEvent, value); }
        }

        public event RoutedEventHandler MultifloorDragDelta
        {
            add { this.AddHandler(MultifloorDragDeltaEvent, value); }
            remove { this.RemoveHandler(MultifloorDragDeltaEvent, value); }
        }

        public event RoutedEventHandler MultifloorDragCompleted
        {
            add { this.AddHandler(MultifloorDragCompletedEvent, value); }
            remove { this.RemoveHandler(MultifloorDragCompletedEvent, value); }
        }

        public MultifloorChannelControl()
        {
            this.InitializeComponent();
            this.Draggable.DragStarted += this.OnMultifloorDragStarted;
        }

        private void OnMultifloorDragStarted(object sender, DragStartedEventArgs e)
        {
            if (ProductControl.GetIsLinkable(this))
            {
                this.Draggable.DragDelta += this.OnMultifloorDragDelta;
                this.Draggable.DragCompleted += this.OnMultifloorDragCompleted;
                this.RaiseEvent(new RoutedEventArgs(MultifloorDragStartedEvent, this));
                // Marking the drag-start event handled stops it bubbling further, so ancestors see
                // the routed multifloor event instead.
                e.Handled = true;
            }
        }

        private void OnMultifloorDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (ProductControl.GetIsLinkable(this))
            {
                this.RaiseEvent(new RoutedEventArgs(MultifloorDragDeltaEvent, this));
                e.Handled = true;
            }
        }

        private void OnMultifloorDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Detach before the linkable check so the handlers are removed even if IsLinkable
            // changed to false during the drag.
            this.Draggable.DragDelta -= this.OnMultifloorDragDelta;
            this.Draggable.DragCompleted -= this.OnMultifloorDragCompleted;
            if (ProductControl.GetIsLinkable(this))
            {
                this.RaiseEvent(new RoutedEventArgs(MultifloorDragCompletedEvent, this));
                e.Handled = true;
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var command = ProductControl.GetSelectChannelCommand(this);
            // The DataContext is the command parameter; with no command set, or one that refuses,
            // the press is left unhandled and normal mouse handling continues.
            if (command != null && command.CanExecute(this.DataContext))
            {
                command.Execute(this.DataContext);
                var clickedVM = this.DataContext as ChannelViewModel;
                if (clickedVM != null)
                {
                    // Every other channel on the parent device is cleared before the clicked one
                    // is set. For example, with channels A, B and C where A and B are selected,
                    // clicking C clears A and B and then selects C.
                    foreach (var channel in clickedVM.ParentDevice.Channels)
                    {
                        if (clickedVM != channel)
                        {
                            channel.IsSelected = false;
                        }
                    }
                    clickedVM.IsSelected = true;
                }
                // Marking the preview event handled also marks the matching bubbling mouse-down as
                // handled.
                e.Handled = true;
            }
        }
    }
}
