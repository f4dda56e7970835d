/*
 * Sets up the panels configuration screen and switches its sub-tabs. The constructor keeps a
 * single default building in the installation, collects that building's floors and the
 * installation's panels, then loads the XAML with a new view model as data context. When the
 * sub-tab changes, the content of the tab being left is released on the dispatcher and the
 * actuators, controllers or KNX topology view is built for the new tab. All three views share the
 * same installation, building, floor and panel lists. A help button opens the modal help page for
 * the selected tab.
 */
using JaldeMex.Omega.UI.Panels.Actuators;

namespace JaldeMex.Omega.UI.Panels
{
    using NLog;
    using JaldeMex.Omega.Common.Controls;
    using JaldeMex.Omega.UI.Panels.Help;
    using JaldeMex.Omega.UI.Panels.KnxTopology;
    using JaldeMex.Omega.UI.Panels.Resources;
    using Welsaria.Omega.Core.Design;
    using Welsaria.Omega.Core.Model;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using JaldeMex.Omega.Common.Toolkit;
    using JaldeMex.Omega.Services;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using UI.Panels.Domains;
    using JaldeMex.Omega.Services.ProjectManagement;
    using AppSettings = JaldeMex.Omega.Services.AppSettings;
    using Panel = JaldeMex.Omega.UI.Panels.Domains.Panel;


    public partial class PanelsConfigurationView
    {
        /// <summary>
        /// Its building list is trimmed or created in the constructor, and it is passed to every
        /// sub-view.
        /// </summary>
        private readonly Installation installation;
        /// <summary>
        /// Floor wrappers for the default building, built once and shared by the actuators and
        /// topology views.
        /// </summary>
        private IList<OmegaFloor> floors;
        /// <summary>
        /// First building left after InitInstallation runs, or null when no installation was given.
        /// </summary>
        private readonly Domain defaultBuilding;
        /// <summary>
        /// Used only by the actuators view.
        /// </summary>
        private readonly int preferenceSpares;
        /// <summary>
        /// Used only by the controllers view.
        /// </summary>
        private readonly ProjectTypeEnum projectType;

        /// <summary>
        /// Installation panels numbered from 1, shared by the actuators and topology views.
        /// </summary>
        private ObservableCollection<Panel> panels;
        /// <summary>
        /// Attached index of the tab whose content is currently built, so the next change can tell
        /// whether the selection really moved. It starts at 0.
        /// </summary>
        private int subnavigationTabDeselectedIndex;
        /// <summary>
        /// Attached to each TabItem to choose which view SetNewTabContent builds. It defaults to 0,
        /// so an untagged tab gets the actuators view.
        /// </summary>
        public static readonly DependencyProperty SubnavigationTabIndexProperty =
          DependencyProperty.RegisterAttached("SubnavigationTabIndex", typeof(Int32), typeof(PanelsConfigurationView), new PropertyMetadata(default(int)));

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region Properties:
        // ViewModel property
        public PanelsConfigurationViewModel ViewModel
        {
            get;
        }
        public static int GetSubnavigationTabIndex(DependencyObject d)
        {
            return (int)d.GetValue(SubnavigationTabIndexProperty);
        }
        public static void SetSubnavigationTabIndex(DependencyObject d, int value)
        {
            d.SetValue(SubnavigationTabIndexProperty, value);
        }
        #endregion //Properties

        #region Events:
        /// <summary>
        /// Set from the constructor argument and raised only when a tab change fails.
        /// </summary>
        private event EventHandler<EventArgs> TabChangeExceptionEvent;
        #endregion
        #region Constructors:
        public PanelsConfigurationView(Installation installation, int preferenceSpares, ProjectTypeEnum projectType, EventHandler<EventArgs> tabChangedException)
        {
            this.installation = installation;
            this.preferenceSpares = preferenceSpares;
            this.projectType = projectType;
            this.TabChangeExceptionEvent = tabChangedException;
            // Runs before the floor list is built, because InitFloorList reads the default
            // building this returns.
            this.defaultBuilding = InitInstallation();
            InitFloorList();
            InitPanelList();
            // The data is ready before InitializeComponent, so a tab selection raised while the
            // XAML loads can find floors, panels and the view model.
            this.ViewModel = new PanelsConfigurationViewModel();
            this.DataContext = this.ViewModel;
            this.InitializeComponent();
        }
        #endregion

        #region OnClick:
        /// <summary>
        /// if user change tab then show the view matching the tab's selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            try
            {
                // SelectionChanged bubbles up from nested selectors, so only events raised by the
                // sub-tab control itself are handled.
                if (e.Source is TabControl currentTabControl && currentTabControl.Name == this.subTabPanel.Name)
                {
                    // Both lists are filled on a real switch from one tab to another. A first
                    // selection has only added items and is handled in the else branch.
                    if (e.RemovedItems.Count > 0 && e.AddedItems.Count > 0)
                    {
                        // Skips the change when the view model already shows the recorded tab, or
                        // when it points at index 4, which never gets content.
                        if (this.subnavigationTabDeselectedIndex != this.ViewModel.SubnavigationTabSelectedIndex && this.ViewModel.SubnavigationTabSelectedIndex != 4)
                        {
                            Mouse.OverrideCursor = Cursors.Wait;

                            // Puts the view model back on the tab being left until
                            // SetNewTabContent sets it to the new tab's attached index.
                            this.ViewModel.SubnavigationTabSelectedIndex = this.subnavigationTabDeselectedIndex;

                            // Need to do it after the WPF finishes:
                            var tcs = new TaskCompletionSource<object>();

                            // The teardown waits about 50 ms on a background STA thread, then
                            // returns to the dispatcher, so WPF can finish the current selection
                            // pass first. Any exception is passed through tcs to the await below.
                            var closeThread = new System.Threading.Thread(() => {
                                try {
                                    System.Threading.Thread.Sleep(50);
                                    Dispatcher.Invoke(() => {
                                        foreach(TabItem item in e.RemovedItems)
                                        {
                                            IDisposable disp = item.Content as IDisposable;
                                            IReleaseEvents releaseEvents = item.Content as IReleaseEvents;
                                            // The tab's content is detached before it is disposed
                                            // and its events released, so the tab no longer holds
                                            // a view that is being torn down.
                                            item.Content = null;
                                            disp?.Dispose();
                                            releaseEvents?.ReleaseEvents();
                                        }
                                        SetNewTabContent(e.AddedItems);
                                    });
                                    // Completes the await only after the dispatcher has finished
                                    // both the teardown and the new content.
                                    tcs.SetResult(null);
                                } catch (Exception ex) {
                                    Logger.Error(ex, "Tab change error");
                                    // Faults the task so the await rethrows, and the outer catch
                                    // resets the cursor, logs and raises TabChangeExceptionEvent.
                                    tcs.SetException(ex);
                                }
                            })
                            {
                                IsBackground = true
                            };
                            closeThread.SetApartmentState(System.Threading.ApartmentState.STA);
                            // The thread takes both its culture and its UI culture from the
                            // preferred language setting.
                            closeThread.CurrentCulture = new System.Globalization.CultureInfo(AppSettings.Preferences.Instance.Infos.Language);
                            closeThread.CurrentUICulture = new System.Globalization.CultureInfo(AppSettings.Preferences.Instance.Infos.Language);
                            closeThread.Start();

                            // Control returns to the UI thread after the work is done, so the
                            // cursor is reset there.
                            await tcs.Task;
                            Mouse.OverrideCursor = null;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (e.AddedItems.Count > 0)
                        {
                            SetNewTabContent(e.AddedItems);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The wait cursor may still be set if the failure happened after the await
                // started, so it is cleared first.
                Mouse.OverrideCursor = null;
                Logger.Error(ex, "Error while changing tab in PanelsConfigurationView.");
                ExceptionHandler.HandleException(ex);
                if (this.TabChangeExceptionEvent != null)
                {
                    this.TabChangeExceptionEvent(this, new EventArgs());
                }
            }
        }

        private void SetNewTabContent(IList addedItems)
        {
            // Reads each tab's attached index, not its position in the control. For example, a tab
            // tagged 2 sets the field and the view model to 2 and gets a KnxTopologyView.
            foreach (TabItem item in addedItems)
            {
                // Index 4 returns at once, so no content is built for it or for any later item in
                // the list.
                if(GetSubnavigationTabIndex(item) == 4)
                {
                    return;
                }
                // Records this tab as the one holding content, which the next
                // TabControl_SelectionChanged compares against.
                this.subnavigationTabDeselectedIndex = GetSubnavigationTabIndex(item);
                this.ViewModel.SubnavigationTabSelectedIndex = this.subnavigationTabDeselectedIndex;

                switch (this.ViewModel.SubnavigationTabSelectedIndex)
                {
                    case 0:
                        item.Content = new ActuatorsConfigurationView(this.installation, this.defaultBuilding, this.floors, this.panels, this.preferenceSpares);
                        break;
                    case 1:
                        item.Content = new Controllers.ControllerView(this.installation, projectType);
                        break;
                    case 2:
                        item.Content = new KnxTopology.KnxTopologyView(this.installation, this.floors, this.panels);
                        break;
                    // Any other index leaves the tab empty.
                    default:
                        item.Content = null;
                        break;
                }
            }
        }

        private Domain InitInstallation()
        {
            if (this.installation != null)
            {
                // When there is more than one building, every building whose name differs from the
                // default name is deleted. A copy of the list is looped over because deleting
                // changes the original.
                if (this.installation.GetBuildings().Count > 1)
                {
                    Console.WriteLine("Clear building DataBase");
                    foreach (Domain building in this.installation.GetBuildings().ToList())
                    {
                        if (building.Name != Resources_Panel.defaultBuildingName)
                            InstallationDesigner.DeleteBuilding(this.installation, building);
                    }
                }
                // When no building is left, the default building is created and saved, so the
                // First call below always finds one.
                if (this.installation.GetBuildings().Count == 0)
                {
                    Console.WriteLine("Create default building on DataBase");
                    InstallationDesigner.CreateBuilding(this.installation, Resources_Panel.defaultBuildingName, null);
                    this.installation.Save();
                }
                return this.installation.GetBuildings().First();
            }
            return null;
        }

        /// <summary>
        /// default building from installation object
        /// </summary>
        private void InitFloorList()
        {
            this.floors = new List<OmegaFloor>();
            // load floors
            if (this.defaultBuilding.GetChildren().Count != 0)
            {
                // Walks all descendants, not just direct children, keeping only floor domains in
                // the order they are returned.
                foreach (Domain area in DomainDesigner.GetAllChildren(this.defaultBuilding))
                {
                    if (area.DomainType == DomainType.Floor)
                    {
                        OmegaFloor floor = new OmegaFloor(area);
                        this.floors.Add(floor);
                    }
                }
            }
        }

        /// <summary>
        /// Add panel object from the default panel BUILDING of the installation
        /// </summary>
        private void InitPanelList()
        {
            this.panels = new ObservableCollection<Panel>();
            int number = 1;
            // Takes the panels returned for 0 and numbers them 1, 2, 3 and so on in that order.
            foreach (Domain pan in this.installation.GetPanels(0))
            {
                Panel panel = new Panel(pan, null)
                {
                    Number = number++,
                };
                this.panels.Add(panel);
            }
        }
        #endregion

        /// <summary>
        /// When user click on help button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Help_Click(object sender, RoutedEventArgs e)
        {
            // Show a adequates help page
            if (this.subTabPanel.SelectedIndex == 0)
            {
                // Create help page
                ActuatorsHelp helpPage = new ActuatorsHelp();
                // Show it
                ModalDialogWindow aDialog = new ModalDialogWindow(
                    Application.Current.MainWindow, helpPage, true, Resources_Panel.txtHelp, default(DialogButtons), default(DialogIcon), "", "");

                aDialog.ShowDialog(false);
            }
            // These checks use the tab's position in the control, not its attached index. A
            // position other than 0, 1 or 2 opens no help.
            if (this.subTabPanel.SelectedIndex == 1)
            {
                // Create help page
                ControllerHelp helpPage = new ControllerHelp();
                // Show it
                ModalDialogWindow aDialog = new ModalDialogWindow(
                    Application.Current.MainWindow, helpPage, true, Resources_Panel.txtHelp, default(DialogButtons), default(DialogIcon), "", "");

                aDialog.ShowDialog(false);
            }
            if (this.subTabPanel.SelectedIndex == 2)
            {
                // Create help page
                TopologyHelp helpPage = new TopologyHelp();
                // Show it
                ModalDialogWindow aDialog = new ModalDialogWindow(
                    Application.Current.MainWindow, helpPage, true, Resources_Panel.txtHelp, default(DialogButtons), default(DialogIcon), "", "");

                aDialog.ShowDialog(false);
            }
        }
    }
}
