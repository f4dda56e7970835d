/*
 * Hosts the application's main user control inside a parent WPF window. Construction reads
 * preferences, sets the culture, loads the catalogs, merges the theme dictionaries and wires the
 * view model. The Loaded handler starts periodic user tracking, reopens the last project and
 * subscribes to aggregator events, and Unloaded removes those subscriptions again. Switching the
 * main tab bar drops the content of the tab left behind and builds a fresh view for the new tab,
 * chosen by its TabIndex attached value. Title-bar handlers minimize, maximize and drag the parent
 * window unless the integrator version is set, and the bill-of-materials button can also capture
 * design screenshots into a report zip.
 */
using NLog;
using Welsaria.Omega.Core.Library.Catalog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.MainApplication.Resources;
using JaldeMex.Omega.Services;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.Catalog;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.Tracking;
using JaldeMex.Omega.UI.Commissioning;
using JaldeMex.Omega.UI.Design;
using JaldeMex.Omega.UI.Design.Bom;
using JaldeMex.Omega.UI.Design.Bom.Report;
using JaldeMex.Omega.UI.Panels;
using JaldeMex.Omega.UI.Validation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ConfigSettings = JaldeMex.Omega.Services.AppSettings.ConfigSettings;

namespace JaldeMex.Omega.MainApplication
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        // Fields

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The main ViemModel
        /// </summary>
        public MainWindowViewModel ViewModel;

        /// <summary>
        /// Window of use when MainApplication called through external systems
        /// </summary>
        public Window ParentMainWindow;

        /// <summary>
        /// Token returned by the event aggregator in MainWindow_Loaded; OnUnloaded needs it to
        /// remove the same subscription.
        /// </summary>
        private Subscription<OpenThirdPartyDeviceToolEventMessage> openThirdPartyToolToken;

        /// <summary>
        /// Token for the BOM product-count subscription, made in MainWindow_Loaded and removed in
        /// OnUnloaded.
        /// </summary>
        private Subscription<UpdateBomDevicesCountEventMessage> updateBomCountToken;

        /// <summary>
        /// One-shot tracking timer; timer_Elapsed starts it again after each run, so runs never
        /// overlap.
        /// </summary>
        private System.Timers.Timer trackingTimer;

        /// <summary>
        /// TabIndex value of the main-bar tab whose content SetNewTabContent built last; the
        /// menu-close handler returns the main bar to it.
        /// </summary>
        private int mainBarTabDeselectedIndex;

        /// <summary>
        /// Set by Des_Loaded once a design view built for a screenshot report has loaded;
        /// WaitDesignToRender polls it and BOMButton_Click resets it.
        /// </summary>
        private bool designRendered = false;

        /// <summary>
        /// Latest DesignView built by SetNewTabContent, or the Design tab's content when a
        /// screenshot report runs; screenshots are taken from it.
        /// </summary>
        private DesignView design;

        /// <summary>
        /// True only while BOMButton_Click makes a screenshot report, so that a design view built
        /// during that time gets the Des_Loaded hook.
        /// </summary>
        private bool fromScreenshotReport;

        // Dependency properties

        /// <summary>
        /// Identifies the attached <see cref="TabIndexProperty"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TabIndexProperty = DependencyProperty.RegisterAttached(
            "TabIndex",
            typeof(int),
            typeof(MainWindow),
            new PropertyMetadata(0));

        // Methods
        /// <summary>
        /// Gets the tab index to use when the tab is not selected.
        /// </summary>
        /// <param name="d">The tab.</param>
        /// <returns>The index to use when the tab is not selected.</returns>
        public static int GetTabIndex(DependencyObject d)
        {
            // A tab that never set the attached value reads the metadata default 0, which
            // SetNewTabContent treats as the design tab.
            return (int)d.GetValue(TabIndexProperty);
        }

        /// <summary>
        /// Sets the tab index to use when the tab is not selected.
        /// </summary>
        /// <param name="d">The tab.</param>
        /// <param name="value">The index to use when the tab is not selected.</param>
        public static void SetTabIndex(DependencyObject d, int value)
        {
            d.SetValue(TabIndexProperty, value);
        }

        /// <summary>
        /// Load application resources
        /// </summary>
        private void LoadResources()
        {
            //-- Subscribe to assembly resolving events to resolve missing assemply in Addin
            Assembly addinAssembly = Assembly.GetExecutingAssembly();
            // The handler runs only when normal probing fails to find an assembly. It returns this
            // assembly for an exact full-name match, then looks for "<name>.dll" next to this
            // assembly's file, and returns null so the load fails when neither is found.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                //-- Try to load from Addin assembly
                AssemblyName assemblyName = new AssemblyName(e.Name);
                if (assemblyName.FullName == addinAssembly.FullName)
                {
                    return addinAssembly;
                }

                //-- Try to load from Addin path
                string path = Path.Combine(Path.GetDirectoryName(addinAssembly.Location), assemblyName.Name + ".dll");
                if (File.Exists(path))
                {
                    return Assembly.LoadFrom(path);
                }

                return null;
            };

            //-- Load xaml dictionaries
            const string GenericDictPath = @"/JaldeMex.Theme;component/Themes/Generic.xaml";
            // Pack URIs point into referenced assemblies, so these libraries must be present at
            // run time or the merge below throws.
            const string ColorsDictPath = @"/JaldeMex.eConfigure.Common.Controls;component/Themes/Colors.xaml";
            const string MenusDictPath = @"/JaldeMex.eConfigure.Common.Controls;component/Themes/MenuStyle.xaml";
            const string WindowsDictPath = @"/JaldeMex.eConfigure.Common.Controls;component/Themes/WindowStyle.xaml";
            const string ControlsDictPath = @"/JaldeMex.eConfigure.Common.Controls;component/Themes/ButtonsControlsStyle.xaml";
            const string FormsDictPath = @"/JaldeMex.eConfigure.Common.Controls;component/Themes/FormStyle.xaml";
            const string TabsDictPath = @"/JaldeMex.eConfigure.Common.Controls;component/Themes/TabControlStyle.xaml";
            
            // Merged in this order; when two dictionaries define the same key, WPF lookup takes
            // the one added last, so later styles override earlier ones.
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(GenericDictPath, UriKind.Relative) });
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(ColorsDictPath, UriKind.Relative) });
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(MenusDictPath, UriKind.Relative) });
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(WindowsDictPath, UriKind.Relative) });
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(ControlsDictPath, UriKind.Relative) });
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(FormsDictPath, UriKind.Relative) });
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(TabsDictPath, UriKind.Relative) });
        }

        /// <summary>
        /// Init application
        /// </summary>
        private void InitApp()
        {
            // Reads configuration settings, so ConfigSettings must be usable before the
            // preferences below are initialized.
            Logger.Info("Init eConfigure {0}", ConfigSettings.ConfigSettings.SoftwareProduct);
            Logger.Info("Application version: {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
            // read Configuration from Preferences
            Preferences.Instance.Initialize("none");

            // Must follow Preferences initialization, because the culture name comes from the
            // loaded preferences.
            SetApplicationLanguage();

            // The catalog is started over before the device folder and then the global loads
            // folder are loaded into it.
            LibraryManager.Clear();
            Logger.Info("Load devices catalog from {0}", ConfigSettings.ConfigSettings.DevicesCatalogFolderPath);
            LibraryManager.LoadDirectory(ConfigSettings.ConfigSettings.DevicesCatalogFolderPath);
            Logger.Info("Load loads catalog from {0}", ConfigSettings.ConfigSettings.LoadsCatalogFolderPath);
            LibraryManager.LoadGlobalLibraries(ConfigSettings.ConfigSettings.LoadsCatalogFolderPath);
            LocalizationManager.Locale.Current = Preferences.Instance.Infos.Language;
        }

        /// <summary>
        /// Applies the preferred language to the current thread and, through the default culture
        /// properties, to threads created afterwards. An unknown culture name makes the CultureInfo
        /// constructor throw, and the constructor's catch then handles that exception.
        /// </summary>
        private static void SetApplicationLanguage()
        {
            Logger.Info("Set current culture to {0}", Preferences.Instance.Infos.Language);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Preferences.Instance.Infos.Language);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Preferences.Instance.Infos.Language);
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(Preferences.Instance.Infos.Language);
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(Preferences.Instance.Infos.Language);
        }

        /// <summary>
        /// MainWindow constructor
        /// </summary>
        /// <param name="mainWindow">main window</param>
        /// <param name="isIntegratorVersion">true if Integrator version</param>
        public MainWindow(Window mainWindow, bool isIntegratorVersion)
        {
            // Stored first, because the window handlers below and the StateChanged subscription
            // all act on this window.
            ParentMainWindow = mainWindow;
            ConfigSettings.ConfigSettings.IsIntegratorVersion = isIntegratorVersion;
            // A failure anywhere below is logged and handled here, so the control is still
            // returned, possibly without a view model or a finished visual tree.
            try
            {
                // InitApp runs before LoadResources so that preferences, culture and catalogs are
                // ready before any view model or XAML is created.
                InitApp();
                LoadResources();

                // View model definition
                this.ViewModel = new MainWindowViewModel();

                // Subscribe to current project changed
                this.ViewModel.ApplicationMenuVM.CurrentProjectChanged += OnCurrentProjectChanged;
                // Subscribe to application menu closed
                this.ViewModel.ApplicationMenuVM.OnVisibilityChange += OnApplicationMenuVisibilityChange;
                
                // Init Main Window datacontext
                DataContext = ViewModel;
                // DataContext is set before InitializeComponent, so the XAML bindings find the
                // view model as soon as they are created.
                InitializeComponent();

                // Changes need to properly display the maximize/unmaximize 
                ParentMainWindow.StateChanged += MainWindow_StateChanged;
                // Tracking, reopening the last project and the aggregator subscriptions wait until
                // the control is loaded, which is when the named XAML elements and tabs exist.
                this.Loaded += MainWindow_Loaded;
                // Unsubscribes when unloaded: avoids a third party tool exception after the components list is updated.
                Unloaded += OnUnloaded;
            }
            catch (Exception exception)
            {
                // ViewModel may still be null here if the failure came before it was created,
                // hence the null-conditional CloseProject below.
                Logger.Fatal(exception, "Raised the following exception while initializing the main window: {0}", exception);

                ExceptionHandler.HandleException(exception);

                // Close any loaded deleted project
                ViewModel?.CloseProject();
            }
        }

        #region Track User
        
        /// <summary>
        /// Raised on a thread-pool thread. The restart in finally runs even when processing throws,
        /// so tracking keeps its 30-second rhythm after an error.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // process tracking actions periodically
            try
            {
                TrackingService.Instance.ProcessActions();
            }
            catch (Exception ex)
            {
                Logger.Error("Something went wrong during tracking : " + ex.Message);
            }
            finally
            {
                trackingTimer.Start();
            }
        }
        #endregion

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //track open application
            TrackingService.Instance.TrackUser();
            
            // 0.5 minutes gives 30000 ms. AutoReset false makes the timer fire once, and
            // timer_Elapsed restarts it after each run.
            trackingTimer = new System.Timers.Timer(TimeSpan.FromMinutes(0.5).TotalMilliseconds)
            {
                AutoReset = false
            };
            trackingTimer.Elapsed += timer_Elapsed;
            trackingTimer.Enabled = true;
            trackingTimer.Start();

            // Reopening the last project raises CurrentProjectChanged, which puts the main bar on
            // the design tab or rebuilds its view.
            ViewModel.OpenLastProject();

            // Aggregator messages are forwarded straight to view-model methods; the tokens are
            // kept for OnUnloaded.
            openThirdPartyToolToken = EventAggregator.Instance.Subscribe<OpenThirdPartyDeviceToolEventMessage>(ViewModel.OpenThirdPartyTool);
            updateBomCountToken = EventAggregator.Instance.Subscribe<UpdateBomDevicesCountEventMessage>(ViewModel.ComputeProductsCount);
        }

        // Unsubscribes when unloaded: avoids a third party tool exception after the components list is updated.
        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Removes both subscriptions, so that messages no longer reach this view model after
            // it leaves the visual tree.
            EventAggregator.Instance.UnSubscribe(openThirdPartyToolToken);
            EventAggregator.Instance.UnSubscribe(updateBomCountToken);

            // Close stops the timer, so no more tracking runs are scheduled.
            trackingTimer.Close();

            // Clears the shared current project, so no service keeps working on it once this
            // control is gone.
            ProjectManagerService.CurrentProject = null;
        }

        #region Window management

        /// <summary>
        /// In the integrator version nothing changes. Otherwise a maximized window loses its resize
        /// border, shows the restore (Normal) button and hides Maximize, and any other state
        /// reverses all three.
        /// </summary>
        private void MainWindow_StateChanged(object sender, EventArgs e)
        {
            if (ParentMainWindow.WindowState == WindowState.Maximized && !ConfigSettings.ConfigSettings.IsIntegratorVersion)
            {
                ParentMainWindow.ResizeMode = ResizeMode.CanMinimize;
                this.NormalButton.Visibility = Visibility.Visible;
                this.MaximizeButton.Visibility = Visibility.Collapsed;
            }
            else if (!ConfigSettings.ConfigSettings.IsIntegratorVersion)
            {
                ParentMainWindow.ResizeMode = ResizeMode.CanResize;
                this.NormalButton.Visibility = Visibility.Collapsed;
                this.MaximizeButton.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Closes the parent window itself, not only this control.
        /// </summary>
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            ParentMainWindow.Close();
        }

        /// <summary>
        /// Toggles between Minimized and Normal; in the integrator version the button does nothing.
        /// </summary>
        private void MinimizeWindow(object sender, RoutedEventArgs e)
        {
            if (ParentMainWindow.WindowState == WindowState.Minimized && !ConfigSettings.ConfigSettings.IsIntegratorVersion)
            {
                ParentMainWindow.WindowState = WindowState.Normal;
            }
            else if (!ConfigSettings.ConfigSettings.IsIntegratorVersion)
            {
                ParentMainWindow.WindowState = WindowState.Minimized;
            }
        }

        public void MaximizeWindow(object sender, RoutedEventArgs e)
        {
            MaximizeWindowExecute();
        }

        /// <summary>
        /// A left press arms the drag handler, so the drag starts on the next mouse move. A
        /// double-click removes that handler again and toggles maximize instead.
        /// </summary>
        private void TopBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(e.ChangedButton == MouseButton.Left)
            {
                this.MouseMove += TopBorder_MouseMove;

                if (e.ClickCount == 2)
                {
                    this.MouseMove -= TopBorder_MouseMove;

                    MaximizeWindowExecute();
                }
            }
        }

        /// <summary>
        /// The pending drag handler is removed first, so a mouse move right after the toggle cannot
        /// start a DragMove on the resized window.
        /// </summary>
        private void MaximizeWindowExecute()
        {
            this.MouseMove -= TopBorder_MouseMove;

            if (ParentMainWindow.WindowState == WindowState.Normal && !ConfigSettings.ConfigSettings.IsIntegratorVersion)
            {
                ParentMainWindow.WindowState = WindowState.Maximized;
            }
            else if (!ConfigSettings.ConfigSettings.IsIntegratorVersion)
            {
                ParentMainWindow.WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// DragMove runs only while the left button is held and the window is not maximized, and it
        /// returns once the button is released. The handler then removes itself, so each press can
        /// cause at most one drag.
        /// </summary>
        private void TopBorder_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (ParentMainWindow.WindowState == WindowState.Maximized)
                {
                    this.MouseMove -= TopBorder_MouseMove;
                }
                else
                {
                    ParentMainWindow.DragMove();
                }
            }

            this.MouseMove -= TopBorder_MouseMove;
        }


        #endregion

        /// <summary>
        /// Win32 call that returns the monitor handle for a window handle; the flags choose which
        /// monitor is returned when the window is on none.
        /// </summary>
        [DllImport("User32")]
        internal static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);

        /// <summary>
        /// MONITORINFO is a class, so it is passed by reference and the call fills its fields in
        /// place.
        /// </summary>
        [DllImport("user32")]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class MONITORINFO
        {
            /// <summary>
            /// Win32 requires cbSize to hold the structure's size before GetMonitorInfo is called;
            /// the initializer sets it on every new instance.
            /// </summary>
            public int cbSize = Marshal.SizeOf(typeof(MainWindow.MONITORINFO));

            /// <summary>
            /// Full monitor bounds, while rcWork holds the work area; both use the Win32 field
            /// order left, top, right, bottom.
            /// </summary>
            public MainWindow.RECT rcMonitor;

            public MainWindow.RECT rcWork;

            public int dwFlags;
        }

        #region MainApplication child controls event

        /// <summary>
        /// Occurs when a project is opened or created
        /// </summary>
        private void OnCurrentProjectChanged(object sender, ProjectEventArgs e)
        {
            // A null project, for example when one is closed, leaves the tabs unchanged.
            OmegaProject omegaProject = e.Data;
            if (omegaProject != null)
            {
                //Check that tab is set on schema (the menu, closed just before, has put the main bar back on a work tab)
                if (MainBar != null && MainBar.SelectedIndex != 0)
                {
                    // Changing the index raises OnTabControlSelectionChanged, and that handler
                    // builds a fresh DesignView for the new project.
                    MainBar.SelectedIndex = 0;
                }
                else if (DesignTab != null)
                {
                    // The main bar is already on the design tab, so no selection event will come
                    // and the view is rebuilt here.
                    DesignTab.Content = new DesignView(omegaProject);
                }
            }
        }

        /// <summary>
        /// Occurs when the application menu is shown or closed: closed with a project open, the main bar returns to the
        /// work tab the user was on. The view model closes it before a project opened or created reaches
        /// <see cref="OnCurrentProjectChanged"/>, which so finds the main bar on a work tab and rebuilds the Design tab.
        /// </summary>
        private void OnApplicationMenuVisibilityChange(Visibility menuVisible)
        {
            // Tab 4 holds the application menu. When the menu hides with a project open, the main
            // bar goes back to the last work tab recorded in mainBarTabDeselectedIndex.
            if (menuVisible != Visibility.Visible && ViewModel.CurrentOmegaProject != null && MainBar != null)
            {
                MainBar.SelectedIndex = mainBarTabDeselectedIndex;
            }
        }

        /// <summary>
        /// SelectionChanged is a bubbling routed event, so nested tab controls also raise it; the
        /// Source check keeps only main-bar changes. A true switch, with items both removed and
        /// added, runs the heavy work behind a wait cursor. A selection with items only added, such
        /// as the first one, builds the content directly.
        /// </summary>
        private async void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Without an open project the tabs keep their content and no view is built.
                if (ViewModel != null && ViewModel.CurrentOmegaProject != null)
                {
                    if (Equals(e.Source, MainBar) == true && e.RemovedItems.Count > 0 && e.AddedItems.Count > 0)
                    {
                        // Skips the rebuild when the recorded tab already equals the view model's
                        // index, or when the view model's index is 4 (the application menu), which
                        // keeps the previous content.
                        if (mainBarTabDeselectedIndex == ViewModel.MainBarTabSelectedIndex
                            || ViewModel.MainBarTabSelectedIndex == 4)
                            return;

                        Mouse.OverrideCursor = Cursors.Wait;

                        // Resets the view model to the tab being left; SetNewTabContent sets it to
                        // the new tab once that tab's content is built.
                        ViewModel.MainBarTabSelectedIndex = mainBarTabDeselectedIndex;

                        var sw = new Stopwatch();
                        sw.Start();

                        // Completed by the helper thread, so awaiting it hands control back to the
                        // dispatcher. The wait cursor can then show before the queued tab work
                        // runs on the UI thread.
                        var tcs = new TaskCompletionSource<object>();
                        var thread = new Thread(() =>
                        {
                            try
                            {
                                // The short pause lets the UI thread handle pending work, such as
                                // showing the cursor, before Invoke blocks it with the rebuild.
                                Thread.Sleep(50);
                                this.Dispatcher.Invoke(() =>
                                {
                                    // Runs on the UI thread because Invoke marshals it there; the
                                    // tab contents are UI objects and can only be touched on that
                                    // thread.
                                    foreach (TabItem tabItem in e.RemovedItems)
                                    {
                                        // Ignore ApplicationMenu tabItem: it keeps its menu
                                        if (GetTabIndex(tabItem) == 4) continue;
                                        // References are taken before Content is cleared, so the
                                        // view is detached from the tab first and then disposed
                                        // and released.
                                        var disposable = tabItem.Content as IDisposable;
                                        var releaseEvent = tabItem.Content as IReleaseEvents;
                                        tabItem.Content = null;

                                        disposable?.Dispose();
                                        releaseEvent?.ReleaseEvents();
                                    }

                                    SetNewTabContent(e.AddedItems);
                                });
                                // Reached only after Invoke returns, so the awaiting handler
                                // resumes only when the old tabs are cleared and the new content
                                // is set.
                                tcs.SetResult(null);
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex, "Tab change error");
                                // The exception is rethrown at the await below and ends in this
                                // method's catch, which resets the cursor and closes the project.
                                tcs.SetException(ex);
                            }
                        });

                        thread.IsBackground = true;
                        // The thread is STA like a UI thread, and its culture is set to the
                        // preferred language.
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.CurrentCulture = new CultureInfo(Preferences.Instance.Infos.Language);
                        thread.CurrentUICulture = new CultureInfo(Preferences.Instance.Infos.Language);
                        thread.Start();                        

                        await tcs.Task;
                        sw.Stop();

                        Console.WriteLine("\n===> Change tab done in {0} ms", sw.ElapsedMilliseconds);
                        Mouse.OverrideCursor = null;
                    }
                    else if (Equals(e.Source, MainBar) == true && e.AddedItems.Count > 0)
                    {
                        // Update : update selected TabItems
                        SetNewTabContent(e.AddedItems);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure during a switch closes the open project after the error is handled,
                // so no project is left half loaded.
                Mouse.OverrideCursor = null;
                Logger.Error(exception, "Error while changing tab in MainWindow.");

                ExceptionHandler.HandleException(exception);

                // Close any loaded deleted project
                if (ViewModel != null)
                {
                    ViewModel.CloseProject();
                }
            }
        }

        /// <summary>
        /// Maps each added tab's TabIndex to a new view: 0 design, 1 panels, 2 commissioning, 3
        /// validation, and any other value clears the tab. Example: a tab with TabIndex 2 sets both
        /// mainBarTabDeselectedIndex and the view model's index to 2 and gets a CommissioningView
        /// for the current installation.
        /// </summary>
        private void SetNewTabContent(IEnumerable addedItems)
        {
            foreach (TabItem addedItem in addedItems)
            {
                int addedTabIndex = GetTabIndex(addedItem);

                // Ignore ApplicationMenu tabItem
                if (addedTabIndex == 4) 
                    return;

                mainBarTabDeselectedIndex = addedTabIndex;
                ViewModel.MainBarTabSelectedIndex = mainBarTabDeselectedIndex;

                switch (ViewModel.MainBarTabSelectedIndex)
                {
                    case 0:
                        // Kept in the field as well, so that Des_Loaded and the screenshot report
                        // can reach the view just built.
                        design = new DesignView(ViewModel.CurrentOmegaProject);
                        // During a screenshot report the Loaded hook tells WaitDesignToRender when
                        // this view has rendered.
                        if (fromScreenshotReport)
                        {
                            design.Loaded += Des_Loaded;
                        }
                        addedItem.Content = design;
                        break;
                    case 1:
                        {
                            // The last argument is a callback that closes the project when the
                            // panels view reports an error.
                            addedItem.Content = new PanelsConfigurationView(
                                                                ViewModel.CurrentOmegaProject.Installation, 
                                                                ViewModel.CurrentOmegaProject.Project.ProjectPreferences.Spares,
                                                                ViewModel.CurrentOmegaProject.Project.ProjectType, 
                                                                OnTabChangeException);
                        } 
                        break;
                    case 2:
                        {
                            addedItem.Content = new CommissioningView(ViewModel.CurrentOmegaProject.Installation);
                        }
                        break;
                    case 3:
                        {
                            addedItem.Content = new ValidationView();
                        }
                        break;
                    default:
                        addedItem.Content = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Raised once the report's design view has loaded. It sets the flag that ends
        /// WaitDesignToRender's polling and removes itself from the view kept in the design field.
        /// </summary>
        private void Des_Loaded(object sender, RoutedEventArgs e)
        {
            designRendered = true;
            if (design != null)
            {
                design.Loaded -= Des_Loaded;
            }
        }

        /// <summary>
        /// Handed to PanelsConfigurationView as its error callback; any error it reports closes the
        /// whole project.
        /// </summary>
        private void OnTabChangeException(object sender, EventArgs e)
        {
            ViewModel.CloseProject();
        }

        /// <summary>
        /// report export event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BOMButton_Click(object sender, RoutedEventArgs e)
        {
            var panelTabContent = PanelTab.Content as PanelsConfigurationView;
            // True only when the Panels tab already holds a PanelsConfigurationView whose
            // sub-navigation is on index 2; that choice is passed to the BOM view.
            bool isPanelBomTab = panelTabContent != null && panelTabContent.ViewModel.SubnavigationTabSelectedIndex == 2;
            var designBomView = new DesignBomView(ViewModel.CurrentOmegaProject, isPanelBomTab);
            ViewModel.ComputeProductsCount(null);
            // The dialog takes three quarters of the main window's width and seven eighths of its
            // height, capped at 1600 by 1200. Example: a 1920 by 1080 window gives 1440 by 945.
            designBomView.Width = Application.Current.MainWindow.ActualWidth - (Application.Current.MainWindow.ActualWidth / 4);
            designBomView.Height = Application.Current.MainWindow.ActualHeight - (Application.Current.MainWindow.ActualHeight / 8);
            designBomView.MaxWidth = 1600;
            designBomView.MaxHeight = 1200;

            // Shown as a modal dialog, so the report flag below is read only after the user closes
            // the dialog.
            ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, designBomView, true, Resources_MainApplication.txtBillOfMaterials, DialogButtons.Ok);

            //Revert screenshot
            if (designBomView.BomReportFlagPlan)
            {
                // Set before the tab switch, so that SetNewTabContent hooks Des_Loaded on the new
                // design view.
                this.fromScreenshotReport = true;
                try
                {
                    //Switch tab to design if needed
                    if (this.MainBar.SelectedIndex != 0)
                    {
                        // The selection change builds a new DesignView, which WaitDesignToRender
                        // then waits for.
                        this.MainBar.SelectedIndex = 0;
                        //Await design view content is loaded
                        await this.WaitDesignToRender();
                    }
                    else
                    {
                        // Already on the design tab, so no view is built or loaded; the
                        // screenshots use the view that is already shown.
                        this.design = (DesignView)this.DesignTab.Content;
                    }

                    //Take screenshot and add zip 
                    if (this.design != null)
                    {
                        // The temporary folder is deleted with its contents and created again, so
                        // the zip gets only this run's screenshots.
                        string reportFolder = Path.Combine(System.IO.Path.GetTempPath(), "reportEconfigure");
                        if (Directory.Exists(reportFolder))
                        {
                            Directory.Delete(reportFolder, true);
                        }
                        Directory.CreateDirectory(reportFolder);

                        Mouse.OverrideCursor = Cursors.Wait;

                        // The report zip is written only after every screenshot has been saved to
                        // the folder.
                        await this.design.PerformScreenshots(reportFolder);

                        //Write Report format
                        ReportCreatorHelper.CreateReportZip(ViewModel.CurrentOmegaProject, reportFolder);
                    }
                }
                catch (Exception exception)
                {
                    ExceptionHandler.HandleException(exception);
                }
                finally
                {
                    // Always restores the cursor and clears both report flags, so later tab
                    // switches build design views without the Loaded hook.
                    Mouse.OverrideCursor = null;
                    this.designRendered = false;
                    this.fromScreenshotReport = false;
                }
            }

            // A commissioning view that was already built is replaced by one built from the
            // current installation after the BOM dialog closes.
            if (this.CommissioningTab?.Content != null)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                
                this.CommissioningTab.Content = new CommissioningView(this.ViewModel.CurrentOmegaProject.Installation);
                
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Polls every 50 ms for at most 50 rounds, about 2.5 seconds. It stops early once
        /// Des_Loaded sets designRendered, and it keeps the design field in step with the Design
        /// tab's content.
        /// </summary>
        private async Task WaitDesignToRender()
        {
            for (int timeout = 0; !designRendered && timeout < 50; timeout++)
            {
                await Task.Delay(50);
                this.design = (DesignView)this.DesignTab.Content;
            }
        }

        /// <summary>
        /// Selects the menu's inner tab 2 before the main bar moves to tab 4, so the menu opens
        /// already on that page.
        /// </summary>
        private void HyperlinkHelp_Click(object sender, RoutedEventArgs e)
        {
            this.ApplicationMenu.ApplicationMenuTabControl.SelectedIndex = 2;
            this.MainBar.SelectedIndex = 4;
        }
        #endregion

        /// <summary>
        /// Integer point with the x, y field order of the Win32 POINT structure.
        /// </summary>
        public struct POINT
        {
            public int x;
            public int y;

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// Fields follow the Win32 MINMAXINFO order of five points, so a native pointer can be read
        /// into this layout.
        /// </summary>
        public struct MINMAXINFO
        {
            public POINT ptReserved;

            public POINT ptMaxSize;

            public POINT ptMaxPosition;

            public POINT ptMinTrackSize;

            public POINT ptMaxTrackSize;
        }

        /// <summary>
        /// Rectangle with the Win32 RECT field order: left, top, right, bottom.
        /// </summary>
        public struct RECT
        {
            /// <summary>
            /// Width is an absolute difference while Height is not. Example: left 100 and right 40
            /// give Width 60, but top 50 and bottom 20 give Height -30.
            /// </summary>
            public int Width => Math.Abs(this.right - this.left);

            public int Height => this.bottom - this.top;

            public int left;

            public int top;

            public int right;

            public int bottom;

            /// <summary>
            /// Left uninitialized, so all four fields hold 0; ToString compares against it.
            /// </summary>
            public static readonly RECT Empty;

            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }

            /// <summary>
            /// Copies the four edges one by one into the new value.
            /// </summary>
            public RECT(RECT rcSrc)
            {
                this.left = rcSrc.left;
                this.top = rcSrc.top;
                this.right = rcSrc.right;
                this.bottom = rcSrc.bottom;
            }

            public bool IsEmpty
            {
                get
                {
                    // Counts a rectangle with zero or negative extent on either axis as empty.
                    // Example: left 10 and right 10 make it empty.
                    return this.left >= this.right || this.top >= this.bottom;
                }
            }

            public override string ToString()
            {
                // Only the rectangle with all edges 0 prints the short form; any other prints all
                // four edges.
                if (this == RECT.Empty)
                {
                    return "RECT {Empty}";
                }
                return string.Concat(new object[]
                {
                    "RECT { left : ",
                    this.left,
                    " / top : ",
                    this.top,
                    " / right : ",
                    this.right,
                    " / bottom : ",
                    this.bottom,
                    " }"
                });
            }

            public override bool Equals(object obj)
            {
                // Only a boxed RECT can be equal, and it is then compared edge by edge through the
                // == operator.
                return obj is RECT && this == (RECT)obj;
            }

            public override int GetHashCode()
            {
                // Sums the four edge hashes, so equal rectangles always get the same hash.
                return this.left.GetHashCode() + this.top.GetHashCode() + this.right.GetHashCode() + this.bottom.GetHashCode();
            }

            public static bool operator ==(RECT rect1, RECT rect2)
            {
                // Two rectangles are equal only when all four edges match exactly.
                return rect1.left == rect2.left && rect1.top == rect2.top && rect1.right == rect2.right && rect1.bottom == rect2.bottom;
            }

            public static bool operator !=(RECT rect1, RECT rect2)
            {
                // Defined as the negation of ==, so the two operators always agree.
                return !(rect1 == rect2);
            }
        }
    }
}
