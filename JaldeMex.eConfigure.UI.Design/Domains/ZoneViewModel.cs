/*
 * Holds the editable view state of one zone or sub-zone on a floor plan and keeps it in step with
 * its core Domain. UpdateZone loads name, id, type, outline points, products and links from the
 * domain. Edits go the other way: UpdatePointsCollection and UpdateZoneShape rewrite the domain's
 * shape text, and UpdateAndSaveName renames it, each saving through DomainDesigner.ModifyDomain.
 * The shape text has the form "rect|x,y;x,y;..." or "poly|...", read and written with invariant
 * culture. Changes to Points reach bindings as "Points" property notifications so the outline is
 * redrawn.
 */
namespace JaldeMex.Omega.UI.Design.Domains
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using JaldeMex.Omega.Common.Toolkit;
    using JaldeMex.Omega.Common.Controls.OmegaProduct;
    using NLog;
    using Newtonsoft.Json;
    using Welsaria.Omega.Core.Design;
    using Welsaria.Omega.Core.Model;
    using JaldeMex.Omega.UI.Design.OmegaProduct;
    using Welsaria.Omega.Core.Library.Products;

    public class ZoneViewModel : SelectableItem
    {
        #region Private fields

        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        int id;

        double width;

        double height;

        string name;

        ZoneShapeType shapeType;

        /// <summary>
        /// Stays NotPlacedYet until UpdateZone derives Zone or SubZone from the domain type.
        /// </summary>
        ZoneType type = ZoneType.NotPlacedYet;

        /// <summary>
        /// Core domain this view model mirrors; it may be null, and then name saving and shape
        /// writing are skipped.
        /// </summary>
        Domain zone;

        readonly ObservableCollection<ZoneViewModel> subZones;
        ZoneViewModel parentZone;

        readonly ObservableCollection<ProductViewModel> products;

        ProductViewModel selectedProduct;

        readonly ObservableCollection<LinkViewModel> links;

        /// <summary>
        /// Set by SetPoints while it refills Points, so the per-item collection events do not each
        /// raise a "Points" notification.
        /// </summary>
        bool ignorePointsNotifications;

        #endregion

        #region Public properties

        public int Id
        {
            get { return id; }
            set
            {
                if (value != id)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        public double Width
        {
            get { return width; }
            set
            {
                if (value != width)
                {
                    width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        public double Height
        {
            get { return height; }
            set
            {
                if (value != height)
                {
                    height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        /// <summary>
        /// Outline vertices in floor coordinates; any add, remove or clear raises a "Points"
        /// property change unless SetPoints is running.
        /// </summary>
        public ObservableCollection<Point> Points { get; private set; }

        public string Name
        {
            get { return name; }
            set
            {
                if (value != name)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public ZoneShapeType ShapeType
        {
            get { return shapeType; }
            set
            {
                shapeType = value;
            }
        }

        public ZoneType Type
        {
            get { return type; }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Excluded from Json.NET serialization, as is ParentZone, which would otherwise lead back
        /// from a sub-zone to the zone that lists it.
        /// </summary>
        [JsonIgnore]
        public Domain Zone
        {
            get { return zone; }
            set
            {
                if (value != zone)
                {
                    zone = value;
                    OnPropertyChanged("Zone");
                }
            }
        }

        public ObservableCollection<ZoneViewModel> SubZones
        {
            get { return subZones; }
        }

        [JsonIgnore]
        public ZoneViewModel ParentZone
        {
            get { return parentZone; }
            set
            {
                parentZone = value;
                OnPropertyChanged("ParentZone");
            }
        }

        public ObservableCollection<ProductViewModel> Products
        {
            get
            {
                return products;
            }
        }

        public ProductViewModel SelectedProduct
        {
            get { return selectedProduct; }
            set
            {
                if (selectedProduct != value)
                {
                    selectedProduct = value;
                    OnPropertyChanged("SelectedProduct");
                }
            }
        }

        public ObservableCollection<LinkViewModel> Links
        {
            get
            {
                return links;
            }
        }

        #endregion

        #region Constructors
         
        /// <summary>
        /// A null domain is allowed. NameChangedCommand runs UpdateAndSaveName only when
        /// IsZoneNameValid accepts the text.
        /// </summary>
        public ZoneViewModel(Domain domZone = null)
        {
            Points = new ObservableCollection<Point>();
            subZones = new ObservableCollection<ZoneViewModel>();
            products = new ObservableCollection<ProductViewModel>();
            links = new ObservableCollection<LinkViewModel>();
            zone = domZone;
            NameChangedCommand = new DelegateCommand<string>(UpdateAndSaveName, IsZoneNameValid);
            Points.CollectionChanged += OnPointsCollectionChanged;
        }

        #endregion
        #region Private methods
        /// <summary>
        /// Rejects blank names, a name held by another child of the domain's parent (a match with
        /// this zone's own Id passes, so keeping the current name is valid), a name used by a
        /// different sub-zone, and the parent zone's name. Assumes zone.Parent is set whenever zone
        /// is.
        /// </summary>
        bool IsZoneNameValid(string zoneName)
        {
            if (String.IsNullOrWhiteSpace(zoneName))
            {
                return false;
            }
            if (zone != null && zone.Parent.GetChildren().Any(domain => domain.Name == zoneName && domain.Id != Id))
            {
                return false;
            }
            if (subZones.Count > 0 && subZones.Any(z => z.Name == zoneName && z.Id != Id))
            {
                return false;
            }
            if (parentZone != null && parentZone.Name == zoneName)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refills the outline as one change: Clear and each Add fire collection events that are
        /// muted here, then one "Points" notification follows, so four points give one notification
        /// instead of five.
        /// </summary>
        public void SetPoints(IEnumerable<Point> points)
        {
            ignorePointsNotifications = true;
            Points.Clear();
            foreach (var point in points)
            {
                Points.Add(point);
            }
            ignorePointsNotifications = false;
            OnPropertyChanged("Points");
        }

        private void OnPointsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!ignorePointsNotifications)
            {
                OnPropertyChanged("Points");
            }
        }
         
        /// <summary>
        /// Reads the domain into this view model, so zone must be non-null. Points and products are
        /// appended without clearing first. Links are skipped when fromCopy is true.
        /// </summary>
        public void UpdateZone(FloorViewModel floorParent, bool fromCopy = false)
        {
            Name = zone.Name;
            Id = zone.Id;
            Type = zone.DomainType == DomainType.Zone ? ZoneType.Zone : ZoneType.SubZone;

            if (zone.Shape != null)
            {
                // shape[0] is the kind and shape[1] the ';'-separated point list.
                var shape = zone.Shape.Split('|');
                if (shape[0] == "rect")
                {
                    ShapeType = ZoneShapeType.Rectangle;
                    var xDir = 0d; 
                    var yDir = 0d;
                    var x2Dir = 0d;
                    var y2Dir = 0d;
                    var j = 0;
                    // The first and third points are taken as opposite corners:
                    // "0,0;10,0;10,5;0,5" gives Width 10 - 0 = 10 and Height 5 - 0 = 5, with X and
                    // Y set to 0 and 0. Each Add here raises a "Points" notification.
                    foreach (string point in shape[1].Split(';'))
                    {
                        Points.Add(Point.Parse(point));
                        if (j == 0)
                        {
                            xDir = Points.Last().X;
                            yDir = Points.Last().Y;
                        }
                        else if (j == 2)
                        {
                            x2Dir = Points.Last().X;
                            y2Dir = Points.Last().Y;
                        }
                        ++j;
                    }
                    Width = x2Dir - xDir;
                    Height = y2Dir - yDir;
                    X = Points.First().X;
                    Y = Points.First().Y;
                }
                else if (shape[0] == "poly")
                {
                    ShapeType = ZoneShapeType.Polygon;
                    // A bare "poly" with no '|' part leaves the outline empty.
                    if (shape.Count() > 1)
                    {
                        foreach (string point in shape[1].Split(';'))
                        {
                            Points.Add(Point.Parse(point));
                        }
                    }
                }
            }
            // Products must be loaded before links, because UpdateZoneLinks finds link members by
            // searching Products.
            UpdateZoneProducts();
            if (!fromCopy)
            {
                UpdateZoneLinks(floorParent);
            }
        }

        /// <summary>
        /// Acts only with a domain and a changed name; renames both the view model and the domain,
        /// saves the domain, and clears CanEdit.
        /// </summary>
        public void UpdateAndSaveName(string zoneName)
        {
            if (zone != null && zoneName != Name)
            {
                Name = zoneName;
                zone.Name = zoneName;
                DomainDesigner.ModifyDomain(zone);
                CanEdit = false;
            }
        }

        public ICommand NameChangedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Rebuilds a rectangle's corners from X, Y, Width and Height starting at (X, Y): X=2, Y=3,
        /// Width=10, Height=5 gives (2,3), (12,3), (12,8), (2,8). Polygon points are kept as they
        /// are. The shape is written to the domain only if one is attached.
        /// </summary>
        public void UpdatePointsCollection()
        {
            if (ShapeType == ZoneShapeType.Rectangle)
            {
                SetPoints(new List<Point>
                    {
                        new Point(X, Y),
                        new Point(X + Width, Y),
                        new Point(X + Width, Y + Height),
                        new Point(X, Y + Height)
                    });
            }

            if (zone != null)
            {
                UpdateZoneShape();
            }
        }

        /// <summary>
        /// Updates the zone's shape by accessing the action for core level update.
        /// </summary>
        private void UpdateZoneShape()
        {
            string shapeNotation;
            var shapePoints = string.Empty;
            // Every shape type other than Rectangle is written as a polygon.
            if (shapeType == ZoneShapeType.Rectangle)
            {
                shapeNotation = "rect|";
            }
            else
            {
                shapeNotation = "poly|";
            }
            for (int i = 0; i < Points.Count; i++)
            {
                Point zonePoint = Points[i];
                // A point's invariant text is "x,y"; any ';' is turned into ',' so a point never
                // contains the ';' that separates points, and UpdateZone can parse the text back.
                // Points (0,0) and (10,5) give "rect|0,0;10,5".
                shapePoints += zonePoint.ToString(System.Globalization.CultureInfo.InvariantCulture).Contains(";") ? zonePoint.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(";", ",") : zonePoint.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (i != Points.Count - 1)
                {
                    shapePoints += ";";
                }
            }
            zone.Shape = shapeNotation + shapePoints;
            DomainDesigner.ModifyDomain(zone);
        }

        /// <summary>
        /// Wraps each bus device as a Device product and each power device as a Load product,
        /// parents them to this zone, and appends them to Products in that order.
        /// </summary>
        void UpdateZoneProducts()
        {
            if (zone.GetBusDevices().Count > 0)
            {
                foreach (BusDevice device in zone.GetBusDevices())
                {
                    var productViewModel = new ProductViewModel();
                    productViewModel.UpdateProductFromCore(device, ProductType.Device, zone);
                    productViewModel.Parent = this;
                    Products.Add(productViewModel);
                }
            }

            if (zone.GetPowerDevices().Count > 0)
            {
                foreach (PowerDevice load in zone.GetPowerDevices())
                {
                    var productViewModel = new ProductViewModel();
                    productViewModel.UpdateProductFromCore(load, ProductType.Load, zone);
                    productViewModel.Parent = this;
                    Products.Add(productViewModel);
                }
            }
        }

        /// <summary>
        /// Builds one LinkViewModel per core link from the channels of its Switch functions found
        /// among this zone's Products, and adds it to the floor's Links only when it has at least
        /// two members.
        /// </summary>
        void UpdateZoneLinks(FloorViewModel floorParent)
        {
            foreach (Link coreLink in zone.GetLinks())
            {
                var link = new LinkViewModel();

                foreach (IFunction coreFunction in coreLink.GetFunctions(FunctionType.Switch))
                {
                    // All KNX lights (Core busDevices) are added to the link if they are in the same zone.
                    // Be careful! Digital Lighting types are BusDevice.

                    var device = coreFunction.GetDevice();
                    // A bus device's channel is matched by function Id as well as device Id, so
                    // only the channel bound to this switch function joins.
                    if (device is BusDevice)
                    {
                        foreach (ProductViewModel product in Products)
                        {
                            if (product.Device != null && product.Device.Id == device.Id)
                            {
                                ChannelViewModel channel = product.Channels.FirstOrDefault(c => c.Function.Id == coreFunction.Id);
                                if (channel != null)
                                {
                                    link.Members.Add(channel); 
                                }
                            }
                        }    
                    }

                    if (device is PowerDevice)
                    {
                        foreach (ProductViewModel product in Products)
                        {
                            if (product.Load != null && product.Load.Id == device.Id)
                            {
                                // For a power device the product's first channel is taken.
                                ChannelViewModel channel = product.Channels.FirstOrDefault();
                                if (channel != null)
                                {
                                    link.Members.Add(channel);
                                }
                            }
                        }
                    }
                }

                // A link with zero or one member in this zone is dropped. Position comes from the
                // link's map on the parent floor, opacity from the floor's setting.
                if (link.Members.Count > 1)
                {
                    link.X = coreLink.GetMap(floorParent.Floor).X;
                    link.Y = coreLink.GetMap(floorParent.Floor).Y;
                    link.CoreLink = coreLink;
                    link.Opacity = floorParent.SelectedLinkOpacityForFloor;
                    floorParent.Links.Add(link);
                }
            }
        }

        /// <summary>
        /// Removes the product from this view model only; the core domain is not changed here.
        /// </summary>
        public void RemoveDevice(ProductViewModel device)
        {
            products.Remove(device);
        }

        #endregion
    }
}
