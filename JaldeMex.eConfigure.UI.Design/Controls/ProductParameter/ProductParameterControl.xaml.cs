/*
 * Builds a grid layout showing a product's icon and its channels from the bound ProductViewModel.
 * On Loaded, it subscribes to the view model's Channels collection, copies its IconRepresentation
 * and builds the grid. Any change to the channel collection rebuilds the whole grid. Each rebuild
 * clears GridRoot, defines rows and columns, then adds the icon control and one control per
 * channel. On Unloaded, the collection handler is detached and ProductViewModel is cleared.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter
{
    public partial class ProductParameterControl
    {
        #region Properties
        /// <summary>
        /// Read when the control loads and on each rebuild; the registration has no change
        /// callback, so assigning a new view model after Loaded does not rebuild the grid.
        /// </summary>
        public ProductViewModel ProductViewModel
        { 
            get => (ProductViewModel)GetValue(ProductProperty);
            set => SetValue(ProductProperty, value);
        }

        /// <summary>
        /// Private copy of the view model's icon layout, taken in LoadComponent and read by
        /// UpdateProduct for the icon's cell and spans.
        /// </summary>
        private ProductIconRepresentation IconRepresentation
        {
            get => (ProductIconRepresentation) GetValue(IconRepresentationProperty);
            set => SetValue(IconRepresentationProperty, value);
        }

        /// <summary>
        /// Handed to each channel control when it is created, so assigning a new command later only
        /// reaches channel controls built by the next rebuild.
        /// </summary>
        public ICommand SelectChannelCommand
        {
            get => (ICommand) GetValue(SelectChannnelProperty);
            set => SetValue(SelectChannnelProperty, value);
        }
        #endregion

        #region Dependency properties
        public static readonly DependencyProperty ProductProperty = DependencyProperty
            .Register("ProductViewModel", typeof(ProductViewModel),
                typeof(ProductParameterControl));

        public static readonly DependencyProperty IconRepresentationProperty = DependencyProperty
            .Register("IconRepresentation", typeof(ProductIconRepresentation),
                typeof(ProductParameterControl));

        public static readonly DependencyProperty SelectChannnelProperty = DependencyProperty
            .Register("SelectChannelCommand", typeof(ICommand),
                typeof(ProductParameterControl));
        #endregion

        #region Class ctor
        public ProductParameterControl()
        {
            InitializeComponent();
            
            // If ProductViewModel is still null when Loaded fires, nothing is built and no
            // collection handler is attached.
            Loaded += (o, e) => LoadComponent();

            Unloaded += OnUnloaded;
        }
        #endregion

        #region Members

        #endregion

        #region Event handlers
        /// <summary>
        /// Detaching the handler stops channel changes from rebuilding this control's grid once it
        /// is off screen.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if(ProductViewModel == null)
            {
                return;
            }

            ProductViewModel.Channels.CollectionChanged -= OnChannelsCollectionChanged;
            ProductViewModel = null;
        }
        #endregion

        #region Private Methods

        private void LoadComponent()
        {
            if (ProductViewModel == null)
            {
                return;
            }

            ProductViewModel.Channels.CollectionChanged += OnChannelsCollectionChanged;

            IconRepresentation = ProductViewModel.IconRepresentation;

            InitGrid();
        }

        private void OnChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InitGrid();
        }

        /// <summary>
        /// Order matters: UpdateGrid first clears every child and definition, so the icon and
        /// channel controls added afterwards fill a fresh layout instead of piling on old ones.
        /// </summary>
        private void InitGrid()
        {
            UpdateGrid();
            UpdateProduct();
            UpdateChannels();
        }

        private void UpdateGrid()
        {
            if (ProductViewModel == null)
            {
                return;
            }
            GridRoot.Children.Clear();
            GridRoot.ColumnDefinitions.Clear();
            GridRoot.RowDefinitions.Clear();

            // With a device, the view model's NumberColumns by NumberRows cells are all
            // auto-sized; a count of zero or less adds no definitions on that axis.
            if(ProductViewModel.Device != null)
            { 
                for (int i = 0; i < ProductViewModel.NumberColumns; i++)
                {
                    GridRoot.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});
                }

                for (int i = 0; i < ProductViewModel.NumberRows; i++)
                {
                    GridRoot.RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});
                }
            }
            else
            {
                // Without a device, the fallback is one column and two rows, and UpdateChannels
                // places every channel in row 1.
                GridRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                GridRoot.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                GridRoot.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
        }

        private void UpdateProduct()
        {
            // Spans of zero or less fall back to 1, so a ColSpan of 0 with a RowSpan of 2 gives
            // the icon 1 column and 2 rows.
            int colspan = IconRepresentation.ColSpan > 0 ? IconRepresentation.ColSpan : 1;
            int rowspan = IconRepresentation.RowSpan > 0 ? IconRepresentation.RowSpan : 1;

            var progId = new ProductParameterIconControl {IconRepresentation = IconRepresentation};
            progId.SetValue(Grid.ColumnProperty, IconRepresentation.Col);
            progId.SetValue(Grid.RowProperty, IconRepresentation.Row);
            progId.SetValue(Grid.ColumnSpanProperty, colspan);
            progId.SetValue(Grid.RowSpanProperty, rowspan);
            progId.Margin = new Thickness(6);
            GridRoot.Children.Add(progId);
        }

        private void UpdateChannels()
        {
            if (ProductViewModel == null)
            {
                return;
            }

            foreach (ChannelViewModel iChannel in ProductViewModel.Channels)
            {
                // Channel positions from the view model are used only when a device is present;
                // otherwise the channel's own Row is ignored.
                int row = ProductViewModel.Device != null ? iChannel.Row : 1;

                var ctrl = new ProductParameterChannelControl { ChannelViewModel = iChannel , SelectChannelCommand = SelectChannelCommand};
                ctrl.SetValue(Grid.ColumnProperty, iChannel.Col);
                ctrl.SetValue(Grid.RowProperty, row);
                // Unlike the icon, channel spans are applied as given, with no fallback for zero.
                ctrl.SetValue(Grid.ColumnSpanProperty, iChannel.ColSpan);
                ctrl.SetValue(Grid.RowSpanProperty, iChannel.RowSpan);
                ctrl.Margin = new Thickness(3);

                GridRoot.Children.Add(ctrl);
            }
        }

        #endregion


    }
}
