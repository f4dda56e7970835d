/*
 * Hosts the third-party device editor window and fills its main tab bar on demand. Each tab item
 * carries an attached index, and SetNewTabContent builds the matching view from the view model's
 * shared child view models when that tab is chosen. When the user switches between tabs, the
 * handler tears down the old tab's content and builds the new one on the UI thread after a short
 * wait on a background thread, showing a wait cursor meanwhile. The index field and the view
 * model's selected index together decide whether a switch still needs work.
 */
namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyDevices
{
    #region Usings

    using System;
    using System.Collections;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Common.Toolkit;
    using Models;
    using ChannelCreation;
    using ThirdPartyParameters;

    #endregion Usings

    /// <summary>
    /// Partial class for ThirdPartyToolMainWindow
    /// </summary>
    public partial class ThirdPartyToolMainWindow
    {
        /// <summary>
        /// The view model
        /// </summary>
        public ThirdPartyToolMainWindowViewModel ViewModel;

        /// <summary>
        /// Index of the tab whose content SetNewTabContent built last; it is compared with the view
        /// model's selected index to skip switches that need no rebuild.
        /// </summary>
        private int mainBarTabDeselectedIndex;
        private readonly ThirdPartyDevice device;

        /// <summary>
        /// Attached to each tab item to pick its view; the default is 0, so a tab without it gets
        /// the device creation view.
        /// </summary>
        public static readonly DependencyProperty TabIndexProperty =
            DependencyProperty.RegisterAttached(nameof(TabIndex), typeof(int), typeof(ThirdPartyToolMainWindow),
                new PropertyMetadata(0));

        public static int GetTabIndex(DependencyObject d)
        {
            return (int) d.GetValue(TabIndexProperty);
        }

        public static void SetTabIndex(DependencyObject d, int value)
        {
            d.SetValue(TabIndexProperty, value);
        }

        /// <summary>
        /// A given device gets a fresh Id, copied as text into its product Id, before the view
        /// model sees it; a null device falls back to an empty one.
        /// </summary>
        public ThirdPartyToolMainWindow(ThirdPartyDevice device)
        {
            if (device != null)
            {
                device.Id = Guid.NewGuid();
                device.Product.Id = device.Id.ToString();

                this.device = device;
            }
            else
            {
                this.device = new ThirdPartyDevice();
            }

            ViewModel = new ThirdPartyToolMainWindowViewModel(this.device);
            DataContext = ViewModel;

            InitializeComponent();
        }

        public ThirdPartyToolMainWindow()
        {
            device = new ThirdPartyDevice();
            ViewModel = new ThirdPartyToolMainWindowViewModel(device);
            DataContext = ViewModel;

            InitializeComponent();
        }

        /// <summary>
        /// The view model loads the device for the product, and the window takes it from there so
        /// both share one instance.
        /// </summary>
        public ThirdPartyToolMainWindow(Welsaria.Omega.Core.Library.Catalog.CatalogProduct product)
        {
            ViewModel = new ThirdPartyToolMainWindowViewModel(product);
            device = ViewModel.Device;
            DataContext = ViewModel;

            InitializeComponent();
        }

        private async void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (ViewModel == null) return;

                // Selections from other controls, or with nothing removed or nothing added, do no
                // swap. A MainBar selection that adds a tab but removes none builds its content
                // directly.
                if ((!Equals(e.Source, MainBar)) || e.RemovedItems.Count <= 0 || e.AddedItems.Count <= 0)
                {
                    if (Equals(e.Source, MainBar) && e.AddedItems.Count > 0)
                    {
                        SetNewTabContent(e.AddedItems);
                    }

                    return;
                }

                if (mainBarTabDeselectedIndex == ViewModel.MainBarTabSelectedIndex)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                // Puts the view model back on the last loaded tab; SetNewTabContent moves it to
                // the new tab once the content is built.
                ViewModel.MainBarTabSelectedIndex = mainBarTabDeselectedIndex;

                void OnTabControlSelectionChangedAction()
                {
                    foreach (TabItem tabItem in e.RemovedItems)
                    {
                        var disposable = tabItem.Content as IDisposable;
                        var releaseEvent = tabItem.Content as IReleaseEvents;
                        // Content is detached from the tab before Dispose and ReleaseEvents run on
                        // it.
                        tabItem.Content = null;
                        disposable?.Dispose();
                        releaseEvent?.ReleaseEvents();
                    }

                    SetNewTabContent(e.AddedItems);
                }

                // A background thread waits 50 ms, then runs the swap on the UI thread through
                // Dispatcher.Invoke. Awaiting the completion source keeps the wait cursor until
                // the swap ends, and any exception it carries surfaces here.
                var tcs = new TaskCompletionSource<object>();
                new System.Threading.Thread(() =>
                {
                    try
                    {
                        System.Threading.Thread.Sleep(50);
                        Dispatcher.Invoke(OnTabControlSelectionChangedAction);
                        tcs.SetResult(null);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, @"Tab change error");
                        tcs.SetException(ex);
                    }
                }) { IsBackground = true }.Start();
                await tcs.Task;
                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "Error while changing tab in MainWindow: {0}", ex);
                throw;
            }
        }

        private void SetNewTabContent(IEnumerable addedItems)
        {
            foreach (TabItem tabItem in addedItems)
            {
                // Tab index 4 ends the whole loop with return, leaving that tab's content and both
                // indexes as they were.
                if (GetTabIndex(tabItem) == 4)
                {
                    return;
                }

                mainBarTabDeselectedIndex = GetTabIndex(tabItem);
                ViewModel.MainBarTabSelectedIndex = mainBarTabDeselectedIndex;

                // Example: a tab tagged 1 sets both indexes to 1 and gets a ChannelCreationView
                // over the shared device; indexes other than 0 to 2 leave the tab empty.
                switch (ViewModel.MainBarTabSelectedIndex)
                {
                    case 0:
                        tabItem.Content = new DeviceCreation(ViewModel.DeviceCreationViewModel);
                        break;
                    case 1:
                        tabItem.Content =
                            new ChannelCreationView(ViewModel.ChannelCreationViewModel, device);
                        break;
                    case 2:
                        tabItem.Content = new ParametersView(ViewModel.ParametersViewModel);
                        break;
                    default:
                        tabItem.Content = null;
                        break;
                }
            }
        }

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
