using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Drawing = System.Drawing;
using DragDropEffects = System.Windows.DragDropEffects;
using Image = System.Windows.Controls.Image;
using Imaging = System.Drawing.Imaging;
using DragEventArgs = System.Windows.DragEventArgs;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Adorners;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Toaster;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.UI.Design.Catalog;
using JaldeMex.Omega.UI.Design.Controls;
using JaldeMex.Omega.UI.Design.Domains;
using JaldeMex.Omega.UI.Design.Multifloor;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Parameters;
using JaldeMex.Omega.UI.Design.Resources;
using JaldeMex.Omega.UI.Design.Scene;
using JaldeMex.Omega.UI.Design.Scene.Catalog;
using JaldeMex.Omega.UI.Design.Scene.Parameters;
using JaldeMex.Omega.UI.Design.Solution;
using JaldeMex.Omega.UI.Design.Geometry;

namespace JaldeMex.Omega.UI.Design
{
    /// <summary>
    /// Interaction logic for DesignView.xaml
    /// </summary>
    public partial class DesignView : UserControl, IDragDropAdornerSupport
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Attached and marked Inherits, so every element below this control in the visual tree
        /// reads the same DesignOptions object through GetDesignOptions without its own binding.
        /// The constructor assigns it once, through the private setter of the DesignOptions
        /// property.
        /// </summary>
        public static readonly DependencyProperty DesignOptionsProperty = DependencyProperty.RegisterAttached(
            "DesignOptions", typeof(DesignOptions), typeof(DesignView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Canvas size in plan units used when there is no plan, or when IsMoreRecentThan12 is
        /// false. ApplyZoom multiplies it by Zoom (1920 at zoom 0.5 gives a 960 wide canvas). Half
        /// of each value is the floor centre that Workspace_ScrollChanged reports when the canvas
        /// fits the viewport.
        /// </summary>
        public const int DefaultCanvasWidth = 1920;
        public const int DefaultCanvasHeight = 1440;
        /// <summary>
        /// Minimum zone area. It is compared with the area of the drawn rectangle in canvas pixels,
        /// and the threshold grows linearly with Zoom: at zoom 2 a rectangle needs at least 2000
        /// square pixels, so a 40 by 40 drag (1600) is rejected.
        /// </summary>
        public const int minZoneSurface = 1000;

        private readonly ProjectMetadata projectMetadata;
        private readonly Project project;
        private readonly ProjectTypeEnum projectType;

        /// <summary>
        /// Each Ctrl+wheel notch multiplies or divides Zoom by this factor. Three notches roughly
        /// double it, since 1.26 cubed is about 2.0004 (1.0, 1.26, 1.5876, 2.0004).
        /// </summary>
        private const double multiplicativeZoomIncrement = 1.26;
        /// <summary>
        /// Set when a zone is clicked outside drawing and scene mode. AbortEverything recomputes it
        /// from the floor's zones and subzones before deciding whether to clear the parameters
        /// panel.
        /// </summary>
        private bool isZoneSelected;
        /// <summary>
        /// Chooses which branch Canvas_MouseUp runs: true after StartDrawRectangle, false after
        /// StartDrawPolygon.
        /// </summary>
        private bool modeRectangle;
        /// <summary>
        /// Canvas (zoomed) coordinates. The rectangle tool, polygon tool, link drag and multi-floor
        /// link all reuse this field and endPoint, so only one of those modes can be active at a
        /// time.
        /// </summary>
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Preview line shared by polygon edges and link creation. UpdateMultifloorLinkStartPoint,
        /// AbortLinkCreation and the link handlers remove it from the canvas and set it to null
        /// when their mode ends.
        /// </summary>
        private Line newLine;
        private Rectangle selectedRectangle;
        private Polygon selectedPolygon;
        /// <summary>
        /// Null means no polygon is in progress. While drawing, it holds the vertices in canvas
        /// coordinates at the zoom in use when they were clicked.
        /// </summary>
        private List<Point> newPolygonPoints;
        /// <summary>
        /// Becomes true in CanvasPolygon_MouseDown when the click lands near the first vertex.
        /// StopDrawPolygon only clears the leftover edge lines when it is false.
        /// </summary>
        private bool polygonFinished;
        private AdornerLayer adornerLayer;
        private DragDropAdorner adorner;
        /// <summary>
        /// Latch for AutoScroll: horizontal scrolling is allowed only after the pointer has once
        /// moved more than 50 pixels past the left side panel, and it is cleared again when the
        /// pointer returns over that panel.
        /// </summary>
        private bool canMoveMapHorizontallyWhileDragging;
        /// <summary>
        /// Static, so every DesignView shares the last width of each side panel. The constructor
        /// resets all three to 300, and each Unchecked handler saves the current width before
        /// collapsing the panel to Auto so the Checked handler can restore it.
        /// </summary>
        private static GridLength WidthCatalogPanel = new GridLength();
        private static GridLength WidthScenesPanel = new GridLength();
        private static GridLength WidthParametersPanel = new GridLength();
        private static double MinWidthParametersPanel;
        /// <summary>
        /// Used to build GridLength values such as "300" and "Auto" from strings. The constructor
        /// only uses it when the lookup returned a converter, but the panel toggle handlers call it
        /// without that check.
        /// </summary>
        private readonly GridLengthConverter glc;

        /// <summary>
        /// Plan width in plan units. It reads SelectedFloor.Plan with no null check, so callers use
        /// it only after a floor with a plan is selected. When IsOldZoomVersion is true it uses the
        /// image's device-independent Width, otherwise PixelWidth. For a 96 DPI image the two are
        /// equal; for a 192 DPI image PixelWidth is twice Width.
        /// </summary>
        public double FloorPlanWidth
        {
            get
            {
                var selectedFloor = designViewModel.SelectedFloor;
                return !IsOldZoomVersion() ? selectedFloor.Plan.PixelWidth : selectedFloor.Plan.Width;
            }
        }

        /// <summary>
        /// Height counterpart of FloorPlanWidth, with the same version rule and the same need for a
        /// selected floor with a plan.
        /// </summary>
        public double FloorPlanHeight
        {
            get
            {
                var selectedFloor = designViewModel.SelectedFloor;
                return !IsOldZoomVersion() ? selectedFloor.Plan.PixelHeight : selectedFloor.Plan.Height;
            }
        }

        /// <summary>
        /// The same instance that the constructor assigns to DataContext. Several handlers read it
        /// back through a DataContext cast instead, which gives the same object unless DataContext
        /// is replaced.
        /// </summary>
        private readonly DesignViewModel designViewModel;
        /// <summary>
        /// Null until OnLoaded creates and shows it, so every toast raised by a handler here
        /// assumes the control has already loaded.
        /// </summary>
        private ToasterWindow toasterWindow;
        /// <summary>
        /// Non-null only while the plan is being panned with the left button. Workspace_OnMouseMove
        /// scrolls by the change since this point and then moves it forward.
        /// </summary>
        private Point? lastDragPoint;
        /// <summary>
        /// Looked up once from application resources when the control is built. It is cast to
        /// double each time the catalog or scenes panel opens, to use as that panel's MinWidth.
        /// </summary>
        private readonly object MainToolBarButtonMinWidth = Application.Current.TryFindResource("MainToolBarButtonMinWidth");
        private ProductChannelControl selectedConnector;
        /// <summary>
        /// Token returned by EventAggregator in OnLoaded and passed back to UnSubscribe in
        /// OnUnloaded, so catalog updates stop reaching this view once it unloads.
        /// </summary>
        private Subscription<UpdateThirdPartyCatalogEventMessage> updateThirdPartyCatalogToken;
        /// <summary>
        /// End of the current polygon preview edge, after any Shift straightening.
        /// CanvasPolygon_MouseMove writes it on every move; the next click uses it as the new
        /// vertex instead of the raw click position, and that click resets it.
        /// </summary>
        private Point? straightLinePolygonPreviousPoint;

        public static DesignOptions GetDesignOptions(DependencyObject obj)
        {
            return (DesignOptions)obj.GetValue(DesignOptionsProperty);
        }

        public static void SetDesignOptions(DependencyObject obj, DesignOptions value)
        {
            obj.SetValue(DesignOptionsProperty, value);
        }

        /// <summary>
        /// Only the constructor assigns this, through the private setter. Child elements read the
        /// inherited value, so replacing the object elsewhere would separate this view from what
        /// its children see.
        /// </summary>
        public DesignOptions DesignOptions
        {
            get { return GetDesignOptions(this); }
            private set { SetDesignOptions(this, value); }
        }

        /// <summary>
        /// The order matters. DesignOptions is created before InitializeComponent, so the named
        /// XAML elements built there inherit it from the start. The view model is created and
        /// assigned as DataContext before the routed handlers are added, so OnDataContextChanged
        /// runs once during construction with SelectedFloor still unset.
        /// </summary>
        public DesignView(OmegaProject omegaProject)
        {
            this.projectMetadata = omegaProject.ProjectMetadata;
            this.project = omegaProject.Project;
            this.projectType = omegaProject.Project.ProjectType;
            DesignOptions = new DesignOptions();
            // ProductChannelControl.SceneMode is static and shared by every channel control, so
            // each new view starts it in editing mode; the scene button handlers switch it later.
            ProductChannelControl.SceneMode = false;
            InitializeComponent();

            // OnZoomChanged is attached here and detached only around a floor switch in
            // BuildingComboBox_OnSelectionChanged, which reattaches it at the end.
            DesignOptions.ZoomChanged += OnZoomChanged;
            DataContextChanged += OnDataContextChanged;

            // IsFloorLoading stays true until Workspace_Loaded has loaded products and links and
            // applied the saved panel, display and offset.
            designViewModel = new DesignViewModel(omegaProject) { IsFloorLoading = true };
            DataContext = designViewModel;

            // If the converter is not null then the width of the panels
            // can be set in a programmatic way
            glc = TypeDescriptor.GetConverter(typeof(GridLength)) as GridLengthConverter;

            // GridLengthConverter comes from TypeDescriptor; when it is available, each side panel
            // starts at 300 pixels.
            if (glc != null)
            {
                WidthCatalogPanel = (GridLength)glc.ConvertFromString("300");
                WidthScenesPanel = (GridLength)glc.ConvertFromString("300");
                WidthParametersPanel = (GridLength)glc.ConvertFromString("300");
            }

            // Parameters panel minimum width, used by ShowParamsMenu each time that panel opens.
            MinWidthParametersPanel = 256;

            // OnLoaded creates the adorner layer and the toaster; OnUnloaded removes the
            // subscriptions made here and in OnLoaded.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            // Only drops on the canvas are handled here: catalog products, solutions, and products
            // dragged from the plan.
            DesignCanvas.Drop += Canvas_Drop;

            // On drag and drop
            AddHandler(QueryContinueDragEvent, DragHandlerProvider.GetHandlerForSupport(this));

            // Routed events from zones, channels, products, links and nodes bubble up to
            // DesignCanvas, so one set of handlers serves every child control on the plan. The
            // multi-floor channel's drag events, added below, reuse the same three channel drag
            // handlers.
            DesignCanvas.AddHandler(ZoneInteractiveControl.ZoneClickedEvent, new RoutedEventHandler(HandleZoneClicked));
            DesignCanvas.AddHandler(ProductChannelControl.DragStartedEvent, new RoutedEventHandler(HandleChannelDragStarted));
            DesignCanvas.AddHandler(ProductChannelControl.DragDeltaEvent, new RoutedEventHandler(HandleChannelDragDelta));
            DesignCanvas.AddHandler(ProductChannelControl.DragCompletedEvent, new RoutedEventHandler(HandleChannelDragCompleted));
            DesignCanvas.AddHandler(ProductChannelControl.MouseUpEvent, new RoutedEventHandler(HandleChannelClickToSeeParams));
            DesignCanvas.AddHandler(LinkCanvas.LinkInvalidationSuggestedEvent, new RoutedEventHandler(HandleLinkInvalidationSuggested));
            DesignCanvas.AddHandler(ProductInteractiveControl.ProductMouseDownEvent, new RoutedEventHandler(HandleProductMouseDown));
            DesignCanvas.AddHandler(ProductInteractiveControl.ProductMouseMoveEvent, new RoutedEventHandler(HandleProductMouseMove));
            DesignCanvas.AddHandler(ProductInteractiveControl.ProductMouseUpEvent, new RoutedEventHandler(HandleProductMouseUp));
            DesignCanvas.AddHandler(LinkControl.LinkClickedEvent, new RoutedEventHandler(HandleLineClicked));
            DesignCanvas.AddHandler(LinkNodeControl.LinkClickedEvent, new RoutedEventHandler(HandleNodeClicked));
            DesignCanvas.AddHandler(MultifloorLinkNodeControl.LinkClickedEvent, new RoutedEventHandler(HandleNodeClicked));
            DesignCanvas.AddHandler(ZoneRectControl.ZoneResizedEvent, new RoutedEventHandler(HandleZoneRectResized));
            DesignCanvas.AddHandler(ZonePolyControl.ZoneResizedEvent, new RoutedEventHandler(HandleZonePolyResized));
            DesignCanvas.AddHandler(ZoneInteractiveControl.ZoneMovedEvent, new RoutedEventHandler(HandleZoneMoved));
            DesignCanvas.AddHandler(ZoneInteractiveControl.ZoneMoveEvent, new RoutedEventHandler(HandleZoneMove));
            DesignCanvas.AddHandler(MultifloorChannelControl.MultifloorDragStartedEvent, new RoutedEventHandler(HandleChannelDragStarted));
            DesignCanvas.AddHandler(MultifloorChannelControl.MultifloorDragDeltaEvent, new RoutedEventHandler(HandleChannelDragDelta));
            DesignCanvas.AddHandler(MultifloorChannelControl.MultifloorDragCompletedEvent, new RoutedEventHandler(HandleChannelDragCompleted));

            // Preview events run before the scroll viewer's own handling, which lets Ctrl+wheel
            // zoom mark the event handled before the viewer scrolls.
            Workspace.PreviewMouseWheel += Workspace_OnPreviewMouseWheel;
            // Starts plan panning. PasteObjects detaches it while a paste preview follows the
            // mouse, and EndPaste attaches it again.
            Workspace.PreviewMouseLeftButtonDown += Workspace_OnMouseLeftButtonDown;
            Workspace.Loaded += Workspace_Loaded;
            // Recomputes MinimumZoom on every workspace resize.
            Workspace.SizeChanged += Workspace_Resize;

            // Switching floors through this combo box applies the new floor's zoom, minimum zoom
            // and saved offset.
            BuildingComboBox.SelectionChanged += BuildingComboBox_OnSelectionChanged;
            // Keeps project.Floors equal to the number of floors and opens the catalog once at
            // least one floor exists.
            designViewModel.Floors.CollectionChanged += this.Floors_CollectionChanged;
            Focusable = true;
            // Toasts raised by the view model go through toasterWindow, which only exists after
            // OnLoaded.
            designViewModel.NotifyToast += designyVM_NotifyToast;

            // Keyboard shortcuts are read from the Design element's KeyDown; OnLoaded gives this
            // control keyboard focus so keys reach it.
            Design.KeyDown += Workspace_OnKeyDown;
            // The scene catalog's view model is only subscribed if it is already set at
            // construction; OnUnloaded unsubscribes with the same check.
            if (designSceneCatalog.Parent.SceneCatControl.DataContext != null)
            {
                ((CatalogViewModel)designSceneCatalog.Parent.SceneCatControl.DataContext).PropertyChanged += SceneCatalog_PropertyChanged;
            }

            // for catalog product button in the MainToolbar
            ProductCatalog.Children.Add(new CatalogView(omegaProject.Installation));
        }

        /// <summary>
        /// Restores the side panel saved in the project. The catalog case also expands each catalog
        /// view's devices section; other values leave the panels as they are.
        /// </summary>
        private void ApplySidePanelState(SidePanelEnum openSidePanel)
        {
            switch (openSidePanel)
            {
                case SidePanelEnum.Catalog: // open Catalog
                    designViewModel.SetCatalogPanelOpen();
                    CatalogMenuButton.IsChecked = true;
                    foreach (var child in ProductCatalog.Children)
                    {
                        if (child is CatalogView c)
                        {
                            c.DevicesExpander.IsExpanded = true;
                        }
                    }
                    break;
                case SidePanelEnum.Scene: // open Scene
                    designViewModel.SetScenePanelOpen();
                    ScenesMenuButton.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        private void Workspace_Loaded(object sender, RoutedEventArgs e)
        {
            // Loading all the floors may look like an application freeze,
            // so the wait cursor indicates that the app waits until floors are all loaded
            Mouse.OverrideCursor = Cursors.Wait; 

            // The wait cursor set just before this call stays until all floors are loaded. The
            // call catches its own errors, so the steps below still run after a failure.
            LoadFloorProductsAndLinks();
            // Setting a menu button's IsChecked runs that panel's Checked handler, which also
            // writes project.CurrentOpenSidePanel again.
            ApplySidePanelState(project.CurrentOpenSidePanel);
            ApplyDisplay();
            // Scrolls to the selected floor's saved offsets; it needs Workspace.IsLoaded, which is
            // true inside this Loaded handler.
            ApplyWorkspaceOffset();
            Mouse.OverrideCursor = null;

            // From here on, scroll changes are stored as the selected floor's offsets by
            // SetFloorOffset, after the saved offset has already been restored.
            designViewModel.IsFloorLoading = false;
            // Workspace scroll event subscribe when floors plan is loaded
            Workspace.ScrollChanged += SetFloorOffset;
            // Restores the filter selection saved with the project once every floor is loaded.
            designViewModel.SelectFilterFromBlob();

        }

        private void LoadFloorProductsAndLinks()
        {
            try
            {
                // Any exception is logged with the project metadata and swallowed. The cursor is
                // reset in the catch because Workspace_Loaded set a wait cursor before calling
                // this.
                designViewModel.LoadFloorProductsAndLinks();
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                logger.Error("Impossible to load products and links", ex, projectMetadata);
            }
        }

        /// <summary>
        /// Fired when the scroll position are updated to update the position of the anchor on the current floor workspace
        /// </summary>
        private void Workspace_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Stores the plan coordinate at the centre of the viewport. Example: a 1000 pixel wide
            // viewport scrolled 500 pixels at zoom 2 gives (500 + 500) / 2 = 500. When the canvas
            // fits inside the viewport, the centre of the default 1920 by 1440 canvas (960, 720)
            // is used instead.
            if (DesignCanvas.Width > Workspace.ActualWidth)
            {
                designViewModel.FloorXPosition = (Workspace.ActualWidth / 2 + Workspace.HorizontalOffset) / DesignOptions.Zoom;
            }
            else
            {
                designViewModel.FloorXPosition = DefaultCanvasWidth / 2;
            }

            if (DesignCanvas.Height > Workspace.ActualHeight)
            {
                designViewModel.FloorYPosition = (Workspace.ActualHeight / 2 + Workspace.VerticalOffset) / DesignOptions.Zoom;
            }
            else
            {
                designViewModel.FloorYPosition = DefaultCanvasHeight / 2;
            }
        }

        private void SetFloorOffset(object sender, ScrollChangedEventArgs e)
        {
            // Writes every scroll position into the selected floor, so ApplyWorkspaceOffset can
            // return to it the next time that floor is shown.
            if(Workspace.IsLoaded && designViewModel.SelectedFloor != null)
            {
                designViewModel.SelectedFloor.VerticalOffset = Workspace.VerticalOffset;
                designViewModel.SelectedFloor.HorizontalOffset = Workspace.HorizontalOffset;
            }
        }

        /// <summary>
        /// Used when user changes the project and when user selects floor
        /// </summary>
        private void Floors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raised for any add, remove or reset of Floors. When at least one floor remains, the
            // catalog panel is opened and each catalog view's devices section expanded, so a new
            // first floor is ready for dropping products.
            if (designViewModel.Floors.Any())
            {
                CatalogMenuButton.IsChecked = true;

                foreach (var child in ProductCatalog.Children)
                {
                    if (child is CatalogView c)
                    {
                        c.DevicesExpander.IsExpanded = true;
                    }
                }
            }
            
            // The project's floor count is updated on every change, including when the last floor
            // is removed.
            project.Floors = designViewModel.Floors.Count;
        }

        private void designyVM_NotifyToast(object sender, NotificationToasterEventArgs e)
        {
            // toasterWindow is created in OnLoaded, so toasts are only shown correctly once the
            // control has loaded.
            toasterWindow.NewToast(e.Criticity, e.Message, e.Title);
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old view model's panel event is detached first, so a replaced DesignViewModel
            // can no longer clear this view's parameters panel.
            var oldDesignView = e.OldValue as DesignViewModel;
            if (oldDesignView != null)
            {
                oldDesignView.OnEmptyAndCloseParametersPanel -= FloorViewModel_OnEmptyAndCloseParametersPanel;
            }

            // The parameters panel is emptied and closed on every DataContext change, before the
            // new view model is attached.
            FloorViewModel_OnEmptyAndCloseParametersPanel();

            var newDesignView = e.NewValue as DesignViewModel;
            if (newDesignView != null)
            {
                newDesignView.OnEmptyAndCloseParametersPanel += FloorViewModel_OnEmptyAndCloseParametersPanel;
                // A floor that is already selected gives its stored zoom; setting
                // DesignOptions.Zoom runs OnZoomChanged when the value changes. Without a floor,
                // ApplyZoom sizes the canvas to the default size at the current zoom.
                if(newDesignView.SelectedFloor != null)
                {
                    DesignOptions.Zoom = newDesignView.SelectedFloor.Zoom;
                }
                else
                {
                    ApplyZoom();
                }
                
                ApplyWorkspaceOffset();
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Undoes the subscription made in OnLoaded. NotifySceneParamChanged is detached too,
            // because ScenesMenuButton_Checked attaches it and the view can unload while scene
            // mode is on.
            EventAggregator.Instance.UnSubscribe(updateThirdPartyCatalogToken);

            if (designSceneCatalog.Parent.SceneCatControl.DataContext != null)
            {
                ((CatalogViewModel)designSceneCatalog.Parent.SceneCatControl.DataContext).PropertyChanged -= SceneCatalog_PropertyChanged;
            }

            designViewModel.OnEmptyAndCloseParametersPanel -= FloorViewModel_OnEmptyAndCloseParametersPanel;
            designViewModel.NotifySceneParamChanged -= DesignViewModel_NotifySceneParamChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Third-party catalog updates published anywhere in the application are passed to the
            // view model until OnUnloaded unsubscribes the token.
            updateThirdPartyCatalogToken = EventAggregator.Instance.Subscribe<UpdateThirdPartyCatalogEventMessage>(designViewModel.UpdateThirdPartyDeviceCatalog);
            // On starting the window, the adornerlayer is not initialized causing failure to have hover around the zones
            // This is the correct place to set it up, not in the constructor.  Also, even if we have 1 floor and it was
            // already selected, this call needs to be made to have a functional adorner layer.
            adornerLayer = AdornerLayer.GetAdornerLayer(ContainerGrid);
            // A new project with no floors gets its first floor here; that addition raises
            // Floors_CollectionChanged, which opens the catalog.
            if (projectMetadata.IsNewProject && designViewModel.Floors.Count == 0)
            {
                designViewModel.AddNewFloor.Execute(null);
            }
            // A new toaster window is created and shown on each Loaded event.
            toasterWindow = new ToasterWindow();
            toasterWindow.Show();
            // Keyboard focus is needed for the Delete, Escape and Ctrl shortcuts handled in
            // Workspace_OnKeyDown.
            Keyboard.Focus(this);
        }

        public async Task PerformScreenshots(string reportFolder)
        {
            // ScreenshotAllFloors turns physical addresses on for every product before capturing
            // each floor, so they are turned off again afterwards.
            await ScreenshotAllFloors(reportFolder);

            HidePhysicalAddresses();
        }

        private void HidePhysicalAddresses()
        {
            // Each floor is selected in turn, so after this loop the last floor in the list stays
            // selected.
            foreach (var floor in designViewModel.Floors)
            {
                designViewModel.SelectedFloor = floor;
                ShowProducts(floor.Products, false);
                foreach (var zone in floor.Zones)
                {
                    ShowProducts(zone.Products, false);
                    foreach (var subzone in zone.SubZones)
                    {
                        ShowProducts(subzone.Products, false);
                    }
                }
            }
        }

        public async Task ScreenshotAllFloors(string reportFolder)
        {
            // Selecting each floor changes the displayed plan; the capture runs after an awaited
            // delay so the new floor can render first.
            foreach (var floor in designViewModel.Floors)
            {
                designViewModel.SelectedFloor = floor;

                // 0 means the zoom was not changed and must not be restored. MinimumZoom is the
                // zoom at which the whole plan fits in the workspace; the floor is captured at
                // that zoom unless it is already there or MinimumZoom is 0.
                double previousZoom = 0;

                // Screenshot option : show as much as possible all the plan with maximal zoom out
                // Only when Zoom out is possible : Zoom out not possible when plan can't be zoomed out 
                //because width/height of the plan image is smaller than minimum width/height for the canvas (1920/1440) (When Backdrop size is bigger than available display size)
                // In this case Minimum zoom is different from 1
                // Only when MinimumZoom is not infinity or NaN: When all the plan can't be displayed, minimum zoom is automatically infinity 
                if (DesignOptions.Zoom != designViewModel.MinimumZoom && designViewModel.MinimumZoom != 0)
                {
                    // Store zoom value
                    previousZoom = DesignOptions.Zoom;
                    // Set new zoom value
                    DesignOptions.Zoom = designViewModel.MinimumZoom;
                }


                // Center split view on map instead of on left corner.
                CenterViewToImageCenter();

                // Physical addresses are shown on floor products and on products in zones and
                // subzones, so they appear in the report image; HidePhysicalAddresses turns them
                // off again.
                ShowProducts(floor.Products, true);
                foreach (var zone in floor.Zones)
                {
                    ShowProducts(zone.Products, true);
                    foreach (var subzone in zone.SubZones)
                    {
                        ShowProducts(subzone.Products, true);
                    }
                }

                // Only the visible viewport of Workspace is captured, which is why the zoom and
                // scroll are set first.
                await GetThumbnailForCurrentFloor(reportFolder);

                // Reset initial zoom level
                if (previousZoom != 0)
                {
                    DesignOptions.Zoom = previousZoom;
                }

            }
        }

        /// <summary>
        /// The address text is refreshed from the product's device before it is shown or hidden, so
        /// the screenshot shows current values.
        /// </summary>
        private void ShowProducts(ObservableCollection<ProductViewModel> prods, bool show)
        {
            foreach (var product in prods)
            {
                product.UpdatePhysicalAddress(product.Device);
                product.ShowPhysicalAddress = show;
            }
        }

        private async Task GetThumbnailForCurrentFloor(string reportFolder)
        {
            // Awaiting the delay on the UI thread returns control to the dispatcher, so the newly
            // selected floor and the changed zoom can be laid out and rendered before the capture.
            await Task.Delay(50);

            // Retrieve thumbnail
            if (!GetThumbnailForReport(reportFolder))
            {
                // A failed capture is logged and written to the console; the loop in
                // ScreenshotAllFloors goes on with the next floor.
                logger.Error("This thumbnail did not work: " + designViewModel.SelectedFloor.Name);
                Console.WriteLine("This thumbnail did not work: " + designViewModel.SelectedFloor.Name);
            }
        }

        private async Task WaitForNewFloorToDisplay()
        {
            // Polls at most 500 / 50 = 10 times, 50 ms apart, while both canvas actual sizes are
            // still 0. It stops as soon as either size is non-zero, so the wait lasts at most
            // about half a second.
            const int MaxWaitingTime = 500;
            const int WaitTimePerLoop = 50;

            for (int timeout = 0; DesignCanvas.ActualWidth == 0 && DesignCanvas.ActualHeight == 0 && timeout < MaxWaitingTime / WaitTimePerLoop; timeout++)
            {
                await Task.Delay(WaitTimePerLoop);
            }
        }

        #region Zones

        /// <summary>
        /// Leaving the canvas while dragging a rectangle drops the preview rectangle, so a drag
        /// cannot end outside the canvas and create a zone.
        /// </summary>
        private void Canvas_MouseLeave(object sender, MouseEventArgs e)
        {
            AbortRectangle();
        }

        private void AbortRectangle()
        {
            // Removes only the preview rectangle from the canvas; zones already created are not
            // touched.
            if (selectedRectangle != null)
            {
                DesignCanvas.Children.Remove(selectedRectangle);
                selectedRectangle = null;
            }
        }

        private void AbortPolygon()
        {
            // Removes only the finished preview polygon; the edge lines of an unfinished polygon
            // are cleared by StopDrawPolygon.
            if (selectedPolygon != null)
            {
                DesignCanvas.Children.Remove(selectedPolygon);
                selectedPolygon = null;
            }
        }

        private void StartDrawRectangle(object sender, RoutedEventArgs e)
        {
            // Needs a selected floor and editing mode. The polygon handlers are removed before the
            // rectangle handlers are added, so only one drawing tool reacts to the mouse; Escape
            // or StopDrawRectangle removes them again.
            if (designViewModel.SelectedFloor != null && !DesignOptions.SceneMode)
            {
                SelectionButton.IsChecked = false;
                ZonePCreationButton.IsChecked = false;
                DesignOptions.CanDraw = true;
                modeRectangle = true;
                DesignCanvas.Cursor = Cursors.Cross;
                // While drawing, the side panel buttons, floor selector, parameters and delete
                // button are disabled, so the floor cannot change under an unfinished zone.
                EnableDisableMenuToolbar(false);
                DesignCanvas.MouseLeftButtonDown -= CanvasPolygon_MouseDown;
                DesignCanvas.MouseMove -= CanvasPolygon_MouseMove;

                DesignCanvas.MouseLeftButtonDown += CanvasRectangle_MouseDown;
                DesignCanvas.MouseMove += CanvasRectangle_MouseMove;
                DesignCanvas.MouseUp += Canvas_MouseUp;
                DesignCanvas.MouseLeave += Canvas_MouseLeave;
            }
        }

        private void StopDrawRectangle(object sender, RoutedEventArgs e)
        {
            // CanDraw false makes the drawing handlers ignore input. The handlers are then
            // detached, and the zone creation buttons are enabled again.
            DesignOptions.CanDraw = false;
            DesignCanvas.Cursor = null;
            
            if (designViewModel.SelectedFloor != null)
            {
                designViewModel.SelectedFloor.UnselectItems();
            }

            EnableDisableMenuToolbar(true);

            ZoneRCreationButton.IsEnabled = true;
            ZonePCreationButton.IsEnabled = true;

            DesignCanvas.MouseUp -= Canvas_MouseUp;

            DesignCanvas.MouseLeftButtonDown -= CanvasRectangle_MouseDown;
            DesignCanvas.MouseMove -= CanvasRectangle_MouseMove;
            DesignCanvas.MouseUp -= Canvas_MouseUp;
            DesignCanvas.MouseLeave -= Canvas_MouseLeave;
        }

        private void StartDrawPolygon(object sender, RoutedEventArgs e)
        {
            // Same guards as the rectangle tool. The toast tells the user that Shift draws
            // straight lines, which CanvasPolygon_MouseMove handles. Canvas_MouseUp is removed
            // here and attached again only when the polygon is closed, so an ordinary click while
            // drawing does not try to commit a zone.
            if (designViewModel.SelectedFloor != null && !DesignOptions.SceneMode)
            {
                toasterWindow.NewToast(Criticity.INFO, Resources_Design.txtShiftForStraightLines, Resources_Design.titleZoneTip);

                SelectionButton.IsChecked = false;
                ZoneRCreationButton.IsChecked = false;
                DesignOptions.CanDraw = true;
                modeRectangle = false;
                DesignCanvas.Cursor = Cursors.Cross;
                EnableDisableMenuToolbar(false);
                DesignCanvas.MouseUp -= Canvas_MouseUp;

                DesignCanvas.MouseLeftButtonDown -= CanvasRectangle_MouseDown;
                DesignCanvas.MouseMove -= CanvasRectangle_MouseMove;
                
                DesignCanvas.MouseLeftButtonDown += CanvasPolygon_MouseDown;
                DesignCanvas.MouseMove += CanvasPolygon_MouseMove;
                DesignCanvas.MouseLeave += Canvas_MouseLeave;
            }
        }

        private void StopDrawPolygon(object sender, RoutedEventArgs e)
        {
            DesignOptions.CanDraw = false;
            DesignCanvas.Cursor = null;
            if (designViewModel.SelectedFloor != null)
            {
                designViewModel.SelectedFloor.UnselectItems();
            }

            // An unfinished polygon leaves edge lines on the canvas, so every Line child is
            // removed and the vertex list cleared; the next polygon starts from scratch.
            if (!polygonFinished)
            {
                foreach (Line line in DesignCanvas.Children.OfType<Line>().ToList())
                {
                    DesignCanvas.Children.Remove(line);
                }
                newPolygonPoints = null;
            }
            EnableDisableMenuToolbar(true);

            ZoneRCreationButton.IsEnabled = true;
            ZonePCreationButton.IsEnabled = true;

            DesignCanvas.MouseUp -= Canvas_MouseUp;

            DesignCanvas.MouseLeftButtonDown -= CanvasPolygon_MouseDown;
            DesignCanvas.MouseMove -= CanvasPolygon_MouseMove;
            DesignCanvas.MouseLeave -= Canvas_MouseLeave;
        }

        /// <summary>
        /// Disable or Enable buttons and expanders in the Header and Toolbar of this view.
        /// Used by ZoneCreation Mode
        /// </summary>
        private void EnableDisableMenuToolbar(bool isEnabled)
        {
            // False while a zone is drawn, true again from StopDrawRectangle and StopDrawPolygon;
            // AbortEverything calls both, so Escape always enables these controls again.
            CatalogMenuButton.IsEnabled = isEnabled;
            ProductCatalog.IsEnabled = isEnabled;
            ScenesMenuButton.IsEnabled = isEnabled; 
            BuildingComboBox.IsEnabled = isEnabled;
            ParametersMenuButton.IsEnabled = isEnabled;
            Parameters.IsEnabled = isEnabled;
            DeleteButton.IsEnabled = isEnabled;
        }

        private void CanvasRectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (DesignOptions.CanDraw)
            {
                // Called with no argument, so the current selection and parameters panel are
                // cleared before a new zone is drawn.
                UpdateSelectedItem(); // To deselect every selected items

                // The rectangle starts at the click with no size. Its Width and Height stay NaN
                // until the mouse moves, which Canvas_MouseUp treats as a click with no zone.
                startPoint = e.GetPosition(DesignCanvas);
                selectedRectangle = new Rectangle
                {
                    Stroke = (Brush)Application.Current.TryFindResource("SEColor_SkyBlue"),
                    StrokeThickness = 5,
                    Focusable = true
                };
                Canvas.SetLeft(selectedRectangle, startPoint.X);
                Canvas.SetTop(selectedRectangle, startPoint.Y);
                DesignCanvas.Children.Add(selectedRectangle);
            }
        }

        /// <summary>
        /// Only resizes while the left button is held and a preview rectangle exists; otherwise the
        /// move is ignored.
        /// </summary>
        private void CanvasRectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (DesignOptions.CanDraw)
            {
                if (e.LeftButton != MouseButtonState.Pressed || selectedRectangle == null)
                {
                    return;
                }

                var position = e.GetPosition(DesignCanvas);
                // Normalises the corners so dragging up or left works. Example: start (100, 100)
                // and mouse (40, 70) give left 40, top 70, width 60 and height 30.
                var x = Math.Min(position.X, startPoint.X);
                var y = Math.Min(position.Y, startPoint.Y);
                var w = Math.Max(position.X, startPoint.X) - x;
                var h = Math.Max(position.Y, startPoint.Y) - y;
                selectedRectangle.Width = w;
                selectedRectangle.Height = h;
                Canvas.SetLeft(selectedRectangle, x);
                Canvas.SetTop(selectedRectangle, y);

                // AutoScroll needs the position relative to ContainerGrid, because its thresholds
                // are measured from the edges of the whole view, side panels included.
                var positionScreen = e.GetPosition(ContainerGrid);
                AutoScroll(positionScreen.X, positionScreen.Y);
            }
        }

        private void HandleZoneClicked(object sender, RoutedEventArgs e)
        {
            var eventArgs = (ZoneClickedEventArgs)e;

            // Ignored while drawing or in scene mode; otherwise the zone becomes the selection and
            // isZoneSelected is set.
            if (!DesignOptions.CanDraw && !DesignOptions.SceneMode)
            {
                UpdateSelectedItem(eventArgs.Zone);

                isZoneSelected = true;
            }
        }

        private void AutoScroll(double horizontalPos, double verticalPos)
        {
            // local variable
            double actualWidthOfCatalog, actualWidthOfParameters;

            // The left panel width is the scenes panel when scenes are open, else the catalog when
            // it is open, else 0. The right panel width is the parameters panel when it is open.
            if (ScenesMenuButton.IsChecked == true)
            {
                actualWidthOfCatalog = Scenes.ActualWidth;
            }
            else if (CatalogMenuButton.IsChecked == true)
            {
                actualWidthOfCatalog = ProductCatalog.ActualWidth;
            }
            else
            {
                actualWidthOfCatalog = 0;
            }

            if (ParametersMenuButton.IsChecked == true)
            {
                actualWidthOfParameters = Parameters.ActualWidth;
            }
            else
            {
                actualWidthOfParameters = 0;
            }

            // Example with a 300 wide catalog, no parameters panel and a 1600 wide grid: the latch
            // is set once x passes 350. After that, x between 300 and 350 scrolls left 20 pixels
            // per call and x above 1550 scrolls right 20 pixels per call.
            if (horizontalPos > 50 + actualWidthOfCatalog)
            {
                canMoveMapHorizontallyWhileDragging = true;
            }

            if (canMoveMapHorizontallyWhileDragging)
            {
                if (horizontalPos < 50 + actualWidthOfCatalog
                    && horizontalPos > actualWidthOfCatalog)
                {
                    Workspace.ScrollToHorizontalOffset(Workspace.HorizontalOffset - 20);
                }
                else if (horizontalPos > ContainerGrid.ActualWidth - actualWidthOfParameters - 50)
                {
                    Workspace.ScrollToHorizontalOffset(Workspace.HorizontalOffset + 20);
                }
            }

            // Moving back over the left panel clears the latch, so dragging from the catalog does
            // not start scrolling left until the pointer has first gone well into the plan.
            if (canMoveMapHorizontallyWhileDragging && horizontalPos < actualWidthOfCatalog)
            {
                canMoveMapHorizontallyWhileDragging = false;
            }

            // Vertical scrolling uses fixed bands: y from 51 to 59 scrolls up and y within 60 of
            // the bottom scrolls down. At y of 50 or less nothing scrolls, so the toolbar area at
            // the top does not scroll the plan.
            if (verticalPos > 50)
            {
                if (verticalPos < 60)
                {
                    Workspace.ScrollToVerticalOffset(Workspace.VerticalOffset - 20);
                }
                else if (verticalPos > ContainerGrid.ActualHeight - 60)
                {
                    Workspace.ScrollToVerticalOffset(Workspace.VerticalOffset + 20);
                }
            }
        }

        private void HandleZoneRectResized(object sender, EventArgs e)
        {
            // The event carries the new rectangle in plan units. All four corners must be inside
            // the plan, otherwise the resize is dropped without a message.
            var eventArgs = (ZoneRectResizedEventArgs)e;

            // Checks if every point is out of the plan
            var corners = new List<Point> { new Point(eventArgs.X, eventArgs.Y), new Point(eventArgs.X + eventArgs.Width, eventArgs.Y), new Point(eventArgs.X + eventArgs.Width, eventArgs.Y + eventArgs.Height), new Point(eventArgs.X, eventArgs.Y + eventArgs.Height) };
            var pointsInsideFloor = CheckPointsInsideFloorPlan(corners);

            // The size check uses the same minZoneSurface times Zoom threshold as rectangle
            // creation. A NaN width or height also cancels the resize.
            var area = eventArgs.Width * eventArgs.Height;

            if (double.IsNaN(eventArgs.Width) || double.IsNaN(eventArgs.Height) || area < minZoneSurface * DesignOptions.Zoom)
            {
                pointsInsideFloor = false;
            }

            if (pointsInsideFloor)
            {
                // The floor view model makes the final decision and may still refuse the resize.
                designViewModel.SelectedFloor.ResizeZoneIfPossible(designViewModel.SelectedFloor.SelectedZone, eventArgs.X, eventArgs.Y, eventArgs.Width, eventArgs.Height);
            }
        }

        private void HandleZonePolyResized(object sender, EventArgs e)
        {
            var eventArgs = (ZonePolyResizedEventArgs)e;

            // Polygon zones are checked only against the plan bounds here; the floor view model
            // decides whether the new points are accepted.
            var pointsInsideFloor = CheckPointsInsideFloorPlan(eventArgs.Points);

            if (pointsInsideFloor)
            {
                designViewModel.SelectedFloor.ResizeZoneIfPossible(designViewModel.SelectedFloor.SelectedZone, eventArgs.Points);
            }
        }

        private void HandleZoneMoved(object sender, EventArgs e)
        { 
            // In scene mode zones cannot be moved, so the event is ignored.
            if (DesignOptions.SceneMode)
            {
                return;
            }

            var eventArgs = (ZoneMovedEventArgs)e;

            // The event gives the displacement; every point of the selected zone is shifted by it
            // first, to test the new outline against the plan bounds.
            IList<Point> ListOfZonePoints = new List<Point>();
            foreach (var point in designViewModel.SelectedFloor.SelectedZone.Points)
            {
                Point onePoint = new Point((point.X + eventArgs.X), (point.Y + eventArgs.Y));
                ListOfZonePoints.Add(onePoint);
            }

            //Check if every point is out of the plan
            var pointsInsideFloor = CheckPointsInsideFloorPlan(ListOfZonePoints);

            if (pointsInsideFloor)
            {
                // The floor view model can still refuse the move; either kind of refusal falls
                // through to the same error toast below.
                pointsInsideFloor = designViewModel.SelectedFloor.MoveZoneIfPossible(designViewModel.SelectedFloor.SelectedZone, eventArgs.X, eventArgs.Y, false, true);
            }

            if (!pointsInsideFloor)
            {
                toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtMovementZoneExplanation, Resources_Design.titleMovementImpossible);
            }
        }

        /// <summary>
        /// Check if each point of a collection is inside the Floor plan
        /// </summary>
        private bool CheckPointsInsideFloorPlan(IList<Point> points)
        {
            // Points are expected in plan units. The Backdrop's canvas position and size are
            // divided by Zoom to get the plan bounds: at zoom 2 a Backdrop at left 100 with width
            // 800 gives x from 50 to 450. Bounds are inclusive, one point outside makes the result
            // false, and an empty list gives true.
            var isInside = true;
            foreach (var point in points)
            {
                if (point.X < Canvas.GetLeft(Backdrop) / DesignOptions.Zoom
                    || point.X > Canvas.GetLeft(Backdrop) / DesignOptions.Zoom
                    + Backdrop.Width / DesignOptions.Zoom
                    || point.Y < Canvas.GetTop(Backdrop) / DesignOptions.Zoom
                    || point.Y > Canvas.GetTop(Backdrop) / DesignOptions.Zoom
                    + Backdrop.Height / DesignOptions.Zoom)
                {
                    isInside = false;
                }
            }
            return isInside;
        }

        /// <summary>
        /// Get physical points of graphical Rectangle
        /// </summary>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        private IList<Point> GetPhysicalPointsForGraphicalRectangle(Rectangle rectangle)
        {
            // Converts the rectangle's canvas bounds to plan units and returns the corners in the
            // order top-left, top-right, bottom-right, bottom-left. The rectangle's Width and
            // Height must be set, otherwise the right and bottom values become NaN.
            double top = Canvas.GetTop(rectangle) / DesignOptions.Zoom;
            double left = Canvas.GetLeft(rectangle) / DesignOptions.Zoom;
            double right = left + rectangle.Width / DesignOptions.Zoom;
            double bottom = top + rectangle.Height / DesignOptions.Zoom;
            Point topLeft = new Point(left, top);
            Point topRight = new Point(right, top);
            Point bottomLeft = new Point(left, bottom);
            Point bottomRight = new Point(right, bottom);

            return new List<Point> { topLeft, topRight, bottomRight, bottomLeft };
        }

        private void CanvasPolygon_MouseDown(object sender, MouseButtonEventArgs e)
        {


            // Each click either starts a polygon, adds a vertex, or closes the polygon when it
            // lands near the first vertex. newPoints collects earlier vertices in plan units, so
            // the new edge can be checked against the polygon's own edges.
            Canvas canvasSource = (Canvas)sender;
            List<Point> newPoints = new List<Point>();

            if (DesignOptions.CanDraw)
            {
                if (newPolygonPoints != null) // Wait, our polygon is not finished yet?
                {
                    // The closing test uses endPoint, which is the last mouse-move position, not
                    // the click itself. Squared distance below 80 means within about 8.9 canvas
                    // pixels of the first vertex, since the square root of 80 is about 8.94.
                    double distance = DesignZoneHelper.FindDistanceToPointSquared(newPolygonPoints.First(), endPoint);
                    polygonFinished = distance < 80;
                }
                else // Need to start a new polygon first!
                {
                    // A new polygon clears any selection first, so a selected zone does not stay
                    // highlighted during drawing.
                    UpdateSelectedItem(); // To deselect an already selected zone

                    newPolygonPoints = new List<Point>();
                    polygonFinished = false;
                }

                if (polygonFinished) // We have to finish the polygon now
                {
                    // The closing edge ends exactly on the first vertex, and startPoint moves
                    // there too, so GetLastLine returns the closing edge from the last vertex to
                    // the first.
                    endPoint = newPolygonPoints.First();
                    startPoint = endPoint;

                    //Continue to add new points as long as they respect the curve factor
                    if (newPolygonPoints != null && newPolygonPoints.Count > 2)
                    {
                        // The first and last vertices are left out because they are the two ends
                        // of the closing edge, and touching them is not an overlap; only the
                        // vertices between them are checked.
                        for (int i = 1; i < newPolygonPoints.Count - 1; i++)
                        {

                            newPoints.Add(new Point(newPolygonPoints[i].X / DesignOptions.Zoom, newPolygonPoints[i].Y / DesignOptions.Zoom));

                        }
                    }

                    //Check for overlap between last line and other zones Or between 
                    //closing polygon point and the current polygon last line            
                    if (CheckLinePolygonOverlap() || (CheckLinePolygonOfSameZoneOverlap(newPoints)))
                    {
                        // On overlap the polygon stays open and polygonFinished is cleared, so the
                        // user can keep adding vertices or try to close it again.
                        polygonFinished = false;
                        toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtCreationZoneExplanation, Resources_Design.titleAddingImpossible);
                        return;
                    }
                    // The preview edge is snapped to the first vertex. CreatePolygon then adds the
                    // polygon to the canvas and stores it in selectedPolygon for Canvas_MouseUp.
                    newLine.X2 = endPoint.X;
                    newLine.Y2 = endPoint.Y;
                    selectedPolygon = CreatePolygon(newPolygonPoints);

                    // Clearing the list ends the polygon, so the block below that adds a vertex is
                    // skipped for this click.
                    newPolygonPoints = null;

                    foreach (Line line in DesignCanvas.Children.OfType<Line>().ToList())
                    {
                        canvasSource.Children.Remove(line);
                    }
                    // Canvas_MouseUp is attached only now, so releasing this closing click commits
                    // the zone; Canvas_MouseUp detaches itself when it runs.
                    canvasSource.MouseUp += Canvas_MouseUp;
                }

                // Adds a vertex unless the polygon was just closed by this click.
                if (newPolygonPoints != null) // Try to add a new point. If already inside, the polygon is already finished
                {
                    //Get the new starting point for this segment
                    //If straight line touch previous line's end then cut the segment actual start point regarding one end point of the previous segment 
                    if(straightLinePolygonPreviousPoint != null)
                    {
                        // When the previous preview edge was straightened with Shift, its adjusted
                        // end becomes the new vertex, so consecutive edges meet exactly.
                        startPoint = straightLinePolygonPreviousPoint.Value;
                    }
                    else//else the new starting point is the mouse down position
                    {

                        startPoint = e.GetPosition(DesignCanvas);
                    }

                    // The new edge runs from the last stored vertex to startPoint. Every earlier
                    // vertex except the last, which is the shared end, is passed to the
                    // same-polygon overlap check.
                    if (newPolygonPoints.Count > 0)
                    {
                        //Get the points from the new line to check overlap from previous line
                        for (int i = 0; i < newPolygonPoints.Count - 1; i++)
                        {

                            newPoints.Add(new Point(newPolygonPoints[i].X / DesignOptions.Zoom, newPolygonPoints[i].Y / DesignOptions.Zoom));
                        }

                        //Check for overlap between last line and other polygon lines            
                        if (CheckLinePolygonOverlap() || CheckLinePolygonOfSameZoneOverlap(newPoints))
                        {
                            toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtCreationZoneExplanation, Resources_Design.titleAddingImpossible);
                            return;
                        }
                    }

                    // At most 15 vertices; a click when 15 are already stored is refused with a
                    // toast, and the polygon stays open.
                    if (newPolygonPoints.Count == 15)
                    {
                        toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txt15facesPolygon, Resources_Design.titleAddingImpossible);
                        return;
                    }

                    // A second click on the same spot does not add a duplicate vertex.
                    if (!newPolygonPoints.Contains(startPoint))
                    {
                        newPolygonPoints.Add(startPoint);
                    }

                    // A new zero-length edge starts at the new vertex; CanvasPolygon_MouseMove
                    // stretches its end to follow the mouse.
                    newLine = new Line
                    {
                        Stroke = (Brush)Application.Current.TryFindResource("SEColor_SkyBlue"),
                        StrokeThickness = 5,
                        X1 = startPoint.X,
                        Y1 = startPoint.Y,
                        X2 = startPoint.X,
                        Y2 = startPoint.Y
                    };
                    canvasSource.Children.Add(newLine);
                }

                //reset this position to catch the last polygon line straight position
                straightLinePolygonPreviousPoint = null;
            }
        }

        /// <summary>
        /// Do polygone point management
        /// </summary>
        private void CanvasPolygon_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves only the end of the current preview edge, and only while drawing and before
            // the polygon is closed.
            if(DesignOptions.CanDraw)
            {
                if (newLine != null)
                {
                    if (!polygonFinished)
                    {
                        endPoint = e.GetPosition(DesignCanvas);

                        // With Shift held, GeometryHelper.StraigthLineForPolygon adjusts the end
                        // from the edge's start and the mouse position. If it throws, the error is
                        // written to the console and the edge keeps its previous end.
                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        {
                            Point point1 = new Point(newLine.X1, newLine.Y1);
                            Point point2 = new Point(endPoint.X, endPoint.Y);

                            try
                            {
                                Console.WriteLine("straightLinePolygonPreviousPoint: " + straightLinePolygonPreviousPoint);
                                Point pointFinal =
                                        GeometryHelper.StraigthLineForPolygon(point1, point2);

                                newLine.X2 = pointFinal.X;
                                newLine.Y2 = pointFinal.Y;
                            }
                            catch (Exception exc)
                            {
                                Console.WriteLine("ERROR:" + exc.ToString());
                            }

                        }
                        else
                        {

                            newLine.X2 = endPoint.X;
                            newLine.Y2 = endPoint.Y;
                        }


                        
                        // Saved on every move, straightened or not, so the next click's vertex is
                        // exactly where the preview edge ends.
                        straightLinePolygonPreviousPoint = new Point(newLine.X2, newLine.Y2);

                        var mousePosition = e.GetPosition(ContainerGrid);
                        AutoScroll(mousePosition.X, mousePosition.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Tests the newest edge, in plan units, against the points of every zone and subzone on
        /// the selected floor with DesignZoneHelper.PointCollectionsOverlap, and stops at the first
        /// overlap found.
        /// </summary>
        private bool CheckLinePolygonOverlap()
        {            
            List<Point> lastSegment = GetLastLine();

            // Check zones polylines overlap
            foreach (ZoneViewModel zone in designViewModel.SelectedFloor.Zones)
            {
                // It is equal when both points are equal 
                if (DesignZoneHelper.PointCollectionsOverlap(lastSegment, zone.Points))
                {
                    return true;
                }

                foreach (ZoneViewModel subzone in zone.SubZones)
                {
                    if (DesignZoneHelper.PointCollectionsOverlap(lastSegment, subzone.Points))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        private bool CheckLinePolygonOfSameZoneOverlap(List<Point> polygonPointsOfSameZone)
        {
            // Check the same polyzone overlap

            if (DesignZoneHelper.PointCollectionsOverlap(GetLastLine(), polygonPointsOfSameZone, false) == true)
            {
                return true;
            }
            
            return false;
        }

        private List<Point> GetLastLine()
        {
            // The edge is returned as (last stored vertex, startPoint), both divided by Zoom, so
            // overlap checks compare plan units with the zones' stored points. It needs at least
            // one stored vertex.
            Point end = new Point(newPolygonPoints.Last().X / DesignOptions.Zoom, newPolygonPoints.Last().Y / DesignOptions.Zoom);
            Point start = new Point(startPoint.X / DesignOptions.Zoom, startPoint.Y / DesignOptions.Zoom);

            return new List<Point>
            {
                end,
                start
            };
        }
        
        /// <summary> 
        /// Checks if a point is on a line
        /// </summary> 
        /// <param name="lineStartPoint">Line start point</param> 
        /// <param name="lineEndPoint">Line end point</param> 
        /// <param name="point">Point to check</param> 
        /// <returns>True if of false</returns> 
        private bool IsPointOnLine(Point lineStartPoint, Point lineEndPoint, Point point)
        {
            // Builds y = m·x + b from the two line points and tests exact equality. Example: for
            // (0, 0) and (2, 2), m = 1 and b = 0, so (1, 1) is on the line; a point off by any
            // rounding error is not.
            var slope = (lineStartPoint.Y - lineEndPoint.Y) / (lineStartPoint.X - lineEndPoint.X);
            var bConstant = lineStartPoint.Y - lineStartPoint.X * slope;

            return point.Y == slope * point.X + bConstant;
        }

        private Polygon CreatePolygon(IEnumerable<Point> points)
        {
            // The points are copied as given, so callers pass canvas coordinates. Canvas_MouseUp
            // later replaces them with plan coordinates before the overlap check.
            var polygon = new Polygon();
            var polygonPoints = new PointCollection();
            foreach (var point in points)
            {
                polygonPoints.Add(point);
            }
            polygon.Points = polygonPoints;
            polygon.Stroke = (Brush)Application.Current.TryFindResource("SEColor_SkyBlue");
            polygon.StrokeThickness = 5;

            // The polygon is added to DesignCanvas here and removed by Canvas_MouseUp after the
            // zone is created or refused.
            DesignCanvas.Children.Add(polygon);

            // To use it in HandleZoneRectResized and HandleZoneMoved()
            selectedPolygon = polygon;

            return polygon;
        }

        private void HandleZoneMove(object sender, RoutedEventArgs e)
        {
            // Zones report a move while being dragged, and the view scrolls when the pointer nears
            // the edges.
            var mousePosition = Mouse.GetPosition(ContainerGrid);
            AutoScroll(mousePosition.X, mousePosition.Y);
        }

        private void Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (modeRectangle)
            {
                // A release with no preview rectangle, such as after the mouse left the canvas,
                // does nothing.
                if (selectedRectangle == null)
                {
                    return;
                }

                var zoneArea = selectedRectangle.Width * selectedRectangle.Height;

                // The overlap test runs before the size test, so a small rectangle over an
                // existing zone shows the overlap message rather than the size message.
                if (IsRectangleIntersect())
                {
                    DesignCanvas.Children.Remove(selectedRectangle);
                    toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtCreationZoneExplanation, Resources_Design.titleAddingImpossible);
                    return;
                }

                if (double.IsNaN(selectedRectangle.Width) ||
                    double.IsNaN(selectedRectangle.Height) ||
                    zoneArea < minZoneSurface * DesignOptions.Zoom)
                {
                    DesignCanvas.Children.Remove(selectedRectangle);
                    // A click without dragging leaves the rectangle's size NaN, so the area is
                    // NaN; the preview is removed without a toast.
                    if (!double.IsNaN(zoneArea))
                    {
                        toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtZoneTooSmall, Resources_Design.titleAddingImpossible);
                    }
                    return;
                }

                // Position and size are divided by Zoom and passed in plan units. The floor view
                // model returns null when it refuses the zone, for example for an invalid nesting
                // level, as the toast text suggests.
                var newZone = designViewModel.SelectedFloor.AddNewZone(Canvas.GetLeft(selectedRectangle) / DesignOptions.Zoom, Canvas.GetTop(selectedRectangle) / DesignOptions.Zoom, selectedRectangle.Width / DesignOptions.Zoom, selectedRectangle.Height / DesignOptions.Zoom);

                if (newZone == null)
                {
                    toasterWindow.NewToast(Criticity.ERROR, Resources_Design.msgInvalidLevelOfRoom, Resources_Design.titleAddingImpossible);
                }
                // The preview rectangle is always removed; the created zone is drawn by its own
                // bound control.
                DesignCanvas.Children.Remove(selectedRectangle);

            }
            else
            {
                // Detaching here means one closed polygon gives exactly one commit attempt; the
                // next closing click attaches the handler again.
                DesignCanvas.MouseUp -= Canvas_MouseUp;

                // Mouse-up with no closed polygon only removes the leftover edge lines.
                if (selectedPolygon == null)
                {
                    foreach (Line line in DesignCanvas.Children.OfType<Line>().ToList())
                    {
                        DesignCanvas.Children.Remove(line);
                    }
                    return;
                }
                // Check number of Point is between 3 and 15 Points
                if (selectedPolygon.Points.Count < 3 || selectedPolygon.Points.Count > 15)
                {
                    // Fewer than 3 or more than 15 vertices cancel the zone; only the too-few case
                    // shows a message. Clearing newPolygonPoints makes the next click start a new
                    // polygon.
                    if (selectedPolygon.Points.Count < 3)
                    {
                        toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtErrorPolygon2Points, Resources_Design.titleAddingImpossible);
                    }
                    DesignCanvas.Children.Remove(selectedPolygon);
 
                    // Need to clear selectPolygonPoint to restart drawing from the 1st point
                    newPolygonPoints = null; 
                    return;
                }

                // This uses the points relative to the actual plan.
                // We'll need those to store the points in our domain objects.
                PointCollection planCoordinatePoints = new PointCollection();

                // Vertices were clicked in canvas coordinates; dividing by Zoom gives plan units.
                // Example: (400, 300) at zoom 2 becomes (200, 150).
                foreach (Point p in selectedPolygon.Points)
                {
                    Point planPoint = new Point((p.X / DesignOptions.Zoom), p.Y / DesignOptions.Zoom);
                    planCoordinatePoints.Add(planPoint);
                }

                // Maintain this Update, the points relative to the whole plan are needed
                selectedPolygon.Points = planCoordinatePoints;

                // Checked against top-level zones only, using the plan-unit points stored on
                // selectedPolygon just above.
                if (IsPolygonIntersect())
                {
                    DesignCanvas.Children.Remove(selectedPolygon);
                    toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtCreationZoneExplanation, Resources_Design.titleAddingImpossible);
                    return;
                }

                // The floor view model may still refuse the polygon and return null, which shows
                // the creation error toast.
                var newZone = designViewModel.SelectedFloor.AddNewZone(selectedPolygon.Points.ToList());

                if (newZone == null)
                {
                    toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtCreationZoneExplanation, Resources_Design.titleAddingImpossible);
                }
                DesignCanvas.Children.Remove(selectedPolygon);

            }
            // Runs after every rectangle or polygon commit attempt that gets this far, whether or
            // not a zone was created.
            designViewModel.ZoneIndex++;

        }

        private bool IsRectangleIntersect()
        {
            //Here implements the algorithm to check if zone overlap

            IList<Point> pointsFromGraphicalRectangle = GetPhysicalPointsForGraphicalRectangle(selectedRectangle);

            foreach (ZoneViewModel zone in designViewModel.SelectedFloor.Zones)
            {
                if (DesignZoneHelper.PointCollectionsOverlap(pointsFromGraphicalRectangle, zone.Points) == true)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsPolygonIntersect()
        {
            //Here implements the algorithm to check if zone overlap

            IList<Point> pointsFromGraphicalPolygon = selectedPolygon.Points;

            foreach (ZoneViewModel zone in designViewModel.SelectedFloor.Zones)
            {
                if (DesignZoneHelper.PointCollectionsOverlap(pointsFromGraphicalPolygon, zone.Points) == true)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        private void CatalogMenuButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // The current width is saved in the shared static field, then the column collapses to
            // Auto with no minimum, so reopening restores the saved width.
            WidthCatalogPanel = CatalogPanel.Width;
            CatalogPanel.Width = (GridLength)glc.ConvertFromString("Auto");
            CatalogPanel.MinWidth = 0;

            project.CurrentOpenSidePanel = SidePanelEnum.None;
        }

        private void CatalogMenuButton_Checked(object sender, RoutedEventArgs e)
        {

            CatalogPanel.Width = WidthCatalogPanel;
            // The catalog panel's minimum width comes from the MainToolBarButtonMinWidth resource.
            CatalogPanel.MinWidth = (double)MainToolBarButtonMinWidth;
            project.CurrentOpenSidePanel = SidePanelEnum.Catalog;
        }

        private void ParametersMenuButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same collapse and restore scheme as the catalog, but closing the parameters panel
            // does not change project.CurrentOpenSidePanel.
            WidthParametersPanel = ParametersPanel.Width;
            ParametersPanel.Width = (GridLength)glc.ConvertFromString("Auto");
            ParametersPanel.MinWidth = 0;
        }

        private void ParametersMenuButton_Checked(object sender, RoutedEventArgs e)
        {
            ShowParamsMenu();
        }

        /// <summary>
        /// Also called when the parameters button is checked from code, for example by
        /// UpdateSelectedItem and SceneCatalog_PropertyChanged.
        /// </summary>
        private void ShowParamsMenu()
        {
            ParametersPanel.Width = WidthParametersPanel;
            ParametersPanel.MinWidth = MinWidthParametersPanel;
        }

        private void ScenesMenuButton_Checked(object sender, RoutedEventArgs e)
        {
            ScenesPanel.Width = WidthScenesPanel;
            ScenesPanel.MinWidth = (double)MainToolBarButtonMinWidth;

            // Entering scene mode sets both the inherited option and the static flag shared by all
            // channel controls, so handlers and channel controls both see scene mode.
            DesignOptions.SceneMode = true;
            ProductChannelControl.SceneMode = true;

            // Detached again in ScenesMenuButton_Unchecked and OnUnloaded, so scene parameter
            // refreshes only happen while scene mode is on.
            designViewModel.NotifySceneParamChanged += DesignViewModel_NotifySceneParamChanged;

            //Remove the Selected item in the case that has been select in the edition mode 
            UpdateSelectedItem();

            // HideShowLinks(true, true) is applied to every floor, not only the selected one.
            designViewModel.Floors.ToList().ForEach(f => f.HideShowLinks(true, true));

            // Selecting the first scene catalog item raises the SelectedCatalogItem notification,
            // which SceneCatalog_PropertyChanged handles by opening the scene parameters.
            designViewModel.SceneCatalog.SelectedCatalogItem = designViewModel.SceneCatalog.AllProducts.FirstOrDefault();

            // Clicks on channels add them to or remove them from the selected scene only while
            // this handler is attached.
            DesignCanvas.AddHandler(ProductChannelControl.MouseClickEvent, new RoutedEventHandler(HandleChannelClickedSceneMode) );

            project.CurrentOpenSidePanel = SidePanelEnum.Scene;
        }

        private void ScenesMenuButton_Unchecked(object sender, RoutedEventArgs e)
        {
            double num;
            double.TryParse(glc.ConvertToString(WidthScenesPanel), out num);



            // Same width save and collapse as the other panels; the lines above only parse the
            // saved width.
            WidthScenesPanel = ScenesPanel.Width;
            ScenesPanel.Width = (GridLength)glc.ConvertFromString("Auto");
            ScenesPanel.MinWidth = 0;

            // Both scene flags are cleared before the selected scene is reset and scenes applied,
            // so editing handlers work normally again.
            DesignOptions.SceneMode = false;
            ProductChannelControl.SceneMode = false;

            designViewModel.NotifySceneParamChanged -= DesignViewModel_NotifySceneParamChanged;

            //because when the user come back from the Scene Mode to Edition Mode the scene filter selected is never unchecked in the parameter scene window it seem that this window is not refresh and so is not destroy

            designViewModel.Filtering();
            // The filter is run again and the selected scene cleared, so a scene filter does not
            // stay active after leaving scene mode.
            designViewModel.SelectedScene = null;

            ParametersMenuButton.IsChecked = false;

            // Routed-event delegates compare equal when they have the same target and method, so
            // this new delegate removes the one added in ScenesMenuButton_Checked.
            DesignCanvas.RemoveHandler(ProductChannelControl.MouseClickEvent, new RoutedEventHandler(HandleChannelClickedSceneMode));

            // The view model applies the edited scenes after leaving scene mode.
            designViewModel.ApplyScenes();

            project.CurrentOpenSidePanel = SidePanelEnum.None;
        }

        private void HandleChannelClickedSceneMode(object sender, RoutedEventArgs e)
        {
            // Used only in scene mode; the view model decides whether the clicked channel joins or
            // leaves the scene.
            var eventArgs = (ChannelClickedEventArgs)e;
            designViewModel.CheckAndAddOrRemoveChannelToScene(eventArgs.Channel);
           
        }

        private void HandleChannelClickToSeeParams(object sender, RoutedEventArgs e)
        {
            var eventArgs = (ChannelClickedEventArgs)e;
            // Outside scene mode, releasing the mouse on a channel selects its parent device and
            // passes the channel, so the parameters panel shows that channel.
            if (eventArgs.Channel.ParentDevice != null && !DesignOptions.SceneMode)
            {
                UpdateSelectedItem(eventArgs.Channel.ParentDevice, null, eventArgs.Channel); // to see the params of this device
            }
        }

        private void SceneCatalog_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the SelectedCatalogItem notification reacts. The parameters panel is opened,
            // and its scene part gets a new SceneParametersViewModel built on the current
            // SelectedScene.
            if (e.PropertyName == "SelectedCatalogItem")
            {
                // set the ParametersMenuButton checked to true
                ParametersMenuButton.IsChecked = true;
                ParametersSceneContent.Content = new SceneParametersViewModel(designViewModel.SelectedScene);
            }
        }

        private void DesignViewModel_NotifySceneParamChanged(object sender, EventArgs e)
        {
            // Does nothing when the scene parameters content is not a SceneParametersViewModel.
            var param = ParametersSceneContent.Content as SceneParametersViewModel;
            param?.RefreshParams();
        }

        private void OnZoomChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The new zoom is written to the selected floor only when it differs by more than
            // 0.001, so a floor's stored zoom is not rewritten for rounding noise.
            var selectedFloor = ((DesignViewModel)DataContext).SelectedFloor;
            if (selectedFloor != null && Math.Abs(selectedFloor.Zoom - DesignOptions.Zoom) > 0.001)
                selectedFloor.Zoom = DesignOptions.Zoom;

            double oldZoom = (double)e.OldValue;
            double newZoom = (double)e.NewValue;

            // The canvas is resized before scrolling so the new offsets fall within the new
            // scrollable range.
            ApplyZoom();
            CenterViewAfterZoom(oldZoom, newZoom);

            // The solution catalog receives every new zoom.
            designViewModel.SolutionCatalog.SetZoom(DesignOptions.Zoom);
        }

        private void ApplyZoom()
        {
            // Newer projects (IsMoreRecentThan12) with a plan get a canvas exactly as large as the
            // zoomed plan; otherwise the canvas is 1920 by 1440 times Zoom, for example 960 by 720
            // at zoom 0.5.
            if (designViewModel.SelectedFloor != null && designViewModel.SelectedFloor.Plan != null && IsMoreRecentThan12())
            {
                DesignCanvas.Width = FloorPlanWidth * DesignOptions.Zoom;
                DesignCanvas.Height = FloorPlanHeight * DesignOptions.Zoom;
            }
            else
            {
                DesignCanvas.Width = DefaultCanvasWidth * DesignOptions.Zoom;
                DesignCanvas.Height = DefaultCanvasHeight * DesignOptions.Zoom;
            }

            var selectedFloor = designViewModel.SelectedFloor;
            if (selectedFloor != null && selectedFloor.Plan != null)
            {
                // The Backdrop always gets the zoomed plan size, then is centred on the canvas. On
                // a plan-sized canvas the centring offset is 0.
                Backdrop.Width = FloorPlanWidth * DesignOptions.Zoom;
                Backdrop.Height = FloorPlanHeight * DesignOptions.Zoom;

                CenterView();

                ApplyDisplay();
            }
        }

        /// <summary>
        /// Centers the view horizontally and vertically on the image.
        /// The image should be centered first, the Workspace automatically centers the view on the child control. 
        /// Might need to take into account the catalog and parameters sidebars as they affect the map center.
        /// </summary>
        public void CenterView()
        {
            // Example: a 1920 wide canvas and a 1000 wide Backdrop give x = 460. The multi-floor
            // channel control is placed at the same top-left corner, so it moves with the plan.
            var x = (DesignCanvas.Width / 2) - (Backdrop.Width / 2);
            var y = (DesignCanvas.Height / 2) - (Backdrop.Height / 2);

            Canvas.SetLeft(Backdrop, x);
            Canvas.SetTop(Backdrop, y);

            Canvas.SetLeft(MultifloorChannelControl, x);
            Canvas.SetTop(MultifloorChannelControl, y);

            UpdateMultifloorLinkStartPoint(x, y);
        }

        /// <summary>
        /// Center cross scroll bar in the center of workspace
        /// </summary>
        private void CenterViewToImageCenter()
        {
            // Maintain these lines as performing the above calculations without placing 
            // the cross scroller in the center of the screen is confusing to the user.
            Workspace.ScrollToHorizontalOffset(Workspace.ScrollableWidth / 2);
            // Scrolls to the middle of the scrollable range on both axes; ScreenshotAllFloors uses
            // it to frame the plan.
            Workspace.ScrollToVerticalOffset(Workspace.ScrollableHeight / 2);
        }

        private void UpdateMultifloorLinkStartPoint(double x, double y)
        {
            // Only while a multi-floor link preview is on the canvas. The line is removed, its
            // start moved to the centre of the moved multi-floor channel control, and added again.
            if (newLine != null && DesignCanvas.Children.Contains(newLine))
            {
                //This allows to avoid being stuck in drag if zooming while creating a new multifloor link
                DesignCanvas.Children.Remove(newLine);
                newLine.X1 = x + MultifloorChannelControl.ActualWidth / 2;
                newLine.Y1 = y + MultifloorChannelControl.ActualHeight / 2;
                DesignCanvas.Children.Add(newLine);
            }
        }

        /// Detection if plan smaller or bigger than display
        /// Where DesignCanvas has the same size and HorizontalCenterOfZoom the same value than Backdrop
        /// When floor plan is smaller than available dispay : Zoom out won't be possible
        private void ApplyDisplay()
        {
            // Does nothing until the workspace has a size and a floor is selected;
            // Workspace_Loaded and ApplyZoom call it again later.
            if (Workspace.ActualWidth.Equals(0) || Workspace.ActualHeight.Equals(0))
            {
                return;
            }

            if(designViewModel.SelectedFloor == null)
            {
                return;
            }

            // In effect true exactly when the zoomed Backdrop is no larger than the workspace in
            // both width and height, because the first group of conditions implies the second. The
            // view model decides what this means for zooming out.
            bool isPlanBiggerThanDisplay =
                (Backdrop.Width <= FloorPlanWidth && Backdrop.Width <= Workspace.ActualWidth &&
                 Backdrop.Height <= FloorPlanHeight && Backdrop.Height <= Workspace.ActualHeight) ||
                (Backdrop.Width <= Workspace.ActualWidth && Backdrop.Height <= Workspace.ActualHeight);

            designViewModel.ApplyDisplay(isPlanBiggerThanDisplay);
        }

        /// <summary>
        /// A Workspace offset is used to restored the position of the workspace when returning to a floor
        /// </summary>
        private void ApplyWorkspaceOffset()
        {
            // Needs a loaded workspace; OnDataContextChanged calls this during construction, when
            // the scroll viewer is not loaded yet.
            if(Workspace.IsLoaded && designViewModel.SelectedFloor != null)
            {
                Workspace.ScrollToHorizontalOffset(designViewModel.SelectedFloor.HorizontalOffset);
                Workspace.ScrollToVerticalOffset(designViewModel.SelectedFloor.VerticalOffset);
            }
        }

        /// <summary>
        /// Set by Workspace_OnPreviewMouseWheel just before it changes Zoom. CenterViewAfterZoom
        /// reads it to keep the point under the mouse in place, and clears it.
        /// </summary>
        private bool isZoomChangeCausedByMousewheel;

        private void CenterViewAfterZoom(double oldZoom, double newZoom)
        {
            if (!isZoomChangeCausedByMousewheel)
            {
                // Without a mouse-wheel flag, the view keeps the plan point at the centre of the
                // viewport in place. Example: offset 200, viewport 1000, zoom 1 to 2 gives (200 +
                // 500) / 1 × 2 − 500 = 900.
                double originalWidth = FloorPlanWidth * oldZoom;

                double originalHeight = FloorPlanHeight * oldZoom;

                if (DesignCanvas.Width > Workspace.ActualWidth)
                {
                    // When the plan was narrower than the viewport before zooming, the previous
                    // offset is scaled and half of the overflow is added, so the newly overflowing
                    // canvas starts centred.
                    if (originalWidth < Workspace.ActualWidth)
                    {
                        Workspace.ScrollToHorizontalOffset(Workspace.HorizontalOffset * newZoom / oldZoom + (DesignCanvas.Width - Workspace.ActualWidth) / 2);
                    }
                    else
                    {
                        Workspace.ScrollToHorizontalOffset((Workspace.HorizontalOffset + Workspace.ActualWidth / 2) / oldZoom * newZoom - Workspace.ActualWidth / 2);
                    }
                }
                // if we are zooming out
                else
                {
                    // A canvas that now fits horizontally needs no scroll, so the offset goes back
                    // to 0.
                    Workspace.ScrollToHorizontalOffset(0);
                }
                if (DesignCanvas.Height > Workspace.ActualHeight)
                {
                    if (originalHeight < Workspace.ActualHeight)
                    {
                        Workspace.ScrollToVerticalOffset(Workspace.VerticalOffset * newZoom / oldZoom + (DesignCanvas.Height - Workspace.ActualHeight) / 2);
                    }
                    else
                    {
                        Workspace.ScrollToVerticalOffset((Workspace.VerticalOffset + Workspace.ActualHeight / 2) / oldZoom * newZoom - Workspace.ActualHeight / 2);
                    }
                }
                // if we are zooming out
                else
                {
                    Workspace.ScrollToVerticalOffset(0);
                }
            }
            else
            {
                // Wheel zoom keeps the plan point under the mouse fixed: (offset + mouseX) /
                // oldZoom × newZoom − mouseX. Example: offset 100, mouse at 300, zoom 1 to 1.26
                // gives 400 × 1.26 − 300 = 204.
                if (DesignCanvas.ActualWidth * oldZoom <= Workspace.ActualWidth)
                {
                    Workspace.ScrollToHorizontalOffset((
                        (DesignCanvas.ActualWidth * oldZoom - Workspace.ActualWidth) / 2 + Mouse.GetPosition(Workspace).X) / oldZoom * newZoom -
                            Mouse.GetPosition(Workspace).X);
                }
                else
                {
                    Workspace.ScrollToHorizontalOffset((Workspace.HorizontalOffset + Mouse.GetPosition(Workspace).X) / oldZoom * newZoom - Mouse.GetPosition(Workspace).X);
                }

                if (DesignCanvas.ActualHeight * oldZoom <= Workspace.ActualHeight)
                {
                    Workspace.ScrollToVerticalOffset(((DesignCanvas.ActualHeight * oldZoom - Workspace.ActualHeight) / 2 + Mouse.GetPosition(Workspace).Y) / oldZoom * newZoom - Mouse.GetPosition(Workspace).Y);
                }
                else
                {
                    Workspace.ScrollToVerticalOffset((Workspace.VerticalOffset + Mouse.GetPosition(Workspace).Y) / oldZoom * newZoom - Mouse.GetPosition(Workspace).Y);
                }
                // Cleared only here, after a wheel-driven change has been handled, so the next
                // zoom from elsewhere centres on the viewport again.
                isZoomChangeCausedByMousewheel = false;
            }
        }

        private void BuildingComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Fixes displaying floor with selected product
            DesignOptions.ZoomChanged -= OnZoomChanged;

            // OnZoomChanged is detached above, so setting the new floor's zoom neither writes it
            // back nor scrolls from the previous floor's offset; ApplyZoom and
            // ApplyWorkspaceOffset are called explicitly below.
            var floor = ((DesignViewModel)DataContext).SelectedFloor;
            if (floor != null)
            {
                // The project remembers the selected floor, and selection mode is turned off.
                project.CurrentFloorId = floor.Id;
                SelectionButton.IsChecked = false;

                // if floor is new or has zoom == 0.0
                if (floor.IsNewPlan)
                {
                    // A new plan needs a measured workspace to compute its fitting zoom. If the
                    // workspace has no size yet, the one-shot Workspace_SizeChanged handler does
                    // the work later and IsNewPlan stays true until then.
                    if (Math.Abs(Workspace.ActualWidth) < 0.001 || Math.Abs(Workspace.ActualHeight) < 0.001)
                    {
                        Workspace.SizeChanged += Workspace_SizeChanged;
                    }
                    else
                    {
                        // The zoom that fits the whole plan is set first, and the centring offsets
                        // are computed from it, so the new floor opens showing the full plan.
                        ComputeAutomaticZoomForNewFloor();
                        ComputeOffsetForNewFloor();
                        floor.IsNewPlan = false;
                    }

                    // The warning appears once per floor: AlertPlanSmaller is cleared after
                    // showing it, and only floors that already hold products get it.
                    if (floor.AlertPlanSmaller && floor.Products.Any())
                    {
                        ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.txtSmallerFloorPlanWarning, true, Resources_Design.titleWarning, DialogButtons.OK, DialogIcon.Warning, string.Empty, string.Empty);
                        floor.AlertPlanSmaller = false;
                    }
                }
                else
                {
                    // An existing floor reopens at its stored zoom.
                    DesignOptions.Zoom = floor.Zoom;
                }

                // The zoom floor for Ctrl+wheel is recomputed for each selected floor.
                ComputeMinimumZoom(floor);
            }
            else
            {
                // With no floor selected, zoom resets to 1.
                DesignOptions.Zoom = 1;
            }
            ApplyZoom();
            ApplyWorkspaceOffset();

            // Reattached after the explicit ApplyZoom and ApplyWorkspaceOffset, so later zoom
            // changes follow the normal path again.
            DesignOptions.ZoomChanged += OnZoomChanged;
        }

        /// <summary>
        /// Computes the minimum zoom for the selected floor.
        /// </summary>
        /// <param name="selectedFloor"></param>
        private void ComputeMinimumZoom(FloorViewModel selectedFloor)
        {
            // Uses the axis where the plan overflows most. Example: a 4000 by 2000 plan in a 1000
            // by 800 workspace gives ratios 4 and 2.5, so MinimumZoom is 1000 / 4000 = 0.25 and
            // the plan then takes 1000 by 500.
            if (selectedFloor.Plan != null)
            {
                // Get the minimum between width and heigth to find the entire plan visible with big zoom out
                if (FloorPlanWidth / Workspace.ActualWidth > FloorPlanHeight / Workspace.ActualHeight)
                {
                    designViewModel.MinimumZoom = Workspace.ActualWidth / FloorPlanWidth;
                }
                else
                {
                    designViewModel.MinimumZoom = Workspace.ActualHeight / FloorPlanHeight;
                }
            }
        }

        /// <summary>
        /// Computes the zoom when selecting an existing floor with a 0.0 value or the first new floor.
        /// </summary>
        private void ComputeAutomaticZoomForNewFloor()
        {
            // Same fit formula as ComputeMinimumZoom, but written to DesignOptions.Zoom. While
            // BuildingComboBox_OnSelectionChanged has OnZoomChanged detached, this does not resize
            // the canvas by itself.
            var selectedFloor = ((DesignViewModel)DataContext).SelectedFloor;
            if (selectedFloor != null && selectedFloor.Plan != null)
            {
                // Get the minimum between width and heigth to find the entire plan visible with big zoom out
                if (FloorPlanWidth / Workspace.ActualWidth > FloorPlanHeight / Workspace.ActualHeight)
                {
                    DesignOptions.Zoom = Workspace.ActualWidth / FloorPlanWidth;
                }
                else
                {
                    DesignOptions.Zoom = Workspace.ActualHeight / FloorPlanHeight;
                }
            }
        }

        private void ComputeOffsetForNewFloor()
        {
            // Skipped until the workspace has a size. Otherwise the selected floor's stored
            // offsets are set to centre the canvas; ApplyWorkspaceOffset then scrolls to them.
            if (Workspace.ActualWidth.Equals(0) || Workspace.ActualHeight.Equals(0))
            {
                return;
            }

            var selectedFloor = ((DesignViewModel) DataContext).SelectedFloor;
            if (selectedFloor != null)
            {
                if (DesignCanvas.Width > Workspace.ActualWidth)
                {
                    // Example: a 3000 wide canvas in a 1000 wide workspace gives an offset of
                    // (3000 − 1000) / 2 = 1000.
                    selectedFloor.HorizontalOffset = (DesignCanvas.Width - Workspace.ActualWidth) / 2;
                    // if the horizontal offset is > 0 but the Canvas is smaller than the display width (when we are zooming out) then the Horizontal offset is null
                }
                else
                {
                    selectedFloor.HorizontalOffset = 0;
                }

                if (DesignCanvas.Height > Workspace.ActualHeight)
                {
                    selectedFloor.VerticalOffset = (DesignCanvas.Height - Workspace.ActualHeight) / 2;
                    // if the vertical offset is > 0 but the Canvas is smaller than the display width (when we are zooming out) then the Vertical offset is null
                }
                else
                {
                    selectedFloor.VerticalOffset = 0;
                }
            }
        }

        private void Workspace_Resize(object sender, SizeChangedEventArgs e)
        {
            var selectedFloor = ((DesignViewModel)DataContext).SelectedFloor;

            // Every resize recalculates the smallest zoom at which the plan still fits.
            if (selectedFloor != null)
            {
                ComputeMinimumZoom(selectedFloor);
            }
        }

        private void Workspace_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var selectedFloor = ((DesignViewModel) DataContext).SelectedFloor;
            if (selectedFloor != null)
            {
                // Same new-floor or stored-zoom choice as BuildingComboBox_OnSelectionChanged,
                // delayed until the workspace first gets a size.
                if (selectedFloor.IsNewPlan)
                {
                   
                    ComputeAutomaticZoomForNewFloor();
                    ComputeOffsetForNewFloor();
                    selectedFloor.IsNewPlan = false;
                }
                else
                {
                    DesignOptions.Zoom = selectedFloor.Zoom;
                }
            }

            // One-shot: it detaches itself after the first size change following a floor switch.
            Workspace.SizeChanged -= Workspace_SizeChanged;
        }

        // engine 'move the plan'
        private void Workspace_OnMouseMove(object sender, MouseEventArgs e)
        {
            // Subtracting the pointer delta keeps the plan under the pointer: dragging 10 pixels
            // right scrolls the offset 10 pixels left.
            if (lastDragPoint.HasValue)
            {
                var posNow = e.GetPosition(Workspace);

                var dX = posNow.X - lastDragPoint.Value.X;
                var dY = posNow.Y - lastDragPoint.Value.Y;

                lastDragPoint = posNow;

                Workspace.ScrollToHorizontalOffset(Workspace.HorizontalOffset - dX);
                Workspace.ScrollToVerticalOffset(Workspace.VerticalOffset - dY);
            }
        }

        private void Workspace_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Panning only starts when selection mode is off, the click hit an Image, a floor is
            // selected and no zone is being drawn.
            if (SelectionButton.IsChecked != null && !SelectionButton.IsChecked.Value)
            {
                // Fire mouse dragging only if we drag the plan without activating selection mode 
                if (e.Source is Image && designViewModel.SelectedFloor != null && !DesignOptions.CanDraw )
                {
                    Workspace.MouseMove += Workspace_OnMouseMove;
                    Workspace.MouseLeftButtonUp += Workspace_OnMouseLeftButtonUp;

                    var workspacePos = e.GetPosition(Workspace);
                    // Points right of or below the viewport are on the scroll bars, so no drag
                    // point is set there and the scroll bars still work. The move and button-up
                    // handlers are attached anyway; with no drag point the move handler does
                    // nothing.
                    if (workspacePos.X <= Workspace.ViewportWidth && workspacePos.Y < Workspace.ViewportHeight) // make sure we still can use the scrollbars
                    {
                        Workspace.Cursor = Cursors.SizeAll;
                        lastDragPoint = workspacePos;
                        Mouse.Capture(Workspace);
                    }
                }
            }
        }

        private void Workspace_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel input is ignored while the left button is down, so zoom cannot change during a
            // drag.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                return;
            }

            // Zoom is also blocked while a paste preview is visible, because the preview sizes
            // were fixed at the zoom in use when the paste began.
            if (previewPolygon.Visibility == Visibility.Visible || previewRectangle.Visibility == Visibility.Visible || previewRectangleMultiProduct.Visibility == Visibility.Visible)
            {
                return;
            }

            // Zoom in or out with Ctrl + Mouse Wheel
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Marks the change so CenterViewAfterZoom keeps the point under the mouse in
                // place.
                isZoomChangeCausedByMousewheel = true;

                if (e.Delta > 0)
                {
                    // In both directions the result is clamped to MinimumZoom. Example: with a
                    // minimum of 0.5 and zoom 0.3, zooming in gives 0.378, which is below 0.5, so
                    // zoom becomes 0.5.
                    if (DesignOptions.Zoom * multiplicativeZoomIncrement >= designViewModel.MinimumZoom)
                    {
                        DesignOptions.Zoom *= multiplicativeZoomIncrement;
                    }
                    else
                    {
                        DesignOptions.Zoom = designViewModel.MinimumZoom;
                    }
                }
                else if (e.Delta < 0)
                {
                    if (DesignOptions.Zoom / multiplicativeZoomIncrement >= designViewModel.MinimumZoom)
                    {
                        DesignOptions.Zoom /= multiplicativeZoomIncrement;
                    }
                    else
                    {
                        DesignOptions.Zoom = designViewModel.MinimumZoom;
                    }
                }
                // Handled only for Ctrl+wheel, so a plain wheel still scrolls the viewer.
                e.Handled = true;
            }
        }

        private void Workspace_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            WorkspaceButtonUp();
        }

        private void WorkspaceButtonUp()
        {
            // Ends a pan: capture is released, the drag point cleared and the pan handlers
            // removed. The selection is also cleared, so a click-and-release on the plan
            // deselects.
            Workspace.Cursor = Cursors.Arrow;
            Workspace.ReleaseMouseCapture();
            lastDragPoint = null;

            Workspace.MouseMove -= Workspace_OnMouseMove;
            Workspace.MouseLeftButtonUp -= Workspace_OnMouseLeftButtonUp;
            UpdateSelectedItem();
        }

        private void Workspace_OnKeyDown(object sender, KeyEventArgs e)
        {
            //Modify the keys when the mouse is down
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                return;
            }

            // Shortcuts are ignored while the left mouse button is down, so a key press cannot
            // change modes in the middle of a drag.
            switch (e.Key)
            {
                case Key.Delete:
                    // Delete removes the selected items only when the view model's command allows
                    // it; focus then returns to this control so further shortcuts keep working.
                    if (designViewModel.DeleteSelectedItems.CanExecute(null) == true)
                    {
                        designViewModel.DeleteSelectedItems.Execute(null);
                    }

                    this.Focus();
                    break;

                case Key.Escape:
                    AbortEverything();
                    break;

                case Key.P:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        // Ctrl+P first cancels any polygon, rectangle or link in progress, then
                        // toggles the polygon zone button. Ctrl+R below does the same for the
                        // rectangle zone button.
                        AbortPolygon();
                        AbortRectangle();
                        AbortLinkCreation();

                        if (ZonePCreationButton.IsChecked == true)
                        {
                            ZonePCreationButton.IsChecked = false;
                        }
                        else
                        {
                            ZonePCreationButton.IsChecked = true;
                        }
                    }
                    break;

                case Key.R:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        AbortPolygon();
                        AbortRectangle();
                        AbortLinkCreation();

                        if (ZoneRCreationButton.IsChecked == true)
                        {
                            ZoneRCreationButton.IsChecked = false;
                        }
                        else
                        {
                            ZoneRCreationButton.IsChecked = true;
                        }
                    }
                    break;

                case Key.S:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        if (SelectionButton.IsChecked == true)
                        {
                            SelectionButton.IsChecked = false;
                        }
                        else
                        {
                            SelectionButton.IsChecked = true;
                        }
                    }
                    break;

                case Key.A:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        SelectEverythingOnCanvas();
                    }
                    break;

                case Key.C:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        CopyObjects();
                    }
                    break;

                case Key.V:
                    // A second Ctrl+V during a paste is ignored.
                    if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) && !pasteInProgress)
                    {
                        PasteObjects();
                    }
                    break;

                case Key.N:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        // Ctrl+N runs the view model's solution command only when the command
                        // allows it.
                        if (designViewModel.CreateSolution.CanExecute(null) == true)
                        {
                            designViewModel.CreateSolution.Execute(null);
                        }
                    }
                    break;
            }
        }

        private void AbortEverything()
        {
            // Cancels every mode in one pass: paste flag, both drawing tools, zone buttons, link
            // creation, selection box and the polygon straight-line point. StopDrawPolygon and
            // StopDrawRectangle are called with null arguments, which they do not use.
            pasteInProgress = false;
            StopDrawPolygon(null, null);
            StopDrawRectangle(null, null);

            ZoneRCreationButton.IsChecked = false;
            ZonePCreationButton.IsChecked = false;

            AbortLinkCreation();

            SelectionButton.IsChecked = false;
            selectionBox.Width = 0;
            selectionBox.Height = 0;
            straightLinePolygonPreviousPoint = null;
            selectionBox.Visibility = Visibility.Hidden;

            if (designViewModel.SelectedFloor != null)
            {
                // isZoneSelected is recomputed from the floor: true when any zone or any subzone
                // is selected. If so, UpdateSelectedItem clears the selection and the parameters
                // panel.
                isZoneSelected = designViewModel.SelectedFloor.Zones.FirstOrDefault(z => z.IsSelected) != null ||
                    designViewModel.SelectedFloor.Zones.FirstOrDefault(z => z.SubZones.FirstOrDefault(sz => sz.IsSelected) != null) != null;
            }
            else
            {
                isZoneSelected = false;
            }
            
            if (isZoneSelected)
            {
                // Empty the panel of parameters
                UpdateSelectedItem();
            }

            // With something in the copy buffer, the pan handler is removed first because EndPaste
            // adds it back; removing first keeps exactly one subscription.
            if ((SelectedZonesForCopy != null && SelectedZonesForCopy.Any()) || (designViewModel.SelectedItemsForCopy != null && designViewModel.SelectedItemsForCopy.Any()))
            {
                Workspace.PreviewMouseLeftButtonDown -= Workspace_OnMouseLeftButtonDown;
                EndPaste();
            }
        }

        private void AbortLinkCreation()
        {
            DesignOptions.ShowCompatibility = false;
            DesignCanvas.Cursor = Cursors.Arrow;
            ProductChannelControl.MultifloorLinkCreationMode = false;
            // Removes every handler and the preview line of multi-floor link creation, leaving the
            // canvas in editing mode with no link in progress.
            DesignCanvas.MouseMove -= Canvas_MouseMove;
            DesignCanvas.MouseLeftButtonDown -= Canvas_MouseLeftButtonDown;
            DesignCanvas.RemoveHandler(ProductChannelControl.MouseClickEvent, new RoutedEventHandler(HandleChannelClicked));
            DesignCanvas.Children.Remove(newLine);
            newLine = null;
        }

        /// <summary>
        /// True from PasteObjects until EndPaste. While set, Ctrl+V is ignored and Ctrl+C only
        /// clears this flag.
        /// </summary>
        private bool pasteInProgress;
        private TranslateTransform previewRectangleTranslateTransform;
        private TranslateTransform previewPolygonTranslateTransform;
        private TranslateTransform previewRectangleMultiProductTranslateTransform;
        private TranslateTransform productImageTranslateTransform;
        /// <summary>
        /// The *Filled flags record which preview CopyObjects prepared. PasteObjects shows only
        /// those previews, and the mouse handlers move only those.
        /// </summary>
        private bool productImageFilled;
        private bool previewRectangleImageFilled;
        private bool previewPolygonImageFilled;
        private bool previewRectangleMultiProductFilled;
        /// <summary>
        /// The preview sizes below are stored in plan units and multiplied by Zoom when a paste
        /// starts.
        /// </summary>
        private double previewRectangleMultiProductWidth;
        private double previewRectangleMultiProductHeight;
        private double previewRectangleWidth;
        private double previewRectangleHeight;
        private PointCollection previewPolygonPoints;

        /// <summary>
        /// Zones copied by the last Copy: top-level zones and subzones whose parent zone was not
        /// also selected. HandleCopyMouseDown pastes them before the products.
        /// </summary>
        private List<ZoneViewModel> SelectedZonesForCopy { get; set; }

        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            CopyObjects();
        }

        private void CopyObjects()
        {
            // Copy during a paste only ends paste mode by clearing the flag and returns without
            // touching the buffer or the previews.
            if (pasteInProgress)  // copying while pasting, in this case the only aim is to exit the paste mode
            {
                pasteInProgress = false;
                return;
            }

            // Every preview flag is reset and the link buffer cleared before the new selection is
            // read.
            productImageFilled = false;
            previewRectangleImageFilled = false;
            previewPolygonImageFilled = false;
            previewRectangleMultiProductFilled = false;
            designViewModel.SelectedLinksForCopy = null;

            if (designViewModel.SelectedFloor != null)
            {
                // The product buffer is cleared whenever a floor is selected, even if the
                // selection turns out to be a single channel, which returns below with an empty
                // buffer.
                designViewModel.SelectedItemsForCopy.Clear();
                SelectedZonesForCopy = new List<ZoneViewModel>();

                // Items whose parent zone is also selected are not counted, so a zone with its
                // products counts as one item and gets a single-zone preview.
                int count = designViewModel.SelectedFloor.SelectedItems.Count(i => !IsParentSelected(i));

                if (count > 1)
                {
                    ProvideMultiProductsPreviewRectangle(designViewModel.SelectedFloor.SelectedItems);
                }
                else if (count == 1)
                {
                    var item = designViewModel.SelectedFloor.SelectedItems.First(i => !IsParentSelected(i));
                    // A single zone or subzone gives a rectangle preview for rectangle shapes and
                    // a polygon preview from its points otherwise.
                    if (IsZone(item) || IsSubzone(item))
                    {
                        var zoneItem = item as ZoneViewModel;
                        if (zoneItem != null && zoneItem.ShapeType == ZoneShapeType.Rectangle)
                        {
                            ProvidePreviewRectangle(zoneItem.Width, zoneItem.Height);
                        }
                        else
                        {
                            ProvidePreviewPolygon(zoneItem.Points);
                        }
                    }
                    else
                    {
                        // A single selected channel is not copied.
                        if (item is ChannelViewModel)
                        {
                            return;
                        }

                        var productItem = item as ProductViewModel;
                        GetProductCopiedIcon(productItem);
                        productImageFilled = true;
                    }
                }

                // Prepare object items in order to paste them on the plan when user make a mouse click on the plan at the right position 
                foreach (var item in designViewModel.SelectedFloor.SelectedItems)
                {
                    if (item is ZoneViewModel)
                    {
                        bool isSubzoneSelected = false;
                        // A subzone is skipped when its parent zone is also selected, because the
                        // parent's branch below copies the subzone's products, and pasting the
                        // parent pastes its subzones.
                        if (IsSubzone(item))
                        {
                            foreach (var zone in designViewModel.SelectedFloor.SelectedItems)
                            {
                                if(zone is ZoneViewModel && !IsSubzone(zone))
                                {
                                    foreach(var subzone in (zone as ZoneViewModel).SubZones)
                                    {
                                        if(subzone == item)
                                        {
                                            isSubzoneSelected = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (isSubzoneSelected)
                        {
                            continue;
                        }

                        var zoneVM = item as ZoneViewModel;
                        // A zone carries its own products and its subzones' products into the
                        // buffer, then is added to the zone buffer itself.
                        foreach (var pVM in zoneVM.Products)
                        {
                            AddProductItemForCopy(pVM);
                        }

                        if (zoneVM.SubZones != null && zoneVM.SubZones.Any())
                        {
                            foreach (var subzoneVM in zoneVM.SubZones)
                            {
                                foreach (var pVM in subzoneVM.Products)
                                {
                                    AddProductItemForCopy(pVM);
                                }
                            }
                        }

                        SelectedZonesForCopy.Add(zoneVM);
                    }
                    else if (item is ProductViewModel)
                    {
                        // Directly selected products, including those inside selected zones, go
                        // through AddProductItemForCopy, which skips duplicates.
                        AddProductItemForCopy(item);
                    }
                }
            }
        }

        private void AddProductItemForCopy(SelectableItem item)
        {
            var productVM = item as ProductViewModel;
            // The same product may be reached both through its zone and directly; it is added only
            // once.
            if (!designViewModel.SelectedItemsForCopy.Contains(item))
            {
                designViewModel.SelectedItemsForCopy.Add(item);
            }

            // Only products with a device collect links, which the view model gathers for
            // re-creation after pasting.
            if (productVM != null && productVM.Device != null)
            {
                designViewModel.GetLinksWhenCopying(productVM);
            }
        }

        private static bool IsZone(SelectableItem item)
        {
            // Top-level zone: a ZoneViewModel whose ParentZone is null. Any other item type gives
            // false.
            var zoneVm = item as ZoneViewModel;
            return zoneVm != null && zoneVm.ParentZone == null;

        }

        private static bool IsSubzone(SelectableItem item)
        {
            var zoneVm = item as ZoneViewModel;
            return zoneVm != null && zoneVm.ParentZone != null;
        }

        private bool IsParentSelected(SelectableItem item)
        {
            // Subzone: true when its parent zone, matched by Id, is in the selection.
            if (IsSubzone(item))
            {
                var subzone = item as ZoneViewModel;
                if (subzone != null)
                {
                    return
                        designViewModel.SelectedFloor.SelectedItems.FirstOrDefault(
                            i => (i is ZoneViewModel && ((ZoneViewModel) i).Id == subzone.ParentZone.Id)) != null;
                }
            }

            var product = item as ProductViewModel;
            // Product: true when its parent zone or subzone, matched by Id, is in the selection; a
            // product without a parent gives false. Any other item type gives false.
            if (product != null)
            {
                if (product.Parent == null)
                {
                    return false;
                }
                return designViewModel.SelectedFloor.SelectedItems.FirstOrDefault(
                        i => (IsZone(i) || IsSubzone(i)) && ((ZoneViewModel)i).Id == product.Parent.Id) != null;
            }

            return false;
        }

        private void GetProductCopiedIcon(ProductViewModel product)
        {
            // The single-product preview uses the product's own icon image and size.
            productImage.Width = product.IconRepresentation.Width;
            productImage.Height = product.IconRepresentation.Height;
            productImage.Source = product.IconRepresentation.IconSource;
        }

        private void ProvidePreviewRectangle(double width, double height)
        {
            // Width and height are in plan units; PasteObjects multiplies them by Zoom.
            previewRectangleWidth = width;
            previewRectangleHeight = height;
            previewRectangleImageFilled = true;
        }

        private void ProvideMultiProductsPreviewRectangle(IEnumerable<SelectableItem> items)
        {
            // Bounding box in plan units of the selected products and zones. Each product extends
            // by half its displayed size divided by Zoom. Example: products at (100, 100) and
            // (300, 200), each shown 40 by 40 at zoom 2, give x from 90 to 310 and y from 90 to
            // 210, so a 220 by 120 box.
            double minX = 10000, minY = 10000, maxX = -10000, maxY = -10000;

            foreach (var item in items)
            {
                var product = item as ProductViewModel;
                if (product != null)
                {
                    double halfWidth = product.DisplayWidth / DesignOptions.Zoom / 2;
                    double halfHeight = product.DisplayHeight / DesignOptions.Zoom / 2;
                    //minX
                    if (product.X - halfWidth < minX)
                    {
                        minX = product.X - halfWidth;
                    }

                    //minY
                    if (product.Y - halfHeight < minY)
                    {
                        minY = product.Y - halfHeight;
                    }

                    //maxX
                    if (product.X + halfWidth > maxX)
                    {
                        maxX = product.X + halfWidth;
                    }

                    //maxY
                    if (product.Y + halfHeight > maxY)
                    {
                        maxY = product.Y + halfHeight;
                    }
                }
                else
                {
                    var zone = item as ZoneViewModel;
                    if (zone != null)
                    {
                        // Zones add the extent of their points. Items that are neither products
                        // nor zones, such as links, do not widen the box.
                        if (DesignZoneHelper.GetMinX(zone.Points) < minX)
                        {
                            minX = DesignZoneHelper.GetMinX(zone.Points);
                        }

                        if (DesignZoneHelper.GetMinY(zone.Points) < minY)
                        {
                            minY = DesignZoneHelper.GetMinY(zone.Points);
                        }

                        if (DesignZoneHelper.GetMaxX(zone.Points) > maxX)
                        {
                            maxX = DesignZoneHelper.GetMaxX(zone.Points);
                        }

                        if (DesignZoneHelper.GetMaxY(zone.Points) > maxY)
                        {
                            maxY = DesignZoneHelper.GetMaxY(zone.Points);
                        }
                    }
                }
            }

            // Only the size is kept; the paste preview's top-left follows the mouse.
            previewRectangleMultiProductWidth = maxX - minX;
            previewRectangleMultiProductHeight = maxY - minY;
            previewRectangleMultiProductFilled = true;
        }

        /// <summary>
        /// Here we determine the enclosing rectangle for given selected items (devices or zones)
        /// </summary>
        /// <param name="sels"></param>
        protected void ProvideMultiObjectsPreviewRectangle(IList<SelectableItem> sels)
        {
            // Same bounding box as ProvideMultiProductsPreviewRectangle, but zones use their X, Y,
            // Width and Height instead of their points.
            double minX = 10000, minY = 10000, maxX = -10000, maxY = -10000;

            foreach (SelectableItem item in sels)
            {
                if (item is ProductViewModel)
                {
                    var product = item;
                    double halfWidth = product.DisplayWidth / DesignOptions.Zoom / 2;
                    double halfHeight = product.DisplayHeight / DesignOptions.Zoom / 2;
                    //minX
                    if (product.X - halfWidth < minX)
                    {
                        minX = product.X - halfWidth;
                    }

                    //minY
                    if (product.Y - halfHeight < minY)
                    {
                        minY = product.Y - halfHeight;
                    }

                    //maxX
                    if (product.X + halfWidth > maxX)
                    {
                        maxX = product.X + halfWidth;
                    }

                    //maxY
                    if (product.Y + halfHeight > maxY)
                    {
                        maxY = product.Y + halfHeight;
                    }
                }

                // The zone test is separate from the product test, so an item matching both types
                // would widen the box twice.
                if (item is ZoneViewModel)
                {
                    var zone = (ZoneViewModel)item;
                    if (zone.X < minX)
                    {
                        minX = zone.X;
                    }

                    if (zone.Y < minY)
                    {
                        minY = zone.Y;
                    }

                    if (zone.X + zone.Width > maxX)
                    {
                        maxX = zone.X + zone.Width;
                    }

                    if (zone.Y + zone.Height > maxY)
                    {
                        maxY = zone.Y + zone.Height;
                    }
                }
            }

            previewRectangleMultiProductWidth = maxX - minX;
            previewRectangleMultiProductHeight = maxY - minY;
            previewRectangleMultiProductFilled = true;
            // The bottom-right corner of the box is kept so HandleMultiProductMouseMove can place
            // the drag preview relative to the selection.
            maxXmaxYmultiMove = new double[] { maxX, maxY };
        }


        private void ProvidePreviewPolygon(IEnumerable<Point> pointsFromOriginalPolygon)
        {
            // The points are copied into a new collection, so later changes to the zone do not
            // move the preview.
            previewPolygonPoints = new PointCollection();
            foreach (var point in pointsFromOriginalPolygon)
            {
                Point newPoint = new Point(point.X, point.Y);
                previewPolygonPoints.Add(newPoint);
            }
            previewPolygonImageFilled = true;
        }

        private void PasteButton_Click(object sender, RoutedEventArgs e)
        {
            // Pasting is refused while a paste is already in progress.
            if (!pasteInProgress)
            {
                PasteObjects();
            }
        }

        private void PasteObjects()
        {
            // The flag is set first, so an empty buffer still goes through EndPaste below, which
            // clears it again.
            pasteInProgress = true;

            // With nothing copied, paste mode ends immediately and the pan handler is restored.
            if (designViewModel.SelectedItemsForCopy.Count == 0 && (SelectedZonesForCopy == null || SelectedZonesForCopy.Count == 0))
            {
                Workspace.PreviewMouseLeftButtonDown -= Workspace_OnMouseLeftButtonDown;
                EndPaste();
                return;
            }

            // Unselect all objects, the one pasted will automaticaly be selected afterwards
            foreach (var it in designViewModel.SelectedFloor.SelectedItems)
            {
                // Every current item and link is deselected before pasting; the pasted zones are
                // selected later by PasteZone.
                it.IsSelected = false;
            }
            designViewModel.SelectedFloor.UnSelectAllLink();

            // InitializePreviewVisuals
            designViewModel.SelectedFloor.SelectedItems.Clear();
            
            // Each prepared preview is shown at the current zoom with a new TranslateTransform,
            // which HandleCopyMouseMove then moves.
            if (previewPolygon != null && previewPolygonImageFilled)
            {
                ApplyZoomToPreviewPolygon();
                previewPolygon.Visibility = Visibility.Visible;
                previewPolygonTranslateTransform = new TranslateTransform();
                previewPolygon.RenderTransform = previewPolygonTranslateTransform;
            }

            if (previewRectangle != null && previewRectangleImageFilled)
            {
                // Stored plan-unit sizes are multiplied by the zoom in use now, which is why zoom
                // is blocked while a preview is visible.
                previewRectangle.Width = previewRectangleWidth * DesignOptions.Zoom;
                previewRectangle.Height = previewRectangleHeight * DesignOptions.Zoom;
                previewRectangle.Visibility = Visibility.Visible;
                previewRectangleTranslateTransform = new TranslateTransform();
                previewRectangle.RenderTransform = previewRectangleTranslateTransform;
            }

            if (productImage != null && productImageFilled)
            {
                productImage.Visibility = Visibility.Visible;
                productImageTranslateTransform = new TranslateTransform();
                productImage.RenderTransform = productImageTranslateTransform;
            }

            if (previewRectangleMultiProduct != null && previewRectangleMultiProductFilled)
            {
                previewRectangleMultiProduct.Width = previewRectangleMultiProductWidth * DesignOptions.Zoom;
                previewRectangleMultiProduct.Height = previewRectangleMultiProductHeight * DesignOptions.Zoom;
                previewRectangleMultiProduct.Visibility = Visibility.Visible;
                previewRectangleMultiProductTranslateTransform = new TranslateTransform();
                previewRectangleMultiProduct.RenderTransform = previewRectangleMultiProductTranslateTransform;
            }

            // Panning is detached so a click on the plan places the paste instead of starting a
            // pan; EndPaste restores it.
            Workspace.PreviewMouseLeftButtonDown -= Workspace_OnMouseLeftButtonDown;
            DesignCanvas.MouseMove += HandleCopyMouseMove;
            DesignCanvas.MouseLeftButtonDown += HandleCopyMouseDown;
        }

        private void ApplyZoomToPreviewPolygon()
        {
            //Apply zoom to polygon
            PointCollection zoomedPoints = new PointCollection();
            // The preview polygon gets zoomed canvas coordinates, while previewPolygonPoints stays
            // in plan units for the next paste.
            foreach (var point in previewPolygonPoints)
            {
                Point newPoint = new Point(point.X * DesignOptions.Zoom, point.Y * DesignOptions.Zoom);
                zoomedPoints.Add(newPoint);
            }
            previewPolygon.Points = zoomedPoints;
        }

        private void HandleCopyMouseMove(object sender, MouseEventArgs e)
        {
            // The view scrolls as the preview nears the edges.
            var mousePosition = e.GetPosition(ContainerGrid);
            AutoScroll(mousePosition.X, mousePosition.Y);

            // rectangle
            if (previewRectangleTranslateTransform != null && previewRectangleImageFilled)
            {
                // Rectangle previews, single and multiple, put their top-left corner at the
                // pointer.
                var newPosition = e.GetPosition(DesignCanvas);
                previewRectangleTranslateTransform.X = newPosition.X;
                previewRectangleTranslateTransform.Y = newPosition.Y;
            }

            // polygon
            if (previewPolygonTranslateTransform != null && previewPolygonImageFilled)
            {
                // The polygon is shifted so the smallest x and y of its points sit at the pointer,
                // matching the rectangle previews.
                var newPosition = e.GetPosition(DesignCanvas);
                previewPolygonTranslateTransform.X = newPosition.X - DesignZoneHelper.GetMinX(previewPolygon.Points);
                previewPolygonTranslateTransform.Y = newPosition.Y - DesignZoneHelper.GetMinY(previewPolygon.Points);
            }

            // product
            if (productImageTranslateTransform != null && productImageFilled)
            {
                // A single product preview is centred on the pointer.
                var newPosition = e.GetPosition(DesignCanvas);
                productImageTranslateTransform.X = newPosition.X - (productImage.Width / 2);
                productImageTranslateTransform.Y = newPosition.Y - (productImage.Height / 2);
            }

            // multiple products
            if (previewRectangleMultiProductTranslateTransform != null && previewRectangleMultiProductFilled)
            {
                var newPosition = e.GetPosition(DesignCanvas);
                previewRectangleMultiProductTranslateTransform.X = newPosition.X;
                previewRectangleMultiProductTranslateTransform.Y = newPosition.Y;
            }
        }
        
        private void HandleCopyMouseDown(object sender, MouseEventArgs e)
        {
            // find the enclosed rectangle
            double minX = 100000, minY = 100000;

            // maxX and maxY start at the Backdrop size and are then replaced by the size of the
            // shown preview in canvas pixels. For a single product they are half its size, because
            // that preview is centred on the pointer.
            double maxX, maxY;
            maxX = Backdrop.ActualWidth;
            maxY = Backdrop.ActualHeight;

            if (previewPolygon != null && previewPolygonImageFilled)
            {
                maxX = DesignZoneHelper.GetMaxX(previewPolygon.Points) - DesignZoneHelper.GetMinX(previewPolygon.Points);
                maxY = DesignZoneHelper.GetMaxY(previewPolygon.Points) - DesignZoneHelper.GetMinY(previewPolygon.Points);
            }

            if (previewRectangle != null && previewRectangleImageFilled)
            {
                maxX = previewRectangle.Width;
                maxY = previewRectangle.Height;
            }

            if (productImage != null && productImageFilled)
            {
                maxX = productImage.Width / 2;
                maxY = productImage.Height / 2;
            }

            if (previewRectangleMultiProduct != null && previewRectangleMultiProductFilled)
            {
                maxX = previewRectangleMultiProduct.Width;
                maxY = previewRectangleMultiProduct.Height;
            }

            // A preview larger than the plan can never fit, so paste mode ends.
            if (maxX > Backdrop.ActualWidth || maxY > Backdrop.ActualHeight)
            {
                toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtCopiedItemsBiggerThanFloorPlan, Resources_Design.titleCannotPasteCopiedItems);
                EndPaste();
                return;
            }

            // A preview that would spill past the right or bottom of the plan from this click only
            // shows a toast, and paste mode stays on so the user can click elsewhere.
            if (e.GetPosition(DesignCanvas).Y - Canvas.GetTop(Backdrop) + maxY > Backdrop.ActualHeight || e.GetPosition(DesignCanvas).X - Canvas.GetLeft(Backdrop) + maxX > Backdrop.ActualWidth)
            {
                toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtCopiedItemsOutOfFloorPlan, Resources_Design.titleCannotPasteCopiedItems);
                
                return;
            }

            // The wait cursor stays until EndPaste resets it.
            Mouse.OverrideCursor = Cursors.Wait;

            // The load and bus lists are reset before each paste.
            designViewModel.CopiedLoads = new List<Tuple<ProductViewModel, int>>();
            designViewModel.CopiedBuses = new List<Tuple<ProductViewModel, int>>();

            // minX and minY become the top-left of everything copied in plan units; each item is
            // placed at the click position plus its offset from that corner.
            foreach (var item in designViewModel.SelectedItemsForCopy)
            {
                double halfWidth = item.DisplayWidth / DesignOptions.Zoom / 2;
                double halfHeight = item.DisplayHeight / DesignOptions.Zoom / 2;
                if (item.X - halfWidth < minX)
                {
                    minX = item.X - halfWidth;
                }

                if (item.Y - halfHeight < minY)
                {
                    minY = item.Y - halfHeight;
                }
            }

            // The click position is kept in canvas coordinates; the paste methods divide it by
            // Zoom.
            Point pos = e.GetPosition(DesignCanvas);
            double locMouseX = pos.X;
            double locMouseY = pos.Y;

            // for the zones
            if (SelectedZonesForCopy != null && SelectedZonesForCopy.Any())
            {
                // Polygon zones contribute their smallest point coordinates, rectangle zones their
                // X and Y.
                foreach (var zone in SelectedZonesForCopy)
                {
                    if (zone.ShapeType == ZoneShapeType.Polygon)
                    {
                        if (DesignZoneHelper.GetMinX(zone.Points) < minX)
                        {
                            minX = DesignZoneHelper.GetMinX(zone.Points);
                        }

                        if (DesignZoneHelper.GetMinY(zone.Points) < minY)
                        {
                            minY = DesignZoneHelper.GetMinY(zone.Points);
                        }
                    }
                    else
                    {
                        if (zone.X < minX)
                        {
                            minX = zone.X;
                        }

                        if (zone.Y < minY)
                        {
                            minY = zone.Y;
                        }
                    }
                }

                // Need to paste Zone first
                bool pastedSuccessfully = true;
                // Zones are pasted before products. After a failed zone or subzone paste the whole
                // operation ends, so no products or links are created.
                foreach (var zone in SelectedZonesForCopy)
                {
                    if (zone.ShapeType == ZoneShapeType.Polygon)
                    {
                        pastedSuccessfully = PastePolygonZone(zone, locMouseX, locMouseY, minX, minY);
                    }
                    else
                    {
                        pastedSuccessfully = PasteRectangleZone(zone, locMouseX, locMouseY, minX, minY);
                    }
                    // Subzones are pasted only after their parent succeeded, with the same click
                    // position and corner as the parent.
                    if(zone.SubZones != null && zone.SubZones.Any() && pastedSuccessfully)
                    {
                        foreach (var subzone in zone.SubZones)
                        {
                            if(subzone.ShapeType == ZoneShapeType.Rectangle)
                            {
                                pastedSuccessfully = PasteRectangleZone(subzone, locMouseX, locMouseY, minX, minY);
                            }
                            else
                            {
                                pastedSuccessfully = PastePolygonZone(subzone, locMouseX, locMouseY, minX, minY);
                            }
                        }
                    }
                    //if zone not pasted then not paste products in it
                    if (!pastedSuccessfully)
                    {
                        // The failing paste already showed a toast; EndPaste only restores the
                        // handlers and hides the previews.
                        EndPaste();
                        return;
                    }
                }


            }


            //need to paste Products after the zone
            designViewModel.CopyDevices(locMouseX, locMouseY, minX, minY, DesignOptions.Zoom);
   
            // A single pasted item is shown in the parameters panel.
            if (designViewModel.SelectedFloor.SelectedItems.Count == 1)
            {
                UpdateSelectedItem(designViewModel.SelectedFloor.SelectedItems.First());
            }
            //Use for product
            double newDeviceX = ((locMouseX / DesignOptions.Zoom) - minX);
            // The offset that moves the copied group's top-left to the click, in plan units.
            // Example: click at x = 500 at zoom 2 with minX = 100 gives 500 / 2 − 100 = 150.
            double newDeviceY = ((locMouseY / DesignOptions.Zoom) - minY);

            // Links between the copied products are re-created using the same offset.
            designViewModel.CreateLinksOnCopiedObjects(newDeviceX, newDeviceY);

            EndPaste();
        }

        private void EndPaste()
        {
            // Ends paste mode: copy handlers removed, pan handler restored, every preview hidden,
            // selection mode off and the cursor restored. Many paths call it, including when no
            // paste started.
            DesignCanvas.MouseMove -= HandleCopyMouseMove;
            DesignCanvas.MouseLeftButtonDown -= HandleCopyMouseDown;
            Workspace.PreviewMouseLeftButtonDown += Workspace_OnMouseLeftButtonDown;

            // Invisible anymore when paste is done
            previewRectangle.Visibility = Visibility.Hidden;
            previewPolygon.Visibility = Visibility.Hidden;
            productImage.Visibility = Visibility.Hidden;
            previewRectangleMultiProduct.Visibility = Visibility.Hidden;

            SelectionButton.IsChecked = false;
            pasteInProgress = false;

            Mouse.OverrideCursor = null;
        }

        private bool PasteRectangleZone(ZoneViewModel zoneForCopy, double mouseX, double mouseY, double minX, double minY)
        {
            // Example: click at x = 500 at zoom 2, zone X = 150 and group minX = 100 give a new X
            // of 250 + 150 − 100 = 300 plan units.
            var newX = (mouseX / DesignOptions.Zoom) + zoneForCopy.X - minX;
            var newY = (mouseY / DesignOptions.Zoom) + zoneForCopy.Y - minY;

            // Checks if every point is out of the plan
            IList<Point> corners = new List<Point>
            {
                new Point(newX, newY),
                new Point(newX + zoneForCopy.Width, newY),
                new Point(newX + zoneForCopy.Width, newY + zoneForCopy.Height),
                new Point(newX, newY + zoneForCopy.Height)
            };

            return PasteZone(zoneForCopy, newX, newY, corners);
        }

        private bool PastePolygonZone(ZoneViewModel zoneForCopy, double mouseX, double mouseY, double minX, double minY)
        {
            PointCollection newPoints = new PointCollection();
            foreach (var point in zoneForCopy.Points)
            {
                // Every point is shifted by the same offset, so the polygon keeps its shape.
                var newX = (mouseX / DesignOptions.Zoom) + point.X - minX;
                var newY = (mouseY / DesignOptions.Zoom) + point.Y - minY;

                Point p = new Point(newX, newY);
                newPoints.Add(p);
            }

            // The two zeros are not used for polygons; PasteZone only reads them for rectangle
            // zones.
            return PasteZone(zoneForCopy, 0, 0, newPoints);
        }

        private bool PasteZone(ZoneViewModel zoneForCopy, double zoneCenterX, double zoneCenterY, IList<Point> points)
        {
            // Checks if every point is out of the plan
            var isInside = CheckPointsInsideFloorPlan(points);

            // A zone with any point outside the plan is not created, and newZone stays null.
            ZoneViewModel newZone = null;
            if (isInside)
            {
                if (zoneForCopy.ShapeType == ZoneShapeType.Polygon)
                {
                    newZone = designViewModel.SelectedFloor.AddNewZone(points.ToList());
                }
                else
                {
                    newZone = designViewModel.SelectedFloor.AddNewZone(zoneCenterX, zoneCenterY, zoneForCopy.Width,
                            zoneForCopy.Height);
                }
                
            }

            // A refusal, either from the bounds check or from the floor view model, shows the
            // toast and returns false so the caller stops pasting.
            if (newZone == null)
            {
                toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtMovementZoneExplanation, Resources_Design.titleCannotPasteCopiedItems);
                // Cannot copy the items, then end process, without creation devices or links
                return false;
            }
            // Pasted zones end up selected, together with whatever the view model selects when
            // copying devices.
            newZone.IsSelected = true;
            designViewModel.SelectedFloor.SelectedItems.Add(newZone);
            return true;
        }

        private void DesignView_DragOver(object sender, DragEventArgs e)
        {
            // Only drags that started with an adorner, through HandleProductMouseMove, are tracked
            // here.
            if (adorner != null)
            {
                var mousePosition = e.GetPosition(ContainerGrid);

                AutoScroll(mousePosition.X, mousePosition.Y);

                // To prevent the secondary scroll bar to disappear
                if (mousePosition.X <= 20 || mousePosition.Y <= 20)
                {
                    // The adorner is hidden within 20 pixels of the left or top edge so it does
                    // not cover the scroll bar.
                    adorner.Visibility = Visibility.Collapsed;
                }
                else
                {
                    adorner.Visibility = Visibility.Visible;
                }

                adorner.UpdatePosition(mousePosition);
                // The adorner is moved and then redrawn by updating the adorner layer.
                adornerLayer.Update(adorner.AdornedElement);
            }
        }

        private void Canvas_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // Two kinds of payload: "Product" from the catalog and "Device" from a product
                // dragged on the plan. A missing format gives null.
                if (e.Data is DataObject data)
                {
                    // From the catalog
                    var catProd = (CatalogProductViewModel)data.GetData("Product");


                    // From the project
                    var device = (ProductViewModel)data.GetData("Device");

                    // Gets the position that the product is dropped in the canvas
                    Point pos = new Point((e.GetPosition(DesignCanvas).X / DesignOptions.Zoom), e.GetPosition(DesignCanvas).Y / DesignOptions.Zoom);

                    // The drag adorner is removed before any checks, so a refused drop does not
                    // leave it on screen.
                    RemoveAdorner();

                    //Check if the element belongs to the right collection
                    if (catProd != null)
                    {
                        // Solutions are checked against the plan: too big for the plan, or
                        // reaching past its right or bottom edge from the drop point, is refused
                        // with a toast.
                        if (catProd is SolutionCatalogProductViewModel solution)
                        {
                            if (solution.GhostRectWidth > Backdrop.ActualWidth || solution.GhostRectHeight > Backdrop.ActualHeight)
                            {
                                toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtSolutionBiggerThanFloorPlan, Resources_Design.titleCannotInsertSolution);
                                
                                return;
                            }

                            if (e.GetPosition(DesignCanvas).Y - Canvas.GetTop(Backdrop) + solution.GhostRectHeight > Backdrop.ActualHeight || e.GetPosition(DesignCanvas).X - Canvas.GetLeft(Backdrop) + solution.GhostRectWidth > Backdrop.ActualWidth)
                            {
                                toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtSolutionOutOfFloorPlan, Resources_Design.titleCannotInsertSolution);
                                
                                return;
                            }

                            // The wait cursor is only set for solutions; it is reset after the try
                            // block or in the catch.
                            Mouse.OverrideCursor = Cursors.Wait;
                        }

                        // The drop point is passed in plan units, already divided by Zoom. A
                        // non-empty return value is an error message to show.
                        string errorMessage = designViewModel.SelectedFloor.AddNewDeviceToMap(projectType, catProd, pos.X, pos.Y, designViewModel.IsZoomOut, designViewModel.IsEyeChecked);

                        //Because load products are not displayed on the BOM 
                        EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
                        // The device count message is published before the error check, so every
                        // catalog drop refreshes the count.
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, errorMessage, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error, string.Empty, string.Empty);
                        }
                    }
                    else if (device != null)
                    {
                        // A product dragged from the plan is moved to the drop point in plan
                        // units.
                        designViewModel.SelectedFloor.MoveDevice(device, pos.X, pos.Y);
                    }

                }
                
                Mouse.OverrideCursor = null;
            }
            catch (Exception exception)
            {
                // Any exception is logged, shown in a modal dialog, and the cursor is reset.
                logger.Error(exception, "Error when dropping an item on canvas: {0}", exception);
                string errorMessage = Resources_Design.msgErrorCanvasDrop;
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, errorMessage, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error, string.Empty, string.Empty);
                
                Mouse.OverrideCursor = null;
            }
        }

        private Point? mouseDownPosition;
        private double[] maxXmaxYmultiMove;
        private bool multiDragStarted;
        private bool singleDragStarted;

        private void HandleProductMouseDown(object sender, RoutedEventArgs e)
        {
            if (DesignOptions.SceneMode)
            {
                return;
            }

            this.Focus();

            if (SelectionButton.IsChecked == true)
            {
                SelectionButton.IsChecked = false;
            }

            // Remembered in canvas coordinates, so HandleProductMouseMove can tell a click from a
            // drag.
            mouseDownPosition = Mouse.GetPosition(DesignCanvas);
            var element = (FrameworkElement)e.OriginalSource;

            SelectableItem item;

            // Clicks can land on a product's icon, whose data context is the icon representation;
            // its parent device is used instead.
            if (element.DataContext is ProductIconRepresentation iconRep)
            {
                item = iconRep.Parentdevice;
            }
            else
            {
                item = (SelectableItem) element.DataContext;
            }

            // A multi-drag starts when more than one item is selected, the clicked item is among
            // them and Ctrl is not held; otherwise only the single-product drag flag is set.
            if (designViewModel.SelectedFloor.SelectedItems.Any() && designViewModel.SelectedFloor.SelectedItems.Count > 1 && item != null && item.IsSelected == true
                && !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // The preview rectangle is sized from the current selection and placed at the
                // pointer; it is made visible only on the first mouse move.
                multiDragStarted = true;
                singleDragStarted = false;
                ProvideMultiObjectsPreviewRectangle(designViewModel.SelectedFloor.SelectedItems);
                previewRectangleMultiProduct.Width = previewRectangleMultiProductWidth * DesignOptions.Zoom;
                previewRectangleMultiProduct.Height = previewRectangleMultiProductHeight * DesignOptions.Zoom;
                previewRectangleMultiProductTranslateTransform = new TranslateTransform();
                previewRectangleMultiProduct.RenderTransform = previewRectangleMultiProductTranslateTransform;
                // Detached again in HandleMultiProductMouseUp.
                DesignCanvas.MouseMove += HandleMultiProductMouseMove;
                DesignCanvas.MouseUp += HandleMultiProductMouseUp;
                var newPosition = Mouse.GetPosition(DesignCanvas).X;
                var newPosition1 = Mouse.GetPosition(DesignCanvas).Y;
                previewRectangleMultiProductTranslateTransform.X = newPosition; 
                previewRectangleMultiProductTranslateTransform.Y = newPosition1;
            }
            else
            {
                //Provides the drag'n drop process for single products
                singleDragStarted = true;
            }
        }

        private void HandleMultiProductMouseMove(object sender, MouseEventArgs e)
        {
            // Runs only while a multi-selection exists and a mouse-down position is stored.
            if (designViewModel.SelectedFloor.SelectedItems.Any() && designViewModel.SelectedFloor.SelectedItems.Count > 1 && mouseDownPosition != null)
            {
                var mousePosition = e.GetPosition(ContainerGrid);
                AutoScroll(mousePosition.X, mousePosition.Y);
                var position = mouseDownPosition.Value;

                previewRectangleMultiProduct.Visibility = Visibility.Visible;

                var currentPos = e.GetPosition(DesignCanvas);
                // The preview's bottom-right stays at the selection's bottom-right, moved by the
                // pointer's displacement: maxX × Zoom + (current − down) − width.
                previewRectangleMultiProductTranslateTransform.X = (maxXmaxYmultiMove[0] * DesignOptions.Zoom) - position.X + currentPos.X - previewRectangleMultiProduct.Width;
                previewRectangleMultiProductTranslateTransform.Y = (maxXmaxYmultiMove[1] * DesignOptions.Zoom) - position.Y + currentPos.Y - previewRectangleMultiProduct.Height;
            }
        }

        private void HandleMultiProductMouseUp(object sender, MouseEventArgs e)
        {
            if (mouseDownPosition != null)
            {
                var currentPos = e.GetPosition(DesignCanvas);
                var position = mouseDownPosition.Value;
                // The displacement is converted to plan units. Example: 40 pixels at zoom 2 moves
                // the items 20 units.
                double displacementX = (currentPos.X / DesignOptions.Zoom) - (position.X / DesignOptions.Zoom);
                double displacementY = (currentPos.Y / DesignOptions.Zoom) - (position.Y / DesignOptions.Zoom);
                //gets the new coordinates of the selected devices
                RetrieveProductsCoordinatesOnMultiProductsDrop(displacementX, displacementY);
            }

            // The multi-drag state and preview are always cleared, even when no mouse-down
            // position was stored.
            multiDragStarted = false;
            previewRectangleMultiProductFilled = false;
            previewRectangleMultiProduct.Visibility = Visibility.Hidden;
            DesignCanvas.MouseMove -= HandleMultiProductMouseMove;
            DesignCanvas.MouseUp -= HandleMultiProductMouseUp;
        }

        private void RetrieveProductsCoordinatesOnMultiProductsDrop(double displacementX, double displacementY)
        {
            foreach (var item in designViewModel.SelectedFloor.SelectedItems)
            {
                // Products move with MoveDevice, which also moves their links, according to the
                // comment below.
                if (item is ProductViewModel)
                {
                    var deviceVM = item as ProductViewModel;
                    double x = displacementX + item.X;
                    double y = displacementY + item.Y;
                    //the links of the device move as well
                    designViewModel.SelectedFloor.MoveDevice(deviceVM, x, y);                 
                }

                // Selected links are shifted by the same displacement, then their node is updated
                // for the floor.
                if (item is LinkViewModel)
                {
                    LinkViewModel linkVM = item as LinkViewModel;
                    double x = displacementX + item.X;
                    double y = displacementY + item.Y;
                    //this part is to udapte the positon of the multiple link selection 
                    linkVM.X = x;
                    linkVM.Y = y;
                    linkVM.UpdateLinkNode(designViewModel.SelectedFloor.Floor);
                }

                if (item is ZoneViewModel)
                {
                    ZoneViewModel zoneVM = item as ZoneViewModel;

                    IList<Point> newPoints = new List<Point>();
                    foreach (var corner in zoneVM.Points)
                    {
                        Point newPoint = new Point(corner.X + displacementX, corner.Y + displacementY);

                        newPoints.Add(newPoint);
                    }


                    // A zone moves only if all its shifted points stay on the plan; otherwise it
                    // stays put while the other selected items move.
                    if (CheckPointsInsideFloorPlan(newPoints))
                    {
                        designViewModel.SelectedFloor.MoveZoneIfPossible(zoneVM, displacementX, displacementY, false, false);
                    }
                }

            }
        }

        private void HandleProductMouseMove(object sender, RoutedEventArgs e)
        {
            // Single drags start only after the pointer passes the system drag threshold from the
            // mouse-down point.
            if (mouseDownPosition != null && !multiDragStarted && singleDragStarted)
            {
                if (!IsMovementBigEnough(mouseDownPosition.Value, Mouse.GetPosition(DesignCanvas)))
                {
                    return;
                }

                var element = (FrameworkElement)e.OriginalSource;
                ProductViewModel device;
                // For an icon, the enclosing Grid is captured when there is one, so the drag image
                // shows the whole product.
                if (element.DataContext is ProductIconRepresentation iconRep)
                {
                    device = iconRep.Parentdevice;
                    var grid = ((ProductIconControl)element).Parent as Grid;

                    if (grid != null)
                    {
                        element = grid;
                    }
                }
                else
                {
                    device = (ProductViewModel)element.DataContext;
                }

                // The "Device" format is read by Canvas_Drop, which moves the product to the drop
                // point.
                var data = new DataObject("Device", device);

                // A null capture cancels the drag.
                var graphicsSrc = BitmapHelpers.CaptureVisual(element, new Rect(0, 0, element.ActualWidth, element.ActualHeight));
                if (graphicsSrc == null)
                {
                    return;
                }
                
                // The captured image is drawn at 80 % opacity at the element's size and shown as
                // an adorner that follows the drag.
                graphicsSrc.Opacity = 0.8;
                graphicsSrc.Width = element.ActualWidth;
                graphicsSrc.Height = element.ActualHeight;
                
                var adornerElement = new DragDropAdorner(this, graphicsSrc, true);
                
                AddAdorner(adornerElement);

                // Cleared before DoDragDrop, which blocks until the drop ends, so later moves do
                // not start a second drag.
                mouseDownPosition = null;

                DragDrop.DoDragDrop(element, data, DragDropEffects.Move);
            }
        }

        private void HandleProductMouseUp(object sender, RoutedEventArgs e)
        {
            if (!DesignOptions.SceneMode)
            {
                // A release outside scene mode ends any pending drag and selects the product when
                // it has a device or a load, which fills the parameters panel.
                mouseDownPosition = null;
                singleDragStarted = false;
                var element = (FrameworkElement)e.OriginalSource;
                ProductViewModel device;
                if (element.DataContext is ProductIconRepresentation)
                {
                    device = ((ProductIconRepresentation)element.DataContext).Parentdevice;
                }
                else
                {
                    device = (ProductViewModel)element.DataContext;
                }
                // Products with neither a device nor a load are not selected by a click.
                if (device.Device != null || device.Load != null)
                {
                    // This is the Update that Displays the Device's I/O Params after clicking on it
                    UpdateSelectedItem(device);
                }
            }
            else
            {
                // To avoid the drag and drop green smaller rectangle when we are in scene editor
                // I think it's because it catches every mouse down events
                mouseDownPosition = null;
            }
        }

        public bool IsMovementBigEnough(Point initialMousePosition, Point currentPosition)
        {
            // True when the pointer moved at least the system drag distance on either axis.
            return Math.Abs(currentPosition.X - initialMousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                   Math.Abs(currentPosition.Y - initialMousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance;
        }

        private LinkViewModel nodeBeingDraggedVM;
        private UserControl nodeBeingDraggedControl;
        private Point nodeBeingDraggedOriginalPosition;
        /// <summary>
        /// Chanel and product association to a link
        /// </summary>
        private ChannelViewModel firstMember, secondMember;
        /// <summary>
        /// State of the rubber-band selection, in canvas coordinates, set in Grid_MouseDown.
        /// </summary>
        private bool mouseDown;
        private double mouseDownPosX, mouseDownPosY;
        /// <summary>
        /// Shape under the pointer during link creation: a channel rectangle, a link node ellipse,
        /// or null. The drop and click handlers decide from it what to link.
        /// </summary>
        private Shape hitConnector;
        
        private void HandleChannelDragStarted(object sender, RoutedEventArgs e)
        {
            if (!DesignOptions.CanDraw && !DesignOptions.SceneMode)
            {
                // Starts a link drag from a channel, only outside drawing and scene mode.
                selectedConnector = (ProductChannelControl)e.OriginalSource;

                if (selectedConnector.DataContext is ChannelViewModel firstChannel)
                {
                    // A load channel that is in a scene but not linkable and scene compatible
                    // cannot start a link.
                    if(firstChannel.ParentDevice.Type == ProductType.LOAD && firstChannel.IsInScene && !firstChannel.IsLinkableAndSceneCompatible)
                        return;

                    // The link state is reset: no target, no selected link, compatibility
                    // highlights cleared.
                    hitConnector = null;
                    designViewModel.SelectedFloor.UnSelectAllLink();
                    designViewModel.SelectedFloor.DisableLinkMemberCompatibility();
                    DesignCanvas.Cursor = Cursors.Pen;
                    // The line starts at the centre of the channel control, converted to canvas
                    // coordinates.
                    Point itemstartpoint = selectedConnector.TransformToAncestor(DesignCanvas).Transform(new Point((selectedConnector.ActualWidth / 2), (selectedConnector.ActualHeight / 2)));
                    // A new empty link with the floor's link opacity becomes the selected link
                    // while the drag lasts.
                    designViewModel.SelectedFloor.SelectedLink = new LinkViewModel() { Opacity = designViewModel.SelectedFloor.SelectedLinkOpacityForFloor };

                    firstMember = firstChannel;
                    startPoint = itemstartpoint;

                    newLine = new Line
                    {
                        Stroke = Brushes.Black,
                        StrokeThickness = 1,
                        X1 = startPoint.X,
                        Y1 = startPoint.Y,
                        X2 = startPoint.X,
                        Y2 = startPoint.Y
                    };
                    DesignCanvas.Children.Add(newLine);
                    // The preview line is placed at z-index 0.
                    Panel.SetZIndex(newLine, 0);
                }
            }
        }

        /// <summary>
        /// Update the actual mouse position to create the link on the preview area
        /// </summary>
        private void HandleChannelDragDelta(object sender, RoutedEventArgs e)
        {
            // Runs on each drag move while a first member exists. Compatibility highlights are
            // cleared and then recomputed for whatever is under the pointer.
            if (!DesignOptions.CanDraw && !DesignOptions.SceneMode && firstMember != null)
            {
                designViewModel.SelectedFloor.DisableLinkMemberCompatibility();
                DesignOptions.ShowCompatibility = true;

                // Hit testing finds the element under the pointer: a Rectangle is a channel, an
                // Ellipse a link node, an Image a product icon.
                var v = DesignCanvas.InputHitTest(Mouse.GetPosition(DesignCanvas)) as DependencyObject;

                if (v is Rectangle)
                {
                    if (((Rectangle)v).DataContext is MultifloorChannelViewModel)
                    {
                        hitConnector = v as Rectangle;
                    }
                    else if (((Rectangle)v).DataContext is ChannelViewModel)
                    {
                        hitConnector = v as Rectangle;
                        ProductViewModel device = ((ChannelViewModel)hitConnector.DataContext).ParentDevice;
                        LinkHelper.CheckLinkMemberCompatibility(false, firstMember, device, null, designViewModel.SelectedFloor.Links);
                    }
                }
                else if (v is Ellipse)
                {
                    // Over a link node the link itself is checked for compatibility, with true as
                    // the first argument.
                    if (((Ellipse)v).DataContext is LinkViewModel)
                    {
                        hitConnector = v as Ellipse;
                        LinkViewModel link = hitConnector.DataContext as LinkViewModel;
                        LinkHelper.CheckLinkMemberCompatibility(true, firstMember, null, link, designViewModel.SelectedFloor.Links);
                    }
                }
                else if (v is Image)
                {
                    // Over a product icon compatibility is shown, but the target stays null, so
                    // dropping on an icon creates no link.
                    hitConnector = null;
                    if (((Image)v).DataContext is ProductIconRepresentation)
                    {
                        var productIconRep = ((Image)v).DataContext as ProductIconRepresentation;
                        LinkHelper.CheckLinkMemberCompatibility(false, firstMember, productIconRep.Parentdevice, null, designViewModel.SelectedFloor.Links);
                    }
                    if (((Image)v).DataContext is ProductViewModel)
                    {
                        var productIconRep = ((Image)v).DataContext as ProductViewModel;
                        LinkHelper.CheckLinkMemberCompatibility(false, firstMember, productIconRep, null, designViewModel.SelectedFloor.Links);
                    }
                }
                else
                {
                    hitConnector = null;
                }

                // The line end follows the pointer, and the view scrolls near the edges.
                if (newLine != null)
                {

                    endPoint = Mouse.GetPosition(DesignCanvas);
                    newLine.X2 = endPoint.X;
                    newLine.Y2 = endPoint.Y;
                    var mousePosition = Mouse.GetPosition(ContainerGrid);
                    AutoScroll(mousePosition.X, mousePosition.Y);
                }
            }
        }

        private void HandleChannelDragCompleted(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!DesignOptions.CanDraw && !DesignOptions.SceneMode && firstMember != null)
                {
                    // Compatibility display is turned off and the cursor restored before the
                    // target is examined.
                    DesignOptions.ShowCompatibility = false;
                    DesignCanvas.Cursor = Cursors.Arrow;
                    ChannelViewModel secondChannel = null;
                    bool linkCreatedOnLink = false;
                    if (hitConnector != null)
                    {
                        if (hitConnector is Rectangle)
                        {
                            if (((Rectangle)hitConnector).DataContext is MultifloorChannelViewModel)
                            {
                                // Dropping on the multi-floor channel starts the second phase;
                                // newLine and firstMember are kept for CreateMultifloorLink_step1.
                                CreateMultifloorLink_step1();
                                return;
                            }
                            else if (((Rectangle)hitConnector).DataContext is ChannelViewModel)
                            {
                                secondChannel = hitConnector.DataContext as ChannelViewModel;
                            }
                        }

                        // Dropping on a link node joins the existing link: the second member is
                        // the first channel again, and the link becomes the selected link.
                        if (hitConnector is Ellipse)
                        {
                            linkCreatedOnLink = true;
                            secondChannel = firstMember;
                            LinkViewModel linkVM = hitConnector.DataContext as LinkViewModel;
                            designViewModel.SelectedFloor.SelectedLink = linkVM;
                        }
                    }
                    // With no usable target, only the preview line is removed.
                    if (hitConnector == null || secondChannel == null)
                    {
                        DesignCanvas.Children.Remove(newLine);
                        newLine = null;
                        return;
                    }

                    // The link location is the midpoint between the start and the target channel,
                    // in plan units. Example: start (100, 100), target (300, 200) at zoom 2 gives
                    // (100, 75). For a link node target it stays (0, 0).
                    double x = 0, y = 0;

                    if (hitConnector is Rectangle)
                    {
                        var position = hitConnector.TransformToAncestor(DesignCanvas).Transform(new Point((hitConnector.ActualWidth / 2), (hitConnector.ActualHeight / 2)));
                        x = ((startPoint.X + position.X) / 2) / DesignOptions.Zoom; 
                        y = ((startPoint.Y + position.Y) / 2) / DesignOptions.Zoom;
                    }

                    var locationPoint = new Point(x, y);

                    secondMember = secondChannel;
                    // LinkHelper creates the link or updates an existing one; only an
                    // incompatibility result shows a toast here.
                    var msgError = LinkHelper.AddOrUpdateLink(
                        designViewModel.SelectedFloor.Floor,
                        designViewModel.SelectedFloor,
                        firstMember, secondMember, locationPoint, linkCreatedOnLink);

                    //Then create a link
                    if (msgError == LinkCreationStatus.NotCompatible)
                    {
                        toasterWindow.NewToast(Criticity.ERROR, Resources_Design.txtLinkError, Resources_Design.errorIncompatibleLink);
                    }

                    // The preview and first member are cleared after a link attempt.
                    DesignCanvas.Children.Remove(newLine);
                    newLine = null;
                    firstMember = null;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, the link state is cleared and a modal error is shown.
                logger.Error(ex, "Exception in HandleChannelDragCompleted: {0}", ex);

                DesignCanvas.Children.Remove(newLine);
                newLine = null;
                firstMember = null;
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgErrorCreateLink, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error, string.Empty, string.Empty);
            }
        }

        private void HandleLinkInvalidationSuggested(object sender, RoutedEventArgs e)
        {
            var eventArgs = (LinkInvalidationSuggestedEventArgs)e;
            // The link canvas updates links attached to the channel named in the event.
            LinkCanvas.UpdateLinksToChannel(eventArgs);
        }

        private void HandleLineClicked(object sender, RoutedEventArgs e)
        {
            var eventArgs = (LinkClickedEventArgs)e;
            this.Focus();
            // Selecting a link passes both the channel and the link, so integrator or admin users
            // see the link in the parameters panel.
            UpdateSelectedItem(eventArgs.Channel, eventArgs.Link);
        }

        private void HandleNodeClicked(object sender, RoutedEventArgs e)
        {
            if (!DesignOptions.CanDraw)
            {
                // Clicking a node clears the selection, then starts dragging that node when not
                // drawing.
                designViewModel.SelectedFloor.UpdateSelectedItemOnFloor(null, null, false, false);

                var eventArgs = (LinkClickedEventArgs)e;
                nodeBeingDraggedVM = eventArgs.Link;
                // The node is made fully opaque while it is dragged, and its starting position is
                // kept so it can be restored.
                nodeBeingDraggedVM.Opacity = 100;
                nodeBeingDraggedOriginalPosition = new Point(nodeBeingDraggedVM.X, nodeBeingDraggedVM.Y);

                // Capturing the mouse keeps move and up events coming to the node control even
                // when the pointer leaves it; the handlers are attached to that control only.
                nodeBeingDraggedControl = (UserControl)e.OriginalSource;
                nodeBeingDraggedControl.CaptureMouse();
                nodeBeingDraggedControl.MouseMove += HandleNodeMouseMove;
                nodeBeingDraggedControl.MouseUp += HandleNodeMouseUp;
                e.Handled = true;
            }
        }

        private void HandleNodeMouseMove(object sender, MouseEventArgs e)
        {
            Point position = Mouse.GetPosition(DesignCanvas);

            // The node follows the pointer in plan units.
            nodeBeingDraggedVM.X = position.X / DesignOptions.Zoom;
            nodeBeingDraggedVM.Y = position.Y / DesignOptions.Zoom;

            e.Handled = true;
        }

        private void HandleNodeMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A node dropped outside the plan returns to where it started.
            var corners = new List<Point> { new Point(nodeBeingDraggedVM.X, nodeBeingDraggedVM.Y) };
            var pointsInsideFloor = CheckPointsInsideFloorPlan(corners);

            if (!pointsInsideFloor)
            {
                nodeBeingDraggedVM.X = nodeBeingDraggedOriginalPosition.X;
                nodeBeingDraggedVM.Y = nodeBeingDraggedOriginalPosition.Y;
            }

            //Changes the name of the multi floor link node following the new position.
            nodeBeingDraggedVM.UpdateLinkNode(designViewModel.SelectedFloor.Floor);

            // The handlers and capture are released and the drag fields cleared, so the next node
            // click starts fresh.
            nodeBeingDraggedControl.MouseMove -= HandleNodeMouseMove;
            nodeBeingDraggedControl.MouseUp -= HandleNodeMouseUp;
            nodeBeingDraggedControl.ReleaseMouseCapture();
            nodeBeingDraggedControl = null;
            nodeBeingDraggedVM = null;

            e.Handled = true;
        }

        private FloorViewModel firstFloor;
        private Point rootPointFirstFloor, rootPointSecondFloor;

        /// <summary>
        /// First step of the multi-floor LINK. IF More than 2 floors : select the second floor to create a link with
        /// Then select an actual channel to link
        /// </summary>
        private void CreateMultifloorLink_step1()
        {
            // With fewer than two floors there is nowhere to link to, so multi-floor creation is
            // cancelled and its handlers and preview removed.
            if (designViewModel.Floors.Count < 2)
            {
                DesignOptions.ShowCompatibility = false;
                DesignCanvas.Cursor = Cursors.Arrow;
                ProductChannelControl.MultifloorLinkCreationMode = false;
                DesignCanvas.MouseMove -= Canvas_MouseMove;
                DesignCanvas.MouseLeftButtonDown -= Canvas_MouseLeftButtonDown;
                DesignCanvas.RemoveHandler(ProductChannelControl.MouseClickEvent, new RoutedEventHandler(HandleChannelClicked));
                DesignCanvas.Children.Remove(newLine);
                newLine = null;
                return;
            }

            if (designViewModel.Floors.Count > 2)
            {
                // With more than two floors a modal asks for the target floor; cancelling it rolls
                // back link creation.
                var multifloorModal = new MultifloorSwitchingControl(designViewModel);

                var modal = new ModalDialogWindow(Application.Current.MainWindow, multifloorModal, true, Resources_Design.tittleMultifloorSwitchingControl);
                multifloorModal.ViewModel.CloseModal = () => modal.Close();

                modal.ShowDialog(true);

                if (multifloorModal.ViewModel.ButtonResult == DialogResult.Ok)
                {
                    // The first floor's root point is taken before switching floors, while the
                    // multi-floor control is still positioned on the first floor.
                    rootPointFirstFloor = GetMultifloorRootPoint();
                    //the selection floor property later get modified in order to display the correct floor
                    //so keep track in this variable the firstFloor relative to the component
                    firstFloor = designViewModel.SelectedFloor;
                    // Switch the selected floor for the other floor where we want to create the link
                    designViewModel.SelectedFloor = multifloorModal.ViewModel.SelectedFloor;
                }
                else
                {
                    DesignOptions.ShowCompatibility = false;
                    DesignCanvas.Cursor = Cursors.Arrow;
                    // just rollBack the link creation mode
                    ProductChannelControl.MultifloorLinkCreationMode = false;
                    DesignCanvas.MouseMove -= Canvas_MouseMove;
                    DesignCanvas.MouseLeftButtonDown -= Canvas_MouseLeftButtonDown;
                    DesignCanvas.RemoveHandler(ProductChannelControl.MouseClickEvent, new RoutedEventHandler(HandleChannelClicked));
                    DesignCanvas.Children.Remove(newLine);
                    newLine = null;
                    return;
                }
            }
            else
            {
                // With exactly two floors the other floor is selected directly.
                rootPointFirstFloor = GetMultifloorRootPoint();
                //the selection floor property later get modified in order to display the correct floor
                //so keep track in this variable the firstFloor relative to the firstChannel
                firstFloor = designViewModel.SelectedFloor;
                // two floors exists so switch directly
                designViewModel.SelectedFloor = designViewModel.Floors.Where(f => f != firstFloor).FirstOrDefault();
            }

            // On the target floor any selected link and compatibility highlights are cleared, and
            // the pen cursor shows link drawing.
            designViewModel.SelectedFloor.UnSelectAllLink();
            designViewModel.SelectedFloor.DisableLinkMemberCompatibility();
            DesignCanvas.Cursor = Cursors.Pen;

            MultifloorChannelViewModel multifloorChannelVM = designViewModel.MultifloorChannelVM;
            // The new preview line starts at the centre of the multi-floor channel control on the
            // target floor.
            Point itemStartPoint = MultifloorChannelControl.TransformToAncestor(DesignCanvas).Transform(new Point((MultifloorChannelControl.ActualWidth / 2), (MultifloorChannelControl.ActualHeight / 2)));
            // The second root point is taken after switching, on the target floor.
            rootPointSecondFloor = GetMultifloorRootPoint();
            if (multifloorChannelVM != null)
            {
                // Instance of a new selectedLink
                designViewModel.SelectedFloor.SelectedLink = new LinkViewModel() { Opacity = designViewModel.SelectedFloor.SelectedLinkOpacityForFloor };
                // The new link's multi-floor node name is computed from the default building.
                designViewModel.SelectedFloor.SelectedLink.ComputeMultifloorLinkNodeName(designViewModel.DefaultBuilding);
                startPoint = itemStartPoint;
                // Any previous preview line is removed before the new one is added.
                DesignCanvas.Children.Remove(newLine);
                newLine = new Line
                {
                    Stroke = Brushes.Black,
                    StrokeThickness = 1,
                    X1 = startPoint.X,
                    Y1 = startPoint.Y,
                    X2 = startPoint.X,
                    Y2 = startPoint.Y
                };
                DesignCanvas.Children.Add(newLine);
                Panel.SetZIndex(newLine, 0);

                //Define that the (future) creation and modification of link will be for multifloorLink
                ProductChannelControl.MultifloorLinkCreationMode = true;

                // From here, moving over the canvas updates the preview and compatibility, a click
                // on a channel finishes the link (HandleChannelClicked), and a left click on the
                // canvas cancels it (Canvas_MouseLeftButtonDown).
                DesignCanvas.MouseMove += Canvas_MouseMove;
                DesignCanvas.MouseLeftButtonDown += Canvas_MouseLeftButtonDown;
                DesignCanvas.AddHandler(ProductChannelControl.MouseClickEvent, new RoutedEventHandler(HandleChannelClicked));
            }
        }

        /// <summary>
        /// Compute the multifloor RootPoint
        /// </summary>
        /// <returns></returns>
        private Point GetMultifloorRootPoint()
        {
            //Store value with the zoom coefficient to be able to restore the value after changing the zoom
            var x = Canvas.GetLeft(MultifloorChannelControl) / DesignOptions.Zoom + MultifloorChannelControl.ActualWidth * 2 / DesignOptions.Zoom;
            // Plan-unit point derived from the multi-floor control's canvas position plus twice
            // its size. Example: left 0, width 20, zoom 2 gives 0 / 2 + 20 × 2 / 2 = 20.
            var y = Canvas.GetTop(MultifloorChannelControl) / DesignOptions.Zoom + MultifloorChannelControl.ActualHeight * 2 / DesignOptions.Zoom;

            return new Point(x, y);
        }

        /// <summary>
        /// Finish the multifloor LINK.
        /// </summary>
        private void Canvas_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // Cancels multi-floor creation when not drawing: compatibility is hidden, the mode and
            // handlers are removed and the preview line deleted.
            if (!DesignOptions.CanDraw)
            {
                DesignOptions.ShowCompatibility = false;
                DesignCanvas.Cursor = Cursors.Arrow;

                ProductChannelControl.MultifloorLinkCreationMode = false;
                DesignCanvas.MouseMove -= Canvas_MouseMove;
                DesignCanvas.MouseLeftButtonDown -= Canvas_MouseLeftButtonDown;
                DesignCanvas.RemoveHandler(ProductChannelControl.MouseClickEvent, new RoutedEventHandler(HandleChannelClicked));
                DesignCanvas.Children.Remove(newLine);
                newLine = null;
            }
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Hit-testing runs as in HandleChannelDragDelta but for the multi-floor phase, and the
            // view does not scroll here.
            if (!DesignOptions.CanDraw)
            {
                designViewModel.SelectedFloor.DisableLinkMemberCompatibility();
                DesignOptions.ShowCompatibility = true;

                // The element under the pointer becomes hitConnector for HandleChannelClicked.
                // Icons only show compatibility and leave the target null.
                var v = DesignCanvas.InputHitTest(Mouse.GetPosition(DesignCanvas)) as DependencyObject;

                if (v is Rectangle)
                {
                    if (((Rectangle)v).DataContext is MultifloorChannelViewModel)
                    {
                        hitConnector = v as Rectangle;
                    }
                    else if (((Rectangle)v).DataContext is ChannelViewModel)
                    {
                        hitConnector = v as Rectangle;
                        ProductViewModel device = ((ChannelViewModel)hitConnector.DataContext).ParentDevice;
                        LinkHelper.CheckLinkMemberCompatibility(false, firstMember, device, null, designViewModel.SelectedFloor.Links);
                    }
                }
                else if (v is Ellipse)
                {
                    if (((Ellipse)v).DataContext is LinkViewModel)
                    {
                        hitConnector = v as Ellipse;
                        LinkViewModel link = hitConnector.DataContext as LinkViewModel;
                        LinkHelper.CheckLinkMemberCompatibility(true, firstMember, null, link, designViewModel.SelectedFloor.Links);
                    }
                }
                else if (v is Image)
                {
                    hitConnector = null;
                    if (((Image)v).DataContext is ProductIconRepresentation)
                    {
                        var productIconRep = ((Image)v).DataContext as ProductIconRepresentation;
                        LinkHelper.CheckLinkMemberCompatibility(false, firstMember, productIconRep.Parentdevice, null, designViewModel.SelectedFloor.Links);
                    }
                    if (((Image)v).DataContext is ProductViewModel)
                    {
                        var productIconRep = ((Image)v).DataContext as ProductViewModel;
                        LinkHelper.CheckLinkMemberCompatibility(false, firstMember, productIconRep, null, designViewModel.SelectedFloor.Links);
                    }

                }
                else
                {
                    hitConnector = null;
                }

                if (newLine != null)
                {
                    endPoint = Mouse.GetPosition(DesignCanvas);
                    newLine.X2 = endPoint.X;
                    newLine.Y2 = endPoint.Y;
                }
            }
        }

        /// <summary>
        /// Second step of the multifloor LINK : refactored HandleChannelDragCompleted
        /// </summary>
        private void HandleChannelClicked(object sender, RoutedEventArgs e)
        {
            // Second phase of a multi-floor link, run when a channel is clicked on the target
            // floor; hitConnector comes from Canvas_MouseMove.
            try
            {
                DesignOptions.ShowCompatibility = false;
                DesignCanvas.Cursor = Cursors.Arrow;
                ChannelViewModel secondChannel = null;
                bool linkCreatedOnMultiFloorLink = false;
                if (hitConnector != null)
                {
                    if (hitConnector is Rectangle)
                    {
                        // A click on the multi-floor channel itself is ignored, and the mode stays
                        // active.
                        if (((Rectangle)(hitConnector)).DataContext is MultifloorChannelViewModel)
                        {
                            System.Console.WriteLine("HACK_NGN : not possible to create a link from another floor to the multifloor channel => check user behavior is correct");
                            return;
                        }
                        else if (((Rectangle)(hitConnector)).DataContext is ChannelViewModel)
                        {
                            secondChannel = hitConnector.DataContext as ChannelViewModel;
                        }
                    }

                    // A link node target joins that link with the first channel.
                    if (hitConnector is Ellipse)
                    {
                        linkCreatedOnMultiFloorLink = true;
                        secondChannel = firstMember;
                        LinkViewModel linkVM = hitConnector.DataContext as LinkViewModel;
                        designViewModel.SelectedFloor.SelectedLink = linkVM;
                    }
                }
                // With no usable target only the preview line is removed; the multi-floor mode
                // stays attached.
                if (hitConnector == null || secondChannel == null)
                {
                    DesignCanvas.Children.Remove(newLine);
                    newLine = null;
                    return;
                }

                secondMember = secondChannel;
                // Linking to the floor that started the link is refused with a dialog, and the
                // link state is cleaned.
                if (designViewModel.SelectedFloor == firstFloor)
                {
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgErrorCreateMultiFloorLinkOnSameFloor, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error, string.Empty, string.Empty);
                    CleanStateChannelClicked();
                    return;
                }
                // The link is created with the building, both floors, both root points and both
                // channels, then the first floor is shown again.
                LinkHelper.AddOrUpdateLink(designViewModel.DefaultBuilding, firstFloor, firstMember, secondMember, rootPointFirstFloor, linkCreatedOnMultiFloorLink, true, designViewModel.SelectedFloor, rootPointSecondFloor);
                designViewModel.SelectedFloor = firstFloor;
                CleanStateChannelClicked();
            }
            catch (Exception ex)
            {
                // Errors are logged, the first member cleared, the mode cleaned, and a modal error
                // shown.
                logger.Error(ex, "Exception in HandleChannelClicked: {0}", ex);

                //Finish the process with well implemented functions
                firstMember = null;
                CleanStateChannelClicked();
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgErrorCreateLink, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error, string.Empty, string.Empty);
            }
        }

        private void CleanStateChannelClicked()
        {
            //Finish the state of Create Link
            DesignOptions.ShowCompatibility = false;
            // Leaves multi-floor mode completely: static flag off, handlers removed, cursor
            // restored, preview line removed.
            ProductChannelControl.MultifloorLinkCreationMode = false;
            DesignCanvas.MouseMove -= Canvas_MouseMove;
            DesignCanvas.MouseLeftButtonDown -= Canvas_MouseLeftButtonDown;
            DesignCanvas.RemoveHandler(ProductChannelControl.MouseClickEvent, new RoutedEventHandler(HandleChannelClicked));
            DesignCanvas.Cursor = Cursors.Arrow;
            DesignCanvas.Children.Remove(newLine);
            newLine = null;
        }

        /// <summary>
        /// Shows or hides the parameters panel on the right.  If any item is selected, apply it to the Parameters View
        /// and show the panel.
        /// </summary>
        private void UpdateSelectedItem(SelectableItem newSelectedItem = null,
                                        LinkViewModel parentLink = null,
                                        ChannelViewModel channelClicked = null)
        {
            // Check if the selected product is still in the BOM filter
            if (!DesignOptions.SceneMode)
            {
                // Updates the selection and the parameters panel. Outside scene mode, filtering
                // runs first, so the filter still applies to the newly selected product.
                designViewModel.Filtering();
            }

            // Need to stop listening to link so the text inside Parameters
            // do not update when the same link in another floor updates
            // explain why the old version do not clear the content when selection outside of a device => causing bug on notes panel
            if (ParametersContent.Content is ProductParametersViewModel oldParameterContent)
            {
                // The previous parameter view model stops listening to its events before it is
                // dropped, so the panel does not follow a link changed on another floor.
                oldParameterContent.UnsubscribeEvents();
            }

            // The panel is emptied first; the branches below fill it again or close it.
            ParametersContent.Content = null;

            // Shift alone, Ctrl alone or selection mode keep the current selection; Shift with
            // Ctrl together does not.
            bool preserveSelection = Keyboard.Modifiers == ModifierKeys.Shift || Keyboard.Modifiers == ModifierKeys.Control || SelectionButton.IsChecked == true; 
            if (designViewModel.SelectedFloor != null)
            {
                // The floor view model applies the selection change, adding to the selection when
                // preserveSelection is true.
                designViewModel.SelectedFloor.UpdateSelectedItemOnFloor(newSelectedItem, parentLink, preserveSelection, false);
            }

            ProductParametersViewModel parameters = null;

            ProductViewModel selectedProduct = newSelectedItem as ProductViewModel;
            bool channelSelectionChanged = false;

            // Product parameters are only built for a single product click without a selection
            // modifier.
            if (selectedProduct != null && !preserveSelection)
            {
                // All channels are deselected, then the clicked channel is selected when the
                // product has a device; channelClicked must be one of the product's channels.
                if(selectedProduct.Channels.Count > 0)
                {
                    selectedProduct.Channels.ToList().ForEach(c => c.IsSelected = false);

                    if(channelClicked != null && selectedProduct.Device != null)
                    {
                        selectedProduct.Channels.ToList().Where(c => c == channelClicked).FirstOrDefault().IsSelected = true;
                        channelSelectionChanged = true;
                    }
                }
               
                // The parameter view model is built from the product and the floor.
                parameters = new ProductParametersViewModel(selectedProduct, designViewModel.SelectedFloor);
            }

            if (parameters != null)
            {
                ParametersContent.Content = parameters;
                // The clicked channel is passed to the parameters, so the panel opens on that
                // channel.
                if (channelSelectionChanged && channelClicked != null && parameters.ChannelSelectionChanged.CanExecute(channelClicked))
                {
                    parameters.ChannelSelectionChanged.Execute(channelClicked);
                }
                ParametersMenuButton.IsChecked = true;
                return;
            }

            // Show node params in expert mode
            else if (newSelectedItem is ChannelViewModel)
            {
                // A clicked channel shows its parent link only for the integrator configuration or
                // when Konami.KonamiCode.Instance.IsAdmin is true.
                if (JaldeMex.Omega.Services.AppSettings.ConfigSettings.ConfigSettings.IsIntegratorVersion || Konami.KonamiCode.Instance.IsAdmin)
                {
                    ParametersContent.Content = parentLink;
                    ParametersMenuButton.IsChecked = true;
                    return;
                }
            }

            // close this panel, but keep open sceneparamsmenu
            if (!DesignOptions.SceneMode)
            {
                // In scene mode the panel stays open for the scene parameters; otherwise it
                // closes.
                ParametersMenuButton.IsChecked = false;
            }
        }

        private void FloorViewModel_OnEmptyAndCloseParametersPanel()
        {
            // Raised by the view model to empty and close the parameters panel; attached and
            // detached in OnDataContextChanged and detached again in OnUnloaded.
            ParametersContent.Content = null;
            ParametersMenuButton.IsChecked = false;
        }

        private void StartSelection(object sender, RoutedEventArgs e)
        {
            // Entering selection mode clears the selection and all links and turns off both zone
            // creation buttons.
            DesignCanvas.Cursor = Cursors.Hand;

            designViewModel.SelectedFloor.UnselectItems();
            designViewModel.SelectedFloor.UnSelectAllLink();
            ZoneRCreationButton.IsChecked = false;
            ZonePCreationButton.IsChecked = false;
        }

        private void StopSelection(object sender, RoutedEventArgs e)
        {
            DesignCanvas.Cursor = Cursors.Arrow;
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a rubber-band box only in selection mode, and only when the click is not on a
            // product, a zone or a Border.
            var border = (FrameworkElement)e.Source;
            var originalSource = e.OriginalSource;

            var isDevice = border.DataContext is ProductViewModel;
            var isZone = border.DataContext is ZoneViewModel;
            var isBorder = originalSource is Border;

            if (SelectionButton.IsChecked == true && !isDevice && !isZone && !isBorder)
            {
                designViewModel.SelectedFloor.UnSelectAllLink();
                designViewModel.SelectedFloor.UnselectItems();
                
                mouseDown = true;
                mouseDownPosX = e.GetPosition(DesignCanvas).X;
                mouseDownPosY = e.GetPosition(DesignCanvas).Y;
                // The canvas captures the mouse so the box keeps following the pointer even
                // outside the canvas.
                DesignCanvas.CaptureMouse();
                Canvas.SetLeft(DesignCanvas, mouseDownPosX);
                Canvas.SetTop(DesignCanvas, mouseDownPosY);
                // The box starts at zero size and becomes visible; Grid_MouseMove sets its
                // position and size.
                selectionBox.Width = 0;
                selectionBox.Height = 0;
                selectionBox.Visibility = Visibility.Visible;
            }
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                if (SelectionButton.IsChecked == true)
                {
                    double mousePosX = e.GetPosition(DesignCanvas).X;
                    double mousePosY = e.GetPosition(DesignCanvas).Y;

                    // The corners are normalised like the rectangle tool. Example: pressed at x =
                    // 300, pointer at x = 200, gives left 200 and width 100.
                    if (mouseDownPosX < mousePosX)
                    {
                        Canvas.SetLeft(selectionBox, mouseDownPosX);
                        selectionBox.Width = mousePosX - mouseDownPosX;
                    }
                    else
                    {
                        Canvas.SetLeft(selectionBox, mousePosX);
                        selectionBox.Width = mouseDownPosX - mousePosX;
                    }

                    if (mouseDownPosY < mousePosY)
                    {
                        Canvas.SetTop(selectionBox, mouseDownPosY);
                        selectionBox.Height = mousePosY - mouseDownPosY;
                    }
                    else
                    {
                        Canvas.SetTop(selectionBox, mousePosY);
                        selectionBox.Height = mouseDownPosY - mousePosY;
                    }
                }
            }
        }

        private void Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectionButton.IsChecked == true)
            {
                // Ends the box, hides it and selects items inside it, only in selection mode.
                mouseDown = false;
                DesignCanvas.ReleaseMouseCapture();
                
                selectionBox.Visibility = Visibility.Hidden;

                ObservableCollection<SelectableItem> sels = GetEverythingOnCanvas();

                // The box is converted to plan units so it can be compared with the items' stored
                // positions.
                IList<Point> pointsFromGraphicalRectangle = GetPhysicalPointsForGraphicalRectangle(selectionBox);

                foreach (var item in sels)
                {
                    // We use the TopLeft corner of the item
                    Point point = new Point(item.X, item.Y);

                    // Zones shouldn't be selected if the point were inside an other selected item
                    ObservableCollection<Point> points;

                    // Make the position of a zone from TopLeft
                    if (item is ZoneViewModel)
                    {
                        var zone = (ZoneViewModel)item;
                        // To set all items in the collection that are within the selected area
                        points = zone.Points;

                        // An item's reference point is its X and Y, or its first point for polygon
                        // zones.
                        if(zone.ShapeType == ZoneShapeType.Polygon)
                        {
                            point = zone.Points.FirstOrDefault();
                        }
                    }
                    else // Make the position of a product from the TopLeft
                    {
                        // Products are tested as a single point.
                        List<Point> tmpPoints = new List<Point>();
                        tmpPoints.Add(point);
                        points = new ObservableCollection<Point>(tmpPoints);
                    }

                    // An item is selected only when its reference point lies in the box and
                    // DesignZoneHelper.PointCollectionsOverlap reports no overlap between the box
                    // and the item's points.
                    bool zoneOverlap = DesignZoneHelper.PointCollectionsOverlap(pointsFromGraphicalRectangle, points);

                    if (DesignZoneHelper.PointCollectionContainsPoint(pointsFromGraphicalRectangle, point) && !zoneOverlap)
                    {
                        item.IsSelected = true;
                        // Each item found is added to the selection with preserveSelection true.
                        designViewModel.SelectedFloor.UpdateSelectedItemOnFloor(item, null, true, true);
                    }
                }
            }
        }

        private ObservableCollection<SelectableItem> GetEverythingOnCanvas()
        {
            ObservableCollection<SelectableItem> everythingToBeSelected = new ObservableCollection<SelectableItem>();
            // Union leaves out duplicates, so an item reachable twice appears once. Order: floor
            // links, floor products, zones, then each zone's products, subzones and subzone
            // products.
            everythingToBeSelected = new ObservableCollection<SelectableItem>(everythingToBeSelected.Union(designViewModel.SelectedFloor.Links));
            everythingToBeSelected = new ObservableCollection<SelectableItem>(everythingToBeSelected.Union(designViewModel.SelectedFloor.Products));
            everythingToBeSelected = new ObservableCollection<SelectableItem>(everythingToBeSelected.Union(designViewModel.SelectedFloor.Zones));

            foreach (var zone in designViewModel.SelectedFloor.Zones)
            {
                everythingToBeSelected = new ObservableCollection<SelectableItem>(everythingToBeSelected.Union(zone.Products));
                everythingToBeSelected = new ObservableCollection<SelectableItem>(everythingToBeSelected.Union(zone.SubZones));
                foreach (var subzone in zone.SubZones)
                {
                    everythingToBeSelected = new ObservableCollection<SelectableItem>(everythingToBeSelected.Union(subzone.Products));
                }
            }
            return everythingToBeSelected;
        }

        private void SelectEverythingOnCanvas()
        {
            // Select everything on the canvas
            if (designViewModel.SelectedFloor != null)
            {
                // The floor's SelectedItems collection is replaced by everything on the canvas and
                // each item marked selected; the parameters panel is not updated.
                designViewModel.SelectedFloor.SelectedItems = GetEverythingOnCanvas();

                foreach (var item in designViewModel.SelectedFloor.SelectedItems)
                {
                    item.IsSelected = true;
                }
            }
        }


        public void AddAdorner(Adorner newAdorner)
        {
            // Only DragDropAdorner is accepted, any other adorner throws. adornerLayer comes from
            // OnLoaded.
            var adorn = newAdorner as DragDropAdorner;
            if (adorn == null)
            {
                throw new NotSupportedException("Adorners that are not of type DragDropAdorner are not supported.");
            }
            adorner = adorn;
            // Kept in the adorner field so DesignView_DragOver can move it and RemoveAdorner can
            // remove it.
            adornerLayer.Add(adorner);
        }

        public void RemoveAdorner()
        {
            // Safe to call with no adorner; the field is cleared either way.
            if (adorner != null)
            {
                adornerLayer.Remove(adorner);
            }
            adorner = null;
        }

        public UIElement GetUIElement()
        {
            // The IDragDropAdornerSupport host element is this control itself.
            return this;
        }

        public bool GetThumbnailForReport(string reportFolder)
        {
            // Obtain an image from the designer window.
            if (double.IsNaN(DesignCanvas.Width) || double.IsInfinity(DesignCanvas.Height))
            {
                // A NaN canvas width or an infinite canvas height gives no image.
                return false;
            }

            try
            {
                // The file is named "<project>_<floor>.jpg" inside the report folder.
                string floorName = project.ProjectName + "_" + designViewModel.SelectedFloor.Name + ".jpg";
                string path = reportFolder + "\\" + floorName;
                bool isEmptyPath = path == null;

                // IsFileLocked opens the file with OpenOrCreate, so it may create an empty file. A
                // locked file skips the capture but still returns true; false comes only from the
                // size guard, a null capture or an exception.
                bool fileLocked = IsFileLocked(path);
                if (!isEmptyPath && !fileLocked)
                {

                    // Only the visible viewport of Workspace is captured, not the whole canvas.
                    var child = BitmapHelpers.CaptureVisual(Workspace, new Rect(0, 0, Workspace.ActualWidth, Workspace.ActualHeight));
                    if (child == null)
                    {
                        return false;
                    }
                    child.Width = Workspace.ActualWidth;
                    child.Height = Workspace.ActualHeight;

                    // The capture is laid out in a Viewbox at its own size and rendered at 96 DPI,
                    // so one bitmap pixel matches one device-independent pixel.
                    var viewBox = new Viewbox();
                    var size = new Size(child.Width, child.Height);
                    viewBox.Child = child;
                    viewBox.Measure(size);
                    viewBox.Arrange(new Rect(size));

                    var renderTarget = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96, 96, PixelFormats.Default);
                    renderTarget.Render(viewBox);

                    // After rendering, the capture's layout is reset to an empty size.
                    child.Measure(new Size());
                    child.Arrange(new Rect());
                    child.UpdateLayout();

                    // The bitmap is encoded as JPEG into memory, then decoded with System.Drawing
                    // and saved to the file as JPEG.
                    var encoder = new JpegBitmapEncoder();
                    var stream = new MemoryStream();
                    
                    encoder.Frames.Add(BitmapFrame.Create(renderTarget));
                    encoder.Save(stream);

                    using (var bitmap = Drawing.Image.FromStream(stream))
                    {
                        using (var fs = new FileStream(path, FileMode.OpenOrCreate))
                        {
                            bitmap.Save(fs, Imaging.ImageFormat.Jpeg);
                        }
                    }
                    stream.Close();
                }

                return true;
            }
            catch (Exception e)
            {
                // Errors are logged and written to the console, and the method returns false.
                logger.Error("error on thumbnail creation" + e);
                Console.Write("error on thumbnail creation" + e);
                return false;
            }
        }

        public bool IsFileLocked(string filePath)
        {
            try
            {
                // Opening the file with OpenOrCreate creates it when missing. Only an IOException
                // counts as locked; other exceptions are not caught here.
                using (FileStream stream = File.Open(filePath, FileMode.OpenOrCreate))
                {
                }
            }
            catch (IOException ex)
            {
                logger.Error("thumbnail file lock issue " + ex);
                Console.Write("thumbnail file lock issue " + ex);
                return true;
            }
            //File is not locked
            return false;
        }

        /// <summary>
        /// True when the project's version equals ConfigSettings.DefaultApplicationVersion, with an
        /// empty version counted as that default. FloorPlanWidth and FloorPlanHeight then use the
        /// image's device-independent size instead of its pixel size.
        /// </summary>
        private bool IsOldZoomVersion()
        {
            //Version of Project is null or 12 so we work on an old version
           var projectversion =
                string.IsNullOrEmpty(project.ProjectApplicationVersion)
                    ? JaldeMex.Omega.Services.AppSettings.ConfigSettings.ConfigSettings.DefaultApplicationVersion
                    : new Version(project.ProjectApplicationVersion);

            //If versionned it's necessary the actual version
            return projectversion.CompareTo(JaldeMex.Omega.Services.AppSettings.ConfigSettings.ConfigSettings.DefaultApplicationVersion) == 0;
        }

        private bool IsMoreRecentThan12()
        {
            bool moreRecent = false;

            //project.ProjectApplicationVersion can be null in older project so default case moreRecent = false
            if (string.IsNullOrEmpty(project.ProjectApplicationVersion))
            {
                moreRecent = false;
            }
            else
            {
                Version projectversion;

                //if project.ProjectApplicationVersion version format different from X.X.X.X then projectversion is null and moreRecent = false
                if (!Version.TryParse(project.ProjectApplicationVersion, out projectversion))
                {
                    moreRecent = false;
                }
                else
                {
                    var appversion = new Version("1.2.0.0");

                    if (projectversion > appversion)
                    {
                        moreRecent = true;
                    }
                }
            }

            return moreRecent;
        }

        /// <summary>
        /// Help button click event to bring the Help modal.
        /// </summary>
        private void Help_Click(object sender, RoutedEventArgs e)
        {
            // The help shown depends on scene mode. Both help views are 3/4 of the main window's
            // width and 7/8 of its height, capped at 1200 by 1000. Example: a 1600 by 1200 window
            // gives 1200 by 1050, capped to 1200 by 1000.
            if (DesignOptions.SceneMode)
            {
                var child = new Scene.SceneHelp();
                child.Width = Application.Current.MainWindow.ActualWidth - (Application.Current.MainWindow.ActualWidth / 4);
                child.Height = Application.Current.MainWindow.ActualHeight - (Application.Current.MainWindow.ActualHeight / 8);
                child.MaxWidth = 1200;
                child.MaxHeight = 1000;

                ModalDialogWindow dialog = new ModalDialogWindow(Application.Current.MainWindow, child, true, Resources_Design.txtHelp);
                dialog.ShowDialog(false);
            }
            else
            {
                var child = new DesignHelp();
                child.Width = Application.Current.MainWindow.ActualWidth - (Application.Current.MainWindow.ActualWidth / 4);
                child.Height = Application.Current.MainWindow.ActualHeight - (Application.Current.MainWindow.ActualHeight / 8);
                child.MaxWidth = 1200;
                child.MaxHeight = 1000;

                ModalDialogWindow dialog = new ModalDialogWindow(Application.Current.MainWindow, child, true, Resources_Design.txtHelp);
                dialog.ShowDialog(false);
            }
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking this border cancels every mode through AbortEverything.
            AbortEverything();
        }

        private void Parameters_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the parameters area cancels every mode too, so a half-drawn zone or link
            // does not stay active.
            AbortEverything();
        }

        private void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
        {
            designViewModel?.CategoriesChanged();
        }

        private void ToggleButton_OnUnchecked(object sender, RoutedEventArgs e)
        {
            // An uncheck while the checkbox is hidden does not recalculate the categories.
            if((sender as CheckBox).IsVisible)
            {
                designViewModel?.CategoriesChanged();
            }
        }

        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            var toggle = sender as ToggleButton;
            //When IsChecked is set to true, the Context menu should be available
            toggle.ContextMenu.IsOpen = false;
            // The toggle's context menu is closed first and reopened to the left of the toggle
            // while the toggle is checked; the menus' Closed handlers uncheck their toggle again.
            if ((bool)toggle.IsChecked)
            {
                toggle.ContextMenu.IsEnabled = true;
                toggle.ContextMenu.PlacementTarget = toggle;
                toggle.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Left;
                toggle.ContextMenu.IsOpen = true; 
            }
           
        }

        private void linkCatMenu_Closed(object sender, RoutedEventArgs e)
        {
            // Closing the filter menu unchecks its button, so the button shows whether the menu is
            // open.
            FilterButton.IsChecked = false;
        }

        private void ozMenu_Closed(object sender, RoutedEventArgs e)
        {
            // Same for the zoom and opacity menu and its button.
            ZoomOpacButton.IsChecked = false;
        }
    }
}
