/*
 * Acts as the view model for one floor plan: it mirrors the floor's core domain as observable
 * collections of floor-level products, zones (each holding products and one level of sub-zones)
 * and links, and writes each user edit straight back to the core model through the designer calls.
 * Construction reads the floor's name, plan image and saved view state; UpdateProductsAndLinks
 * must be called afterwards to build the products, zones and links. Zone creation, moves and
 * resizes all pass through RepositionZoneIfPossible, which validates the outline and then
 * re-parents products, sub-zones and link nodes. Zoom, scroll offsets and opacities are saved as a
 * per-floor blob whenever one of them changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using NLog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.CommonProtocol;
using JaldeMex.Omega.Modules.Import;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.Controllers;
using JaldeMex.Omega.Services.KnxTopology;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.ProjectManagement.UiState;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Resources;
using JaldeMex.Omega.UI.Design.Solution;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using Application = System.Windows.Application;
using BusLinkMember = Welsaria.Omega.Core.Model.BusLinkMember;
using PowerLinkMember = Welsaria.Omega.Core.Model.PowerLinkMember;
using Task = System.Threading.Tasks.Task;
using Version = System.Version;
using Welsaria.Omega.Core.Library.Catalog;

namespace JaldeMex.Omega.UI.Design.Domains
{
    public class FloorViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Class-wide NLog logger; load failures, unknown device types, missing solution functions
        /// and failed link deletions are written to it.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private string name;
        private int id;
        private string description;
        private Welsaria.Omega.Core.Model.Domain floor;
        private readonly ObservableCollection<ZoneViewModel> zones;
        private ZoneViewModel selectedZone;
        private ProductViewModel selectedProduct;
        private LinkViewModel selectedLink;
        private ChannelViewModel selectedLinkMember;
        private double selectedOpacityForFloor;
        private double selectedLinkOpacityForFloor;
        private double zoom;
        private double horizontalOffset;
        private double verticalOffset;
        private readonly OmegaProject omegaProject;
        /// <summary>
        /// Device last handled by MoveDevice. The shadow and half-opacity effects read this field
        /// instead of taking a parameter, so it has to be assigned before they run.
        /// </summary>
        private ProductViewModel existingProduct;
        /// <summary>
        /// One-shot timer that ends a highlight effect. CreateShadowTimer replaces it for each new
        /// effect, and Timer_Elapsed restores the icons that were marked.
        /// </summary>
        private Timer shadowTimer;
        /// <summary>
        /// Products whose shadow or opacity was changed by a highlight effect. The list is created
        /// lazily, and Timer_Elapsed resets shadow 0 and opacity 1 on every entry in it.
        /// </summary>
        private List<ProductViewModel> alteredProducts;
        /// <summary>
        /// Device being placed by AddDeviceToMap when the drop point falls inside a zone. Its
        /// shadow is raised when it enters and cleared when the timer fires.
        /// </summary>
        private ProductViewModel addedProduct;
        private BitmapImage plan;
        /// <summary>
        /// Items currently selected on the plan. UpdateSelectedItemOnFloor adds and removes
        /// entries, and UnselectItems empties the list after resetting each entry's flags.
        /// </summary>
        private IList<SelectableItem> selectedItems = new List<SelectableItem>();

        /*************************************************************************************************************/
        #region ATTRIBUTES
        public string Name { get { return name; } set { if (name != value) { name = value; OnPropertyChanged("Name"); } } }
        public int Id { get { return id; } set { if (id != value) { id = value; OnPropertyChanged("Id"); } } }
        public string Description { get { return description; } set { if (description != value) { description = value; OnPropertyChanged("Description"); } } }
        /// <summary>
        /// Notifies only when a different image instance is assigned. InitFloorProperties writes
        /// the backing field directly, so loading the plan during construction raises no change
        /// notification.
        /// </summary>
        public BitmapImage Plan
        {
            get { return plan; }
            set
            {
                if (!Equals(plan, value))
                {
                    plan = value;
                    OnPropertyChanged(nameof(Plan));
                }
            }
        }
        public Welsaria.Omega.Core.Model.Domain Floor { get { return floor; } set { floor = value; OnPropertyChanged("floor"); } }
        /*************************************************************************************************************/
        public IList<SelectableItem> SelectedItems { get { return selectedItems; } set { if (!Equals(selectedItems, value)) { selectedItems = value; OnPropertyChanged("SelectedItems"); } } }
        /*************************************************************************************************************/
        public bool AlertPlanSmaller { get; set; }
        /*************************************************************************************************************/
        public ObservableCollection<ZoneViewModel> Zones { get { return zones; } }
        public ZoneViewModel SelectedZone { get { return selectedZone; } set { if (selectedZone != value) { selectedZone = value; OnPropertyChanged("SelectedZone"); } } }
        /*************************************************************************************************************/
        public ObservableCollection<ProductViewModel> Products { get; }
        public ProductViewModel SelectedProduct { get { return selectedProduct; } set { if (selectedProduct != value) { selectedProduct = value; OnPropertyChanged("SelectedProduct"); } } }
        /*************************************************************************************************************/
        public ObservableCollection<LinkViewModel> Links { get; }
        public LinkViewModel SelectedLink { get { return selectedLink; } set { if (selectedLink != value) { selectedLink = value; OnPropertyChanged("SelectedLink"); } } }
        public ChannelViewModel SelectedLinkMember { get { return selectedLinkMember; } set { if (selectedLinkMember != value) { selectedLinkMember = value; OnPropertyChanged("SelectedLinkMember"); } } }
        /*************************************************************************************************************/
        public double SelectedOpacityForFloor { get { return selectedOpacityForFloor; } set { if (selectedOpacityForFloor != value) { selectedOpacityForFloor = value; OnPropertyChanged("SelectedOpacityForFloor"); } } }
        public double SelectedLinkOpacityForFloor { get { return selectedLinkOpacityForFloor; } set { if (selectedLinkOpacityForFloor != value) { selectedLinkOpacityForFloor = value; OnPropertyChanged("SelectedLinkOpacityForFloor"); } } }

        /*************************************************************************************************************/
        public double Zoom { get { return zoom; } set { if (Math.Abs(zoom - value) > 0.001) { zoom = value; OnPropertyChanged("Zoom"); } } }
        /// <summary>
        /// The offsets compare exactly, so any different value notifies and triggers a UI-state
        /// save through the handler.
        /// </summary>
        public double HorizontalOffset { get { return horizontalOffset; } set { if (!horizontalOffset.Equals(value)) { horizontalOffset = value; OnPropertyChanged("HorizontalOffset"); } } }
        public double VerticalOffset { get { return verticalOffset; } set { if (!verticalOffset.Equals(value)) { verticalOffset = value; OnPropertyChanged("VerticalOffset"); } } }

        #endregion ATTRIBUTES
        /*************************************************************************************************************/

        public bool IsNewPlan { get; set; }

        /*************************************************************************************************************/
        public FloorViewModel(Welsaria.Omega.Core.Model.Domain domFloor, OmegaProject omegaProject, bool newPlan = false)
        {
            this.omegaProject = omegaProject;
            zones = new ObservableCollection<ZoneViewModel>();
            Products = new ObservableCollection<ProductViewModel>();
            // The three collections start empty here. They are filled only by
            // UpdateProductsAndLinks or by later edits, not by the constructor.
            Links = new ObservableCollection<LinkViewModel>();

            // The core domain is stored before InitFloorProperties and GetFloorUiState run,
            // because both read it; GetFloorUiState also uses its id as the blob key.
            floor = domFloor;
            IsNewPlan = newPlan;

            InitFloorProperties();
            GetFloorUiState();

            // The handler is attached only after the saved view state has been restored. The
            // restoring setters therefore raise PropertyChanged without immediately writing the
            // same state back to the project blob.
            PropertyChanged += FloorViewModel_PropertyChanged;
        }

        /*************************************************************************************************************/
        private void InitFloorProperties()
        {
            // A null domain skips loading and leaves the name, id, description and plan at their
            // defaults.
            if (floor != null)
            {
                try
                {
                    Name = floor.Name;
                    Id = floor.Id;
                    Description = floor.Description;
                    // Image bytes are converted into a bitmap. A failure here or in the reads
                    // above is logged and shown in a modal dialog, and construction continues with
                    // whatever was assigned before the failure.
                    plan = floor.GetImage().ByteArrayToBitmapImage();
                }
                catch (Exception e)
                {
                    logger.Error(e);
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.tittleDatabaseExtractionError, true,
                        Resources_Design.msgDatabaseExtractionFloorError, DialogButtons.Ok, DialogIcon.Alert);
                }
            }
        }

        /*************************************************************************************************************/
        private void FloorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change to zoom, either scroll offset or either opacity saves the floor's whole
            // view state, so each such setter call costs one blob write.
            if (e.PropertyName == "HorizontalOffset" || e.PropertyName == "VerticalOffset" || e.PropertyName == "SelectedOpacityForFloor" || e.PropertyName == "SelectedLinkOpacityForFloor" || e.PropertyName == "Zoom")
            {
                SetFloorUiState();
            }
            if (e.PropertyName == "SelectedLinkOpacityForFloor")
            {
                // Link opacity is also pushed onto every link view model. The loop runs over a
                // copy of Links.
                Links.ToList().ForEach(l => { l.Opacity = SelectedLinkOpacityForFloor; });
            }
        }

        /*************************************************************************************************************/
        public void UpdateProductsAndLinks()
        {
            // The stopwatch only feeds the console timing line at the end and has no effect on the
            // result.
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            // Floor-level devices are built first, then zones and sub-zones with their own
            // products. Links come last, because LinkHelper resolves their members against the
            // full product set returned by GetAllProducts.
            UpdateFloorProducts();

            if (floor.GetChildren().Count != 0)
            {
                foreach (var child in floor.GetChildren())
                {
                    // Only children of ZONE type become floor zones, and only their SUBZONE
                    // children become sub-zones. Deeper descendants are not read here.
                    if (child.DomainType == DomainType.ZONE)
                    {
                        var zone = new ZoneViewModel(child);
                        // Each zone is filled through UpdateZone before it joins the collection.
                        // Each sub-zone gets ParentZone set before its own UpdateZone call, so it
                        // knows its container while it is being filled.
                        zone.UpdateZone(this, false);
                        zones.Add(zone);

                        foreach (var subchild in child.GetChildren())
                        {
                            if (subchild.DomainType == DomainType.SUBZONE)
                            {
                                var subzone = new ZoneViewModel(subchild) { ParentZone = zone };
                                subzone.UpdateZone(this, false);
                                zone.SubZones.Add(subzone);
                            }
                        }
                    }
                }
            }

            InitializeLinks();
            stopWatch.Stop();
            Console.WriteLine(@"== FloorVM.UpdateProductsAndLinks for {0}: {1} ms", Name, stopWatch.ElapsedMilliseconds);
        }

        /*************************************************************************************************************/
        private void InitializeLinks()
        {
            // The floor itself is passed as the only floor in the list, together with all products
            // of the floor, its zones and its sub-zones.
            LinkHelper.InitializeLinks(floor, GetAllProducts(), new List<FloorViewModel>() { this });
        }

        /*************************************************************************************************************/
        public ObservableCollection<ProductViewModel> GetAllProducts()
        {
            // Starts from the live Products collection. With no zones, that same collection is
            // returned. Otherwise each Union builds a new collection without duplicates in floor,
            // zone, sub-zone order: floor products A, zone products B and sub-zone products C give
            // a new collection A, B, C.
            var products = Products;
            foreach (var zone in Zones)
            {
                products = new ObservableCollection<ProductViewModel>(products.Union(zone.Products));
                foreach (var subzone in zone.SubZones)
                {
                    products = new ObservableCollection<ProductViewModel>(products.Union(subzone.Products));
                }
            }
            return products;
        }

        /*************************************************************************************************************/
        private void UpdateFloorProducts()
        {
            // Bus devices become Device-type products and power devices become Load-type products.
            // Both are appended to the floor-level Products list with no parent zone.
            if (floor.GetBusDevices().Count > 0)
            {
                foreach (var busDevice in floor.GetBusDevices())
                {
                    var product = new ProductViewModel();
                    product.UpdateProductFromCore(busDevice, ProductType.Device, floor);
                    Products.Add(product);
                }
            }
            if (floor.GetPowerDevices().Count > 0)
            {
                foreach (var powerDevice in floor.GetPowerDevices())
                {
                    var product = new ProductViewModel();
                    product.UpdateProductFromCore(powerDevice, ProductType.Load, floor);
                    Products.Add(product);
                }
            }
        }

        /*************************************************************************************************************/

        public ZoneViewModel AddNewZone(double x, double y, double width, double height)
        {
            // Rectangle corners are listed clockwise from the top-left corner. For example, x 10,
            // y 20, width 30 and height 40 give (10,20), (40,20), (40,60) and (10,60).
            var points = new List<Point>()
            {
                new Point(x, y),
                new Point(x + width, y),
                new Point(x + width, y + height),
                new Point(x, y + height)
            };
            return AddNewZone(x, y, width, height, points, ZoneShapeType.Rectangle);
        }

        /*************************************************************************************************************/

        public ZoneViewModel AddNewZone(IList<Point> points)
        {
            // A polygon's geometry exists only in its point list, so the rectangle origin and size
            // are passed as zero.
            return AddNewZone(0, 0, 0, 0, points, ZoneShapeType.Polygon);
        }

        /*************************************************************************************************************/

        private ZoneViewModel AddNewZone(double x, double y, double width, double height, IList<Point> points, ZoneShapeType shape, bool fromCopy = false)
        {
            // The core child domain is created before validation so the new zone has an id to
            // carry. If the outline is rejected, that child is deleted again and null is returned.
            var newFillCoreDomain = Welsaria.Omega.Core.Design.DomainDesigner.CreateChild(Floor, "zone");

            // The view model is created selected and editable, and it is tied to the new core
            // domain through Zone and Id.
            var newFill = new ZoneViewModel(null)
            {
                ShapeType = shape,
                IsSelected = true,
                CanEdit = true,
                Name = "zone",
                Id = newFillCoreDomain.Id,
                Zone = newFillCoreDomain
            };
            // Zero displacement sends the check through the create-or-resize path, which also
            // rejects outlines that cut through the zone's own sub-zones. With fromCopy,
            // validation is skipped entirely.
            if (RepositionZoneIfPossible(newFill, x, y, width, height, points, 0, 0, fromCopy))
            {
                // Naming happens after the reposition, which may already have attached the zone to
                // a parent zone. ComputeNextZoneName therefore sees the zone's final type and
                // chooses room or sub-zone numbering accordingly.
                newFill.UpdateAndSaveName(ComputeNextZoneName(newFill));
                UpdateSelectedItemOnFloor(newFill);
                // Creating a zone clears the project's create-zone-first flag, so AddDeviceToMap
                // no longer shows that warning.
                if (omegaProject.Project.CreateZoneFirstWarning)
                {
                    omegaProject.Project.CreateZoneFirstWarning = false;
                }
                return newFill;
            }
            Welsaria.Omega.Core.Design.DomainDesigner.DeleteChild(Floor, newFillCoreDomain);
            return null;
        }

        /*************************************************************************************************************/

        public string ComputeNextZoneName(ZoneViewModel newZone, string currentName = "")
        {
            // The index starts at 1 and ends one past the highest number found after the default
            // prefix, regardless of gaps. With "<room> 1" and "<room> 4" the result is "<room> 5".
            // The substring keeps the separating space, which int.TryParse accepts as leading
            // white space. Names with other text after the prefix do not parse and are ignored.
            var index = 1;
            var nextGuessName = "";

            switch (newZone.Type)
            {
                case ZoneType.Zone:
                    foreach (var zone in Zones)
                    {
                        int n;
                        if (zone.Name.StartsWith(Resources_Design.defaultRoomName) && int.TryParse(zone.Name.Substring(Resources_Design.defaultRoomName.Length), out n) && n >= index)
                        {
                            index = n + 1;
                        }
                    }
                    nextGuessName = Resources_Design.defaultRoomName + " " + index;
                    break;
                case ZoneType.SubZone:


                    // A sub-zone keeps an existing custom name. Only an empty name, or one
                    // matching the floor-level default pattern (room prefix, one white-space
                    // character, digits), is replaced. "Kitchen" is returned unchanged, while
                    // "<room> 3" moved into a zone becomes the next default sub-zone name.
                    if (currentName != "" && !((Regex.Match(currentName, "^" + Resources_Design.defaultRoomName + @"\s\d+$")).Success)) return currentName;


                    // Sub-zone numbering scans only the siblings under the same parent zone, so
                    // two parent zones can each contain a sub-zone with the first default number.
                    // ParentZone must already be set.
                    foreach (var zone in newZone.ParentZone.SubZones)
                    {
                        int n;
                        if (zone.Name.StartsWith(Resources_Design.defaultZoneName) && int.TryParse(zone.Name.Substring(Resources_Design.defaultZoneName.Length), out n) && n >= index)
                        {
                            index = n + 1;
                        }
                    }
                    nextGuessName = Resources_Design.defaultZoneName + " " + index;
                    break;
            }
            return nextGuessName;
        }

        public string ComputeNextProductName(string category)
        {
            // A null category is treated as empty. An empty prefix matches every name, so the
            // trailing number of any product counts toward the index.
            if (category == null) category = string.Empty;
            var index = 1;
            var nextGuessName = category + " 1";

            // Floor, zone and sub-zone products are gathered into one list. Duplicates are kept,
            // which does not change the highest number found.
            var allProducts = Products.ToList();
            if (Zones != null)
            {
                foreach (var zone in Zones)
                {
                    allProducts.AddRange(zone.Products);
                    if (zone.SubZones != null)
                    {
                        foreach (var subZone in zone.SubZones)
                        {
                            allProducts.AddRange(subZone.Products);
                        }
                    }
                }
            }

            foreach (var product in allProducts)
            {
                if (product.Name != null)
                {
                    int n;
                    // Only the text after the last space is parsed. With "Dimmer 1" and "Dimmer 3"
                    // present and category "Dimmer", the index ends at 4 and the result is "Dimmer
                    // 4". A plain "Dimmer" has no number, does not parse and is skipped. The order
                    // of the names does not matter.
                    if (product.Name.StartsWith(category) && int.TryParse(product.Name.Split(' ').Last(), out n) && n >= index)
                    {
                        index = n + 1;
                        nextGuessName = category + " " + index;
                    }
                }
                else
                {
                    // A product without a name sets the guess to "device". A later matching
                    // product in the list overwrites that guess again.
                    nextGuessName = "device";
                }
            }

            return nextGuessName;
        }



        /*************************************************************************************************************/

        public bool MoveZoneIfPossible(ZoneViewModel zone, double displacementX, double displacementY, bool fromCopy = false, bool moveZoneContent = true)
        {
            // Every vertex is shifted by the displacement. Rectangles also shift their origin,
            // while polygons get X and Y zero because their geometry is only the point list. For
            // example, a rectangle at (10,20) moved by (5,-3) gets origin (15,17), and each corner
            // moves the same way.
            var futurePoints = new List<Point>();
            foreach (var point in zone.Points)
            {
                futurePoints.Add(new Point(point.X + displacementX, point.Y + displacementY));
            }
            var futureX = zone.ShapeType == ZoneShapeType.Rectangle ? zone.X + displacementX : 0;
            var futureY = zone.ShapeType == ZoneShapeType.Rectangle ? zone.Y + displacementY : 0;

            // The current width and height are kept. The displacement is passed on so that
            // contained products, sub-zones and link nodes are translated along with the zone.
            return RepositionZoneIfPossible(zone, futureX, futureY, zone.Width, zone.Height, futurePoints, displacementX, displacementY, fromCopy, moveZoneContent);
        }

        /*************************************************************************************************************/

        public void ResizeZoneIfPossible(ZoneViewModel zone, IList<Point> points)
        {
            // Zero displacement means contained products, sub-zones and link nodes stay where they
            // are. Only membership and hierarchy are recomputed against the new outline, and no
            // result is returned to the caller.
            RepositionZoneIfPossible(zone, 0, 0, 0, 0, points, 0, 0);
        }

        /*************************************************************************************************************/

        public void ResizeZoneIfPossible(ZoneViewModel zone, double x, double y, double width, double height)
        {
            // The rectangle is rebuilt clockwise from its top-left corner, the same way as when a
            // zone is created, so the outline and the origin-and-size fields stay consistent.
            var points = new List<Point>()
            {
                new Point(x, y),
                new Point(x + width, y),
                new Point(x + width, y + height),
                new Point(x, y + height)
            };
            RepositionZoneIfPossible(zone, x, y, width, height, points, 0, 0);
        }

        /*************************************************************************************************************/

        private bool RepositionZoneIfPossible(ZoneViewModel zone, double x, double y, double width, double height,
                                              IList<Point> points, double displacementX, double displacementY, bool fromCopy = false, bool moveZoneContent = true)
        {
            // With fromCopy, the outline is accepted without checks and only products and
            // sub-zones are translated. Link nodes, product and sub-zone membership, and the
            // zone's own parent are left as the copy set them.
            var isRepositionPossible = fromCopy;
            if (!fromCopy)
            {
                isRepositionPossible = IsRepositionPossible(zone, points, displacementX, displacementY);
            }

            if (isRepositionPossible)
            {
                // With moveZoneContent false, only the geometry changes. Products, sub-zones,
                // links and parents are not touched.
                if (moveZoneContent)
                {
                    // Content is translated before the outline changes, because
                    // CompensateLinkNodesForOriginDisplacement tests link positions against the
                    // zone's old points.
                    CompensateProductsForOriginDisplacement(zone, displacementX, displacementY);
                    CompensateSubZonesForOriginDisplacement(zone, displacementX, displacementY);
                    if (!fromCopy)
                    {
                        CompensateLinkNodesForOriginDisplacement(zone, displacementX, displacementY);
                        // The membership steps run in this order: pull in floor products and floor
                        // zones that now fall inside, push out products and sub-zones that now
                        // fall outside, and finally re-evaluate the zone's own parent from the new
                        // outline.
                        IncorporateProductsIncludedInZone(zone, points);
                        IncorporateFloorLevelZonesAsSubZones(zone, points);
                        LiberateProductsThatAreNoLongerIncluded(zone, points);
                        LiberateSubZonesThatAreNoLongerIncluded(zone, points);
                        UpdateZoneHierarchy(zone, points);
                    }
                }
                // Geometry is applied last, after every check and move that still needs the old
                // points.
                PerformActualZoneReposition(zone, x, y, width, height, points);
            }
            return isRepositionPossible;
        }

        /*************************************************************************************************************/

        private bool IsRepositionPossible(ZoneViewModel zone, IList<Point> points, double displacementX, double displacementY)
        {
            // An outline that crosses any other floor zone produces no parent at all, and the
            // reposition is rejected.
            ZoneViewModel parentZone;
            FloorViewModel parentFloor;
            FindCandidateForParentDomain(zone, points, out parentFloor, out parentZone);

            if (parentFloor == null && parentZone == null)
            {
                return false;
            }

            // The two branches are separate checks. A floor parent requires that the new outline
            // absorbs only childless floor zones. A zone parent requires that the moved zone fits
            // beside its siblings.
            if (parentFloor != null)
            {
                if (!IsRepositionPossibleOnFloor(zone, points, displacementX, displacementY))
                {
                    return false;
                }
            }
            if (parentZone != null)
            {
                if (!IsRepositionPossibleInZone(zone, points, parentZone))
                {
                    return false;
                }
            }

            // Zero displacement is the create-or-resize case. Sub-zones do not move with the
            // outline then, so an outline that now cuts through any of them is refused. Moves skip
            // this check because sub-zones travel with the zone.
            if (displacementX == 0 && displacementY == 0)
            {
                foreach (var subZone in zone.SubZones)
                {
                    if (DesignZoneHelper.PointCollectionsOverlap(points, subZone.Points))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /*************************************************************************************************************/

        private bool IsRepositionPossibleOnFloor(ZoneViewModel zone, IList<Point> points, double displacementX,
                                                 double displacementY)
        {
            // Floor zones whose first vertex lies inside the new outline would become sub-zones.
            // Any of them that already has sub-zones is refused, which keeps nesting at two
            // levels.
            var futureSubZones = FindFutureSubZones(zone, points);
            foreach (var futureSubZone in futureSubZones)
            {
                if (futureSubZone.SubZones.Any())
                {
                    return false;
                }
            }

            // Zones about to be absorbed must not overlap the zone's existing sub-zones, after
            // those sub-zones are translated by the same displacement the zone receives.
            if (!DesignZoneHelper.AreAreaSetsEntirelyDisjoint(
                        futureSubZones.Select(fsz => fsz.Points),
                        DesignZoneHelper.MassTranslate(
                                zone.SubZones.Select(sz => sz.Points),
                                displacementX,
                                displacementY))
                )
            {
                return false;
            }

            return true;
        }

        /*************************************************************************************************************/

        private static bool IsRepositionPossibleInZone(ZoneViewModel zone, IList<Point> points,
                                                       ZoneViewModel futureParentZone)
        {
            // A zone that has sub-zones cannot itself become a sub-zone, which again keeps nesting
            // at two levels.
            if (zone.SubZones.Any())
            {
                return false;
            }

            // The new outline must stay clear of the future parent's other sub-zones. The zone
            // itself is excluded, so moving within its current parent does not collide with its
            // own old outline.
            if (!DesignZoneHelper.AreAreaSetsEntirelyDisjoint(
                        futureParentZone.SubZones.Where(sz => sz != zone).Select(sz => sz.Points),
                        new[] { points })
                )
            {
                return false;
            }

            return true;
        }

        /*************************************************************************************************************/

        private void FindCandidateForParentDomain(ZoneViewModel zone, IList<Point> futurePoints,
                                                  out FloorViewModel parentFloor, out ZoneViewModel parentZone)
        {
            // Only floor-level zones are scanned, in collection order. The first candidate the
            // outline crosses returns both outputs null. The first candidate containing the
            // outline's first vertex becomes the parent zone. Otherwise the floor is the parent.
            // Containment is judged by the first vertex alone.
            parentFloor = null;
            parentZone = null;
            foreach (var candidateZone in Zones)
            {
                if (candidateZone != zone)
                {
                    if (DesignZoneHelper.PointCollectionsOverlap(candidateZone.Points, futurePoints))
                    {
                        return;
                    }

                    // An empty point list never matches a parent zone, so it falls through to the
                    // floor as parent.
                    if (futurePoints.Any() && DesignZoneHelper.PointCollectionContainsPoint(candidateZone.Points, futurePoints[0]))
                    {
                        parentZone = candidateZone;
                        return;
                    }
                }
            }

            parentFloor = this;
        }

        /*************************************************************************************************************/

        private IList<ZoneViewModel> FindFutureSubZones(ZoneViewModel zone, IList<Point> futurePoints)
        {
            // Containment is judged by each candidate's first vertex only. The zone itself and
            // zones without points are skipped.
            var sz = new List<ZoneViewModel>();

            foreach (var zt in Zones)
            {
                if (zt != zone && zt.Points.Any() && DesignZoneHelper.PointCollectionContainsPoint(futurePoints, zt.Points[0]))
                {
                    sz.Add(zt);
                }
            }
            return sz;
        }

        /*************************************************************************************************************/

        private void CompensateProductsForOriginDisplacement(ZoneViewModel zone, double displacementX,
                                                             double displacementY)
        {
            // Zero displacement leaves products where they are. Otherwise the products of the zone
            // and of each sub-zone shift by the same amount and are saved back to the same parent,
            // which only persists their new map position.
            if (displacementX != 0 || displacementY != 0)
            {
                foreach (var product in zone.Products)
                {
                    product.X += displacementX;
                    product.Y += displacementY;
                    SaveProductInZone(product, zone);
                }
                foreach (var subZone in zone.SubZones)
                {
                    foreach (var product in subZone.Products)
                    {
                        product.X += displacementX;
                        product.Y += displacementY;
                        SaveProductInZone(product, subZone);
                    }
                }
            }
        }

        /*************************************************************************************************************/

        private void CompensateSubZonesForOriginDisplacement(ZoneViewModel zone, double displacementX,
                                                             double displacementY)
        {
            // Rectangles move by their origin, and polygons move by rewriting each vertex. The
            // point collection is refreshed in both cases so the drawn outline follows.
            if (displacementX != 0 || displacementY != 0)
            {
                foreach (var subZone in zone.SubZones)
                {
                    if (subZone.ShapeType == ZoneShapeType.Rectangle)
                    {
                        subZone.X += displacementX;
                        subZone.Y += displacementY;
                    }
                    else if (subZone.ShapeType == ZoneShapeType.Polygon)
                    {
                        for (var i = 0; i < subZone.Points.Count; ++i)
                        {
                            subZone.Points[i] = new Point(
                                    subZone.Points[i].X + displacementX,
                                    subZone.Points[i].Y + displacementY);
                        }
                    }
                    subZone.UpdatePointsCollection();
                }
            }
        }

        /*************************************************************************************************************/

        private void CompensateLinkNodesForOriginDisplacement(ZoneViewModel zone, double displacementX, double displacementY)
        {
            // Every floor link whose node lies inside the zone's current outline, which has not
            // moved yet, is shifted by the same amount. Its node is then saved in the floor's core
            // model.
            if (displacementX != 0 || displacementY != 0)
            {
                foreach (var link in Links)
                {
                    if (DesignZoneHelper.PointCollectionContainsPoint(zone.Points, new Point(link.X, link.Y)))
                    {
                        link.X += displacementX;
                        link.Y += displacementY;
                        link.UpdateLinkNode(Floor);
                    }
                }
            }
        }

        /*************************************************************************************************************/

        private void IncorporateProductsIncludedInZone(ZoneViewModel zone, IList<Point> points)
        {
            // Matches are collected first and removed afterwards, because removing from Products
            // while enumerating it would break the enumeration. Each matching floor product is
            // moved into the zone in both the view model and the core model.
            var productsToRemove = new List<ProductViewModel>();

            foreach (var product in Products)
            {
                if (DesignZoneHelper.PointCollectionContainsPoint(points, new Point(product.X, product.Y)))
                {
                    productsToRemove.Add(product);
                }
            }
            foreach (var productToRemove in productsToRemove)
            {
                Products.Remove(productToRemove);
                SaveProductInZone(productToRemove, zone);
            }

            // Products of other floor zones that fall inside the new outline are candidates as
            // well. Only those whose Parent is null or not of Zone type are transferred.
            foreach (var zoneForLoop in Zones)
            {
                if (zoneForLoop != zone)
                {
                    productsToRemove.Clear();
                    foreach (var product in zoneForLoop.Products)
                    {
                        if (DesignZoneHelper.PointCollectionContainsPoint(points, new Point(product.X, product.Y)))
                        {
                            productsToRemove.Add(product);
                        }
                    }
                    foreach (var productToRemove in productsToRemove)
                    {
                        if (productToRemove.Parent == null || productToRemove.Parent.Type != ZoneType.Zone)
                        {
                            zoneForLoop.Products.Remove(productToRemove);
                            SaveProductInZone(productToRemove, zone);
                        }
                    }
                }
            }
        }

        /*************************************************************************************************************/

        private void IncorporateFloorLevelZonesAsSubZones(ZoneViewModel zone, IList<Point> points)
        {
            // Each absorbed floor zone becomes a sub-zone in the view model and in the core model.
            // It is renamed with its current name passed in, so custom names survive and default
            // room names switch to the next sub-zone default.
            var futureSubZones = FindFutureSubZones(zone, points);
            foreach (var futureSubZone in futureSubZones)
            {
                futureSubZone.Type = ZoneType.SubZone;
                if (zone.ParentZone != null)
                {
                    zone.ParentZone.SubZones.Remove(zone);
                }
                futureSubZone.ParentZone = zone;
                zone.SubZones.Add(futureSubZone);
                Zones.Remove(futureSubZone);

                Welsaria.Omega.Core.Design.DomainDesigner.MoveInto(futureSubZone.Zone, zone.Zone);

                futureSubZone.UpdateAndSaveName(ComputeNextZoneName(futureSubZone, futureSubZone.Name));
            }
        }

        /*************************************************************************************************************/

        private void LiberateProductsThatAreNoLongerIncluded(ZoneViewModel zone, IList<Point> points)
        {
            // Products whose position now lies outside the outline move to the zone's parent zone
            // if it has one. Otherwise they go back to the floor list, and the core device is
            // moved accordingly.
            var productsToRemove = new List<ProductViewModel>();
            foreach (var product in zone.Products)
            {
                if (!DesignZoneHelper.PointCollectionContainsPoint(points, new Point(product.X, product.Y)))
                {
                    productsToRemove.Add(product);
                }
            }
            foreach (var productToRemove in productsToRemove)
            {
                zone.Products.Remove(productToRemove);
                if (zone.ParentZone != null)
                {
                    SaveProductInZone(productToRemove, zone.ParentZone);
                }
                else
                {
                    SaveProductInFloor(productToRemove);
                }
            }
        }

        /*************************************************************************************************************/

        private void LiberateSubZonesThatAreNoLongerIncluded(ZoneViewModel zone, IList<Point> points)
        {
            // A sub-zone whose first vertex now falls outside the outline becomes a floor-level
            // zone again, both in the view model and in the core hierarchy.
            var subZonesToRemove = new List<ZoneViewModel>();
            foreach (var subZone in zone.SubZones)
            {
                if (!DesignZoneHelper.PointCollectionContainsPoint(points, subZone.Points[0]))
                {
                    subZonesToRemove.Add(subZone);
                }
            }
            foreach (var subZoneToRemove in subZonesToRemove)
            {
                subZoneToRemove.Type = ZoneType.Zone;
                subZoneToRemove.ParentZone = null;
                zone.SubZones.Remove(subZoneToRemove);
                Zones.Add(subZoneToRemove);

                Welsaria.Omega.Core.Design.DomainDesigner.MoveInto(subZoneToRemove.Zone, Floor);
            }
        }

        /*************************************************************************************************************/

        private void UpdateZoneHierarchy(ZoneViewModel zone, IList<Point> points)
        {
            // The parent is recomputed from the final outline after the membership changes above.
            FloorViewModel parentFloor;
            ZoneViewModel parentZone;
            FindCandidateForParentDomain(zone, points, out parentFloor, out parentZone);

            // Entering a zone other than the current parent turns this zone into a sub-zone. It is
            // detached from its old parent zone, or from the floor list, before being attached to
            // the new parent.
            if ((parentZone != null) && (parentZone != zone.ParentZone))
            {
                zone.Type = ZoneType.SubZone;
                if (zone.ParentZone != null)
                {
                    zone.ParentZone.SubZones.Remove(zone);
                }
                else
                {
                    Zones.Remove(zone);
                }
                zone.ParentZone = parentZone;
                parentZone.SubZones.Add(zone);

                DomainDesigner.MoveInto(zone.Zone, parentZone.Zone);
                return;
            }

            // Landing on bare floor turns a sub-zone back into a floor zone. A zone that is
            // already of Zone type is left unchanged.
            if ((parentFloor != null) && (zone.Type != ZoneType.Zone))
            {
                zone.Type = ZoneType.Zone;
                if (zone.ParentZone != null)
                {
                    zone.ParentZone.SubZones.Remove(zone);
                }
                zone.ParentZone = null;
                parentFloor.Zones.Add(zone);

                DomainDesigner.MoveInto(zone.Zone, parentFloor.Floor);
            }
        }

        /*************************************************************************************************************/

        private void PerformActualZoneReposition(ZoneViewModel zone, double x, double y, double width, double height,
                                                 IList<Point> points)
        {
            // Rectangles take the new origin and size, and polygons take the new vertex list. Any
            // other shape type only refreshes its point collection.
            if (zone.ShapeType == ZoneShapeType.Rectangle)
            {
                zone.Width = width;
                zone.Height = height;
                zone.X = x;
                zone.Y = y;
            }
            else if (zone.ShapeType == ZoneShapeType.Polygon)
            {
                zone.SetPoints(points);
            }
            zone.UpdatePointsCollection();
        }

        /*************************************************************************************************************/
        /*************************************************************************************************************/

        public static void RemoveSubzone(ObservableCollection<ZoneViewModel> zones, ZoneViewModel selectedSubzoneToRemove)
        {
            // Removes the sub-zone from the first floor zone that lists it and then stops. Nothing
            // happens when no zone lists it.
            foreach (ZoneViewModel zone in zones)
            {
                if (zone.SubZones.Contains(selectedSubzoneToRemove))
                {
                    zone.SubZones.Remove(selectedSubzoneToRemove);
                    return;
                }
            }
        }

        public void DeleteZone(ZoneViewModel selectedZoneToRemove)
        {
            // Link memberships of the zone's products, and of each sub-zone's products, are
            // removed first, while the zone still lists those products.
            RemoveLinskInZone(selectedZoneToRemove);

            if (selectedZoneToRemove.SubZones.Count > 0)
            {
                foreach (var subzone in selectedZoneToRemove.SubZones)
                {
                    RemoveLinskInZone(subzone);
                }
            }

            // A zone missing from the floor list is treated as a sub-zone. It is removed from its
            // parent's list, then the parent's and the sub-zone's core domains are looked up by id
            // among all floor descendants, and the child is deleted, returning at once. On that
            // path the floor list and the selection are left unchanged.
            if (!zones.Contains(selectedZoneToRemove))
            {
                RemoveSubzone(zones, selectedZoneToRemove);
                foreach (var samostatnyDomain in Welsaria.Omega.Core.Design.DomainDesigner.GetAllChildren(floor))
                {
                    if (selectedZoneToRemove.ParentZone != null)
                    {
                        if (samostatnyDomain.Id == selectedZoneToRemove.ParentZone.Id)
                        {
                            foreach (var samostatnaZona in Welsaria.Omega.Core.Design.DomainDesigner.GetAllChildren(floor))
                            {
                                if (samostatnaZona.Id == selectedZoneToRemove.Id)
                                {
                                    Welsaria.Omega.Core.Design.DomainDesigner.DeleteChild(samostatnyDomain, samostatnaZona);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            zones.Remove(selectedZoneToRemove);
            UpdateSelectedItemOnFloor(null);

            // For a floor zone, the core child is found by id among the floor's descendants and
            // deleted from the floor domain. The first match ends the search.
            foreach (var samostatnyDomain in Welsaria.Omega.Core.Design.DomainDesigner.GetAllChildren(floor))
            {
                if (samostatnyDomain.Id == selectedZoneToRemove.Id)
                {
                    Welsaria.Omega.Core.Design.DomainDesigner.DeleteChild(floor, samostatnyDomain);
                    return;
                }
            }
        }

        /*************************************************************************************************************/
        private void RemoveLinskInZone(ZoneViewModel selectedZoneToRemove)
        {
            // For each product and each link, at most one member is removed: the first channel
            // whose parent device appears in the link. The member is selected first because
            // RemoveLinkMember deletes the whole link when it is selected as the only member of
            // its direction. Links is copied because links may be removed.
            foreach (var productVM in selectedZoneToRemove.Products)
            {
                foreach (var link in Links.ToList())
                {
                    foreach (var channel in productVM.Channels)
                    {
                        var linkMemberVMToRemove = link.Members.FirstOrDefault(m => m.ParentDevice == channel.ParentDevice);
                        if (linkMemberVMToRemove != null)
                        {
                            UnSelectAllLink();
                            UpdateSelectedLinkMember(linkMemberVMToRemove, link);
                            RemoveLinkMember(linkMemberVMToRemove, link);
                            UnSelectAllLink();
                            break;
                        }
                    }
                }
            }
        }

        /*************************************************************************************************************/

        public void MoveDevice(ProductViewModel device, double X, double Y)
        {
            // The device is remembered for the highlight effects. Whether it currently has a
            // parent decides whether half-opacity feedback is shown when it ends up on bare floor.
            existingProduct = device;
            bool EnteringInZone = device.Parent != null;
            bool halfOpacity = false;

            device.X = X;
            device.Y = Y;

            // Sub-zones are tested before their parent zone, so the innermost container wins. The
            // first match in collection order ends the search.
            foreach (var zone in Zones)
            {
                foreach (var subZone in zone.SubZones)
                {
                    if (DesignZoneHelper.PointCollectionContainsPoint(subZone.Points, new Point(X, Y)))
                    {
                        // The shadow highlight plays only when the container changes. Moving
                        // within the same zone only persists the new position.
                        if (existingProduct.Parent != subZone)
                        {
                            ShadowWhenDeviceEntersInZone();
                        }
                        SaveProductInZone(device, subZone);
                        return;
                    }
                }

                if (DesignZoneHelper.PointCollectionContainsPoint(zone.Points, new Point(X, Y)))
                {
                    if (existingProduct.Parent != zone)
                    {
                        ShadowWhenDeviceEntersInZone();
                    }
                    SaveProductInZone(device, zone);
                    return;
                }
            }

            // When no zone contains the point, the device goes to the floor list. If it came out
            // of a zone, its icon drops to half opacity until the two-second timer restores it.
            SaveProductInFloor(device);

            if (!halfOpacity & EnteringInZone)
            {
                HalfOpacityOutOfZone();
            }
        }

        /*************************************************************************************************************/

        private void HalfOpacityOutOfZone()
        {
            // Replaces any running timer, sets shadow 0 and opacity 0.5 on the moved device,
            // records the device so it can be restored, and starts the one-shot timer.
            CreateShadowTimer();
            existingProduct.IconRepresentation.Shadow = 0;
            existingProduct.IconRepresentation.ImageOpacity = 0.5;
            if (alteredProducts == null)
            {
                alteredProducts = new List<ProductViewModel>();
            }
            alteredProducts.Add(existingProduct);
            shadowTimer.Elapsed += Timer_Elapsed;
            shadowTimer.Start();
        }

        /*************************************************************************************************************/

        private void ShadowWhenDeviceEntersInZone()
        {
            // Raises the shadow on the moved device at full opacity and on the device being added.
            // The moved device is recorded for restoration, and a fresh two-second timer is
            // started.
            CreateShadowTimer();
            if (existingProduct != null)
            {
                existingProduct.IconRepresentation.Shadow = 1;
                existingProduct.IconRepresentation.ImageOpacity = 1;
                if (alteredProducts == null)
                {
                    alteredProducts = new List<ProductViewModel>();
                }
                alteredProducts.Add(existingProduct);
            }
            if (addedProduct != null)
            {
                addedProduct.IconRepresentation.Shadow = 1;
            }
            shadowTimer.Elapsed += Timer_Elapsed;
            shadowTimer.Start();
        }

        /*************************************************************************************************************/

        private void CreateShadowTimer()
        {
            // A still-running timer is detached and stopped so that an earlier effect cannot end a
            // newer one early. AutoReset false makes the new timer fire once, 2000 ms after Start.
            if (shadowTimer != null && shadowTimer.Enabled)
            {
                shadowTimer.Elapsed -= Timer_Elapsed;
                shadowTimer.Stop();
            }
            shadowTimer = new Timer();
            shadowTimer.AutoReset = false;
            shadowTimer.Interval = 2000;
        }

        /*************************************************************************************************************/

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Clears the shadow of the added device and restores shadow 0 and opacity 1 on every
            // recorded product. The timer is then stopped and this handler detached.
            if (addedProduct != null)
            {
                addedProduct.IconRepresentation.Shadow = 0;
            }
            if (alteredProducts != null && alteredProducts.Any())
            {
                foreach (var prod in alteredProducts)
                {
                    prod.IconRepresentation.Shadow = 0;
                    prod.IconRepresentation.ImageOpacity = 1;
                }
            }
            shadowTimer.Stop();
            shadowTimer.Elapsed -= Timer_Elapsed;
        }

        /*************************************************************************************************************/

        private void SaveProductInZone(ProductViewModel device, ZoneViewModel zone)
        {
            // When the zone changes, the device is detached from its old zone or from the floor
            // list and then re-parented. It is moved into the zone's core domain, given its map
            // position there and appended to the zone's products. Device-type products use the bus
            // device and Load-type products use the power device.
            if (device.Parent == zone)
            {
                // present in same zone, just saving changes in position
                if (device.Type == ProductType.Device)
                {
                    Welsaria.Omega.Core.Design.DeviceDesigner.SetMap(device.Device, device.X, device.Y);
                }

                if (device.Type == ProductType.Load)
                {
                    Welsaria.Omega.Core.Design.DeviceDesigner.SetMap(device.Load, device.X, device.Y);
                }

            }
            else
            {
                // removing from previous parent
                if (device.Parent != null)
                {
                    device.Parent.RemoveDevice(device);
                }
                else
                {
                    Products.Remove(device);
                }
                // adding product in new parent
                device.Parent = zone;
                if (device.Type == ProductType.Device)
                {
                    Welsaria.Omega.Core.Design.DomainDesigner.MoveDevice(zone.Zone, device.Device);
                    Welsaria.Omega.Core.Design.DeviceDesigner.SetMap(device.Device, device.X, device.Y);
                }

                if (device.Type == ProductType.Load)
                {
                    Welsaria.Omega.Core.Design.DomainDesigner.MoveDevice(zone.Zone, device.Load);
                    Welsaria.Omega.Core.Design.DeviceDesigner.SetMap(device.Load, device.X, device.Y);

                }
                zone.Products.Add(device);
            }
        }

        /*************************************************************************************************************/

        private void SaveProductInFloor(ProductViewModel device)
        {
            // A device inside a zone is detached, moved into the floor's core domain and added to
            // the floor list. A device already on the floor skips that step. The map position is
            // persisted in both cases.
            if (device.Parent != null)
            {
                //pokud jinde, musim prvek odstranit z predchoziho mista a vratit ho do puvodniho (floor)
                device.Parent.RemoveDevice(device);
                device.Parent = null;

                if (device.Type == ProductType.Device)
                {
                    Welsaria.Omega.Core.Design.DomainDesigner.MoveDevice(Floor, device.Device);
                }

                if (device.Type == ProductType.Load)
                {
                    Welsaria.Omega.Core.Design.DomainDesigner.MoveDevice(Floor, device.Load);
                }
                Products.Add(device);
            }

            if (device.Type == ProductType.Device)
            {
                Welsaria.Omega.Core.Design.DeviceDesigner.SetMap(device.Device, device.X, device.Y);
            }
            if (device.Type == ProductType.Load)
            {
                Welsaria.Omega.Core.Design.DeviceDesigner.SetMap(device.Load, device.X, device.Y);
            }
        }

        /*************************************************************************************************************/

        public void AddDeviceToMap(ProjectTypeEnum projectType, ProductViewModel device, double X, double Y, bool isZoomOut, bool isEyeChecked, bool fromCopy = false)
        {
            // The position is stored before any check, so the view model keeps the drop point even
            // when the add is cancelled below.
            device.X = X;
            device.Y = Y;

            // The line is created before any check and handed on to AddBusDevice for bus devices.
            // The installation is needed for the controller check.
            var inst = Welsaria.Omega.Core.Design.InstallationDesigner.GetInstallation();
            var line = JaldeMex.Omega.Services.KnxTopology.KnxTopologyManager.CreateLine(0);

            // While the project flag is set, the first drop is refused with a warning and the flag
            // is cleared, so the next drop goes ahead. Creating a zone clears the flag beforehand.
            if (omegaProject.Project.CreateZoneFirstWarning)
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgCreateZoneFirst, true,
                  Resources_Design.titleCreateZoneFirst, DialogButtons.Ok, DialogIcon.Warning);
                omegaProject.Project.CreateZoneFirstWarning = false;
                return;
            }


            // Adding a TP bus device to an installation without a loaded controller asks the user
            // first. No cancels the add. Yes constructs a Controller for the installation and
            // continues; the instance itself is not kept here.
            if (device.ProductModel?.BusType == BusType.TP && (ControllerManager.Load(inst, false) == null))
            {
                bool answer = ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                                Resources_Design.msgAddControler, true, Resources_Design.titleAddController,
                                DialogButtons.YesNo, DialogIcon.Warning) == DialogButtonResult.Yes;

                if (answer == false)
                    return;

                // creating controller
                new Controller(projectType, inst);
            }

            // Sub-zones are checked before their zone, and a successful add returns immediately.
            // The break after a sub-zone only leaves the sub-zone loop, so the parent zone is
            // still tried. The break after a zone leaves the zone loop and falls through to the
            // floor path.
            foreach (var zone in Zones)
            {
                foreach (var subZone in zone.SubZones)
                {
                    if (DesignZoneHelper.PointCollectionContainsPoint(subZone.Points, new Point(X, Y)))
                    {
                        addedProduct = device;
                        ShadowWhenDeviceEntersInZone();
                        if (AddProductToZone(device, line, subZone, fromCopy, isEyeChecked))
                        {
                            return;
                        }
                        break;
                    }
                }
                if (DesignZoneHelper.PointCollectionContainsPoint(zone.Points, new Point(X, Y)))
                {
                    addedProduct = device;
                    ShadowWhenDeviceEntersInZone();
                    if (AddProductToZone(device, line, zone, fromCopy, isEyeChecked))
                    {
                        return;
                    }
                    break;
                }
            }
            // The floor warning applies only when zones exist, no device is on the floor yet and
            // the project flag is set. If a zone or sub-zone already holds a device, the flag is
            // cleared silently. Otherwise the user is warned, the flag is cleared and this drop is
            // cancelled.
            if (Zones.Count > 0 &&
                Products.Count == 0 &&
                omegaProject.Project.CreateDeviceInZoneWarning)
            {
                bool thereIsZoneWithDevice = false;
                foreach (var zneViewModel in Zones)
                {
                    if (zneViewModel.Products.Any())
                    {
                        thereIsZoneWithDevice = true;
                        omegaProject.Project.CreateDeviceInZoneWarning = false;
                        break;
                    }
                    foreach (var subZones in zneViewModel.SubZones)
                    {
                        if (subZones.Products.Any())
                        {
                            thereIsZoneWithDevice = true;
                            omegaProject.Project.CreateDeviceInZoneWarning = false;
                            break;
                        }
                    }
                }
                if (!thereIsZoneWithDevice)
                {
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                        Resources_Design.msgCreateDeviceInZone, true, Resources_Design.titleCreateDeviceInZone,
                        DialogButtons.Ok, DialogIcon.Warning);
                    omegaProject.Project.CreateDeviceInZoneWarning = false;
                    return;
                }
            }



            // For floor placement, a core bus device is created in the floor domain at the drop
            // point unless copying. The name is the catalog short label plus the next free number,
            // the id comes from the core device, and one channel with its description is created
            // per function.
            if (device.Type == ProductType.Device)
            {
                if (!fromCopy)
                {
                    device.Device = AddBusDevice(Floor, device.ProductModel, X, Y, line);
                }

                var responseString = Welsaria.Omega.Core.Library.Catalog.LocalizationManager.ShortLabel(device.Device.Product);
                device.Name = ComputeNextProductName(responseString);

                device.Id = device.Device.Id;

                foreach (var function in device.Device.GetFunctions())
                {
                    var channel = new ChannelViewModel(function, device) { CanShow = !isEyeChecked };
                    device.Channels.Add(channel);
                    device.ChannelsDescription.Add(new ChannelDescriptionViewModel(channel));
                }

                device.InitializeIconRepresentation();
                device.ComputeNumberRowsAndColumns();
            }

            // A load gets a single channel, built from its first function. The name follows the
            // same label-plus-number rule as bus devices.
            if (device.Type == ProductType.Load)
            {
                if (!fromCopy)
                {
                    device.Load = AddPowerDevice(Floor, device.LoadModel, X, Y);
                }
                var responseString = Welsaria.Omega.Core.Library.Catalog.LocalizationManager.ShortLabel(device.Load.Product);
                device.Name = ComputeNextProductName(responseString);

                device.Id = device.Load.Id;

                var channel = new ChannelViewModel(device.Load.GetFunctions().FirstOrDefault(), device) { CanShow = !isEyeChecked };
                device.Channels.Add(channel);
                device.ChannelsDescription.Add(new ChannelDescriptionViewModel(device.Channels.First()));
            }

            // The device ends up as a floor-level product with no parent.
            device.Parent = null;
            Products.Add(device);
        }

        /*************************************************************************************************************/

        private bool AddProductToZone(ProductViewModel device, Line line, ZoneViewModel zone, bool fromCopy, bool isEyeChecked)
        {
            // The zone becomes the parent. Unless copying, the core device is created in the
            // zone's domain at the position already stored on the view model.
            device.Parent = zone;

            if (device.Type == ProductType.Device)
            {
                if (!fromCopy)
                {
                    device.Device = AddBusDevice(zone.Zone, device.ProductModel, device.X, device.Y, line);
                }
                // Without a catalog model, the name is copied from the core device instead of
                // being built from the label plus a number.
                if (device.ProductModel != null)
                {
                    var responseString = Welsaria.Omega.Core.Library.Catalog.LocalizationManager.ShortLabel(device.Device.Product);
                    device.Name = ComputeNextProductName(responseString);
                }
                else // case of Spotlight\Cupboard\Assisted
                {
                    device.Name = device.Device.Name;
                }
                foreach (var function in device.Device.GetFunctions())
                {
                    var channel = new ChannelViewModel(function, device) { CanShow = !isEyeChecked };
                    device.Channels.Add(channel);
                    device.ChannelsDescription.Add(new ChannelDescriptionViewModel(channel));
                }

                device.InitializeIconRepresentation();
                device.ComputeNumberRowsAndColumns();
                // Adding a device to a zone clears the project's device-in-zone warning flag, so
                // AddDeviceToMap no longer shows that dialog.
                zone.Products.Add(device);
                if (omegaProject.Project.CreateDeviceInZoneWarning)
                {
                    omegaProject.Project.CreateDeviceInZoneWarning = false;
                }
                return true;
            }
            if (device.Type == ProductType.Load)
            {
                if (!fromCopy)
                {
                    device.Load = AddPowerDevice(zone.Zone, device.LoadModel, device.X, device.Y);
                }
                if (device.LoadModel != null)
                {
                    var responseString = Welsaria.Omega.Core.Library.Catalog.LocalizationManager.ShortLabel(device.Load.Product);
                    device.Name = ComputeNextProductName(responseString);
                }
                else // case of virtual load
                {
                    device.Name = device.Load.Name;
                }
                var loadFunction = device.Load.GetFunctions().FirstOrDefault();
                device.Channels.Add(new ChannelViewModel(loadFunction, device) { CanShow = !isEyeChecked });
                device.ChannelsDescription.Add(new ChannelDescriptionViewModel(device.Channels.First()));
                zone.Products.Add(device);
                if (omegaProject.Project.CreateDeviceInZoneWarning)
                {
                    omegaProject.Project.CreateDeviceInZoneWarning = false;
                }
                return true;
            }
            // Types other than Device and Load are logged and reported as false. Parent remains
            // set to the zone.
            logger.Error("Method AddDeviceToMap : unknow device type => adding the device is cancelled");
            return false;
        }

        /*************************************************************************************************************/

        private string CreateZoneForSolution(CatalogProductViewModel product, double X, double Y, bool isZoomOut, bool isEyeChecked)
        {
            // Places every device and link of a saved solution relative to the drop point. Returns
            // an empty string on success, or the error text for the first device whose product
            // cannot be found; devices placed before that failure stay on the plan.
            var solutionStopWatch = new System.Diagnostics.Stopwatch();
            solutionStopWatch.Start();

            Welsaria.Omega.Core.Design.InstallationDesigner.GetInstallation();
            var line = JaldeMex.Omega.Services.KnxTopology.KnxTopologyManager.CreateLine(0);

            var solution = (SolutionCatalogProductViewModel)product;

            // The container is chosen once from the drop point, so every device of the solution
            // lands in it, even when the device's own offset position lies elsewhere.
            var targetedZone = GetTheZoneOfTheItem(X, Y);

            var itemsToSave = solution.Solution.ItemsToSave;

            var busDevices = new List<Tuple<ProductViewModel, SDevice>>();
            var powerDevices = new List<Tuple<ProductViewModel, SDevice>>();

            // Items are translated so that the solution's minimum corner lands on the drop point.
            // With minX 100, an item at X 130 and a drop at X 500, the item is placed at X 530.
            var minX = itemsToSave.MinX;
            var minY = itemsToSave.MinY;

            var errorMessages = string.Empty;

            var busDevicesStopWatch = new System.Diagnostics.Stopwatch();
            busDevicesStopWatch.Start();
            foreach (var sBusdevice in itemsToSave.BusDevices)
            {
                var busDevice = new ProductViewModel
                {
                    ProductModel = RetrieveCatalogProductFromIdBus(sBusdevice.ProductId)
                };

                // The message names the device and both catalog localizations: the current one and
                // the one the solution was saved with.
                if (busDevice.ProductModel == null)
                {
                    errorMessages = string.Format(Resources_Design.errorProductInSolution, sBusdevice.Name, CountryCatalog.Instance.CatalogLocalization, solution.Solution.CountryCatalogLocalization);
                    return errorMessages;
                }
                busDevice.Type = ProductType.Device;
                busDevice.X = sBusdevice.X + X - minX;
                busDevice.Y = sBusdevice.Y + Y - minY;

                AddProductforSolution(busDevice, line, sBusdevice, targetedZone, isZoomOut, isEyeChecked);
                busDevices.Add(new Tuple<ProductViewModel, SDevice>(busDevice, sBusdevice));
            }

            busDevicesStopWatch.Stop();
            Console.WriteLine("_ Add busDevices takes {0} ms", busDevicesStopWatch.ElapsedMilliseconds);

            var powerDevicesStopWatch = new System.Diagnostics.Stopwatch();
            powerDevicesStopWatch.Start();
            foreach (var powerDevice in itemsToSave.PowerDevices)
            {
                var newPowerDevice = new ProductViewModel();
                // Power products are looked up by id among the library's power products. A missing
                // one stops the solution with an error.
                var loadFromSave = LibraryManager.PowerProducts.FirstOrDefault(l => l.Id == powerDevice.ProductId);
                newPowerDevice.LoadModel = loadFromSave;

                if (newPowerDevice.LoadModel == null)
                {
                    errorMessages = Resources_Design.errorProductInSolution + powerDevice.Name;
                    return errorMessages;
                }
                newPowerDevice.Type = ProductType.Load;
                newPowerDevice.X = powerDevice.X + X - minX;
                newPowerDevice.Y = powerDevice.Y + Y - minY;

                AddProductforSolution(newPowerDevice, line, powerDevice, targetedZone, isZoomOut, isEyeChecked);
                powerDevices.Add(new Tuple<ProductViewModel, SDevice>(newPowerDevice, powerDevice));
            }
            powerDevicesStopWatch.Stop();
            Console.WriteLine("_ Add powerDevices takes {0} ms", powerDevicesStopWatch.ElapsedMilliseconds);

            var linkStopWatch = new System.Diagnostics.Stopwatch();
            linkStopWatch.Start();
            var linksToSave = new List<SLink>();
            // Links are collected from all bus devices and deduplicated by id, keeping the first
            // occurrence, because a link shared by two devices appears in both device records.
            foreach (var device in busDevices)
            {
                linksToSave.AddRange(device.Item2.Links);
            }
            foreach (var lk in linksToSave.GroupBy(l => l.Id).Select(l => l.First()))
            {
                // Trigger links are skipped. For every other link, a core link is created on the
                // floor before its members are resolved.
                if (lk.Type != LinkType.Trigger)
                {
                    var members = new List<object>();
                    var LinkViewModel = new LinkViewModel { Opacity = SelectedLinkOpacityForFloor };
                    var link = Welsaria.Omega.Core.Design.LinkDesigner.CreateLink(Floor, "Link");

                    foreach (var member in lk.Members)
                    {
                        foreach (var device in busDevices)
                        {
                            foreach (var busFunction in device.Item2.BusFunctions)
                            {
                                // A bus member is matched by function id and type "Bus". The
                                // channel is taken at the same index as the function in the
                                // serialized list, which relies on AddProductforSolution creating
                                // channels in that list's order.
                                if (busFunction.FunctionId == member.LinkFunctionId && member.FunctionType == "Bus")
                                {
                                    var channel = device.Item1.Channels[device.Item2.BusFunctions.IndexOf(busFunction)];
                                    LinkViewModel.Members.Add(channel);

                                    if (channel.Function != null)
                                    {
                                        members.Add(new BusLinkMember(channel.BusFunction));
                                    }
                                }
                            }
                        }
                        foreach (var device in powerDevices)
                        {
                            // A power member matches the first power function of a serialized
                            // load, and that load's single channel is used.
                            if (member.LinkFunctionId == device.Item2.PowerFunctions.FirstOrDefault().Id && member.FunctionType == "Power")
                            {
                                var channel = device.Item1.Channels.FirstOrDefault();
                                LinkViewModel.Members.Add(channel);
                                if (channel.ParentDevice?.Load != null)
                                {
                                    members.Add(new PowerLinkMember(channel.ParentDevice.Load));
                                }
                            }
                        }
                    }
                    // Only when more than one member was matched are the core members added, the
                    // node placed with the same offset as the devices, and the link view model
                    // shown with the floor's link opacity.
                    if (LinkViewModel.Members.Count > 1)
                    {
                        foreach (var member in members)
                        {
                            Welsaria.Omega.Core.Design.LinkDesigner.AddConnectionMember(link, member as Welsaria.Omega.Core.Model.AbstractLinkMember);
                        }

                        LinkViewModel.X = lk.X + X - minX;
                        LinkViewModel.Y = lk.Y + Y - minY;
                        Welsaria.Omega.Core.Design.LinkDesigner.SetMap(link, Floor, LinkViewModel.X, LinkViewModel.Y);
                        LinkViewModel.CoreLink = link;
                        LinkViewModel.CanShow = !isEyeChecked;
                        Links.Add(LinkViewModel);
                    }
                }
            }
            linkStopWatch.Stop();
            Console.WriteLine("_ Add links takes {0} ms", linkStopWatch.ElapsedMilliseconds);
            solutionStopWatch.Stop();
            Console.WriteLine("==> Create solution takes {0} ms", solutionStopWatch.ElapsedMilliseconds);
            return errorMessages;
        }

        /*************************************************************************************************************/

        private ZoneViewModel GetTheZoneOfTheItem(double X, double Y)
        {
            // Every zone and sub-zone is tested, and the last match wins. Sub-zones are tested
            // after their zone, so a point inside a sub-zone yields the sub-zone. No match returns
            // null, which callers treat as the floor.
            ZoneViewModel targetedZone = null;
            foreach (var zone in Zones)
            {
                if (DesignZoneHelper.PointCollectionContainsPoint(zone.Points, new Point(X, Y)))
                {
                    targetedZone = zone;
                }
                foreach (var subzone in zone.SubZones)
                {
                    if (DesignZoneHelper.PointCollectionContainsPoint(subzone.Points, new Point(X, Y)))
                    {
                        targetedZone = subzone;
                    }
                }
            }

            return targetedZone;
        }

        /*************************************************************************************************************/

        private bool AddProductforSolution(ProductViewModel device, Line line, SDevice serializedDevice, ZoneViewModel zoneTheProductIsIn, bool isZoomOut, bool isEyeChecked)
        {
            var startAddingSolutonItemWatch = new System.Diagnostics.Stopwatch();
            startAddingSolutonItemWatch.Start();

            var parameters = serializedDevice.Parameters;
            var busFunctions = serializedDevice.BusFunctions;
            var pFunctions = serializedDevice.PowerFunctions;

            // A null zone means the core device is created in the floor domain, and the view model
            // later joins the floor list.
            var zoneToSaveTheDevice = zoneTheProductIsIn != null ? zoneTheProductIsIn.Zone : Floor;

            if (device.Type == ProductType.Device)
            {
                var stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                // The bus device is created and mapped first. The icon, its extra-small size when
                // zoomed out, and the row and column layout follow.
                device.Device = AddBusDevice(zoneToSaveTheDevice, device.ProductModel, device.X, device.Y, line);
                stopWatch.Stop();
                Console.WriteLine("__ AddBusDevice takes {0} ms", stopWatch.ElapsedMilliseconds);

                stopWatch.Restart();
                var responseString = Welsaria.Omega.Core.Library.Catalog.LocalizationManager.ShortLabel(device.Device.Product);
                device.Name = ComputeNextProductName(responseString);
                stopWatch.Stop();
                Console.WriteLine("__ Compute name takes {0} ms", stopWatch.ElapsedMilliseconds);

                stopWatch.Restart();
                device.InitializeProductIcon();
                device.InitializeIconRepresentation();
                if (isZoomOut)
                {
                    device.IconRepresentation.Width = ProductIconRepresentation.XSmallWidth;
                    device.IconRepresentation.Height = ProductIconRepresentation.XSmallHeight;
                }
                stopWatch.Stop();
                Console.WriteLine("__ Init icon takes {0} ms", stopWatch.ElapsedMilliseconds);

                stopWatch.Restart();
                device.ComputeNumberRowsAndColumns();
                stopWatch.Stop();
                Console.WriteLine("__ Compute rows and columns takes {0} ms", stopWatch.ElapsedMilliseconds);

                stopWatch.Restart();
                // One activation processor gathers all preset and parameter updates for the
                // device. They are committed together at the end, after the device has joined its
                // container.
                var activationProcessor = new ActivationProcessor(device.Device);
                stopWatch.Stop();
                Console.WriteLine("__ new ActivationProcessor takes {0} ms", stopWatch.ElapsedMilliseconds);

                var channelStopWatch = new System.Diagnostics.Stopwatch();
                if (busFunctions != null && busFunctions.Any())
                {
                    channelStopWatch.Start();
                    // x tracks the position of the channel just added, so Channels[x] and
                    // busFunctions[x] refer to the current serialized function. It is also
                    // advanced on the skip path so that the alignment holds.
                    var x = 0;
                    foreach (var sFunction in busFunctions)
                    {
                        var channel = new ChannelViewModel(device.Device.GetFunction(sFunction.ChannelId), device)
                        {
                            CanShow = !isEyeChecked
                        };
                        device.Channels.Add(channel);
                        device.ChannelsDescription.Add(new ChannelDescriptionViewModel(channel));

                        var presetList = new List<ChannelTypePreset>();
                        if (sFunction.ChannelParameters != null && sFunction.ChannelParameters.Any())
                        {
                            var currentBusFunction = device.Device.GetAllFunctions().FirstOrDefault(c => c.Channel.Id == sFunction.ChannelId);
                            if (currentBusFunction == null)
                            {
                                logger.Error($"FloorViewModel - AddProductforSolution : the corresponding BusFunction was not found for sFunction {sFunction.ChannelId}");
                                x++;
                                continue;
                            }
                            // The channel type's presets plus a "None" entry with id 0 form the
                            // candidates, so a saved preset value of 0 resolves to "None".
                            presetList.AddRange(currentBusFunction.Channel.Type.Presets);
                            presetList.Add(new ChannelTypePreset(new ChannelType(), "None", 0));

                            var preset = presetList.FirstOrDefault(pres => pres.Id == busFunctions[x].ChannelPresetValue);


                            //2.0 (fix legacy)-> update corresponding ProcessingParameter of BusFunction to apply preset correctly
                            foreach (var chanParam in sFunction.ChannelParameters)
                            {
                                // Each saved channel parameter is written into the processing
                                // parameter whose key contains both the parameter id and the
                                // channel name. This happens before the preset is applied through
                                // the same processor.
                                var pp = activationProcessor.ProcessingParameters.FirstOrDefault(p => p.Key.Contains(chanParam.Id) && p.Key.Contains(sFunction.ChannelName)).Value;
                                if (pp != null)
                                {
                                    pp.Value = chanParam.Value;
                                    activationProcessor.AddUpdatedParameter(pp);
                                }
                            }
                            BusFunctionDesigner.ApplyPreset(device.Channels[x].Function, preset, activationProcessor);
                        }

                        x++;
                    }
                    channelStopWatch.Stop();
                    Console.WriteLine("__ Create Channels takes {0} ms", channelStopWatch.ElapsedMilliseconds);
                }

                channelStopWatch.Restart();
                if (parameters != null && parameters.Any())
                {
                    var busParameters = device.Device.GetParameters(false);

                    foreach (var sparam in parameters)
                    {
                        // Device-level parameters are matched by definition id and queued in the
                        // same processor as the channel updates.
                        var busParameter = busParameters.FirstOrDefault(p => p.Definition.Id == sparam.Id);
                        var newValue = activationProcessor.GetProcessingParameter(busParameter);
                        newValue.Value = sparam.Value;
                        activationProcessor.AddUpdatedParameter(newValue);
                    }
                }

                channelStopWatch.Stop();
                Console.WriteLine("__ Device parameters takes {0} ms", channelStopWatch.ElapsedMilliseconds);

                if (zoneTheProductIsIn != null)
                {
                    device.Parent = zoneTheProductIsIn;
                    zoneTheProductIsIn.Products.Add(device);
                }
                else
                {
                    Products.Add(device);
                }
                activationProcessor.Commit();

                startAddingSolutonItemWatch.Stop();
                Console.WriteLine("__ AddProductforSolution takes {0} ms", startAddingSolutonItemWatch.ElapsedMilliseconds);
                return true;
            }

            if (device.Type == ProductType.Load)
            {
                device.Load = AddPowerDevice(zoneToSaveTheDevice, device.LoadModel, device.X, device.Y);
                var responseString = Welsaria.Omega.Core.Library.Catalog.LocalizationManager.ShortLabel(device.Load.Product);
                device.Name = ComputeNextProductName(responseString);
                // The load's icon comes from the preset of its first channel type whose id equals
                // the load's preset id.
                device.IconRepresentation.IconSource = ProductImageHelper.LoadIcon(device.Load.Product.Channels.First().Type.Presets.First(p => p.Id == device.Load.PresetId).Icon.ImageMedium, true);
                if (isZoomOut)
                {
                    device.IconRepresentation.Width = ProductIconRepresentation.XSmallWidth;
                    device.IconRepresentation.Height = ProductIconRepresentation.XSmallHeight;
                }

                var channel = new ChannelViewModel(device.Load.GetFunctions().FirstOrDefault(), device) { CanShow = !isEyeChecked };
                device.Channels.Add(channel);
                device.ChannelsDescription.Add(new ChannelDescriptionViewModel(device.Channels.First()));

                if (pFunctions != null && pFunctions.Any())
                {
                    foreach (var sfunc in pFunctions)
                    {
                        // For each saved power function, the load preset with the saved id is
                        // applied, provided the load has presets.
                        if (device.Load.Presets.Any())
                        {
                            var preset = device.Load.Presets.First(pres => pres.Id == sfunc.PresetId);

                            BusFunctionDesigner.ApplyPreset(device.Load, preset, null, false);
                        }
                    }
                }
                // Load parameters use their own activation processor, which is committed right
                // after the values are queued.
                if (parameters != null && parameters.Any())
                {
                    var activationProcessor = new ActivationProcessor(device.Load);
                    var busParameters = device.Load.GetParameters(false);

                    foreach (var sparam in parameters)
                    {
                        var busParameter = busParameters.FirstOrDefault(p => p.Definition.Id == sparam.Id);
                        var newValue = activationProcessor.GetProcessingParameter(busParameter);
                        newValue.Value = sparam.Value;
                        activationProcessor.AddUpdatedParameter(newValue);
                    }

                    activationProcessor.Commit();
                }
                if (zoneTheProductIsIn != null)
                {
                    device.Parent = zoneTheProductIsIn;
                    zoneTheProductIsIn.Products.Add(device);
                }
                else
                {
                    Products.Add(device);
                }

                return true;
            }
            logger.Error("Method AddDeviceToMap : unknown device type => adding the device is cancelled");
            return false;
        }

        public CatalogProduct RetrieveCatalogProductFromIdBus(string productId)
        {
            // The stored id is the product id and the catalog id concatenated, so product id "A1"
            // with id "7" matches "A17". The whole catalog is scanned, and the last match is
            // returned, or null if none matches.
            var myAmb = CountryCatalog.Instance.CatalogAmbient;

            CatalogProduct productCatalog = null;
            foreach (CatalogProduct catalogProd in myAmb)
            {
                if (catalogProd.ProductId + catalogProd.Id == productId)
                {
                    productCatalog = catalogProd;
                }
            }

            return productCatalog;
        }

        public string AddNewDeviceToMap(ProjectTypeEnum projectType, CatalogProductViewModel product, double X, double Y, bool isZoomOut, bool isEyeChecked)
        {
            var responseString = string.Empty;
            // Solutions return the error text from CreateZoneForSolution. Single products always
            // return an empty string.
            if (product.IsSolution)
            {
                responseString = CreateZoneForSolution(product, X, Y, isZoomOut, isEyeChecked);
                return responseString;
            }

            var device = new ProductViewModel
            {
                IconRepresentation =
                {
                    IconSource = product.IconMediumSource
                }
            };
            if (isZoomOut)
            {
                device.IconRepresentation.Width = ProductIconRepresentation.XSmallWidth;
                device.IconRepresentation.Height = ProductIconRepresentation.XSmallHeight;
            }

            // When a catalog entry has both a device and a load model, the load assignment runs
            // second and wins.
            if (product.DeviceModel != null)
            {
                device.Type = ProductType.Device;
                device.ProductModel = product.DeviceModel;
                device.ProductId = product.DeviceModel.ProductId;
            }

            if (product.LoadModel != null)
            {
                device.Type = ProductType.Load;
                device.LoadModel = product.LoadModel;
                device.ProductId = product.LoadModel.Id;
            }

            // A cancellation inside AddDeviceToMap is not reported back through the return value.
            AddDeviceToMap(projectType, device, X, Y, isZoomOut, isEyeChecked);

            return responseString;
        }

        /*************************************************************************************************************/
        public BusDevice AddBusDevice(Welsaria.Omega.Core.Model.Domain domain, CatalogProduct productModel, double x, double y, Line line)
        {
            BusDevice busDevice;
            // IP and VIRTUAL products are created directly in the domain and receive the product's
            // default preset when it has presets. Other bus types go through DeviceHelper with the
            // given line. Every result is then placed at (x, y).
            switch (productModel.BusType)
            {
                case BusType.IP:
                    busDevice = Welsaria.Omega.Core.Design.DomainDesigner.CreateBusDevice(domain, productModel, "aux");//Assisted controller
                    if (busDevice.Product.Presets.Count > 0)
                    {
                        Welsaria.Omega.Core.Design.BusDeviceDesigner.ApplyPreset(busDevice, busDevice.Product.Presets.First(p => p.IsDefault), null, true);
                    }
                    break;
                case BusType.VIRTUAL:
                    busDevice = Welsaria.Omega.Core.Design.DomainDesigner.CreateBusDevice(domain, productModel, productModel.Model);//Spotlight\Cupboard
                    if (busDevice.Product.Presets.Count > 0)
                    {
                        Welsaria.Omega.Core.Design.BusDeviceDesigner.ApplyPreset(busDevice, busDevice.Product.Presets.First(p => p.IsDefault), null, true);
                    }
                    break;
                default:
                    busDevice = DeviceHelper.CreateDevice(domain, productModel, "device", line, 4, 0);
                    break;
            }

            Welsaria.Omega.Core.Design.DeviceDesigner.SetMap(busDevice, x, y);
            return busDevice;
        }
        /*************************************************************************************************************/
        public PowerDevice AddPowerDevice(Welsaria.Omega.Core.Model.Domain domain, Welsaria.Omega.Core.Library.Products.Product loadModel, double x, double y)
        {
            // Creates the core load in the given domain and stores its map position.
            var powerDevice = Welsaria.Omega.Core.Design.DomainDesigner.CreatePowerDevice(domain, loadModel, "power");
            Welsaria.Omega.Core.Design.DeviceDesigner.SetMap(powerDevice, x, y);
            return powerDevice;
        }
        /*************************************************************************************************************/

        /*************************************************************************************************************/
        public void RemoveDeviceFromMap(ProductViewModel device)
        {
            // Each channel removes its membership from every link it appears in. The member is
            // selected first so that a link left without a counterpart is deleted as well. Links
            // is copied because links may be removed.
            foreach (var link in Links.ToList())
            {
                foreach (var channel in device.Channels)
                {
                    var linkMemberVMToRemove = link.Members.FirstOrDefault(m => m.ParentDevice == channel.ParentDevice);
                    if (linkMemberVMToRemove != null)
                    {
                        UnSelectAllLink();
                        UpdateSelectedLinkMember(linkMemberVMToRemove, link);
                        RemoveLinkMember(linkMemberVMToRemove, link);
                        UnSelectAllLink();
                    }
                }
            }
            // The core device is deleted through the floor domain for both device types.
            if (device.Type == ProductType.Device)
            {
                RemoveBusDevice(floor, device.Device);
            }


            if (device.Type == ProductType.Load)
            {
                RemovePowerDevice(floor, device.Load);
            }

            // The view model is then detached from its zone or from the floor list, and the
            // selection is cleared.
            if (device.Parent != null)
            {
                device.Parent.RemoveDevice(device);
                device.X += device.Parent.X;
                device.Y += device.Parent.Y;
                device.Parent = null;
            }
            else
            {
                Products.Remove(device);
            }

            UpdateSelectedItemOnFloor(null);
        }

        /*************************************************************************************************************/
        /*************************************************************************************************************/
        public void RemoveBusDevice(Welsaria.Omega.Core.Model.Domain domain, Welsaria.Omega.Core.Model.BusDevice busDevice)
        {
            Welsaria.Omega.Core.Design.DomainDesigner.DeleteDevice(domain, busDevice, true);
        }


        /*************************************************************************************************************/

        public void RemovePowerDevice(Welsaria.Omega.Core.Model.Domain domain, PowerDevice powerDevice)
        {
            Welsaria.Omega.Core.Design.DomainDesigner.DeleteDevice(domain, powerDevice, true);
        }

        /*************************************************************************************************************/
        /*************************************************************************************************************/


        public void DisableLinkMemberCompatibility()
        {
            // Marks every channel of every product, and every link, as not compatible.
            GetAllProducts().ToList().ForEach(p =>
            {
                p.Channels.ToList().ForEach(c =>
                {
                    c.IsCompatible = false;
                });
            });

            Links.ToList().ForEach(l =>
            {
                l.IsCompatible = false;
            });

        }

        public void UnSelectAllLink()
        {
            // Clears the link selection and resets each link's opacity to the floor's link
            // opacity, which undoes the full opacity applied when a product was selected.
            SelectedLink = null;
            SelectedLinkMember = null;
            foreach (var l in Links)
            {
                l.IsSelected = false;
                l.HasSelectedChannel = false;
                foreach (var m in l.Members)
                {
                    m.IsSelected = false;
                }
                if (l.Opacity != SelectedLinkOpacityForFloor)
                {
                    l.Opacity = SelectedLinkOpacityForFloor;
                }
            }
        }

        public void UpdateSelectedLinkMember(ChannelViewModel newSelectedLinkMember, LinkViewModel parentLink)
        {
            parentLink.HasSelectedChannel = true;
            SelectedLinkMember = newSelectedLinkMember;
            SelectedLinkMember.IsSelected = true;
            SelectedLink = parentLink;
            // The link counts as selected only when the chosen member is the only member of its
            // direction. With one output and two inputs, choosing the output selects the link and
            // choosing an input does not. RemoveLinkMember relies on this to delete whole links.
            var isParentLinkSelected = false;
            switch (SelectedLinkMember.Function.Direction)
            {
                case FunctionDirection.Input:
                    isParentLinkSelected = parentLink.Members.Count(m => m.Function.Direction == FunctionDirection.Input) == 1;
                    break;
                case FunctionDirection.Output:
                    isParentLinkSelected = parentLink.Members.Count(m => m.Function.Direction == FunctionDirection.Output) == 1;
                    break;
                case FunctionDirection.Bidirectional:
                    isParentLinkSelected = parentLink.Members.Count(m => m.Function.Direction == FunctionDirection.Bidirectional) == 1;
                    break;
            }
            parentLink.IsSelected = isParentLinkSelected;
        }

        public void RemoveLinkMember(ChannelViewModel linkMemberToRemove, LinkViewModel parentLink)
        {
            try
            {
                if (parentLink != null)
                {
                    // The core member is deleted first, then the view-model member. A selected
                    // link is also deleted from the floor's core model when it is found by id, and
                    // removed from Links.
                    Welsaria.Omega.Core.Design.LinkDesigner.DeleteMember(parentLink.CoreLink, parentLink.CoreLink.GetMember(linkMemberToRemove.Function), true);
                    parentLink.Members.Remove(linkMemberToRemove);
                    if (parentLink.IsSelected)
                    {
                        var link = floor.GetLinks().FirstOrDefault(l => l.Id == parentLink.CoreLink.Id);
                        if (link != null)
                        {
                            Welsaria.Omega.Core.Design.LinkDesigner.DeleteLink(floor, link);
                        }
                        Links.Remove(parentLink);
                    }
                    UpdateSelectedItemOnFloor(null);
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown to the user and logged instead of propagating.
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, "this link could not be deleted, please contact support", true,
                    Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Alert);
                logger.Error(ex.ToString());
            }
        }
        public void HideShowLinks(bool canShow, bool sceneMode = false)
        {
            // Links are visible only when canShow is true and scene mode is off. Channels are
            // visible when canShow is true or scene mode is on. For example, canShow false with
            // sceneMode true hides the links but shows the channels.
            Links.ToList().ForEach(l =>
                l.CanShow = !sceneMode & canShow);

            GetAllProducts().ToList().ForEach(p =>
                p.Channels.ToList().ForEach(c =>
                    c.CanShow = canShow | sceneMode)
            );
        }

        /*************************************************************************************************************/
        public void FilterLinks(IEnumerable<string> filters)
        {
            // All channels are hidden first, so only those re-enabled by the link and channel
            // filters end up shown.
            GetAllProducts().ToList().ForEach(p =>
            {
                p.Channels.ToList().ForEach(c =>
                {
                    c.CanShow = false;
                });
            });
            Links.ToList().ForEach(l => l.FilterLink(filters));
            GetAllProducts().ToList().ForEach(p => p.FilterChannel(filters));
        }

        /*************************************************************************************************************/
        public void UpdateSelectedItemOnFloor(SelectableItem newSelectedItem, LinkViewModel parentLink = null, bool multiSelection = false, bool SelectTool = false)
        {
            // Without multi-selection, every selected item and link is cleared first. The select
            // tool always adds the item. Otherwise a click toggles it, so clicking an already
            // selected item in multi-selection deselects it.
            if (!multiSelection)
            {
                UnselectItems();
                UnSelectAllLink();
            }
            if (newSelectedItem != null)
            {
                if (SelectTool)
                {
                    newSelectedItem.IsSelected = true;
                    SelectedItems.Add(newSelectedItem);
                }
                else
                {
                    if (newSelectedItem.IsSelected)
                    {
                        newSelectedItem.IsSelected = false;
                        SelectedItems.Remove(newSelectedItem);
                    }
                    else
                    {
                        newSelectedItem.IsSelected = true;
                        SelectedItems.Add(newSelectedItem);
                    }
                }
            }

            // The casts leave SelectedZone or SelectedProduct null when the item is of another
            // type, and a null item clears both.
            SelectedZone = newSelectedItem as ZoneViewModel;
            SelectedProduct = newSelectedItem as ProductViewModel;
            if (newSelectedItem is ProductViewModel)
            {

                // For a selected product, every link it belongs to is made visible together with
                // its members, and shown at opacity 100 unless the floor's link opacity already is
                // 100.
                foreach (var link in Links.ToList().Where(l => l.Members.Any(m => m.ParentDevice == SelectedProduct)))
                {
                    SelectedProduct.Channels.ToList().ForEach(c => c.CanShow = true);
                    if (link != null)
                    {
                        if (!(link.CanShow))
                        {
                            link.CanShow = true;
                            link.Members.ToList().ForEach(m => m.CanShow = true);
                        }
                        if (this.SelectedLinkOpacityForFloor != 100)
                        {
                            link.Opacity = 100;
                        }
                    }

                }

            }
            // A channel clicked within a link becomes the selected link member, which may also
            // select the link itself.
            if (newSelectedItem is ChannelViewModel && parentLink != null)
            {
                var newSelectedLinkMember = (ChannelViewModel)newSelectedItem;
                UpdateSelectedLinkMember(newSelectedLinkMember, parentLink);

            }
        }

        /*************************************************************************************************************/
        public void UnselectItems()
        {
            // Iterates over a copy, turns off editing on each item as well, and then empties the
            // list.
            foreach (var item in SelectedItems.ToList())
            {
                if (item != null)
                {
                    item.IsSelected = false;
                    item.CanEdit = false;
                }
            }
            SelectedItems.Clear();
        }

        /*************************************************************************************************************/

        private void SetFloorUiState()
        {
            // The whole view state is stored in a blob keyed by the floor id, replacing the
            // previous blob.
            var floorUiState = new FloorUiState(zoom, horizontalOffset, verticalOffset, selectedOpacityForFloor, SelectedLinkOpacityForFloor);

            ProjectManagerService.SaveBlob(omegaProject.Installation, BlobIdentifiers.GetFloorsUiStateBlobId(floor.Id), floorUiState);
        }

        private void GetFloorUiState()
        {

            var floorUiState = ProjectManagerService.GetBlob<FloorUiState>(omegaProject.Installation, BlobIdentifiers.GetFloorsUiStateBlobId(floor.Id));

            var legacyVersion = new Version("1.2.0.0");

            // The project counts as already opened when its version string does not parse or is at
            // most 1.2.0.0.
            var isAlreadyOpened = !Version.TryParse(omegaProject.Project.ProjectApplicationVersion, out var currentProjectVersion) || currentProjectVersion <= legacyVersion;

            // Without saved state, the floor is treated as a new plan with zoom 1 and both
            // opacities at 70.
            if (floorUiState == null)
            {
                IsNewPlan = true;
                Zoom = 1.0;
                SelectedOpacityForFloor = 70;
                SelectedLinkOpacityForFloor = 70;
            }
            else if (floorUiState is FloorUiState floorState)
            {
                Zoom = floorState.Zoom;
                SelectedOpacityForFloor = floorState.Opacity <= 10 & isAlreadyOpened ? 70 : floorState.Opacity;
                SelectedLinkOpacityForFloor = floorState.LinkOpacity < 10 ? 70 : floorState.LinkOpacity;
                HorizontalOffset = floorState.HorizontalOffset;
                VerticalOffset = floorState.VerticalOffset;
            }
        }
    }
}
