/*
 * Code-behind for the KNX topology panel, which builds its view model from the installation,
 * floors and panels and sets it as DataContext. Devices are dragged out of topology segments: a
 * mouse-down captures a bitmap of the device and shows it as a DragDropAdorner, DragOver moves
 * that adorner, and a move drag carries the device under "ProductSegment". Dropping on the catalog
 * removes the device from its segment, while a border drop carrying "Product" data adds one. The
 * adorner layer and the toaster window are created in Loaded, so dragging and toasts depend on
 * that event having run.
 */
using JaldeMex.Omega.Common.Controls.Adorners;
using JaldeMex.Omega.Common.Controls.Toaster;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.KnxTopology.Models;
using JaldeMex.Omega.UI.Panels.Domains;
using Welsaria.Omega.Core.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Panel = JaldeMex.Omega.UI.Panels.Domains.Panel;

namespace JaldeMex.Omega.UI.Panels.KnxTopology
{
    /// <summary>
    /// Interaction logic for KnxTopologyView.xaml
    /// </summary>
    public partial class KnxTopologyView : UserControl, IDragDropAdornerSupport 
    {
        private readonly KnxTopologyViewModel knxTopologyVM;

        /// <summary>
        /// Null until Loaded; AddAdorner, RemoveAdorner and DragOver all use it without a check.
        /// </summary>
        private AdornerLayer adornerLayer;
        /// <summary>
        /// The adorner of the current drag; it is set by AddAdorner and cleared by RemoveAdorner.
        /// </summary>
        private DragDropAdorner adorner;

        private ToasterWindow toasterWindow;

        public KnxTopologyView(Installation installation, IEnumerable<OmegaFloor> floors, IEnumerable<Panel> panels)
        {
            // KNX View components
            InitializeComponent();

            // KNX view model
            knxTopologyVM = new KnxTopologyViewModel(installation, floors, panels);
            // Toasts raised by the view model are forwarded to toasterWindow, which exists only
            // after Loaded.
            knxTopologyVM.NotifyToast += KnxTopology_NotifyToast;

            this.DataContext = knxTopologyVM;
            this.Loaded += KnxTopologyView_Loaded;
            // A drop anywhere on the view ends the drag, so the floating adorner image is removed
            // here.
            this.Drop += KnxTopologyView_Drop;

            // DragDrop manager
            this.AddHandler(UserControl.QueryContinueDragEvent, DragHandlerProvider.GetHandlerForSupport(this));
        }

        private void KnxTopologyView_Drop(object sender, DragEventArgs e)
        {
            RemoveAdorner();
        }

        private void KnxTopologyView_Loaded(object sender, RoutedEventArgs e)
        {
            // The layer is taken from topologyContainer, so adorner positions are in that
            // element's coordinates.
            adornerLayer = AdornerLayer.GetAdornerLayer(topologyContainer);

            // Toaster
            this.toasterWindow = new ToasterWindow();
            this.toasterWindow.Show();
        }

        #region IDragDropAdornerSupport Methods

        public void AddAdorner(Adorner newAdorner)
        {
            DragDropAdorner tmpAdorner = newAdorner as DragDropAdorner;
            if (tmpAdorner == null)
            {
                // Only DragDropAdorner is accepted, because DragOver later calls its
                // UpdatePosition.
                throw new System.NotSupportedException("Adorners that are not of type DragDropAdorner are not supported.");
            }

            adorner = tmpAdorner;
            adornerLayer.Add(newAdorner);
        }

        public UIElement GetUIElement()
        {
            return this;
        }

        /// <summary>
        /// Safe to call repeatedly: with no active adorner it only resets the field.
        /// </summary>
        public void RemoveAdorner()
        {
            if (adorner != null)
            {
                adornerLayer.Remove(adorner);
            }

            adorner = null;
        }

        #endregion IDragDropAdornerSupport Methods


        #region Events

        #region Floor Carousell events
        private void FloorCarouselPreviousButton_Click(object sender, RoutedEventArgs e)
        {
            if (FloorsCarousel.Items.Count > 0)
            {
                if (FloorsCarousel.SelectedIndex == 0)
                {
                    // Wraps around: with 3 floors, Previous from index 0 selects index 2.
                    FloorsCarousel.SelectedIndex = FloorsCarousel.Items.Count - 1 ;
                }
                else
                {
                    FloorsCarousel.SelectedIndex--;
                }
            }
        }

        private void FloorCarousselNextButton_Click(object sender, RoutedEventArgs e)
        {
            if (FloorsCarousel.Items.Count > 0)
            {
                // Wraps forward: with 3 floors, Next from index 2 returns to index 0.
                if ((FloorsCarousel.Items.Count - 1) == FloorsCarousel.SelectedIndex)
                {
                    FloorsCarousel.SelectedIndex = 0;
                }
                else
                {
                    FloorsCarousel.SelectedIndex++;
                }
            }
        }

        #endregion Floor Carousell events

        private void topologyView_DragOver(object sender, DragEventArgs e)
        {
            Point position = e.GetPosition(topologyContainer);

            // The adorner is hidden while the pointer is within 20 units of the container's top or
            // left edge.
            if (position.X > 20d && position.Y > 20d)
            {
                adorner.Visibility = Visibility.Visible;
            }
            else
            {
                adorner.Visibility = Visibility.Collapsed;
            }


            // The position is still updated while the adorner is hidden, so it reappears at the
            // pointer.
            adorner.UpdatePosition(position);
            adornerLayer.Update(adorner.AdornedElement);

        }

        private void Border_Drop(object sender, DragEventArgs e)
        {
            DataObject dataObject = e.Data as DataObject;
            if (dataObject != null)
            {
                // Only data stored under "Product" is handled here; a device dragged out of a
                // segment carries "ProductSegment" instead.
                KnxDevice device = (KnxDevice)dataObject.GetData("Product");
                if (device != null)
                {
                    knxTopologyVM.AddProductToSegmentExecute(device);
                }
            }
        }

        private void DeviceActuator_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            KnxDevice actuator = (KnxDevice)element.DataContext;

            // Package the data.
            DataObject data = new DataObject("ProductSegment", actuator);

            // Captures the element's current rendered size as an image to serve as the drag
            // visual.
            FrameworkElement draggedObject = BitmapHelpers.CaptureVisual(element,
            new Rect(new Point(0, 0), new Point(element.ActualWidth, element.ActualHeight)));

            // If no capture is produced, the drag does not start at all.
            if (draggedObject == null)
            {
                return;
            }

            draggedObject.Opacity = .8;
            // Set the actual width and height so the adorner will be complete
            // when we are dragging and dropping.
            draggedObject.Width = element.ActualWidth;
            draggedObject.Height = element.ActualHeight;

            // Added before DoDragDrop, which blocks until the drag ends, so the adorner is in
            // place for the whole drag.
            DragDropAdorner newAdorner = new DragDropAdorner(this, draggedObject, true);

            AddAdorner(newAdorner);

            DragDrop.DoDragDrop(element, data, DragDropEffects.Move);
        }


        private void CatalogControl_Drop(object sender, DragEventArgs e)
        {
            // Only a device dragged out of a segment, stored under "ProductSegment", is removed;
            // other data yields null and is ignored.
            KnxDevice device = (e.Data as DataObject).GetData("ProductSegment") as KnxDevice;

            if (device != null)
            {
                knxTopologyVM.RemoveProductFromSegment.Execute(device);
            }
        }

        /// <summary>
        /// Passes the view model's severity, message and title straight to the toaster window.
        /// </summary>
        private void KnxTopology_NotifyToast(object sender, NotificationToasterEventArgs e)
        {
            toasterWindow.NewToast(e.Criticity, e.Message, e.Title);
        }
        #endregion Events
    }
}
