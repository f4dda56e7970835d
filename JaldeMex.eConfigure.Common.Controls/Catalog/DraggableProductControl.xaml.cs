using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using JaldeMex.Omega.Common.Controls.Adorners;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.Common.Controls.Catalog
{
    /// <summary>
    /// Used to represent a draggable catalog product.  This control registers its product as Data for the drag and drop.
    /// </summary>
    public partial class DraggableProductControl : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Product Dependency Property
        /// </summary>
        public static readonly DependencyProperty ProductProperty =
            DependencyProperty.Register("Product", typeof(CatalogProductViewModel), typeof(DraggableProductControl),
                                        new PropertyMetadata(null));
        /// <summary>
        /// The catalog product represented by this control.
        /// </summary>
        public CatalogProductViewModel Product
        {
            get { return (CatalogProductViewModel)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }

        /// <summary>
        /// ProductImageSize Dependency Property
        /// </summary>
        public static readonly DependencyProperty ProductImageSizeProperty =
            DependencyProperty.Register("ProductImageSize", typeof(ProductImageSize), typeof(DraggableProductControl),
                                        new PropertyMetadata(ProductImageSize.IconMedium));
        /// <summary>
        /// The size of the product image.
        /// </summary>
        /// <value>
        /// Default value: IconMedium
        /// </value>
        public ProductImageSize ProductImageSize
        {
            get { return (ProductImageSize)GetValue(ProductImageSizeProperty); }
            set { SetValue(ProductImageSizeProperty, value); }
        }

        public static readonly DependencyProperty DragDropAdornerSupportProperty =
            DependencyProperty.Register("DragDropAdornerSupport", typeof (IDragDropAdornerSupport),
                                        typeof (DraggableProductControl),
                                        new PropertyMetadata(null, OnDragDropAdornerSupportChanged));

        /// <summary>
        /// Specifies the class the will support the creation of the drag drop adorner, this must be in the path of the mouse movement.
        /// </summary>
        public IDragDropAdornerSupport DragDropAdornerSupport
        {
            get { return (IDragDropAdornerSupport) GetValue(DragDropAdornerSupportProperty); }
            set { SetValue(DragDropAdornerSupportProperty, value); }
        }

        private static void OnDragDropAdornerSupportChanged(DependencyObject sender,
                                                            System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var control = (DraggableProductControl) sender;

            control.AllowDrop = e.NewValue != null;

            var old = e.OldValue as IDragDropAdornerSupport;
            //remove old handler
            if (old != null)
            {
                control.RemoveHandler(
                    UIElement.QueryContinueDragEvent, DragHandlerProvider.GetHandlerForSupport(old));
            }

            var value = e.NewValue as IDragDropAdornerSupport;

            //add new handler
            if (value != null)
            {
                control.AddHandler(
                    QueryContinueDragEvent, DragHandlerProvider.GetHandlerForSupport(value));
            }
        }

        #endregion

        /// <summary>
        /// Constructor method
        /// </summary>
        public DraggableProductControl()
        {
            InitializeComponent();
        }

        private Point? _dragStartPoint;

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            _dragStartPoint = e.GetPosition(this);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragStartPoint == null || e.LeftButton != MouseButtonState.Pressed)
            {
                _dragStartPoint = null;
                return;
            }
            var delta = e.GetPosition(this) - _dragStartPoint.Value;
            if (Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            _dragStartPoint = null;
            if (DragDropAdornerSupport != null)
            {
                var data = new DataObject("Product", Product);
                data.SetData("source", "catalog"); //used for handling drag drop into custom catalog
                System.Windows.FrameworkElement copy;
                if (Product.IsSolution)
                {
                    //our top left is the location of the mouse, so we need to start a little
                    //closer to the corner of the solution rectangle.
                    var rectangle = (Rectangle)((ControlTemplate)(Resources["SolutionRectangle"])).LoadContent();
                    const double deltaAmount = 32;

                    var hasGhostHeight = Product.GhostRectHeight > 0;
                    var hasGhostWidth = Product.GhostRectWidth > 0;

                    if (hasGhostHeight)
                    {
                        rectangle.Height = Product.GhostRectHeight + deltaAmount;
                    }
                    else
                    {
                        rectangle.Height = 50;
                    }
                    if (hasGhostWidth)
                    {
                        rectangle.Width = Product.GhostRectWidth + deltaAmount;
                    }
                    else
                    {
                        rectangle.Width = 50;
                    }

                    //capturing a visual seems to cause performance issues for the solution rectangle, so we'll just create it dynamically instead.
                    var adorner = new DragDropAdorner(DragDropAdornerSupport.GetUIElement(), rectangle, false);
                    DragDropAdornerSupport.AddAdorner(adorner);

                    DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                    return;
                }
                //if not a solution, just capture the image we have and drag that around.
                copy = BitmapHelpers.CaptureVisual(ProductImage,
                                                  new Rect(0, 0, ProductImage.ActualWidth,
                                                          ProductImage.ActualHeight));

                copy.Width = ProductImage.ActualWidth;
                copy.Height = ProductImage.ActualHeight;
                copy.Opacity = 0.8;
                var adorner2 = new DragDropAdorner(DragDropAdornerSupport.GetUIElement(), copy, true);
                DragDropAdornerSupport.AddAdorner(adorner2);

                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
            }
        }

        #region MouseDoubleClickCommand
        /// <summary>
        /// MouseDoubleClickCommand Dependency Property
        /// </summary>
        public static readonly DependencyProperty MouseDoubleClickCommandProperty =
            DependencyProperty.Register("MouseDoubleClickCommand", typeof(ICommand), typeof(DraggableProductControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the MouseDoubleClickCommand property.  
        /// The command that will be executed on the control when the MouseDoubleClickEvent is triggered.
        /// </summary>
        public ICommand MouseDoubleClickCommand
        {
            get { return (ICommand)GetValue(MouseDoubleClickCommandProperty); }
            set { SetValue(MouseDoubleClickCommandProperty, value); }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            if (MouseDoubleClickCommand != null
                && MouseDoubleClickCommand.CanExecute(DataContext))
            {
                MouseDoubleClickCommand.Execute(DataContext);
                e.Handled = true;
            }
        }
        #endregion
        #region SingleClickCommand
        /// <summary>
        /// MouseLeftClickCommand Dependency Property
        /// </summary>
        public static readonly DependencyProperty MouseLeftClickCommandProperty =
            DependencyProperty.Register("MouseLeftClickCommand", typeof(ICommand), typeof(DraggableProductControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the MouseLeftClickCommand property.  
        /// The command that will be executed on the control when the MouseLeftClickEvent is triggered.
        /// </summary>
        public ICommand MouseLeftClickCommand
        {
            get { return (ICommand)GetValue(MouseLeftClickCommandProperty); }
            set { SetValue(MouseLeftClickCommandProperty, value); }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (MouseLeftClickCommand != null
                && MouseLeftClickCommand.CanExecute(DataContext))
            {
                MouseLeftClickCommand.Execute(DataContext);
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// Click event of the buttons of the DraggableProduct Control
        /// Method opens the ContextMenu of the clicked button below it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Button).ContextMenu.IsEnabled = true;

            (sender as System.Windows.Controls.Button).ContextMenu.PlacementTarget = sender as System.Windows.Controls.Button;
            (sender as System.Windows.Controls.Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as System.Windows.Controls.Button).ContextMenu.IsOpen = true;
        }
    }
}
