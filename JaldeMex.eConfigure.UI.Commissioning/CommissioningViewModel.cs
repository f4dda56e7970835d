/*
 * Drives the commissioning screen. It sorts the installation's bus devices into a master list of
 * devices still to configure and a master list of configured devices, and each master list feeds a
 * filtered copy that the view shows. Construction runs a topology check and builds both master
 * lists. It then wires every filter's PropertyChanged to a full re-filter of its side. A
 * commissioning, unload or app-download run starts from a command and goes through
 * CommissionSelectedDevicesInModal, which picks the connection interface, may launch ETS, starts
 * KnxDeviceHelper.CommissionDeviceAsync and opens the addressing window. Closing that window
 * cancels the run, and ApplyDeviceIsCommissioned and ApplyDeviceIsDecommissioned move finished
 * devices between the lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using JaldeMex.Omega.Common.Toolkit;
using Welsaria.Omega.Core.Model;
using System.Collections.ObjectModel;
using Welsaria.Omega.Core.Library.Products;
using System.ServiceModel;
using NLog;
using JaldeMex.Omega.Services.Standalone;
using JaldeMex.Omega.Services.Standalone.EtsManagement;
using JaldeMex.Omega.Services.Standalone.NetworkInterfaces;
using Welsaria.Omega.Core.Configuration;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using static JaldeMex.Omega.Common.Controls.ModalDialogWindow;
using JaldeMex.Omega.Services.Ws;
using JaldeMex.Omega.Services.Ws.OmegaDemo;
using JaldeMex.Omega.Services.Ws.OmegaUnknown;
using JaldeMex.Omega.UI.Commissioning.CommissionHelpers;
using JaldeMex.Omega.UI.Commissioning.Common;
using JaldeMex.Omega.UI.Commissioning.Addressing;
using JaldeMex.Omega.UI.Commissioning.CommissionHelpers.DaliHelpers;
using JaldeMex.Omega.UI.Commissioning.Network;
using JaldeMex.Omega.UI.Commissioning.Resources;
using Welsaria.Omega.Core.Design;
using Newtonsoft.Json.Linq;
using Konami;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using JaldeMex.Omega.Common.Interfaces;
using JaldeMex.Omega.KNX;
using Knx.Ets.Sdk.Project;
using Installation = Welsaria.Omega.Core.Model.Installation;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using teacher;
using JaldeMex.Omega.Services.KnxTopology;
using JaldeMex.Omega.Services.KnxTopology.Exceptions;

namespace JaldeMex.Omega.UI.Commissioning
{
    public partial class CommissioningViewModel : NotifyPropertyChangedBase
    {
        #region ICommand bindings
        ICommand selectInterface;

        public ICommand SelectInterface
        {
            get
            {
                if (selectInterface == null)
                {
                    // Created on first access and reused afterwards, so every binding gets the
                    // same command instance.
                    selectInterface = new DelegateCommand(SelectInterfaceExecute);
                }

                return selectInterface;
            }
        }

        /// <summary>
        /// The dialog result is dropped here. A Yes choice is still stored, because
        /// ShowInterfaceSelectionModal writes it into both SelectedInterface and InterfaceHelper.
        /// </summary>
        private void SelectInterfaceExecute()
        {
            ShowInterfaceSelectionModal();
        }

        #endregion

        /// <summary>
        /// Connection interface for the current run. It comes from InterfaceHelper's remembered
        /// choice, its automatic pick or the picker dialog, and runs that are test runs, integrator
        /// builds or a lone controller device leave it untouched.
        /// </summary>
        public DisplayConnectionInterface SelectedInterface { get; set; }

        /// <summary>
        /// Master list of unconfigured devices, including those hidden by filters. Select-all,
        /// NbOfSelectedDevices and the can-execute checks read it, while
        /// CommissionSelectedDevicesInModal takes only selected devices that are also in the
        /// filtered DroppedDevices.
        /// </summary>
        ObservableCollection<DeviceViewModel> allDroppedDevices;

        public ObservableCollection<DeviceViewModel> AllDroppedDevices
        {
            get => allDroppedDevices;
            set
            {
                allDroppedDevices = value;
                OnPropertyChanged("AllDroppedDevices");
            }
        }

        /// <summary>
        /// Filtered view of AllDroppedDevices. ApplyDevicesToConfigureFilters replaces it with a
        /// new collection on every pass instead of editing it in place, so the binding sees one
        /// change for the whole list.
        /// </summary>
        ObservableCollection<DeviceViewModel> droppedDevices;
        public ObservableCollection<DeviceViewModel> DroppedDevices
        {
            get => droppedDevices;
            set
            {
                droppedDevices = value;
                OnPropertyChanged("DroppedDevices");
            }
        }

        bool allSelected;

        /// <summary>
        /// Ticks or unticks every device in the unfiltered list, hidden ones included, then raises
        /// NbOfSelectedDevices so the counter refreshes. No AllSelected notification is raised, and
        /// the body is skipped before the master list exists.
        /// </summary>
        public bool AllSelected
        {
            get => allSelected;
            set
            {
                allSelected = value;
                if (AllDroppedDevices != null)
                {
                    foreach (var dev in AllDroppedDevices)
                    {
                        dev.IsSelected = value;
                    }
                    OnPropertyChanged("NbOfSelectedDevices");
                }
            }
        }

        /// <summary>
        /// Master list of configured devices. CommissionedDevices is its filtered copy, rebuilt by
        /// ApplyConfiguredDevicesFilters.
        /// </summary>
        ObservableCollection<DeviceViewModel> allCommissionedDevices;

        public ObservableCollection<DeviceViewModel> AllCommissionedDevices
        {
            get => allCommissionedDevices;
            set
            {
                allCommissionedDevices = value;
                OnPropertyChanged("AllCommissionedDevices");
            }
        }

        ObservableCollection<DeviceViewModel> commissionedDevices;

        public ObservableCollection<DeviceViewModel> CommissionedDevices
        {
            get => commissionedDevices;
            set
            {
                commissionedDevices = value;
                OnPropertyChanged("CommissionedDevices");
            }
        }

        /// <summary>
        /// Snapshot of the devices taken into the current run, in the order they were numbered. It
        /// is replaced at the start of each run and read by AddressOnlyEnabled and the addressing
        /// view.
        /// </summary>
        ObservableCollection<DeviceViewModel> selectedDevices;
        public ObservableCollection<DeviceViewModel> SelectedDevices
        {
            get => selectedDevices;
            set
            {
                selectedDevices = value;
                OnPropertyChanged("SelectedDevices");
            }
        }

        /// <summary>
        /// Progress count for the current run. It is set from the already-commissioned devices in
        /// SelectedDevices when the run starts, and ApplyDeviceIsCommissioned adds one per finished
        /// device.
        /// </summary>
        int nbOfConfiguredDevicesInSelectedList;
        public int NbOfConfiguredDevicesInSelectedList
        {
            get => nbOfConfiguredDevicesInSelectedList;
            set
            {
                nbOfConfiguredDevicesInSelectedList = value;
                OnPropertyChanged("NbOfConfiguredDevicesInSelectedList");
            }
        }

        /// <summary>
        /// True when exactly one device is in the current run. It reads the field directly, so
        /// SelectedDevices must already have been set, which InitDevices does.
        /// </summary>
        public bool AddressOnlyEnabled => selectedDevices.Count == 1;

        private const string ZallanexGrey = "#FF9FA0A4";
        /// <summary>
        /// ZallanexGreen is parsed by ApplyDeviceIsCommissioned and ApplyDeviceIsDecommissioned to
        /// paint a finished device's progress brush.
        /// </summary>
        private const string ZallanexGreen = "#FF4FA600";
        private const string ZallanexOrange = "#FFF4A100";
        private const string ZallanexRed = "#FFEB5B25";
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        ICommand commissionSelectedDevices;
        public ICommand CommissionSelectedDevices
        {
            get
            {
                if (commissionSelectedDevices == null)
                {
                    // The bool command parameter arrives as addressOnly. The same parameter
                    // reaches CommissionSelectedDevicesCanExecute as forTesting, where it does not
                    // change the result.
                    commissionSelectedDevices = new DelegateCommand<bool>(CommissionSelectedDevicesExecute, CommissionSelectedDevicesCanExecute);
                }

                return commissionSelectedDevices;
            }
        }

        ICommand commissionSelectedDevicesForTesting;
        public ICommand CommissionSelectedDevicesForTesting
        {
            get
            {
                if (commissionSelectedDevicesForTesting == null)
                {
                    // Same flow as CommissionSelectedDevices, but with forTesting true. It skips
                    // the ETS project device-count check and the interface selection. In
                    // non-integrator builds it starts ETS without an interface when ETS is not
                    // already running.
                    commissionSelectedDevicesForTesting = new DelegateCommand<bool>(CommissionSelectedDevicesForTestingExecute, CommissionSelectedDevicesCanExecute);
                }

                return commissionSelectedDevicesForTesting;
            }
        }
        
        ICommand downloadApp;
        public ICommand DownloadApp
        {
            // Ignores its bool parameter and starts a run with appOnly true and address-only,
            // testing and unload all false. It is enabled under the same rule as commissioning.
            get => downloadApp ?? (downloadApp = new DelegateCommand<bool>(DownloadAppExecute, CommissionSelectedDevicesCanExecute));
        }

        private void DownloadAppExecute(bool obj)
        {
            CommissionSelectedDevicesInModal(false, false, false, true);
        }       

        /// <summary>
        /// Records whether this view model last showed or hid the ETS window. ShowETSExecute reads
        /// it to choose the action, then flips it.
        /// </summary>
        bool isEtsDisplayed;
        public bool IsEtsDisplayed
        {
            get => isEtsDisplayed;
            set
            {
                isEtsDisplayed = value;
                OnPropertyChanged("IsEtsDisplayed");
            }
        }

        ICommand showETS;
        public ICommand ShowETS
        {
            get
            {
                if (showETS == null)
                {
                    showETS = new DelegateCommand(ShowETSExecute);
                }

                return showETS;
            }
        }

        ICommand resetUncommissionedDevice;

        public ICommand ResetUncommissionedDevice
        {
            get
            {
                if (resetUncommissionedDevice == null)
                {
                    // Enabled only while some selected unconfigured device is also flagged
                    // IsAddressedButNotCommissioned.
                    resetUncommissionedDevice = new DelegateCommand(ResetUnconfiguredDeviceExecute, ResetUnconfiguredDevicesCanExecute);
                }

                return resetUncommissionedDevice;
            }
        }

        ICommand resetConfiguration;

        public ICommand ResetConfiguration
        {
            get
            {
                if (resetConfiguration == null)
                {
                    resetConfiguration = new DelegateCommand(ResetConfigurationExecute, ResetCommissionedDevicesCanExecute);
                }

                return resetConfiguration;
            }
        }

        ICommand resetPhysicalDevice;

        public ICommand ResetPhysicalDevice
        {
            get
            {
                if (resetPhysicalDevice == null)
                {
                    // Enabled only while some selected configured device has no ControllerData.
                    resetPhysicalDevice = new DelegateCommand(ResetPhysicalDeviceExecute, ResetCommissionedDevicesPhysicalCanExecute);
                }

                return resetPhysicalDevice;
            }
        }

        /// <summary>
        /// Recounted from the unfiltered list on every read, so selected devices hidden by filters
        /// are counted too. It returns 0 before the list exists.
        /// </summary>
        public int NbOfSelectedDevices
        {
            get
            {
                if (AllDroppedDevices != null)
                {
                    return AllDroppedDevices.Count(dev => dev.IsSelected);
                }
                return 0;
            }
        }

        #region Design and Panel status
        /// <summary>
        /// Built last in the constructor, after the topology pass and the device lists, and it
        /// receives the same installation, which may be null.
        /// </summary>
        public DesignAndPanelStatusViewModel DesignAndPanelStatusVM { get; private set; }

        DeviceViewModel selectedDeviceToCommission;

        public DeviceViewModel SelectedDeviceToCommission
        {
            get => selectedDeviceToCommission;
            set
            {
                selectedDeviceToCommission = value;
                OnPropertyChanged("SelectedDeviceToCommission");
            }
        }

        bool designAndPanelDetailsToggleIsChecked;
        public bool DesignAndPanelDetailsToggleIsChecked
        {
            get => designAndPanelDetailsToggleIsChecked;
            set
            {
                designAndPanelDetailsToggleIsChecked = value;
                OnPropertyChanged("DesignAndPanelDetailsToggleIsChecked");
            }
        }

        /// <summary>
        /// Shown only in admin mode. The value is computed once in the constructor and raises no
        /// change notification.
        /// </summary>
        public Visibility CommissioningTestVisibility { get; private set; }

        /// <summary>
        /// Shown in admin or teacher mode. The value is computed once at construction.
        /// </summary>
        public Visibility DownloadAppVisibility { get; private set; }

        /// <summary>
        /// Installation handed to the constructor. When it is null, no master lists, filters or
        /// filtered lists are built, so the members that read them either skip their work or need
        /// them set first.
        /// </summary>
        private readonly Installation installation;
        #endregion
        
        #region Queues addressing (commissioning)

        /// <summary>
        /// Passed inverted as one argument to KnxDeviceHelper.CommissionDeviceAsync when a run
        /// starts. What it changes is decided by that helper.
        /// </summary>
        bool multipleCommissionings;

        public bool MultipleCommissionings
        {
            get => multipleCommissionings;
            set
            {
                multipleCommissionings = value;
                OnPropertyChanged("MultipleCommissionings");
            }
        }

        /// <summary>
        /// Window hosting AddressingView for the current run. A new one is created per run, and its
        /// Closed handler cancels the run.
        /// </summary>
        public ModalDialogWindow AddressingModal { get; set; }

        #endregion

        #region Design stuff
      
        #endregion

        /// <summary>
        /// The steps run in a fixed order. The topology check comes first. Filter commands and
        /// empty filter lists are created next, so they exist even without an installation. Then
        /// scenes, devices and filters are built, and filters are bound to the master lists only
        /// after both lists exist. The visibility flags and DesignAndPanelStatusVM come last.
        /// </summary>
        public CommissioningViewModel(Installation installation)
        {
            this.installation = installation;

            // Users who are neither on the integrator build nor in admin mode get the electrician
            // topology computed. Each of the five caught topology failures is shown in a modal
            // dialog and construction continues. Any other exception leaves the constructor.
            if (!ConfigSettings.IsIntegratorVersion && !KonamiCode.Instance.IsAdmin)
            {
                try
                {
                    KnxTopologyManager.ExecuteElectricianTopology();
                }
                catch (MaxParticipantsTopologyException maxPe)
                {
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources.Resources_Commissioning.errorMsgMaxParticipant, true, Resources.Resources_Commissioning.errorTitleMaxParticipant, DialogButtons.OK, DialogIcon.Error);
                }
                catch (MaxPowerTopologyException maxPwre)
                {
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources.Resources_Commissioning.errorMsgMaxPowerSupply, true, Resources.Resources_Commissioning.errorTitleMaxPowerSupply, DialogButtons.OK, DialogIcon.Error);
                }
                catch (NoMatchingPowerSuppliesException noPsc)
                {
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources.Resources_Commissioning.errorMsgNoMatchingPowerSupplies, true, Resources.Resources_Commissioning.errorTitleNoMatchingPowerSupplies, DialogButtons.OK, DialogIcon.Exclamation);
                }
                catch (RedundantPowerSuppliesException redPsc)
                {
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources.Resources_Commissioning.errorMsgRedundantPowerSupplies, true, Resources.Resources_Commissioning.errorTitleRedundantPowerSupplies, DialogButtons.OK, DialogIcon.Exclamation);
                }
                catch (MissingModelTopologyException missingModelE)
                {
                    // This is the only failure whose message carries detail: the missing model is
                    // formatted into the text.
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, String.Format(Resources.Resources_Commissioning.errorMsgMissingModel, missingModelE.Model), true, Resources.Resources_Commissioning.errorTitleMissingModel, DialogButtons.OK, DialogIcon.Exclamation);
                }
            }
            else
            {
                // Integrator builds and admin mode refresh the integrator topology instead, with
                // no error handling around the call.
                KnxTopologyManager.RefreshIntegratorTopology();
            }
            
            // Created before the installation check, so the bindings find non-null commands and
            // lists even with a null installation. InitFilters replaces the four lists when an
            // installation exists.
            DevicesToConfigureResetFilterCommand = new DelegateCommand<FilterActivated<DeviceViewModel>>(ResetDevicesToConfigureFilter);
            ConfiguredDevicesResetFilterCommand = new DelegateCommand<FilterActivated<DeviceViewModel>>(ResetConfiguredDevicesFilter);
            DevicesToConfigureResetFiltersCommand = new DelegateCommand(DevicesToConfigureResetFilters);
            ConfiguredDevicesResetFiltersCommand = new DelegateCommand(ConfiguredDevicesResetFilters);
            DevicesToConfigureComboFilters = new List<CatalogComboFilter<DeviceViewModel>>();
            DevicesToConfigureCheckboxFilters = new List<CatalogCheckboxFilter<DeviceViewModel>>();
            ConfiguredDevicesComboFilters = new List<CatalogComboFilter<DeviceViewModel>>();
            ConfiguredDevicesCheckboxFilters = new List<CatalogCheckboxFilter<DeviceViewModel>>();
                
            if (installation != null)
            {
                // Scenes are applied first, so the device view models below are built from the
                // installation as it stands after ApplyScenes.
                Welsaria.Omega.Core.Design.SceneDesigner.ApplyScenes(installation);
                InitDevices();
                InitFilters();

                // Empty filtered lists give the view something to bind to until the first filter
                // pass below fills them.
                DroppedDevices = new ObservableCollection<DeviceViewModel>();
                CommissionedDevices = new ObservableCollection<DeviceViewModel>();

                //devices to configure
                foreach (CatalogFilter<DeviceViewModel> f in DevicesToConfigureAllFilters)
                {
                    // Each filter is initialised against its master list and installation. A weak
                    // PropertyChanged subscription then re-runs the whole chain for that side
                    // whenever the filter changes, and being weak, it does not make the filter
                    // hold the handler strongly.
                    f.InitFilter(AllDroppedDevices, installation);
                    WeakEventManager<CatalogFilter<DeviceViewModel>, PropertyChangedEventArgs>.AddHandler(f, "PropertyChanged", (s, e) =>
                    {
                        ApplyDevicesToConfigureFilters();
                    });
                }

                //configured devices
                foreach (CatalogFilter<DeviceViewModel> f in ConfiguredDevicesAllFilters)
                {
                    f.InitFilter(AllCommissionedDevices, installation);
                    WeakEventManager<CatalogFilter<DeviceViewModel>, PropertyChangedEventArgs>.AddHandler(f, "PropertyChanged", (s, e) =>
                    {
                        ApplyConfiguredDevicesFilters();
                    });
                }


                // Initial pass that fills DroppedDevices and CommissionedDevices from the master
                // lists.
                ApplyDevicesToConfigureFilters();
                ApplyConfiguredDevicesFilters();
            }

            CommissioningTestVisibility = KonamiCode.Instance.IsAdmin ? Visibility.Visible : Visibility.Collapsed;

            DownloadAppVisibility = KonamiCode.Instance.IsAdmin || TeacherMode.Instance.IsTeacher ? Visibility.Visible : Visibility.Collapsed;

            DesignAndPanelStatusVM = new DesignAndPanelStatusViewModel(installation);
        }

        /// <summary>
        /// Both master lists must exist before GetAllDroppedLoadsInCurrentInstallation adds to
        /// them. SelectedDevices starts empty, so AddressOnlyEnabled reads false.
        /// </summary>
        private void InitDevices()
        {
            AllDroppedDevices = new ObservableCollection<DeviceViewModel>();
            AllCommissionedDevices = new ObservableCollection<DeviceViewModel>();

            GetAllDroppedLoadsInCurrentInstallation();

            SelectedDevices = new ObservableCollection<DeviceViewModel>();
        }

        /// <summary>
        /// Checks whether this device has been already commissioned or not
        /// and from this, adds the device in the dropped device list or 
        /// in the commissioned device list.
        /// If not been commissioned before, the device ViewModel is created
        /// and added in the dropped device list.
        /// </summary>
        public void GetAllDroppedLoadsInCurrentInstallation()
        {
            // Keeps only BusDevice children whose bus type is not virtual, TP1 power supply or
            // RS485. Each call appends to the master lists without clearing them, so calling it
            // again adds new view models for every kept device.
            var devices = installation.GetDevices(DeviceType.Bus);
            foreach (var child in devices)
            {
                if (child is BusDevice busDev && busDev.BusType != BusType.VIRTUAL && busDev.BusType != BusType.TP1_POWER_SUPPLY && busDev.BusType != BusType.RS485)
                {
                    // The keys fix the display order of the setup steps shown for the device: two
                    // steps for IP devices, three for the other bus types.
                    var placeHolder = new SortedList<int, string>();
                    if (busDev.BusType == BusType.IP)
                    {
                        placeHolder.Add(0, Resources.Resources_Commissioning.connectDeviceByEth);
                        placeHolder.Add(1, Resources.Resources_Commissioning.ResetHL);

                    }
                    else
                    {
                        placeHolder.Add(0, Resources.Resources_Commissioning.connectToBus);
                        placeHolder.Add(1, Resources.Resources_Commissioning.pressProgrammingButton);
                        placeHolder.Add(2, Resources.Resources_Commissioning.powerOn);
                    }

                    var allDropDev = new DeviceViewModel(this, placeHolder, installation);

                    //update product;
                    CommissionHelpers.KnxDeviceHelper.UpdateProductFromCore(installation, allDropDev, busDev, ProductType.Load, busDev.Domain);

                    // The configured flag in the core model decides the list. This method itself
                    // does not set the view model's IsCommissioned.
                    if (Welsaria.Omega.Core.Design.BusDeviceDesigner.IsConfigured(busDev))
                    {
                        this.AllCommissionedDevices.Add(allDropDev);
                    }
                    else
                    {
                        this.AllDroppedDevices.Add(allDropDev);
                    }
                }
            }
        }

        /// <summary>
        /// Integrator builds refuse to start when the loaded ETS project already holds two or more
        /// devices. With no project, the lifted comparison null &gt;= 2 is false, so the check
        /// passes.
        /// </summary>
        private void CommissionSelectedDevicesExecute(bool addressOnly)
        {
            //if ETS is used and already has at least 2 devices -> pop up
            var project = EtsProjectStaticClass.EtsProject;
            var devicesInEtsProject = project?.DefaultInstallation.AllDevices;            

            if (ConfigSettings.IsIntegratorVersion && devicesInEtsProject?.Count >= 2)
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                string.Format(Resources.Resources_Commissioning.txtDevicesEtsProject, EtsProjectStaticClass.EtsProject?.Name),
                true,
                Resources.Resources_Commissioning.error,
                DialogButtons.OK, DialogIcon.Stop);

                return;
            }
            // Normal run: not a test run and not an unload.
            CommissionSelectedDevicesInModal(addressOnly, false, false);
        }

        private void CommissionSelectedDevicesForTestingExecute(bool addressOnly)
        {
            CommissionSelectedDevicesInModal(addressOnly, true, false);
        }

        /// <summary>
        /// Runs one commissioning, unload or app-download pass. Selected devices are taken from the
        /// filtered visible list, CommissionedDevices for an unload and DroppedDevices otherwise,
        /// and numbered in list order; three ticked rows get IndexForCommissioning 0, 1 and 2. Run
        /// flags are set on the first device only. The helper call is not awaited, and the
        /// addressing window then opens.
        /// </summary>
        private async void CommissionSelectedDevicesInModal(bool addressOnly, bool forTesting, bool forUnload, bool appOnly = false)
        {
            var selectedDevicesCopy = new List<DeviceViewModel>();

            var i = 0;

            if (forUnload)
            {
                foreach (var n in CommissionedDevices)
                {
                    if (n.IsSelected)
                    {
                        n.IndexForCommissioning = i;
                        selectedDevicesCopy.Add(n);
                        i += 1;
                    }
                }
            }
            else
            {
                foreach (var n in DroppedDevices)
                {
                    if (n.IsSelected)
                    {
                        n.IndexForCommissioning = i;
                        selectedDevicesCopy.Add(n);
                        i += 1;
                    }
                }
            }

            // Any device still at 0.0.0 stops the whole run with an error. This check comes before
            // the empty check, so an empty selection returns silently with no dialog.
            if (selectedDevicesCopy.Any(d => d.Address == "0.0.0"))
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                Resources.Resources_Commissioning.errorMsgDeviceAddress,
                true,
                Resources.Resources_Commissioning.error,
                DialogButtons.OK, DialogIcon.Stop);

                return;
            }

            if (selectedDevicesCopy.Count == 0)
            {
                return;
            }

            // The new snapshot replaces SelectedDevices before the first device is taken from it,
            // so First always has an item here.
            SelectedDevices = new ObservableCollection<DeviceViewModel>(selectedDevicesCopy);

            SelectedDeviceToCommission = SelectedDevices.First();

            // Run-wide flags live on the first device. AddressingModal_Closed later sets
            // FlagAllCommissioningCancelled on the same object.
            SelectedDeviceToCommission.FlagAllCommissioningCancelled = false;

            SelectedDeviceToCommission.AddressOnly = addressOnly;

            SelectedDeviceToCommission.ForUnload = forUnload;

            Task laucheEtsTask = null;

            // A single controller device skips the interface selection and ETS launch below.
            var isHomeLynk = OnlyHomeLynkSelected(SelectedDevices);

            // Lookup order for the interface: the remembered InterfaceHelper choice, then
            // InterfaceHelper.SelectInterface(), then the picker dialog. Only an explicit No from
            // the picker ends the run. Any other answer continues with SelectedInterface possibly
            // still null, and then ETS is not launched here.
            if (!forTesting && !ConfigSettings.IsIntegratorVersion && !isHomeLynk)
            {
                SelectedInterface = InterfaceHelper.SelectedInterface;

                if (SelectedInterface == null)
                {
                    SelectedInterface = InterfaceHelper.SelectInterface();

                    if (SelectedInterface == null)
                    {
                        var res = ShowInterfaceSelectionModal();

                        if (res == DialogButtonResult.No)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // An automatic pick is remembered for later runs. A choice made in the
                        // picker is remembered inside ShowInterfaceSelectionModal instead.
                        InterfaceHelper.SelectedInterface = SelectedInterface;
                    }
                }

                if (SelectedInterface != null)
                {
                    var individualAddressChanged = false;

                    // For a non-Ethernet interface whose address differs from
                    // FalconHelper.InterfaceIndividualAddress, the address is written first. The
                    // returned flag goes to the ETS launch.
                    if (SelectedInterface.Type != DisplayConnectionInterface.Ethernet && SelectedInterface.Address != FalconHelper.InterfaceIndividualAddress)
                    {
                        individualAddressChanged = FalconHelper.SetIndividualAddress(SelectedInterface);
                    }

                    // ETS is launched only when it is not already running. Otherwise laucheEtsTask
                    // stays null and the individualAddressChanged flag goes nowhere.
                    if (!EtsManager.Instance.IsEtsRunning())
                    {
                        laucheEtsTask = LauncheEtsAsync(SelectedInterface, individualAddressChanged);
                    }
                }
            }

            // Test runs in non-integrator builds start ETS with no interface, using the launch
            // defaults.
            if (forTesting && !ConfigSettings.IsIntegratorVersion && !EtsManager.Instance.IsEtsRunning())
            {
                laucheEtsTask = LauncheEtsAsync();
            }

            // Not awaited. The helper receives the first device, the launch task (which may be
            // null) and the run flags: !addressOnly, forTesting, forUnload, the inverted
            // MultipleCommissionings and appOnly. The addressing window below opens right after
            // the call.
            KnxDeviceHelper.CommissionDeviceAsync(this, SelectedDeviceToCommission, installation,
                !addressOnly, true, forTesting, forUnload, !MultipleCommissionings, laucheEtsTask, appOnly);

            // Devices already marked commissioned count from the start, so the progress figure
            // does not restart at zero.
            NbOfConfiguredDevicesInSelectedList = SelectedDevices.Count(selDev => selDev.IsCommissioned);

            var modal = new AddressingView(this);

            // The window takes three quarters of the main window's width and seven eighths of its
            // height, capped at 1200 by 1000. For example, a 1600 by 900 main window gives 1200 by
            // 787.5.
            modal.Width = Application.Current.MainWindow.ActualWidth - (Application.Current.MainWindow.ActualWidth / 4);
            modal.Height = Application.Current.MainWindow.ActualHeight - (Application.Current.MainWindow.ActualHeight / 8);            
            modal.MaxWidth = 1200;
            modal.MaxHeight = 1000;

            AddressingModal = new ModalDialogWindow(Application.Current.MainWindow, modal, true, Resources.Resources_Commissioning.addressModalTitle);

            // Subscribed once per window. The handler removes itself, so a window never holds more
            // than one subscription.
            AddressingModal.Closed += AddressingModal_Closed;

            // ShowDialog returns only after the window closes, which has already fired
            // AddressingModal_Closed.
            AddressingModal.ShowDialog();
        }

        /// <summary>
        /// True only when exactly one device is selected and it has ControllerData. Two controller
        /// devices return false.
        /// </summary>
        private static bool OnlyHomeLynkSelected(IReadOnlyCollection<DeviceViewModel> selectedDevices)
        {
            return selectedDevices.Count == 1 && selectedDevices.FirstOrDefault()?.ControllerData != null;
        }

        /// <summary>
        /// The view model's button event closes the window. On Yes, its chosen interface becomes
        /// both SelectedInterface and the shared InterfaceHelper choice. Any other answer leaves
        /// both unchanged and is returned to the caller.
        /// </summary>
        private DialogButtonResult ShowInterfaceSelectionModal()
        {
            var interfaceModalView = new InterfaceModal();

            var modal = new ModalDialogWindow(Application.Current.MainWindow, interfaceModalView, true, Resources.Resources_Commissioning.titleSelectInterface);

            interfaceModalView.interfaceModalViewModel.OnButtonClicked += modal.OnRequestClose;

            modal.ShowDialog();

            var res = interfaceModalView.interfaceModalViewModel.DialogResult;

            if (res == DialogButtonResult.Yes)
            {
                SelectedInterface = interfaceModalView.interfaceModalViewModel.SelectedInterface;

                InterfaceHelper.SelectedInterface = SelectedInterface;
            }

            return res;
        }

        /// <summary>
        /// Runs LaunchEtsBackgroundApplication inside a separate task so the caller can continue
        /// while ETS starts. The defaults, no interface and no address change, are what test runs
        /// use.
        /// </summary>
        private static async Task LauncheEtsAsync(DisplayConnectionInterface connectionInterface = null, bool individualAddressChanged = false)
        {
            await Task.Factory.StartNew(() =>
            {
                EtsManager.LaunchEtsBackgroundApplication(connectionInterface, individualAddressChanged);
            });
        }

        /// <summary>
        /// Closing the addressing window for any reason cancels the run. The first device's
        /// commissions are cancelled and the run-wide cancel flag is set. If a controller was
        /// commissioned and a controller network exists, the user network values are reset and that
        /// flag is cleared. Finally the handler detaches itself from AddressingModal.
        /// </summary>
        public void AddressingModal_Closed(object sender, EventArgs e)
        {

            if (SelectedDeviceToCommission != null)
            {
                SelectedDeviceToCommission.CancelCommissions();

                SelectedDeviceToCommission.FlagAllCommissioningCancelled = true;
                if (SelectedDeviceToCommission.IsControllerCommissioned && NetworkConfigurator.ControllerNetwork != null)
                {
                    ControllerHelper.ResetUserNetworkValuesExecute();
                    SelectedDeviceToCommission.IsControllerCommissioned = false;
                }
            }

            AddressingModal.Closed -= AddressingModal_Closed;

        }

        /// <summary>
        /// Its parameter is not used. Returns true when any device in the unfiltered list is
        /// selected, hidden ones included, and false before the list exists.
        /// </summary>
        bool CommissionSelectedDevicesCanExecute(bool forTesting)
        {
            var canExec = false;
            if (AllDroppedDevices == null)
            {
                return false;
            }
            foreach (var dev in AllDroppedDevices)
            {
                if (dev.IsSelected)
                {
                    canExec = true;
                }
            }
            return canExec;
        }

        /// <summary>
        /// True when at least one configured device is selected, filtered out or not. The loop
        /// scans the whole list.
        /// </summary>
        private bool ResetCommissionedDevicesCanExecute()
        {
            var canExec = false;
            if (AllCommissionedDevices == null)
            {
                return false;
            }
            foreach (var comDev in AllCommissionedDevices)
            {
                if (comDev.IsSelected)
                {
                    canExec = true;
                }
            }
            return canExec;

        }

        /// <summary>
        /// Requires a selected unconfigured device that is addressed but not commissioned.
        /// </summary>
        private bool ResetUnconfiguredDevicesCanExecute()
        {
            bool canExec = false;
            if (AllDroppedDevices == null)
            {
                return false;
            }
            foreach (var dev in AllDroppedDevices)
            {
                if (dev.IsSelected && dev.IsAddressedButNotCommissioned)
                {
                    canExec = true;
                }
            }
            return canExec;
        }

        /// <summary>
        /// Requires a selected configured device without ControllerData, so a selection made only
        /// of controller devices leaves physical reset disabled.
        /// </summary>
        private bool ResetCommissionedDevicesPhysicalCanExecute()
        {
            var canExec = false;
            if (AllCommissionedDevices == null)
            {
                return false;
            }
            foreach (var comDev in AllCommissionedDevices)
            {
                if (comDev.IsSelected && comDev.ControllerData == null)
                {
                    canExec = true;
                }
            }
            return canExec;
        }

        /// <summary>
        /// Resets the configuration by deleted the commissioning settings.
        /// Devices are pushed back into the Dropped device list.
        /// </summary>
        private void ResetConfigurationExecute()
        {

            var res = ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources.Resources_Commissioning.AchtungResetConfState,
                                      true, Resources.Resources_Commissioning.warning, DialogButtons.YesNo, DialogIcon.Error);
            if (res == DialogButtonResult.Yes)
            {
                // Each loop runs over a ToList snapshot because the master lists change inside it.
                // Devices are first reset and added to the unconfigured list, then removed from
                // the configured list in a second pass chosen by the same IsSelected test.
                foreach (var x in AllCommissionedDevices.Where(x => x.IsSelected).ToList())
                {
                    x.ApplyStartStateForDevice();
                    AllDroppedDevices.Add(x);
                    x.IsCommissioned = false;
                    x.ApplyUnconfigure();
                }
                foreach (var x in AllCommissionedDevices.Where(x => x.IsSelected).ToList())
                {
                    AllCommissionedDevices.Remove(x);
                }

                // Both filtered lists are rebuilt because devices moved from one side to the
                // other.
                ApplyDevicesToConfigureFilters();
                ApplyConfiguredDevicesFilters();
            }
        }

        private void ResetUnconfiguredDeviceExecute()
        {

            var res = ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources.Resources_Commissioning.AchtungResetConfState,
                                      true, Resources.Resources_Commissioning.warning, DialogButtons.YesNo, DialogIcon.Error);
            if (res == DialogButtonResult.Yes)
            {
                // The devices stay in the unconfigured list and only their state is reset, so only
                // that side's filters are reapplied.
                foreach (var x in AllDroppedDevices.Where(x => x.IsSelected).ToList())
                {
                    x.ApplyStartStateForDevice();
                    x.ApplyUnconfigure();
                }

                ApplyDevicesToConfigureFilters();
            }
        }

        /// <summary>
        /// Moves a device back without calling ApplyUnconfigure or reapplying filters, so the
        /// filtered views stay as they were until the next filter pass.
        /// </summary>
        private void UnconfigureDevice(DeviceViewModel device)
        {
            device.IsCommissioned = false;
            AllDroppedDevices.Add(device);
            AllCommissionedDevices.Remove(device);
        }

        private void ResetPhysicalDeviceExecute()
        {
            //reset address on each device selected
            ResetPhysicalDeviceAsync();
        }

        /// <summary>
        /// Starts an unload run over the selected visible configured devices. The task completes
        /// once CommissionSelectedDevicesInModal has returned.
        /// </summary>
        public async Task ResetPhysicalDeviceAsync()
        {
            CommissionSelectedDevicesInModal(false, false, true);
        }

        /// <summary>
        /// Unlike AllSelected, this raises no NbOfSelectedDevices notification.
        /// </summary>
        public void SwitchAllDevices(bool selectOrUnselect)
        {
            if (AllDroppedDevices != null)
            {
                foreach (var dev in AllDroppedDevices)
                {
                    dev.IsSelected = selectOrUnselect;
                }
            }
        }

        public void SwitchAllCommissionedDevices(bool selectOrUnselect)
        {
            if (AllCommissionedDevices != null)
            {
                foreach (var dev in AllCommissionedDevices)
                {
                    dev.IsSelected = selectOrUnselect;
                }
            }
        }

        /// <summary>
        /// Called once per finished device. The device is marked commissioned and deselected, moved
        /// from the unconfigured to the configured master list, and both filtered lists are
        /// rebuilt. The run count then goes up by one and the device shows a green progress brush
        /// with the configured text.
        /// </summary>
        public void ApplyDeviceIsCommissioned(DeviceViewModel device)
        {
            device.IsCommissioned = true;
            device.IsSelected = false;
            AllDroppedDevices.Remove(device);
            AllCommissionedDevices.Add(device);
            ApplyDevicesToConfigureFilters();
            ApplyConfiguredDevicesFilters();

            NbOfConfiguredDevicesInSelectedList++;
            var color = (Color)ColorConverter.ConvertFromString(ZallanexGreen);
            device.ProgressColor = new SolidColorBrush(color);
            device.ConfigurationStatus = Resources.Resources_Commissioning.configured;
        }

        /// <summary>
        /// Reverse move for an unload: the device is unconfigured and returned to the unconfigured
        /// list. The run count is unchanged, the selection is left as is, and the progress brush is
        /// still green but labelled unloaded.
        /// </summary>
        public void ApplyDeviceIsDecommissioned(DeviceViewModel device)
        {
            device.IsCommissioned = false;
            device.ApplyUnconfigure();
            AllDroppedDevices.Add(device);
            AllCommissionedDevices.Remove(device);
            ApplyDevicesToConfigureFilters();
            ApplyConfiguredDevicesFilters();

            var color = (Color)ColorConverter.ConvertFromString(ZallanexGreen);
            device.ProgressColor = new SolidColorBrush(color);
            device.ConfigurationStatus = Resources.Resources_Commissioning.unloaded;
        }

        #region Devices to configure filters

        /// <summary>
        /// Full filter chain for the unconfigured side, applied in sequence by
        /// ApplyDevicesToConfigureFilters. The combo and checkbox lists are fetched separately from
        /// CommissioningFilterHelper for the view.
        /// </summary>
        public IEnumerable<CatalogFilter<DeviceViewModel>> DevicesToConfigureAllFilters
        {
            get => devicesToConfigureAllFilters;
            protected set
            {
                devicesToConfigureAllFilters = value;
                OnPropertyChanged("DevicesToConfigureAllFilters");
            }
        }
        public List<CatalogComboFilter<DeviceViewModel>> DevicesToConfigureComboFilters
        {
            get => devicesToConfigureComboFilters;
            protected set
            {
                devicesToConfigureComboFilters = value;
                OnPropertyChanged("DevicesToConfigureComboFilters");
            }
        }
        public List<CatalogCheckboxFilter<DeviceViewModel>> DevicesToConfigureCheckboxFilters { get; protected set; }

        #endregion

        #region Configured devices filters

        public IEnumerable<CatalogFilter<DeviceViewModel>> ConfiguredDevicesAllFilters { get; protected set; }
        public List<CatalogComboFilter<DeviceViewModel>> ConfiguredDevicesComboFilters { get; protected set; }
        public List<CatalogCheckboxFilter<DeviceViewModel>> ConfiguredDevicesCheckboxFilters { get; protected set; }

        #endregion

        /// <summary>
        /// Chips for the active filters. Each filter pass clears them and lets every FilterCatalog
        /// call add its own again.
        /// </summary>
        public ObservableCollection<FilterActivated<DeviceViewModel>> DevicesToConfigureActivatedFilters { get; private set; } = new ObservableCollection<FilterActivated<DeviceViewModel>>();
        public ObservableCollection<FilterActivated<DeviceViewModel>> ConfiguredDevicesActivatedFilters { get; private set; } = new ObservableCollection<FilterActivated<DeviceViewModel>>();

        #region Filters commands

        public ICommand DevicesToConfigureResetFiltersCommand { get; private set; }
        public ICommand ConfiguredDevicesResetFiltersCommand { get; private set; }
        /// <summary>
        /// Per-chip reset commands. The chip to clear arrives as the command parameter.
        /// </summary>
        public ICommand DevicesToConfigureResetFilterCommand { get; private set; }
        public ICommand ConfiguredDevicesResetFilterCommand { get; private set; }
        private IEnumerable<CatalogFilter<DeviceViewModel>> devicesToConfigureAllFilters;
        private List<CatalogComboFilter<DeviceViewModel>> devicesToConfigureComboFilters;

        /// <summary>
        /// Resets every filter on this side and clears the chips, then reapplies the chain, which
        /// rebuilds the chips from whatever filters are still active.
        /// </summary>
        private void DevicesToConfigureResetFilters()
        {
            if (DevicesToConfigureAllFilters != null)
            {
                foreach (var f in DevicesToConfigureAllFilters)
                {
                    f.ResetFilter();
                }
            }

            DevicesToConfigureActivatedFilters.Clear();

            ApplyDevicesToConfigureFilters();
        }

        private void ConfiguredDevicesResetFilters()
        {
            if (ConfiguredDevicesAllFilters != null)
            {
                foreach (var f in ConfiguredDevicesAllFilters)
                {
                    f.ResetFilter();
                }
            }

            ConfiguredDevicesActivatedFilters.Clear();

            ApplyConfiguredDevicesFilters();
        }

        /// <summary>
        /// Resets the one filter behind the chip, drops the chip and reapplies the chain for this
        /// side.
        /// </summary>
        private void ResetDevicesToConfigureFilter(FilterActivated<DeviceViewModel> filter)
        {
            filter.Filter.ResetFilter();

            DevicesToConfigureActivatedFilters.Remove(filter);

            ApplyDevicesToConfigureFilters();
        }

        private void ResetConfiguredDevicesFilter(FilterActivated<DeviceViewModel> filter)
        {
            filter.Filter.ResetFilter();

            ConfiguredDevicesActivatedFilters.Remove(filter);

            ApplyConfiguredDevicesFilters();
        }
        #endregion

        /// <summary>
        /// Feeds the master list through each filter in turn, each FilterCatalog narrowing the
        /// previous result and adding its chip. The search string is applied last, and a new
        /// DroppedDevices is published. It does nothing before the master list exists and needs
        /// DevicesToConfigureAllFilters to be set, which InitFilters does.
        /// </summary>
        public void ApplyDevicesToConfigureFilters()
        {
            if (AllDroppedDevices != null)
            {
                IEnumerable<DeviceViewModel> tmp = AllDroppedDevices;

                DevicesToConfigureActivatedFilters.Clear();

                foreach (var f in DevicesToConfigureAllFilters)
                {
                    tmp = f.FilterCatalog(tmp, DevicesToConfigureActivatedFilters);
                }
                tmp = FilterWithSearchString(tmp);
                DroppedDevices = new ObservableCollection<DeviceViewModel>(tmp);
            }
        }

        /// <summary>
        /// Same chain for the configured side, publishing a new CommissionedDevices and refilling
        /// ConfiguredDevicesActivatedFilters.
        /// </summary>
        public void ApplyConfiguredDevicesFilters()
        {
            if (AllCommissionedDevices != null)
            {
                IEnumerable<DeviceViewModel> tmp = AllCommissionedDevices;

                ConfiguredDevicesActivatedFilters.Clear();

                foreach (var f in ConfiguredDevicesAllFilters)
                {
                    tmp = f.FilterCatalog(tmp, ConfiguredDevicesActivatedFilters);
                }
                tmp = FilterWithSearchString(tmp);
                CommissionedDevices = new ObservableCollection<DeviceViewModel>(tmp);
            }
        }

        /// <summary>
        /// Both sides get their filters from CommissioningFilterHelper. The constructor calls this
        /// before initialising the filters against the master lists.
        /// </summary>
        public void InitFilters()
        {
            DevicesToConfigureAllFilters = CommissioningFilterHelper.GetAllCommissioningDevicesToConfigureFilters();
            DevicesToConfigureComboFilters = CommissioningFilterHelper.GetCommissioningDevicesToConfigureComboFilters();
            DevicesToConfigureCheckboxFilters = CommissioningFilterHelper.GetCommissioningDevicesToConfigureCheckboxFilters();

            ConfiguredDevicesAllFilters = CommissioningFilterHelper.GetAllCommissioningConfiguredDevicesFilters();
            ConfiguredDevicesComboFilters = CommissioningFilterHelper.GetCommissioningConfiguredDevicesComboFilters();
            ConfiguredDevicesCheckboxFilters = CommissioningFilterHelper.GetCommissioningConfiguredDevicesCheckboxFilters();
        }

        /// <summary>
        /// Decides which list a SearchString change refilters right away: true for the configured
        /// list, false for the unconfigured one. Both passes read the same SearchString, so the
        /// other list picks it up on its next pass.
        /// </summary>
        public bool rightColumn { get; set; }

        string searchString;

        public string SearchString
        {
            get => searchString;
            set
            {
                // The value is trimmed before comparing, so setting " abc " after "abc" changes
                // nothing and triggers no refilter.
                var str = value.Trim();
                if (searchString != str)
                {
                    searchString = str;
                    OnPropertyChanged("SearchString");

                    if (rightColumn)
                    {
                        ApplyConfiguredDevicesFilters();
                    }
                    else
                    {
                        ApplyDevicesToConfigureFilters();
                    }

                }
            }
        }

        /// <summary>
        /// Filter the catalog items that
        /// - their name
        /// - their references
        /// matches the search string
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private IEnumerable<DeviceViewModel> FilterWithSearchString(IEnumerable<DeviceViewModel> source)
        {
            // Starts from a copy of the input and removes non-matching items by Id, so the result
            // keeps the input order.
            var catalogItemsFiltered = source?.ToList() ??
                                       new List<DeviceViewModel>();

            // A blank search returns the copy unchanged. Otherwise an item is kept when a
            // reference model matches (or, for controller items without a DeviceModel, their
            // Reference), or failing that its label, dropped-load name or address. All tests are
            // case-insensitive except the address; for example "1.1" keeps a device at 1.1.4
            // whatever its name.
            if (!string.IsNullOrWhiteSpace(SearchString))
            {
                // Removal looks items up by Id in the copy, not by their position in source.
                foreach (var item in source.Reverse())
                {
                    var match = false;

                    if (item.DeviceModel != null)
                    {
                        // The loop does not stop at a match; one matching reference model is
                        // enough.
                        foreach (var reference in item.DeviceModel.References)
                        {
                            if (reference.Model.ToLower().Contains(SearchString.ToLower()))
                            {
                                match = true;
                            }
                        }
                    }
                    else if (item.ControllerData != null)
                    {
                        match = item.Reference.ToLower().Contains(SearchString.ToLower());
                    }

                    if (!match)
                    {
                        if ((item.Label == null || !item.Label.ToLower().Contains(SearchString.ToLower())) &&
                            (item.DroppedLoadName == null || !item.DroppedLoadName.ToLower().Contains(SearchString.ToLower())) &&
                            (item.Address == null || !item.Address.Contains(SearchString)))
                        {
                            var toRemove = catalogItemsFiltered.FindIndex(s => s.Id == item.Id);
                            if (toRemove != -1)
                            {
                                catalogItemsFiltered.RemoveAt(toRemove);
                            }
                        }
                    }
                }
            }

            return catalogItemsFiltered;
        }

        private void ShowETSExecute()
        {
            // The action is chosen from this view model's own flag, so each call does the opposite
            // of the previous one.
            if (IsEtsDisplayed)
            {
                EtsManager.Instance.HideETS();
            }
            else
            {
                EtsManager.Instance.ShowETS();
            }

            IsEtsDisplayed = !IsEtsDisplayed;
        }

        /// <summary>
        /// Progress sink keyed by ComputationStep that keeps the latest value for each step.
        /// Reporting a step again overwrites its earlier value.
        /// </summary>
        sealed class SyncProgress : IProgress<Tuple<ComputationStep, int>>
        {
            IDictionary<ComputationStep, int> steps = new Dictionary<ComputationStep, int>();

            public void Report(Tuple<ComputationStep, int> progress)
            {
                this.steps[progress.Item1] = progress.Item2;

            }
        }
    }
}
