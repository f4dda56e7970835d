/*
 * Main-window view model that tracks the open project, shows either the workspace or the
 * application menu, and switches between design mode and a test mode that runs on a throwaway
 * draft project. The application menu view model reports project changes through
 * CurrentProjectChanged, which sets CurrentOmegaProject; that setter hooks the project's
 * PropertyChanged so that chosen edits save the project blob. OpenThirdPartyTool shows the
 * third-party device tool in a modal. The button the user picks there decides whether drafts are
 * deleted and which mode UpdateApplicationMode switches to. The static draftDeviceId links a
 * TestAgain result to the catalog product that the tool reopens in test mode.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using NLog;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.MainApplication.ApplicationMenu;
using JaldeMex.Omega.MainApplication.ApplicationMenu.About;
using JaldeMex.Omega.MainApplication.Properties;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.AppSettings.PreferencesSettings;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyDevices;
using JaldeMex.Omega.UI.ThirdPartyTool.Models;
using JaldeMex.Omega.UI.ThirdPartyTool.Modeler;
using JaldeMex.Omega.UI.Design.Resources;
using JaldeMex.Omega.Common.Controls;
using Welsaria.Omega.Core.Library.Catalog;

namespace JaldeMex.Omega.MainApplication
{
    public class MainWindowViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// One logger shared by every instance; ComputeProductsCount uses it to record failures.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private bool authenticationVisibility;

        private bool isLoadingTab;
        private int mainBarTabSelectedIndex;
        private int productsCount;
        private ApplicationMode applicationMode;
        private ProjectMetadata lastOpenedProject;
        private OmegaProject currentOmegaProject;
        private ICommand completeTestCommand;
        private ICommand applicationMenu;
        private Visibility mainApplicationWorkspaceVisible;
        private ICommand openCreationToolCommand;
        private ICommand displayAboutCommand;

        public bool AuthenticationVisibility
        { 
            get => authenticationVisibility;
            // Raises both names because AuthenticationNotVisibility is derived from the same
            // field, so bindings to it would not refresh otherwise.
            set { 
                authenticationVisibility = value; 
                OnPropertyChanged(nameof(AuthenticationVisibility));
                OnPropertyChanged(nameof(AuthenticationNotVisibility));
            }
        }

        public bool AuthenticationNotVisibility => !authenticationVisibility;

        public bool IsLoadingTab
        {
            get => isLoadingTab;
            set
            {
                isLoadingTab = value;
                OnPropertyChanged("IsLoadingTab");
            }
        }

        public int MainBarTabSelectedIndex
        {
            get => mainBarTabSelectedIndex;
            set 
            {
                mainBarTabSelectedIndex = value;
                OnPropertyChanged("MainBarTabSelectedIndex");
            }
        }

        public int ProductsCount
        {
            get => productsCount;
            set
            {
                // Change notification fires only when the count really changes, so recomputing an
                // equal value does not disturb bindings.
                if (value != productsCount)
                {
                    productsCount = value;
                    OnPropertyChanged("ProductsCount");
                }
            }
        }

        public ApplicationMode ApplicationMode
        {
            get => applicationMode;
            set
            {
                applicationMode = value;
                OnPropertyChanged(nameof(ApplicationMode));
            }
        }

        public OmegaProject CurrentOmegaProject
        {
            get => currentOmegaProject;
            set
            {
                // The reference check keeps the handler from being attached twice when the same
                // instance is assigned again.
                if (!ReferenceEquals(currentOmegaProject, value))
                {
                    // Detaches from the outgoing project before replacing it, so the old project
                    // can no longer trigger saves of the new one.
                    if (currentOmegaProject != null)
                    {
                        currentOmegaProject.Project.PropertyChanged -= Project_PropertyChanged;
                    }
                    currentOmegaProject = value;
                    OnPropertyChanged(nameof(CurrentOmegaProject));
                    if (currentOmegaProject != null)
                    {
                        // Expects Project to be non-null on any non-null OmegaProject, since it is
                        // dereferenced without a check.
                        currentOmegaProject.Project.PropertyChanged += Project_PropertyChanged;
                    }
                }
            }
        }

        private void Project_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these property names cause a save; changes to any other project property are
            // not persisted here.
            if (e.PropertyName == "CreateDeviceInZoneWarning" ||
                e.PropertyName == "CreateZoneFirstWarning" || 
                e.PropertyName == nameof(Project.Floors) ||
                e.PropertyName == nameof(Project.CurrentFloorId) ||
                e.PropertyName == nameof(Project.CurrentOpenSidePanel) ||
                e.PropertyName == nameof(Project.KnxTopologyType))
            {
                // Saves the project together with its installation through the service, using the
                // current field rather than the event sender.
                ProjectManagerService.SaveProjectBlob(currentOmegaProject.Project, currentOmegaProject.Installation);
            }
        }

        public MainWindowViewModel()
        {
            // Goes through the property setter so that both authentication notifications fire
            // during construction.
            AuthenticationVisibility = false;
            // The menu view model receives this instance; its visibility and project-change events
            // are wired to this view model below.
            ApplicationMenuVM = new ApplicationMenuViewModel(this);
            ApplicationMenuVM.OnVisibilityChange += ApplicationMenuViewModel_OnVisibilityChange;
            ApplicationMenuVM.CurrentProjectChanged += OnCurrentProjectChanged;
            
        }

        #region Change application mode 

        /// <summary>
        /// Moves between DesignMode and TestMode by closing, deleting and opening projects, and
        /// records the new mode only after the switch has run.
        /// </summary>
        private void UpdateApplicationMode(ApplicationMode mode)
        {
            ApplicationMode newApplicationMode = mode;
            #region Already in the same mode

            // Switching to the current mode does nothing, so no project is closed or deleted.
            if (applicationMode == newApplicationMode)
            {
                return;
            }

            #endregion

            // The chosen mode is written to the configuration settings before any project work
            // begins.
            ConfigSettings.SetApplicationMode(newApplicationMode);

            switch (newApplicationMode)
            {
                case ApplicationMode.DesignMode:


                    // Leaving test mode closes the draft project, deletes it, and reopens the
                    // project remembered when test mode was entered.
                    ProjectManagerService.CloseProject();
                    ProjectManagerService.DeleteProject(CurrentOmegaProject.ProjectMetadata);
                    ApplicationMenuVM.OpenProject.Execute(lastOpenedProject);


                    break;

                case ApplicationMode.TestMode:

                    // The current project's metadata is captured before closing it, because the
                    // DesignMode branch reopens it later.
                    lastOpenedProject = CurrentOmegaProject.ProjectMetadata;
                    ProjectManagerService.CloseProject();

                    //delete the test mode project if exists
                    var testProject = ProjectManagerService.GetAllProjects(true)
                        .FirstOrDefault(p => p.IsTestOnlyProject);

                    // Only the first test-only project found is removed, so the new draft does not
                    // sit next to an earlier one.
                    if (testProject != null)
                    {
                        ProjectManagerService.DeleteProject(testProject);
                    }

                    // The draft copies catalog, language and the admin and teacher flags from the
                    // current project's preferences, so the test runs under the same settings.
                    OmegaProject newProject = ProjectManagerService.CreateProject(new Project()
                    {
                        ProjectName = "Draft_Project",
                        ProjectApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                        CreateZoneFirstWarning = false,
                        CreateDeviceInZoneWarning = false,
                        CurrentOpenSidePanel = SidePanelEnum.EquipmentCatalogPanel,
                        ProjectStatus = ProjectStatusEnum.AllSelected,
                        ProjectPreferences = new PreferencesUser()
                        {
                            Catalog = CurrentOmegaProject.Project.ProjectPreferences.Catalog,
                            Language = CurrentOmegaProject.Project.ProjectPreferences.Language,
                            ShowAdminMode = CurrentOmegaProject.Project.ProjectPreferences.ShowAdminMode,
                            ShowTeacherMode = CurrentOmegaProject.Project.ProjectPreferences.ShowTeacherMode
                        }
                    });
                    // Marking the project as test-only lets the next switch into test mode find
                    // and delete it.
                    newProject.ProjectMetadata.IsTestOnlyProject = true;
                    ProjectManagerService.SaveProject(newProject, false);
                    ApplicationMenuVM.OpenProject.Execute(newProject.ProjectMetadata);

                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Set last, so every mode change goes through the branches above before the property
            // reports it.
            ApplicationMode = newApplicationMode;
        }

        #endregion

        #region CompleteTestCommand

        /// <summary>
        /// Created on first access and cached, so bindings always get the same command instance.
        /// </summary>
        public ICommand CompleteTestCommand => completeTestCommand ?? (completeTestCommand = new DelegateCommand(CompleteTestCommandExecute));

        private void CompleteTestCommandExecute()
        {
            OpenThirdPartyTool();
        }

        #endregion

        public void OpenLastProject()
        {
            ApplicationMenuVM.OpenLastProject();
        }

        /// <summary>
        /// Sends a null project through OnCurrentProjectChanged so that the workspace hides, the
        /// menu shows and ProductsCount drops to 0.
        /// </summary>
        public void CloseProject()
        {
            ProjectManagerService.CloseProject();
            OnCurrentProjectChanged(this, new ProjectEventArgs(null));
        }


        public ApplicationMenuViewModel ApplicationMenuVM { get; }

        public ICommand ApplicationMenu => applicationMenu ?? (applicationMenu = new DelegateCommand(ApplicationMenuExecute));

        private void ApplicationMenuExecute()
        {
            // Both Collapsed and Hidden count as closed; a visible menu is always collapsed rather
            // than hidden.
            if (ApplicationMenuVM.ApplicationMenuVisible == Visibility.Collapsed ||
                ApplicationMenuVM.ApplicationMenuVisible == Visibility.Hidden)
            {
                ApplicationMenuVM.ApplicationMenuVisible = Visibility.Visible;
            }
            else
            {
                ApplicationMenuVM.ApplicationMenuVisible = Visibility.Collapsed;
            }
        }

        private void ApplicationMenuViewModel_OnVisibilityChange(Visibility menuVisible)
        {
            // The menu opening is the trigger: the current project stops counting as new, its
            // metadata is saved and the menu's project list is refreshed.
            if (menuVisible == Visibility.Visible && ApplicationMenuVM != null)
            {
                if (CurrentOmegaProject != null && CurrentOmegaProject.ProjectMetadata != null)
                {
                    CurrentOmegaProject.ProjectMetadata.IsNewProject = false;
                }
                ProjectManagerService.SaveProjectMetadata(CurrentOmegaProject);
                ApplicationMenuVM.UpdateProjectsList();
            }
        }

        public Visibility MainApplicationWorkspaceVisible
        {
            get => mainApplicationWorkspaceVisible;
            set { mainApplicationWorkspaceVisible = value; OnPropertyChanged(nameof(MainApplicationWorkspaceVisible)); }
        }

        /// <summary>
        /// Workspace and menu are kept mutually exclusive: with no project the menu is shown, with
        /// a project the workspace is shown and the menu collapsed.
        /// </summary>
        private void OnCurrentProjectChanged(object sender, ProjectEventArgs e)
        {
            CurrentOmegaProject = e.Data;
            if (CurrentOmegaProject == null)
            {
                MainApplicationWorkspaceVisible = Visibility.Hidden;
                ApplicationMenuVM.ApplicationMenuVisible = Visibility.Visible;

            }
            else
            {
                MainApplicationWorkspaceVisible = Visibility.Visible;
                ApplicationMenuVM.ApplicationMenuVisible = Visibility.Collapsed;
            }
            ComputeProductsCount();
        }

        /// <summary>
        /// Counts product devices minus TP bus devices; for example 10 products of which 4 are on
        /// TP gives 6. The optional message argument is not read.
        /// </summary>
        public void ComputeProductsCount(UpdateBomDevicesCountEventMessage message = null)
        {
            try
            {
                // With no project or no installation the count is 0 rather than an error.
                ProductsCount = CurrentOmegaProject?.Installation != null ? CurrentOmegaProject.Installation.GetDevices(Welsaria.Omega.Core.Model.DeviceType.Product).Count - 
                    CurrentOmegaProject.Installation.GetBusDevices(Welsaria.Omega.Core.Library.Products.BusType.TP).Count : 0;
            }
            catch (Exception ex)
            {
                // Any failure while counting is logged and the count is reset to 0 instead of
                // being rethrown.
                logger.Error(ex, "Error while computing BOM products count.\n{0}", ex);
                ProductsCount = 0;
            }
        }

        public ICommand OpenCreationToolCommand => openCreationToolCommand ?? (openCreationToolCommand = new DelegateCommand(OpenCreationToolExecute));

        private void OpenCreationToolExecute()
        {
            OpenThirdPartyTool();
        }

        public void OpenThirdPartyTool(OpenThirdPartyDeviceToolEventMessage message = null)
        {
            // A product carried by the message takes priority; without one the tool opens a blank
            // device in design mode or the current draft otherwise.
            CatalogProduct product = message?.Product;

            ThirdPartyToolMainWindow tool;

            if (product != null)
            {
                tool = new ThirdPartyToolMainWindow(product);
            }
            else
            {
                // In test mode this relies on draftDeviceId having been set by a TestAgain result;
                // First throws if no catalog product id contains it.
                tool = ApplicationMode == ApplicationMode.DesignMode
                    ? new ThirdPartyToolMainWindow()
                    : new ThirdPartyToolMainWindow(LibraryManager.Catalog.First(p => p.ProductId.Contains(draftDeviceId)));
            }

            // the product's zip, or its device, is missing from the third party devices folder
            if (tool.ViewModel.Device == null)
            {
                // The error names the product id, or the draft id when no product was given, and
                // the tool is never shown.
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, string.Format(Resources_Design.errorMsgMissingModel, product?.ProductId ?? draftDeviceId),
                    true, Resources_Design.errorTitleMissingModel, DialogButtons.OK, DialogIcon.Error);
                return;
            }

            // The tool takes 7/8 of the main window's width and 15/16 of its height; a 1600 by 900
            // window gives 1400 by 843.75.
            tool.Width = Application.Current.MainWindow.ActualWidth - Application.Current.MainWindow.ActualWidth / 8;
            tool.Height = Application.Current.MainWindow.ActualHeight - Application.Current.MainWindow.ActualHeight / 16;


            ModalDialogWindow modal = new ModalDialogWindow(
                Application.Current.MainWindow,
                tool,
                true,
                Resources_Design.titleCreateThirdPartyDevice,
                DialogButtons.OK,
                DialogIcon.None,
                Resources_Design.msgConfirmationCloseThirdPartyTool,
                Resources_Design.titleConfirmationCloseThirdPartyTool);

            // Gives the tool's view model a way to close the modal that hosts it.
            tool.ViewModel.CloseModal = new Action(modal.Close);
            modal.ShowDialog(true);

            // Clears any cursor override left by the tool once the modal returns.
            Mouse.OverrideCursor = null;

            switch (tool.ViewModel.ButtonResult)
            {
                // Save discards drafts, resets the draft attempt counter, reloads the catalog and
                // returns to design mode.
                case ThirdPartyDeviceDialogButtonResult.Save:

                    ThirdPartyCatalog.DeleteDrafts();
                    ThirdPartyModeler.DraftAttempt = 0;
                    CatalogHelper.ReloadCatalog();
                    UpdateApplicationMode(ApplicationMode.DesignMode);
                    break;

                case ThirdPartyDeviceDialogButtonResult.TestAgain:

                    // The draft id is stored before the mode switch, so a later call in test mode
                    // can find the draft product in the catalog.
                    UpdateDraftThirdPartyDevice(tool.ViewModel.Device);
                    UpdateApplicationMode(ApplicationMode.TestMode);

                    break;

                // Cancel drops the drafts and goes back to design mode without resetting the
                // attempt counter; any other result changes no mode.
                case ThirdPartyDeviceDialogButtonResult.Cancel:

                    ThirdPartyCatalog.DeleteDrafts();
                    CatalogHelper.ReloadCatalog();
                    UpdateApplicationMode(ApplicationMode.DesignMode);

                    break;
            }

            // Refreshes the catalog on the selected main-bar tab: index 0 the third-party catalog,
            // index 1 the actuator catalog, any other index nothing.
            if (mainBarTabSelectedIndex == 0)
            {
                EventAggregator.Instance.Publish(new UpdateThirdPartyCatalogEventMessage());
            }
            else if (mainBarTabSelectedIndex == 1)
            {
                EventAggregator.Instance.Publish(new UpdateActuatorCatalogEventMessage());
            }
        }

        public void UpdateDraftThirdPartyDevice(ThirdPartyDevice dev)
        {
            draftDeviceId = dev.Id.ToString();
        }

        /// <summary>
        /// Static, so the draft id is shared by every instance and kept across calls to
        /// OpenThirdPartyTool.
        /// </summary>
        private static string draftDeviceId { get; set; }

        public ICommand DsplayAboutCommand => displayAboutCommand ?? (displayAboutCommand = new DelegateCommand(DisplayAboutExecute));

        /// <summary>
        /// Shows the about view in a modal dialog with an OK button, no icon and empty confirmation
        /// texts.
        /// </summary>
        private void DisplayAboutExecute()
        {
            AboutEtsView about = new AboutEtsView();

            ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                about,
                true,
                "About",
                DialogButtons.OK,
                DialogIcon.None,
                "",
                "");

        }
    }
}
