/*
 * ProductViewModel wraps one core device, either a bus device or a power supply, so it can be
 * shown on a diagram. UpdateProductFromCore fills it from a core object: the position comes from
 * the domain map, then the name, the icon, channel and channel-description view models, and the
 * grid size. StuffToDraw returns the channels, the descriptions and the icon as one sequence, and
 * any change to those collections or to the icon raises a StuffToDraw change so bindings read it
 * again. The instance listens to its own PropertyChanged event, so a new Name is written back to
 * the wrapped Device or Load through the designers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using NLog;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Design.Domains;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using Product = Welsaria.Omega.Core.Library.Products.Product;

namespace JaldeMex.Omega.UI.Design.OmegaProduct
{
  /// <summary>
  /// Product to represent on the Diagram
  /// </summary>
  /// <inheritdoc />
  public class ProductViewModel : SelectableItem
  {
        private static readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();
        #region Protected vars
      /// <summary>
      /// Counter shared by all instances; the constructor increments it atomically, so each new
      /// instance gets the next value, starting at 1.
      /// </summary>
      protected static int id;
    #endregion

    private string name;
    private ProductType type;
    private BusDevice device;
    private PowerDevice load;
    private ProductIconRepresentation iconRepresentation;
    private CatalogProduct productModel;
    private Product loadModel;
    private ZoneViewModel parent;
    private ObservableCollection<ChannelViewModel> channels;
    private ObservableCollection<ChannelDescriptionViewModel> channelsDescription;

    public ObservableCollection<ChannelViewModel> Channels
    {
      get { return channels; }
      set
      {
        if (value != channels)
        {
          // Unhook the old collection before replacing it, so edits to a discarded collection no
          // longer raise StuffToDraw changes for this product.
          if (channels != null)
            channels.CollectionChanged -= UpdateStuffToDraw;
          channels = value;
          OnPropertyChanged(nameof(Channels));
          if (channels != null)
            channels.CollectionChanged += UpdateStuffToDraw;
        }
      }
    }

        public ObservableCollection<ChannelDescriptionViewModel> ChannelsDescription
        {
            get { return channelsDescription; }
            set
            {
                // Same pattern as Channels: detach from the old collection, swap, notify, then
                // attach to the new one.
                if (value != channelsDescription)
                {
                    if (channelsDescription != null)
                        channelsDescription.CollectionChanged -= UpdateStuffToDraw;
                    channelsDescription = value;
                    OnPropertyChanged(nameof(ChannelsDescription));
                    if (channelsDescription != null)
                        channelsDescription.CollectionChanged += UpdateStuffToDraw;
                }
            }
        }

        [JsonIgnore]
        public ProductIconRepresentation IconRepresentation
    {
      get { return iconRepresentation; }
      set
      {
        if (value != iconRepresentation)
        {
          iconRepresentation = value;
          OnPropertyChanged(nameof(IconRepresentation));
          // Calls the collection handler directly with null event args only to raise a StuffToDraw
          // change, because the icon is part of that sequence.
          UpdateStuffToDraw(value, null);
        }
      }
    }

    private void UpdateStuffToDraw(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      OnPropertyChanged(nameof(StuffToDraw));
    }

    [JsonIgnore]
    public System.Collections.IEnumerable StuffToDraw
    {
      get
      {
        // This is a lazy iterator, so each enumeration reads whatever collections and icon are
        // current at that moment; the icon always comes last.
        foreach (var chan in Channels) yield return chan;
        foreach (var chan in ChannelsDescription) yield return chan;
        yield return IconRepresentation;
      }
    }

    /// <summary>
    /// ProductViewModel name
    /// </summary>

    public string Name
    {
      get { return name; }
      set
      {
        if (name != value)
        {
          name = value;
          OnPropertyChanged("Name");
        }
      }
    }

    /// <summary>
    /// Tag for hardware product or power supply
    /// </summary>
    public ProductType Type
    {
      get { return type; }
      set
      {
        if (type != value)
        {
          type = value;
          OnPropertyChanged("Type");
        }
      }
    }

    [JsonIgnore]
    public BusDevice Device
    {
      get { return device; }
      set
      {
        // Unlike Name, this setter has no equality check, so assigning the same device still
        // raises a change.
        device = value;
        OnPropertyChanged(nameof(Device));
      }
    }

        public String DeviceModel
        {
            get
            {
                // With no device the model is an empty string, not null.
                if (Device == null) return String.Empty;
                return Device.CatalogProduct.Model;
            }
        }

    [JsonIgnore]
    public PowerDevice Load
    {
      get { return load; }
      set
      {
        load = value;
        OnPropertyChanged(nameof(Load));
      }
    }
    
    [JsonIgnore]
    public CatalogProduct ProductModel
    {
      get { return productModel; }
      set
      {
        productModel = value;
        OnPropertyChanged(nameof(ProductModel));
      }
    }

    [JsonIgnore]
    public Product LoadModel
    {
      get { return loadModel; }
      set
      {
        loadModel = value;
        OnPropertyChanged(nameof(LoadModel));
      }
    }

    public ZoneViewModel Parent
    {
      get { return parent; }
      set
      {
        parent = value;
        OnPropertyChanged(nameof(Parent));
      }

    }

        private int numberRows;
        public int NumberRows
        {
            get { return numberRows; }
            set
            {
            if (value != numberRows)
            {
                numberRows = value;
                OnPropertyChanged(nameof(NumberRows));
            }
        }
    }

        private int numberColumns;
        public int NumberColumns
    {
      get { return numberColumns; }
            set
            {
                if (value != numberColumns)
                {
                    numberColumns = value;
                    OnPropertyChanged(nameof(NumberColumns));
                }
            }
    }

    public int Id { get; set; }
    public string ProductId { get; set; }

    private string physicalAddress;
    public string PhysicalAddress
    {
        get { return physicalAddress; }
        set
        {
            if (value != physicalAddress)
            {
                physicalAddress = value;
                OnPropertyChanged(nameof(PhysicalAddress));
            }
        }
    }

    private bool showPhysicalAddress;
    public bool ShowPhysicalAddress
    {
        get{ return showPhysicalAddress;}

        set{
            if(value != showPhysicalAddress){
                showPhysicalAddress = value;
                OnPropertyChanged(nameof(ShowPhysicalAddress));
            }
        }
    }

    public ProductViewModel()
    {
      // Interlocked makes products built at the same time on different threads get different ids.
      Id = System.Threading.Interlocked.Increment(ref id);
      // The icon and collections are set before the PropertyChanged handler is attached below, so
      // these first assignments never trigger the write-back of the name.
      IconRepresentation = new ProductIconRepresentation { Parentdevice = this };

      Channels = new ObservableCollection<ChannelViewModel>();
      ChannelsDescription = new ObservableCollection<ChannelDescriptionViewModel>();

      PropertyChanged += OnPropertyChanged;
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(Name))
      {
        // The comparison avoids a needless modify call; for example, when UpdateProductFromCore
        // copies Device.Name into Name, the names already match and nothing is written back.
        if (Device != null && Device.Name != Name)
        {
          Device.Name = Name;
          BusDeviceDesigner.ModifyDevice(Device);
        }

        if (Load != null && Load.Name != Name)
        {
          Load.Name = Name;
          DeviceDesigner.ModifyDevice(Load);
        }
      }
    }

    /// <summary>
    /// Set physical address for a device on a cable
    /// </summary>
    /// <param name="device"></param>
    public void UpdatePhysicalAddress(BusDevice device)
    {
        // Only TP and TP1 power-supply devices get an address; a null device fails both
        // comparisons and the method does nothing.
        if (device?.BusType == BusType.TP || device?.BusType == BusType.TP1_POWER_SUPPLY)
        {
            if (device?.PhysicalDevice != null)
            {
                // The cast expects an SModeDevice and throws InvalidCastException for any other
                // physical device type.
                var sDevice = (SModeDevice)device.PhysicalDevice;
                // The line address is joined to the individual address with a dot; if
                // AddressToString returns "1.1" and Ia is 5, the result is "1.1.5".
                PhysicalAddress = LineDesigner.AddressToString(sDevice.Line.Address) + "." + sDevice.Ia;
            }
        }
    }

    /// <summary>
    /// Creates a product from a domain object
    /// </summary>
    /// <param name="productToAdd"></param>
    /// <param name="productType"></param>
    /// <param name="domain"></param>
    public void UpdateProductFromCore(AbstractDevice productToAdd, ProductType productType, Domain domain)
    {
        try
        {
            // The map for the given domain supplies this product's X and Y on the diagram.
            var map = productToAdd.GetMap(domain);

            X = map.X;
            Y = map.Y;

            Type = productType;

            // If the cast below gives null, X, Y and Type are still set but nothing else is
            // filled.
            if (productType == ProductType.Device)
            {
                Device = productToAdd as BusDevice;

                UpdatePhysicalAddress(Device);

                // ProductId is left unchanged when the device has no product id.
                if (Device?.Product?.Id != null)
                {
                    ProductId = Device.CatalogProduct.ProductId;
                }

                if (Device != null)
                {
                    Name = Device.Name;

                    // The icon position must be set before ComputeNumberRowsAndColumns, which
                    // reads the icon's Col, Row and spans.
                    InitializeProductIcon();

                    InitializeIconRepresentation();

                    var functions = Device.GetFunctions();
                    foreach (var function in functions)
                    {
                        // Each function gets one channel and one matching description, so both
                        // collections grow in the same order; every Add raises a StuffToDraw
                        // change.
                        var toAdd = new ChannelViewModel(function, this);
                        Channels.Add(toAdd);
                        ChannelsDescription.Add(new ChannelDescriptionViewModel(toAdd));
                    }

                    ComputeNumberRowsAndColumns();
                }
            }

            if (productType == ProductType.PowerSupply)
            {
                Load = productToAdd as PowerDevice;

                if (Load != null && Load.Product != null)
                {
                    ProductId = Load.Product.Id;
                }

                if (Load != null)
                {
                    Name = Load.Name;

                    if (Load.Product != null)
                    {
                        // Picks the icon of the preset whose Id equals Load.PresetId on the first
                        // channel's type; First throws if there is no channel or no such preset,
                        // and the catch below logs and rethrows.
                        var icon = Load.Product.Channels.First().Type.Presets.First(p => p.Id == Load.PresetId).Icon;
                        IconRepresentation.IconSource = ProductImageHelper.LoadIcon(icon.ImageMedium, true);
                    }

                    // FirstOrDefault gives null when the load has no functions, and a channel is
                    // still created with that value.
                    var f = Load.GetFunctions().FirstOrDefault();
                    Channels.Add(new ChannelViewModel(f, this));
                    // Channels.First() is the channel just added only when the collection was
                    // empty before this call.
                    ChannelsDescription.Add(new ChannelDescriptionViewModel(Channels.First()));

                }
            }
        }
    catch (Exception ex)
    {
        // Logs the device name and type, then rethrows with the original stack trace, so the
        // caller still gets the exception.
        logger.Error(ex, "Error in UpdateProductFromCore for device {0} type {1}: {2}",
            productToAdd.Name, productType, ex);
        throw;
    }
}

    /// <summary>
    /// Set UI representation (icon);
    /// </summary>
    public void InitializeProductIcon()
    {
      // Assumes Device and its catalog product are set; it is called from the Device branch of
      // UpdateProductFromCore.
      var icon = Device.CatalogProduct.Icon;
      IconRepresentation.IconSource = ProductImageHelper.LoadIcon(icon.ImageMedium, true);
    }

    /// <summary>
    /// Set UI representation (grid col and row)
    /// </summary>
    public void InitializeIconRepresentation()
    {
      if (Device.Product != null)
      {
        // Catalog positions are 1-based and the icon uses 0-based ones: IconCol 3 gives Col 2. A
        // null value stays null after subtracting 1 and falls back to 0, and a null span falls
        // back to 1.
        IconRepresentation.Col = (Device.Product.IconCol - 1) ?? 0;
        IconRepresentation.Row = (Device.Product.IconRow - 1) ?? 0;
        IconRepresentation.ColSpan = Device.Product.IconWidth ?? 1;
        IconRepresentation.RowSpan = Device.Product.IconHeight ?? 1;
      }
    }

        /// <summary>
        /// Compute the number of rows and columns of the product, including representation
        /// </summary>
        public void ComputeNumberRowsAndColumns()
        {
            // Reset number of columns and rows
            NumberColumns = 0;
            // Resetting first keeps values from an earlier call from carrying over; each reset
            // raises change events only if the value was not already 0.
            NumberRows = 0;

            // Iterate over functions to get the max
            foreach (var function in Device.GetAllFunctions())
            {
                // Keeps the highest Col and Row over all functions; a value equal to the current
                // maximum is assigned again, but the setter skips the notification.
                if (function.Channel.Col >= NumberColumns)
                    NumberColumns = (int)function.Channel.Col;
                if (function.Channel.Row >= NumberRows)
                    NumberRows = (int)function.Channel.Row;

                if (function.Channel.Col >= NumberColumns)
                    NumberColumns = (int)function.Channel.Col;
                if (function.Channel.Row >= NumberRows)
                    NumberRows = (int)function.Channel.Row;
            }

            // Take image size into consideration
            if (IconRepresentation.Col + IconRepresentation.ColSpan - 1 > NumberColumns)
                NumberColumns = IconRepresentation.Col + IconRepresentation.ColSpan - 1;
            // The icon's last occupied row is Row + RowSpan - 1: Row 0 with RowSpan 2 ends at row
            // 1, which raises NumberRows to 1 if the channels only reached row 0. Columns follow
            // the same rule.
            if (IconRepresentation.Row + IconRepresentation.RowSpan - 1 > NumberRows)
                NumberRows = IconRepresentation.Row + IconRepresentation.RowSpan - 1;
        }

        /// <summary>
        /// Show only filtered ones
        /// </summary>
        /// <param name="filters"></param>
        internal void FilterChannel(IEnumerable<string> filters)
        {
            // This only sets CanShow to true and never clears it, so any hiding must be done
            // before this call.
            foreach (ChannelViewModel c in Channels)
            {
                // The && binds tighter than ||, so a channel is shown when its category is in the
                // filters, or when it has no category and is not linked (scene links excluded).
                if (filters.Cast<string>().Contains(c.BusinessCat) || c.BusinessCat == null && !c.IsLinkedExcludingSceneLink())
                {
                    c.CanShow = true;
                }
            }
        }
    }
}
