using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Adorners;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Toaster;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Panels.ActuatorCatalog;
using JaldeMex.Omega.UI.Panels.ActuatorParameters;
using JaldeMex.Omega.UI.Panels.Domains;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.UI.Panels.Resources;
using JaldeMex.Omega.Services.Events;

namespace JaldeMex.Omega.UI.Panels.Actuators
{
    // configuration actuators
	/// <summary>
	/// Logique d'interaction pour ActuatorsConfigurationView.xaml
	/// </summary>

    public partial class ActuatorsConfigurationView : UserControl, IDragDropAdornerSupport
    {
        private Subscription<UpdateActuatorCatalogEventMessage> updateActuatorCatalogToken;

        /// <summary>
        /// The ViewModel that manages the actuator settings
        /// </summary>
        private readonly ActuatorsConfigurationViewModel actuatorConfViewModel;

        /// <summary>
        /// The adorner that is currently displayed during a drag-and-drop operation.
        /// </summary>
        private DragDropAdorner adorner;

        /// <summary>
        /// layer on which the adorner is displayed during a drag-and-drop operation.
        /// </summary> 
        private AdornerLayer adornerLayer;

        /// <summary>
        /// the instance of window to display toasts
        /// </summary>
        private ToasterWindow toasterWindow;

        /// <summary>
        /// Initializes the actuatorsView configuration view.
        /// </summary>
        /// <param name="installation">The installation.</param>
        /// <param name="defaultBuilding"> The building on which the view will focus on </param>
        /// <param name="floors"> all floors that the view will be displaying</param>
        /// <param name="panels"> all panels that the view will be displaying</param>
        /// <param name="preferenceSpares">Spare value that will be used to optimize the application of spare in the panel, sent in the app configuration</param>
        public ActuatorsConfigurationView(Welsaria.Omega.Core.Model.Installation installation,
            Welsaria.Omega.Core.Model.Domain defaultBuilding, IList<OmegaFloor> floors, ObservableCollection<Domains.Panel> panels,
            int preferenceSpares)
        {
            InitializeComponent();
            actuatorConfViewModel = new ActuatorsConfigurationViewModel(installation, defaultBuilding, floors, panels, preferenceSpares);
            // DataContext is set after InitializeComponent, so bindings declared in the XAML
            // resolve against this view model.
            this.DataContext = actuatorConfViewModel;
            this.Drop += ActuatorsConfigurationView_Drop;
            this.MouseEnter += ActuatorsConfigurationView_MouseEnter;

            // The catalog subscription follows the view's presence in the visual tree, not the
            // constructor.
            this.Loaded += ActuatorsConfigurationView_Loaded;
            this.Unloaded += ActuatorsConfigurationView_Unloaded; 
        }

        private void ActuatorsConfigurationView_Unloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            EventAggregator.Instance.UnSubscribe(updateActuatorCatalogToken);
        }

        /// <summary>
        /// Handles the Loaded event of the view.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ActuatorsConfigurationView_Loaded(object sender, RoutedEventArgs e)
        {
            // A new toast window is created and shown each time the view loads.
            toasterWindow = new ToasterWindow();
            toasterWindow.Show();

            // The layer is only available after Loaded, so AddAdorner and SetAdorner throw if
            // called before it. GetAdornerLayer returns null when no adorner decorator sits above
            // ContainerGrid.
            adornerLayer = AdornerLayer.GetAdornerLayer(ContainerGrid);

            // Loaded can run again when the view is re-attached to the tree. The token is then
            // replaced with the new subscription, which Unloaded releases.
            updateActuatorCatalogToken = EventAggregator.Instance.Subscribe<UpdateActuatorCatalogEventMessage>(
                actuatorConfViewModel.UpdateCatalog);
        }
               
        /// <summary>
        /// Handles the MouseEnter event of the view.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void ActuatorsConfigurationView_MouseEnter(object sender, MouseEventArgs e)
        {
            // The mouse coming back in with the left button up means a drag ended outside this
            // view, where no Drop here removed the preview.
            if (e.LeftButton == MouseButtonState.Released)
            {
                if (adorner != null)
                {
                    RemoveAdorner();
                }
            }
        }

        /// <summary>
        /// Handles the Drop event of the view.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
        private void ActuatorsConfigurationView_Drop(object sender, DragEventArgs e)
        {
            // Drop bubbles, so the drop handlers on children run first and the preview is cleared
            // after them.
            RemoveAdorner();
        }

        /// <summary>
        /// Adds the specified adorner on the adorner layer.
        /// </summary>
        /// <param name="newAdorner">The adorner.</param>
        /// <exception cref="System.NotSupportedException">Adorners that are not of type DragDropAdorner are not supported!</exception>
        public void AddAdorner(Adorner newAdorner)
        {
            // Only DragDropAdorner is accepted because DragOver calls UpdatePosition on the stored
            // adorner.
            DragDropAdorner dragDropAdorner = newAdorner as DragDropAdorner;

            if (dragDropAdorner == null)
            {
                throw new NotSupportedException("Adorners that are not of type DragDropAdorner are not supported.");
            }

            adorner = dragDropAdorner;
            adornerLayer.Add(adorner);
        }
        
        /// <summary>
        /// Gets the UI element on which the drag drop operation happens.
        /// </summary>
        /// <returns>
        /// The UI element on which the drag drop operation happens.
        /// </returns>
        public UIElement GetUIElement()
        {
            // The view itself is the surface the drag preview is laid over.
            return this;
        }
        
        /// <summary>
        /// Directly adds the specified adorner to the adorner layer.
        /// </summary>
        /// <param name="newAdorner">The adorner.</param>
        public void SetAdorner(DragDropAdorner newAdorner)
        {
            // There is no type check here. Any adorner already in the layer isn't removed, so
            // callers clear it first.
            adorner = newAdorner;
            adornerLayer.Add(adorner);
        }

        /// <summary>
        /// Removes the adorner from the adorner layer.
        /// </summary>
        public void RemoveAdorner()
        {
            // With no adorner shown, this leaves the layer untouched and the field stays null.
            if (adorner != null)
            {
                adornerLayer.Remove(adorner);
            }
            adorner = null;
        }

        /// <summary>
        /// change the selected building on the left side of the top panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FloorCarouselPreviousButton_Click(object sender, RoutedEventArgs e)
        {
            if (FloorsCarousel.HasItems)
            {
                // The carousel wraps around. With 3 floors, Previous at index 0 selects index 2.
                if (FloorsCarousel.SelectedIndex == 0)
                {
                    FloorsCarousel.SelectedIndex = FloorsCarousel.Items.Count - 1;
                }
                else
                {
                    FloorsCarousel.SelectedIndex -= 1;
                }
            }
        }

        /// <summary>
        /// change the selected building on the right side of the top panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FloorCarousselNextButton_Click(object sender, RoutedEventArgs e)
        {
            if (FloorsCarousel.HasItems)
            {
                // Next at the last index wraps to 0. With nothing selected (-1), Next selects 0.
                if ((FloorsCarousel.Items.Count - 1) == FloorsCarousel.SelectedIndex)
                {
                    FloorsCarousel.SelectedIndex = 0;
                }
                else
                {
                    FloorsCarousel.SelectedIndex += 1;
                }
            }
        }

        /// <summary>
        /// change the selected panel on the left side of the bottom blue bar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanelCarouselPreviousButton_Click(object sender, RoutedEventArgs e)
        {
            if (PanelCarousel.HasItems)
            {
                if (PanelCarousel.SelectedIndex == 0)
                {
                    PanelCarousel.SelectedIndex = PanelCarousel.Items.Count -1;
                }
                else
                {
                    PanelCarousel.SelectedIndex -= 1;
                }

                // After a panel switch the expander states are reset and the actuator list scrolls
                // back to the top.
                actuatorConfViewModel.ActuatorsExpandInitState();
                //reset scrollbar to the top
                SetScrollbarToTop(PanelCarousel, "ActuatorScrollViewer");
            }
        }

        /// <summary>
        /// change the selected panel on the right side of the bottom blue bar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanelsCarouselNextButton_Click(object sender, RoutedEventArgs e)
        {
            if (PanelCarousel.HasItems)
            {
                if ((PanelCarousel.Items.Count - 1) == PanelCarousel.SelectedIndex)
                {
                    // Next at the last panel wraps to the first one, then the same reset follows
                    // as for Previous.
                    PanelCarousel.SelectedIndex = 0;
                }
                else
                {
                    PanelCarousel.SelectedIndex += 1;
                }

                actuatorConfViewModel.ActuatorsExpandInitState();
                //reset scrollbar to the top
                SetScrollbarToTop(PanelCarousel, "ActuatorScrollViewer");
            }
        }

      
        /// <summary>
        /// find a child in parent element
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private T FindVisualChildByName<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            // This is a depth-first search that returns the first element of type T with the given
            // name, or null if there is none. Recursion goes as deep as the visual tree.
            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                foundChild = child as T;
                if (foundChild != null && foundChild.Name == name)
                {
                    break;
                }
                // If a child matches the type but not the name, its own children are still
                // searched.
                foundChild = FindVisualChildByName<T>(child, name);
                if (foundChild != null)
                {
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Sets the scrollbar to top.
        /// </summary>
        private void SetScrollbarToTop(TabControl panelCarousel, string scrollViewerName)
        {
            var scrollViewer = this.FindVisualChildByName<ScrollViewer>(panelCarousel, scrollViewerName);
            // If no viewer with that name is in the visual tree at that moment, nothing scrolls.
            if(scrollViewer != null)
            {
                scrollViewer.ScrollToHome();
            }
        }
        
        /// <summary>
        /// Handles the Click event of the EditAdvancedParameters control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void EditAdvancedParameters_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the actuator whose parameters are edited. Passing false
            // to the dialog is what sets this handler apart from EditBasicParameters_Click, which
            // passes true.
            ActuatorViewModel actuatorViewModel = ((Button)sender).DataContext as ActuatorViewModel;

            ActuatorAdvancedParameters dialogContent = new ActuatorAdvancedParameters(actuatorViewModel, false);

            ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                                              dialogContent,
                                              true,
                                              JaldeMex.Omega.UI.Panels.Resources.Resources_Panel.txtActuatorParam,
                                              DialogButtons.OKCancel);

            // The dialog's result isn't checked, so the product and panel loads refresh after OK
            // and Cancel alike. OverrideCursor applies to the whole application while they
            // refresh.
            Mouse.OverrideCursor = Cursors.Wait;

            actuatorViewModel.UpdateProductFromCore(actuatorViewModel.Actuator, actuatorViewModel.Actuator.Domain);
            actuatorConfViewModel.UpdatePanelLoads(actuatorViewModel.Panel);

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Handles the Click event of the EditBasicParameters control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void EditBasicParameters_Click(object sender, RoutedEventArgs e)
        {
            ActuatorViewModel actuatorViewModel = ((Button)sender).DataContext as ActuatorViewModel;

            // This opens the same dialog as the advanced one, with true as the second argument and
            // a different title.
            ActuatorAdvancedParameters dialogContent = new ActuatorAdvancedParameters(actuatorViewModel, true);

            ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                                              dialogContent,
                                              true,
                                              JaldeMex.Omega.UI.Panels.Resources.Resources_Panel.titleEditActuatorBasicParameters,
                                              DialogButtons.OKCancel);

            // The refresh runs whatever button closed the dialog, under an application-wide wait
            // cursor.
            Mouse.OverrideCursor = Cursors.Wait;

            actuatorViewModel.UpdateProductFromCore(actuatorViewModel.Actuator, actuatorViewModel.Actuator.Domain);
            actuatorConfViewModel.UpdatePanelLoads(actuatorViewModel.Panel);

            Mouse.OverrideCursor = null;
        }

        #region drag and drop section
        /// <summary>
        /// set cursor aspect to hand
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlockToEditPanelName_MouseEnter(object sender, MouseEventArgs e)
        {
            // The cursor is set on the whole view, so the hand shows over every child without a
            // cursor of its own until MouseLeave restores the arrow.
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// reset cursor aspect
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlockToEditPanelName_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Handles the Drop event of the panel
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
        private void SemiAutomaticDropZone_Drop(object sender, DragEventArgs e)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            DataObject data = e.Data as DataObject;

            if (data == null)
            {
                return;
            }

            // GetData returns null when the key is absent, but a value of another type under
            // "Product" makes this cast throw.
            LoadsProductViewModel product = (LoadsProductViewModel)data.GetData("Product");

            if (product != null)
            {
                // The load is added to the load list before its origin is cleared. For source
                // "panel" nothing is removed, because the switch has no case for it.
                this.actuatorConfViewModel.AddLoadToLoadList(product);
            }

            object source = data.GetData("source");

            ChannelContainer channelOrigin = (ChannelContainer)data.GetData("channelOrigin");

            if (source != null)
            {
                switch (source.ToString())
                {
                    case "channel":
                        if (channelOrigin != null)
                        {
                            this.actuatorConfViewModel.RemoveDeviceFromChannel(channelOrigin);
                        }
                        break;
                    case "catalog":
                        this.actuatorConfViewModel.RemoveDeviceFromCatalog(product);
                        break;
                }
            }

            sw.Stop();
            // The elapsed time goes to console output only.
            Console.WriteLine("=== SemiAutomaticDropZone_Drop {0} ms", sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Handles the MouseDown event of a load part of the panel
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void DraggedLoad_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement s = (FrameworkElement)sender;

            LoadsProductViewModel original = (LoadsProductViewModel)s.DataContext;

            var data = new DataObject("Product", original);
            // The "source" and "channelOrigin" keys and their string values must match those read
            // by the Drop handlers, which branch on them.
            data.SetData("source", "panel");

            // Any adorner left from an earlier drag is cleared first, so only one follows the
            // cursor.
            RemoveAdorner();

            FrameworkElement visual = BitmapHelpers.CaptureVisual(s, new Rect(0, 0, s.ActualWidth, s.ActualHeight));

            // If the element can't be captured, no drag starts at all.
            if (visual == null)
            {
                return;
            }

            // The preview is part see-through so the drop target under the cursor stays visible,
            // and it is kept at the dragged element's size.
            visual.Opacity = .8;
            visual.Width = s.ActualWidth;
            visual.Height = s.ActualHeight;
            
            DragDropAdorner adorner = new DragDropAdorner(this, visual, true);
            SetAdorner(adorner);

            // DoDragDrop doesn't return until the drag ends with a drop or a cancel.
            DragDrop.DoDragDrop(s, data, DragDropEffects.Move);
        }

        /// <summary>
        /// Handles the DragOver event to display the adorner of the currently dragged element at cursor position
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
        private void ActuatorsConf_DragOver(object sender, DragEventArgs e)
        {
            if (adorner != null)
            {
                // The position is taken relative to ContainerGrid, the element whose adorner layer
                // holds the preview.
                Point dropPosition = e.GetPosition(ContainerGrid);
                adorner.UpdatePosition(dropPosition);
                adornerLayer.Update(adorner.AdornedElement);
            }
        }

        /// <summary>
        /// Handles the Drop event of the Thumb control to get manage drop device in catalog or actuator section.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
        private void Thumb_Drop(object sender, DragEventArgs e)
        {
            DataObject data = e.Data as DataObject;

            // The sender's DataContext is cast before the data check, so it must be a
            // ChannelContainer or this throws even for an empty drop.
            ChannelContainer destination = (ChannelContainer)((FrameworkElement)sender).DataContext;
            
            if (data == null)
            {
                return;
            }
            
            LoadsProductViewModel product = (LoadsProductViewModel)data.GetData("Product");
            
            object source = data.GetData("source");
            ChannelContainer channelOrigin = (ChannelContainer)data.GetData("channelOrigin");

            if (source != null)
            {
                // Product, destination and connectability are all checked before any move, and the
                // warning toast is raised whenever one of them fails, including when the data
                // carries no "Product" at all. A drop with no "source" does nothing.
                if ((product != null && destination != null && PowerDesigner.IsConnectable(product.Load, destination.Function, false) == ConnectabilityStatus.CONNECTABLE))
                {
                    switch (source.ToString())
                    {
                        case "panel":
                            //if there is an element in the destination channel the source element is added in the catalog
                            if (destination.LoadAdded != null)
                            {
                                this.actuatorConfViewModel.AddDevicetoCatalog(destination.LoadAdded);
                                this.actuatorConfViewModel.AddDeviceToActuator(product, destination);
                                this.actuatorConfViewModel.RemoveDeviceFromSemiAutoPanel(product);
                            }
                            else
                            {
                                this.actuatorConfViewModel.RemoveDeviceFromSemiAutoPanel(product);
                                this.actuatorConfViewModel.AddDeviceToActuator(product, destination);
                            }
                            break;
                        case "channel":
                            // A drop back onto the channel it came from does nothing. If both
                            // channels are empty by now, nothing moves either.
                            if (channelOrigin != null && destination != channelOrigin)
                            {
                                if (destination.LoadAdded != null) //if the destination should be removed
                                {
                                    // This is a swap. Product is the load that channelOrigin held
                                    // when the drag began, so the displaced load is read from
                                    // destination and put into channelOrigin before product is
                                    // placed in destination.
                                    this.actuatorConfViewModel.AddDeviceToActuator(destination.LoadAdded, channelOrigin); //the destination button is replaced by the one we want to swap
                                    this.actuatorConfViewModel.AddDeviceToActuator(product, destination); //move load by adding in the new place
                                }
                                else if (channelOrigin.LoadAdded != null) // if the source should be removed
                                {
                                    this.actuatorConfViewModel.RemoveDeviceFromChannel(channelOrigin);
                                    this.actuatorConfViewModel.AddDeviceToActuator(product, destination);
                                }
                            }

                            break;
                        case "catalog":
                            if (product != null)
                            {
                                if (destination.LoadAdded != null)
                                {
                                    this.actuatorConfViewModel.AddDevicetoCatalog(destination.LoadAdded);
                                    this.actuatorConfViewModel.AddDeviceToActuator(product, destination);
                                    this.actuatorConfViewModel.RemoveDeviceFromCatalog(product); //move load by adding in the new place
                                }
                                else
                                {
                                    this.actuatorConfViewModel.AddDeviceToActuator(product, destination);
                                    this.actuatorConfViewModel.RemoveDeviceFromCatalog(product); //move load by adding in the new place    
                                }
                            }
                            break;
                    }
                }
                else
                {
                    toasterWindow.NewToast(Criticity.Warning, Resources_Panel.toastTitleIncompatibleLoad, Resources_Panel.toastMsgincompatibleLoad);
                }
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the Thumb control
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void Thumb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement s = (FrameworkElement)sender;
            ChannelContainer original = (ChannelContainer)(s).DataContext;

            ImageSource visualSource = null;
            DataObject data = null;

            // Only a channel that holds a load can be dragged. An empty channel starts no drag.
            if (original != null && original.LoadAdded != null)
            {
                data = new DataObject("Product", original.LoadAdded);
                visualSource = original.LoadAdded.IconMediumSource;
            }

            if (data != null)
            {
                //manage drag and drop from the panel
                data.SetData("source", "channel");
                data.SetData("channelOrigin", original);

                // Without an icon the drag still runs, just with no preview adorner.
                if (visualSource != null)
                {
                    RemoveAdorner();
                    Image visual = new Image { Source = visualSource };
                    visual.Opacity = 0.8;
                    // The size is taken from the image source in device-independent units.
                    visual.Width = visual.Source.Width;
                    visual.Height = visual.Source.Height;
                    DragDropAdorner dragDropAdorner = new DragDropAdorner(this, visual, true);
                    SetAdorner(dragDropAdorner);
                }

                // launch drag and drop event
                DragDrop.DoDragDrop(s, data, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Handles the Drop event of the catalog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
        private void CatalogControl_Drop(object sender, DragEventArgs e)
        {
            DataObject data = e.Data as DataObject;

            if (data == null)
            {
                return;
            }
            object source = data.GetData("source");
            // A catalog item dropped on the catalog, and any drag without a "source", are ignored,
            // so the catalog never gets a duplicate from itself.
            if (source == null || source.ToString() == "catalog")
            {
                return;
            }

            LoadsProductViewModel product = (LoadsProductViewModel)data.GetData("Product");

            if (product != null)
            {
                // The product goes into the catalog first, then is taken from where it came from.
                // Any source other than "panel" or "channel" only adds to the catalog.
                this.actuatorConfViewModel.AddDevicetoCatalog(product);

                //only when not dragged from panel load
                if (actuatorConfViewModel != null)
                {
                    ChannelContainer channelOrigin = (ChannelContainer)data.GetData("channelOrigin");
                    switch (source.ToString())
                    {
                        case "panel":
                            this.actuatorConfViewModel.RemoveDeviceFromSemiAutoPanel(product);
                            break;
                        case "channel":
                            if (channelOrigin != null)
                            {
                                this.actuatorConfViewModel.RemoveDeviceFromChannel(channelOrigin);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Expanded event of the Expander control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
           // The expanded state is passed to the view model, and ActuatorsExpandInitState resets
           // it on each panel switch.
           actuatorConfViewModel.ActuatorsExpandStateUpdate(true); 
        }

        /// <summary>
        /// Handles the Collapsed event of the Expander control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Expander_OnCollapsed(object sender, RoutedEventArgs e)
        {
            actuatorConfViewModel.ActuatorsExpandStateUpdate(false);
        }
        #endregion
    }
}
