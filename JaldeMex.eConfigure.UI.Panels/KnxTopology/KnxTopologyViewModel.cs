/*
 * Backs the KNX topology panel by holding the area, line and segment selection, the floor and
 * panel lists, and commands that move catalog devices into and out of segments through the static
 * KnxTopologyManager. Choosing an area selects one of its lines, which in turn selects its first
 * segment; each step recomputes the availability flags, the drop permission and the consumption
 * reserve flag. Changing the topology type first goes through CheckForCompatibility, which may
 * swap backbone layouts in the manager or refuse. When the change is accepted, the project's type
 * is stored and every installation line gets its medium type saved. Adding or removing a device
 * keeps the catalog, the not-associated count and the BOM count event in step with the manager.
 */
using Konami;
using NLog;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Toaster;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.KnxTopology;
using JaldeMex.Omega.Services.KnxTopology.Exceptions;
using JaldeMex.Omega.Services.KnxTopology.Models;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Panels.Domains;
using JaldeMex.Omega.UI.Panels.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace JaldeMex.Omega.UI.Panels.KnxTopology
{
    /// <summary>
    /// Provides data and logic for the KNX topology view
    /// </summary>
    public class KnxTopologyViewModel : NotifyPropertyChangedBase
    {

        #region properties
        /// <summary>
        /// Holds all floors first and then all panels, filled once by InitFloorList and then
        /// InitPanelList; FloorIndex and the counts below filter this mixed list by type.
        /// </summary>
        public IList<object> FloorsPanels { get; }
        /// <summary>
        /// Panels only; the same objects also appear in FloorsPanels after the floors.
        /// </summary>
        public IList<Domains.Panel> Panels { get; }
        private object selectedFloorPanel;
        /// <summary>
        /// A new selection is forwarded to the catalog view model when one exists. During
        /// construction the catalog is still null, so the first floor is passed to the catalog's
        /// constructor instead.
        /// </summary>
        public object SelectedFloorPanel
        {
            get => selectedFloorPanel;
            set
            {
                if (selectedFloorPanel != value)
                {
                    selectedFloorPanel = value;
                    if (deviceActuatorCatalog != null)
                    {
                        deviceActuatorCatalog.SelectedFloorPanel = SelectedFloorPanel;
                    }
                    OnPropertyChanged("SelectedFloorPanel");
                }
            }
        }

        /// <summary>
        /// Both counts are recomputed by type on each read.
        /// </summary>
        public int NbFloor => FloorsPanels.Where(fp => fp is OmegaFloor).Count();
        public int NbPanel => FloorsPanels.Where(fp => fp is Domains.Panel).Count();
        /// <summary>
        /// Gives the 1-based position of the selection among items of its own kind, as text.
        /// Anything that is not a floor, including null, is looked up among panels, and an item
        /// that is not found gives "0". Example: the second panel selected gives IndexOf 1, so the
        /// result is "2".
        /// </summary>
        public string FloorIndex
        {
            get
            {
                if (SelectedFloorPanel is OmegaFloor)
                    return (FloorsPanels.Where(fp => fp is OmegaFloor).ToList().IndexOf(SelectedFloorPanel) + 1).ToString();
                return (FloorsPanels.Where(fp => fp is Domains.Panel).ToList().IndexOf(SelectedFloorPanel) + 1).ToString();
            }
        }

        private int nbDeviceNotAssociated;

        public int NbDeviceNotAssociated
        {
            get => nbDeviceNotAssociated;
            set
            {
                nbDeviceNotAssociated = value;
                OnPropertyChanged("NbDeviceNotAssociated");
            }
        }

        /// <summary>
        /// Created once in the constructor from the installation and the initial floor or panel,
        /// and kept up to date by the SelectedFloorPanel setter.
        /// </summary>
        private DeviceActuatorCatalogViewModel deviceActuatorCatalog;

        public DeviceActuatorCatalogViewModel DeviceActuatorCatalog
        {
            get => deviceActuatorCatalog;
            set
            {
                deviceActuatorCatalog = value;
                OnPropertyChanged("DeviceActuatorCatalog");
            }
        }

        private List<KnxArea> knxAreas;
        /// <summary>
        /// Taken from KnxTopologyManager.KnxAreas once the manager is set up; while it is still
        /// null, CheckForCompatibility treats the installation as empty.
        /// </summary>
        public List<KnxArea> KnxAreas
        {
            get => knxAreas;
            set
            {
                knxAreas = value;
                OnPropertyChanged("KnxAreas");
            }
        }

        private KnxArea selectedArea;
        /// <summary>
        /// Gets the active area
        /// </summary>
        public KnxArea SelectedArea
        {
            get => selectedArea;
            set
            {
                // The field is set before SelectedLine is assigned, so the drop permission
                // computed in the line setter sees the new area.
                selectedArea = value;

                //Auto change line when change area
                SelectedLine = selectedArea.Id > 0 ? selectedArea.Lines[1] : selectedArea.Lines[0];
                // Example: area 0 selects Lines[0] and hides the line choice, while area 2 selects
                // Lines[1]; line choice is shown only in the integrator version and only outside
                // area 0.
                IsLineAvailable = ConfigSettings.IsIntegratorVersion && selectedArea.Id > 0;

                OnPropertyChanged("SelectedArea");
            }
        }

        private KnxLine selectedLine;
        /// <summary>
        /// Gets active Line
        /// </summary>
        public KnxLine SelectedLine
        {
            get => selectedLine;
            set
            {
                // Assigned before the segment is selected, so CheckConsumptionReserve, reached
                // through SelectedSegment, reads the new line's Id.
                selectedLine = value;
                // Always the line's first segment, so every line needs at least one segment.
                SelectedSegment = selectedLine.Segments[0];

                IsSegmentAvailable = selectedLine.Id > 0;
                CanUserDropDevice = IsUserAllowedToAddDevice();

                OnPropertyChanged("SelectedLine");
            }
        }

        private KnxSegment selectedSegment;
        /// <summary>
        /// Gets active segment
        /// </summary>
        public KnxSegment SelectedSegment
        {
            get => selectedSegment;
            set
            {
                selectedSegment = value;
                // Runs on every segment change with no device. Because deviceConsumption is then
                // 0, the warning dialog can appear here only when consumption is exactly 576.
                CheckConsumptionReserve(selectedSegment);
                OnPropertyChanged("SelectedSegment");
            }
        }
        #endregion

        #region commands
        private ICommand addProductToSegment = null;
        private ICommand removeProductFromSegment = null;
        private ICommand updateDeviceAddress = null;
        #endregion

        #region Commands

        /// <summary>
        /// Each command is created on first read and reused afterwards. Only this one has a
        /// CanExecute, which reruns IsUserAllowedToAddDevice.
        /// </summary>
        public ICommand AddProductToSegment
        {
            get
            {
                return addProductToSegment
                       ?? (addProductToSegment = new DelegateCommand<KnxDevice>(AddProductToSegmentExecute, AddProductToSegmentCanExecute));
            }
        }

        /// <summary>
        /// Has no CanExecute, so it stays enabled regardless of the current selection.
        /// </summary>
        public ICommand RemoveProductFromSegment
        {
            get
            {
                return removeProductFromSegment
                       ?? (removeProductFromSegment = new DelegateCommand<KnxDevice>(RemoveProductFromSegmentExecute));
            }
        }

        public ICommand UpdateDeviceAddress
        {
            get
            {
                return updateDeviceAddress
                       ?? (updateDeviceAddress = new DelegateCommand<KnxDevice>(UpdateDeviceAddressExecute));
            }
        }
        public ICommand EditScene { get; }
        public ICommand DeleteScene { get; }
        private bool isLineAvailable;

        public bool IsLineAvailable
        {
            get => isLineAvailable;
            set
            {
                isLineAvailable = value;
                OnPropertyChanged("IsLineAvailable");
            }
        }

        private bool isSegmentAvailable;

        public bool IsSegmentAvailable
        {
            get => isSegmentAvailable;
            set
            {
                isSegmentAvailable = value;
                OnPropertyChanged("IsSegmentAvailable");
            }
        }

        private bool reserveOfConsumptionPassed;
        public bool ReserveOfConsumptionPassed
        {
            get => reserveOfConsumptionPassed;
            set
            {
                reserveOfConsumptionPassed = value;
                OnPropertyChanged("ReserveOfConsumptionPassed");
            }
        }

        private bool canUserDropDevice = false;

        public bool CanUserDropDevice
        {
            get => canUserDropDevice;
            set
            {
                canUserDropDevice = value;
                OnPropertyChanged("CanUserDropDevice");
            }
        }
        


        /// <summary>
        /// Builds a new list on each read; the order given here is the order offered to the user.
        /// </summary>
        public List<KnxTopologyType> TopologyTypes => new List<KnxTopologyType>()
        {
            KnxTopologyType.TpBackbone,
            KnxTopologyType.IpBackbone, 
            KnxTopologyType.IpMainLine
        };

        private KnxTopologyType selectedTopologyType;
        public KnxTopologyType SelectedTopologyType
        {
            get => selectedTopologyType;
            set
            {
                //Check for compatibility between oldValue and New TopologyType
                var oldValue = selectedTopologyType;
                // Reselecting the current type does nothing, so CheckForCompatibility never
                // compares a type with itself.
                if (value == selectedTopologyType) return;
                // The new value is stored before the check; if the change is refused, the queued
                // callback below puts oldValue back.
                selectedTopologyType = value;
                if (!CheckForCompatibility(oldValue, value))
                {
                    // The revert is queued on the current thread's dispatcher at ContextIdle
                    // rather than done inline. The restored value and its PropertyChanged
                    // therefore arrive after the ongoing binding update, and the bound selector
                    // can show the old type again. On refusal, nothing in the project or the lines
                    // is changed.
                    Dispatcher.CurrentDispatcher.BeginInvoke( (Action)(() =>
                    {
                        selectedTopologyType = oldValue;
                        OnPropertyChanged("SelectedTopologyType");
                    }), DispatcherPriority.ContextIdle, null);
                    return;
                }
                
                ProjectManagerService.CurrentProject.Project.KnxTopologyType = value.ToEnum();
                CanUserDropDevice = IsUserAllowedToAddDevice();
                
                //Update Lines Medium type
                UpdateLinesMediumType();

                OnPropertyChanged("SelectedTopologyType");
            }
        }

        /// <summary>
        /// Returns whether the switch from oldValue to newValue may go ahead. For the two backbone
        /// switches, it also carries out the switch in the manager before returning true.
        /// </summary>
        private bool CheckForCompatibility(KnxTopologyType oldValue, KnxTopologyType newValue)
        {
            //Installation is empty area list is null 
            if (knxAreas == null)
            {
                return true;
            }
            //No participants in the installation
            if (!KnxAreas.Any(a => a.HasParticipant))
            {
                return true;
            }

            //If user want to change from TP to IP
            if (oldValue == KnxTopologyType.TpBackbone && newValue == KnxTopologyType.IpBackbone)
            {
                if (KnxAreas[0].Lines[0].Segments[0].Devices.Count != 0)
                {
                    ModalDialogWindow.ShowModalDialog(
                        Application.Current.MainWindow,
                        Resources_Panel.warningMsgDevicesArea0Moved,
                        withHeader: true,
                        title: Resources_Panel.warningTitleDevicesArea0,
                        buttons: DialogButtons.OK,
                        icon: DialogIcon.Warning);
                    KnxTopologyManager.RemoveDevicesFromArea0();
                    DeviceActuatorCatalog.InitializeProducts();
                    NbDeviceNotAssociated = KnxTopologyManager.NotAssociatedDevices.Count;
                }
                // The swap runs whether or not area 0 held devices, and the BOM event lets
                // listeners recount devices after the layout change.
                KnxTopologyManager.SwapTpToIpBackbone();
                EventAggregator.Instance.Publish<UpdateBomDevicesCountEventMessage>(new UpdateBomDevicesCountEventMessage());
                return true;
            }

            //If user want to revert back to TP
            if (oldValue == KnxTopologyType.IpBackbone && newValue == KnxTopologyType.TpBackbone)
            {
                KnxTopologyManager.SwapIpToTpBackbone();
                EventAggregator.Instance.Publish<UpdateBomDevicesCountEventMessage>(new UpdateBomDevicesCountEventMessage());
                return true;
            }

            //If the project contains participants and the
            //User want to switch between all topologies -> user can't
            //We already checked if the user want to change from TP to IP while having elements in area
            if ((oldValue == KnxTopologyType.TpBackbone || oldValue == KnxTopologyType.IpBackbone) && 
                newValue == KnxTopologyType.IpMainLine ||
               oldValue == KnxTopologyType.IpMainLine && 
                (newValue == KnxTopologyType.TpBackbone || newValue == KnxTopologyType.IpBackbone) )
            {
                // In the condition above, && binds tighter than ||, so it matches a move from
                // either backbone to IpMainLine or from IpMainLine to either backbone.
                // Participants exist at this point, because the no-participant case already
                // returned true, so the move shows an error naming both types and is refused.
                if (KnxAreas.Any(a => a.HasParticipant))
                {
                    ModalDialogWindow.ShowModalDialog(
                        Application.Current.MainWindow,
                        string.Format(Resources_Panel.errorMsgChangeTopologyType, oldValue, newValue),
                        withHeader: true,
                        title: Resources_Panel.errorTitleSwitchTopologyType,
                        buttons: DialogButtons.OK,
                        icon: DialogIcon.Error);
                    return false;
                }

                return true;
            }

            // Any other pair of types is refused.
            return false;
        }

        private bool IsUserAllowedToAddDevice()
        {
            if (SelectedArea==null || SelectedLine == null)
            {
                return false;
            }
                

            //We can't add Devices except on lines with Id > 1,
            //We can't add devices on area 0 line 0, it's used for coupler
            if (SelectedArea.Id > 1 && SelectedLine.Id > 1)
            {
                return true;
            }
            
            //if integrator and topology is ipmainline we can't add on line 0
            if (SelectedLine.Id == 0 && SelectedTopologyType == KnxTopologyType.IpMainLine)
            {
                return false;
            }
            
            //if integrator and topology is ipbackbone we can't add on area 0
            if (selectedArea.Id == 0 && SelectedTopologyType == KnxTopologyType.IpBackbone)
            {
                return false;
            }
            
            return true;
        }
        #endregion
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private readonly Installation installation;
        #region constructors

        /// <summary>
        /// Order matters here: the topology type is set, then the manager is prepared, then areas
        /// are read, then the floor and panel lists are filled, then the catalog is created, and
        /// finally the area is selected, which cascades to line and segment.
        /// </summary>
        public KnxTopologyViewModel(Installation installation, IEnumerable<OmegaFloor> floors, IEnumerable<Domains.Panel> panels)
        {
            this.installation = installation;
            // When this value differs from the field's default, the setter runs fully. With
            // knxAreas still null the check accepts, so the project type is written and every
            // line's medium type is saved before any area exists.
            SelectedTopologyType = KnxTopologyType.GetTypeFromEnum(ProjectManagerService.CurrentProject.Project.KnxTopologyType);
            // Non-integrator builds without admin rights generate the electrician topology; the
            // other case only reloads it.
            if (!ConfigSettings.IsIntegratorVersion && !KonamiCode.Instance.IsAdmin)
            {
                InitElectrecianVersion();
            }
            else
            {
                //For Integrators everytime we reload the manager cause we have an UI to change topology
                KnxTopologyManager.RefreshIntegratorTopology();
            }

            // Needs at least two areas, because index 1 is selected further down.
            KnxAreas = KnxTopologyManager.KnxAreas;
            FloorsPanels = new List<object>();
            Panels = new List<Domains.Panel>();

            InitFloorList(floors);
            InitPanelList(panels);

            //Setting up the ACS
            deviceActuatorCatalog = new DeviceActuatorCatalogViewModel(installation, SelectedFloorPanel);

            //Default Line0 and Id 1
            SelectedArea = KnxAreas[1];
            // Read after the manager is set up, so the count reflects devices left out of the
            // generated topology.
            NbDeviceNotAssociated = KnxTopologyManager.NotAssociatedDevices.Count;
            CheckConsumptionReserve(KnxAreas[1].Lines[1].Segments[0]);
        }

        private void CheckConsumptionReserve(KnxSegment segment, KnxDevice device = null, bool onRemove = false)
        {
            // The device's catalog consumption, or 0 when no device is passed.
            var deviceConsumption = device?.BusDevice.CatalogProduct.Consumption ?? 0;
            
            //Set power reserve
            if (segment.Consumption >= 576)
            {
                ReserveOfConsumptionPassed = true;
                // Warns only when the added device is what pushed the segment over the threshold.
                // Example: at 600 with a 30 device, 570 ≤ 576, so the dialog shows; at 700, 670 >
                // 576, so the threshold was passed earlier and no dialog shows. Removals never
                // warn.
                if (segment.Consumption - deviceConsumption <= 576 && !onRemove)
                {
                    ModalDialogWindow.ShowModalDialog(
                        Application.Current.MainWindow,
                        Resources_Panel.warningMsgConsumptionReserve,
                        withHeader: true,
                        title: Resources_Panel.errorTitleConsumptionReached,
                        buttons: DialogButtons.OK,
                        icon: DialogIcon.Warning);
                }
            }
            else
            {
                //Participant count in line 0 can't be > 50
                if (selectedLine.Id == 0 && SelectedSegment.Devices.Count > 49)
                {
                    ReserveOfConsumptionPassed = true;
                    return;
                }

                ReserveOfConsumptionPassed = false;
            }               
        }

        /// <summary>
        /// Each of the five topology exceptions is mapped to its own dialog. Construction then
        /// continues with whatever areas the manager holds after the failure.
        /// </summary>
        private void InitElectrecianVersion()
        {
            try
            {
                KnxTopologyManager.ExecuteElectricianTopology();
            }
            catch (MaxParticipantsTopologyException)
            {
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    Resources_Panel.errorMsgMaxParticipant,
                    withHeader: true,
                    title: Resources_Panel.errorTitleMaxParticipant,
                    buttons: DialogButtons.OK,
                    icon: DialogIcon.Warning);
            }
            catch (MaxPowerTopologyException)
            {
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    Resources_Panel.errorMsgMaxPowerSupply,
                    withHeader: true,
                    title: Resources_Panel.errorTitleMaxPowerSupply,
                    buttons: DialogButtons.OK,
                    icon: DialogIcon.Warning);
            }
            catch (NoMatchingPowerSuppliesException)
            {
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    Resources_Panel.errorMsgNoMatchingPowerSupplies,
                    withHeader: true,
                    title: Resources_Panel.errorTitleNoMatchingPowerSupplies,
                    buttons: DialogButtons.OK,
                    icon: DialogIcon.Error);
            }
            catch (RedundantPowerSuppliesException)
            {
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    Resources_Panel.errorMsgRedundantPowerSupplies,
                    withHeader: true,
                    title: Resources_Panel.errorTitleRedundantPowerSupplies,
                    buttons: DialogButtons.OK,
                    icon: DialogIcon.Error);
            }
            catch (MissingModelTopologyException e)
            {
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    string.Format(Resources_Panel.errorMsgMissingModel, e.Model),
                    withHeader: true,
                    title: Resources_Panel.errorTitleMissingModel,
                    buttons: DialogButtons.OK,
                    icon: DialogIcon.Error);
            }
        }

        private void InitFloorList(IEnumerable<OmegaFloor> floors)
        {
            foreach (var floor in floors)
            {
                FloorsPanels.Add(floor);
            }

            // Only floors are considered here, so with no floors the selection is null even when
            // panels follow.
            SelectedFloorPanel = (FloorsPanels.Count > 0) ? FloorsPanels.First() : null;
        }

        private void InitPanelList(IEnumerable<Domains.Panel> panels)
        {
            foreach (var panel in panels)
            {
                FloorsPanels.Add(panel);
                Panels.Add(panel);
            }
        }
        #endregion

        #region event
        public event EventHandler<NotificationToasterEventArgs> NotifyToast; 
        #endregion

        #region logic
        /// <summary>
        /// Places the device in the selected area, line and segment. The reserve check, BOM event,
        /// catalog removal and count refresh run only if the manager accepts the device; any caught
        /// topology exception leaves the device in the catalog and the counts untouched.
        /// </summary>
        public void AddProductToSegmentExecute(KnxDevice device)
        {
            try
            {
                // The manager raises toasts through this view model's subscribers only for the
                // duration of this call.
                KnxTopologyManager.ToasterEvent = NotifyToast;
                KnxTopologyManager.AddDeviceToSegment(device, SelectedArea.Id, SelectedLine.Id, SelectedSegment.Id);
                CheckConsumptionReserve(SelectedSegment, device); 
                EventAggregator.Instance.Publish<UpdateBomDevicesCountEventMessage>(new UpdateBomDevicesCountEventMessage());

                DeviceActuatorCatalog.RemoveDeviceFromCatalog(device);
                NbDeviceNotAssociated = KnxTopologyManager.NotAssociatedDevices.Count;
                // The warning appears when the line-0 segment reaches exactly 50 devices, so it
                // shows once on the 50th addition.
                if (selectedLine.Id == 0 && selectedSegment.Devices.Count == 50 )
                {
                    ModalDialogWindow.ShowModalDialog(
                        Application.Current.MainWindow,
                        Resources_Panel.warningMsgDevicesLine0,
                        withHeader: true,
                        title: Resources_Panel.warningTitleDevicesLine0,
                        buttons: DialogButtons.OK,
                        icon: DialogIcon.Warning);
                }
            }
            catch (MaxParticipantsTopologyException e)
            {
                // MaxOnLIne selects the per-line message instead of the general participant
                // message.
                var message = e.MaxOnLIne ? Resources_Panel.errorMsgMaxLineParticipant : Resources_Panel.errorMsgMaxParticipant;
                
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    message,
                    withHeader: true,
                    title: Resources_Panel.errorTitleMaxParticipant,
                    buttons: DialogButtons.OK,
                    icon: DialogIcon.Warning);
            }
            catch (MaxPowerTopologyException)
            {
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    Resources_Panel.errorMsgMaxPowerSupply,
                    withHeader: true,
                    title: Resources_Panel.errorTitleMaxPowerSupply,
                    buttons: DialogButtons.OK,
                    icon: DialogIcon.Warning);
            }
            catch (NoMatchingPowerSuppliesException)
            {
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    Resources_Panel.errorMsgNoMatchingPowerSupplies,
                    withHeader: true,
                    title: Resources_Panel.errorTitleNoMatchingPowerSupplies,
                    buttons: DialogButtons.OK,
                    icon: DialogIcon.Error);
            }
            catch (RedundantPowerSuppliesException)
            {
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    Resources_Panel.errorMsgRedundantPowerSupplies,
                    withHeader: true,
                    title: Resources_Panel.errorTitleRedundantPowerSupplies,
                    buttons: DialogButtons.OK,
                    icon: DialogIcon.Error);
            }
            catch (MissingModelTopologyException e)
            {
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    string.Format(Resources_Panel.errorMsgMissingModel, e.Model),
                    withHeader: true,
                    title: Resources_Panel.errorTitleMissingModel,
                    buttons: DialogButtons.OK,
                    icon: DialogIcon.Error);
            }

            // Runs after success or after any of the caught exceptions.
            KnxTopologyManager.ToasterEvent = null;
        }

        public bool AddProductToSegmentCanExecute(KnxDevice device)
        {
            return IsUserAllowedToAddDevice();
        }
        
        /// <summary>
        /// Has no exception handling. onRemove suppresses the reserve dialog, and the device is
        /// handed back to the catalog before the count is refreshed.
        /// </summary>
        public void RemoveProductFromSegmentExecute(KnxDevice device)
        {
            KnxTopologyManager.RemoveDeviceFromSegment(device, SelectedArea.Id, SelectedLine.Id, SelectedSegment.Id);
            CheckConsumptionReserve(SelectedSegment, onRemove: true);
            EventAggregator.Instance.Publish<UpdateBomDevicesCountEventMessage>(new UpdateBomDevicesCountEventMessage());
            DeviceActuatorCatalog.AddDevice(device);
            NbDeviceNotAssociated = KnxTopologyManager.NotAssociatedDevices.Count;
        }

        /// <summary>
        /// Opens the address editor as a modal dialog. If the view's DataContext is not a
        /// DevicePhysicalAddressViewModel, no dialog is shown. CloseModal lets the view close the
        /// window itself; on Ok, the address is applied through SModeDeviceDesigner.UpdateIA and
        /// the device refreshes its physical address.
        /// </summary>
        private static void UpdateDeviceAddressExecute(KnxDevice device)
        {
            var uaView = new DevicePhysicalAddressView(device);
            var vm = uaView.DataContext as DevicePhysicalAddressViewModel;
            var modal = new ModalDialogWindow(
                Application.Current.MainWindow,
                uaView,
                withHeader: true,
                title: Resources_Panel.txtModifyAddress,
                buttons: DialogButtons.None,
                icon: DialogIcon.Default);

            if (vm != null)
            {
                vm.CloseModal = modal.Close;
                modal.ShowDialog(true);
                //The user is a his own risk. no check from omega
                if (vm.ButtonResult == DialogResult.Ok)
                {
                    SModeDeviceDesigner.UpdateIA(device.BusDevice, Convert.ToInt32(vm.Address));
                    device.UpdatePhysicalAddress();
                }

            }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Rewrites and saves the medium type of every installation line on each accepted type
        /// change: both backbones use TP1, and IpMainLine uses IP. Any other value throws out of
        /// the SelectedTopologyType setter after the project type has already been stored.
        /// </summary>
        private void UpdateLinesMediumType()
        {
            var lines = installation.GetLines().ToList();
            switch (selectedTopologyType.ToEnum())
            {
                case EnumKnxTopologyType.TpBackbone:
                    lines.ForEach(l =>
                    {
                        l.MainMediumType = KnxMediumType.TP1;
                        l.Save();
                    });
                    break;
                case EnumKnxTopologyType.IpBackbone:
                    lines.ForEach(l =>
                    {
                        l.MainMediumType = KnxMediumType.TP1;
                        l.Save();
                    });
                    break;
                case EnumKnxTopologyType.IpMainLine:
                    lines.ForEach(l =>
                    {
                        l.MainMediumType = KnxMediumType.IP;
                        l.Save();
                    });
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
