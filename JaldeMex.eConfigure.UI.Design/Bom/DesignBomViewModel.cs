/*
 * Holds the bill-of-materials view state for a project's installation. The constructor runs in a
 * fixed order: it stores the topology flag and installation, checks panel numbering and the KNX
 * topology and reports problems in modal dialogs, then fills DroppedDevices from the
 * installation's non-IP bus devices and selects the first finition colour. The apply-colour
 * command pushes the selected colour onto every listed device. Nested naming strategies build
 * display names for domains, devices and group addresses.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.KNX;
using JaldeMex.Omega.Services.AppSettings;
using ConfigSettings = JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.KnxTopology;
using JaldeMex.Omega.Services.KnxTopology.Exceptions;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.TopologyManagement;
using JaldeMex.Omega.UI.Design.Bom.Report;
using JaldeMex.Omega.UI.Design.Resources;
using Welsaria.Omega.Core.Configuration.SMode;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Library.SMode;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Tools;
using JaldeMex.Omega.Common.Controls;
using System.Linq.Expressions;
using JaldeMex.Omega.Services.CatalogManagement;
using Welsaria.Omega.Core.Library.rec.Markup;
using Welsaria.Omega.Core.Library;
using NLog;

namespace JaldeMex.Omega.UI.Design.Bom
{
    public partial class DesignBomViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Set once from the constructor argument. When true, VerifyInstallation neither recomputes
        /// the electrician topology nor refreshes the integrator topology.
        /// </summary>
        private readonly bool openedFromTopology;

        /// <summary>
        /// Replaced by InitializeCatalog before anything is added, so
        /// GetAllDroppedBusesInCurrentInstallation can only run after that has happened.
        /// </summary>
        private ObservableCollection<BomDevice> droppedDevices;

        private readonly Installation installation;

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        #region ColorConfiguration

        /// <summary>
        /// Cleared by ApplyColorExecute after a colour has been applied.
        /// </summary>
        private bool colorToggled;

        public ObservableCollection<BomDevice> DroppedDevices
        {
            get { return droppedDevices; }
            set
            {
                droppedDevices = value;
                OnPropertyChanged("DroppedDevices");
            }
        }

        public bool ColorToggled
        {
            get { return colorToggled; }
            set
            {
                colorToggled = value;
                OnPropertyChanged("ColorToggled");
            }
        }

        private List<BomDeviceColor> finitionColors;

        /// <summary>
        /// Builds a new list on every read, so items are not shared between callers. The
        /// constructor takes its first item, White, as the default selection.
        /// </summary>
        public List<BomDeviceColor> FinitionColors
        {
            get
            {
                return new List<BomDeviceColor>
                {
                    BomDeviceColor.White,
                    BomDeviceColor.Anthracite,
                    BomDeviceColor.Graphite,
                    BomDeviceColor.Aluminium
                };
            }
        }

        private BomDeviceColor selectedFinitionColor;

        public BomDeviceColor SelectedFinitionColor
        {
            get { return selectedFinitionColor; }
            set
            {
                selectedFinitionColor = value;
                OnPropertyChanged("SelectedFinitionColor");
            }
        }

        /// <summary>
        /// Visible only when the catalog localization is TR, and collapsed for every other country
        /// code.
        /// </summary>
        public Visibility DesignColumnVisibility
        {
            get
            {
                if (CountryCatalog.Instance.CatalogLocalization != CountryCode.TR)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        #endregion

        /// <summary>
        /// VerifyInstallation must run after installation is assigned, because it reads that field
        /// and openedFromTopology.
        /// </summary>
        public DesignBomViewModel(OmegaProject project, bool fromTopology)
        {
            openedFromTopology = fromTopology;

            installation = project.Installation;
            VerifyInstallation();

            InitializeCatalog();
            SelectedFinitionColor = FinitionColors.First();
        }

        /// <summary>
        /// Builds resultMessage from the panel check and the integrator check, and shows it in one
        /// error dialog if it is not empty. Topology exceptions from the electrician path get their
        /// own dialogs and add nothing to resultMessage.
        /// </summary>
        private void VerifyInstallation()
        {
            // Panel numbering
            bool panelNumberingDone = false;
            string resultMessage = "";

            // Stops at the first subdomain with a power device whose Panel is null. The flag is
            // then false and the panel message is added.
            foreach (Domain subdomain in installation.GetAllDomains().Where(d => d.DomainType == DomainType.Subdomain))
            {
                panelNumberingDone = !(subdomain.GetPowerDevices().Where(d => d.Panel == null)).Any();
                if (!panelNumberingDone)
                    break;
            }

            if (!panelNumberingDone)
            {
                resultMessage = Resources_Design.txtPanelsNotDone;
            }

            // Topology
            if (!ConfigSettings.ConfigSettings.IsIntegratorVersion
                && KnxTopologyManager.GetNumberOfDevices() < 60
                && !openedFromTopology)
            {
                // Taken only when the build is not the integrator version, the installation has
                // fewer than 60 devices and the view was not opened from topology. In every other
                // case control goes to the integrator branch below.
                KnxTopologyManager.ExecuteElectricianTopology();
                // Only the compute step is inside the try, and only the five listed exception
                // types are caught. Any other exception, or any exception from
                // ExecuteElectricianTopology, goes on to the constructor's caller.
                try
                {
                    KnxTopologyManager.ComputeElectricianKnxTopology();
                }
                catch (MaxParticipantsTopologyException)
                {
                    ModalDialogWindow.ShowModalDialog(
                        Application.Current.MainWindow,
                        Resources_Design.errorMsgMaxParticipant,
                        true,
                        Resources_Design.errorTitleMaxParticipant,
                        DialogButtons.OK,
                        DialogIcon.Error);
                }
                catch (MaxPowerTopologyException)
                {
                    ModalDialogWindow.ShowModalDialog(
                        Application.Current.MainWindow,
                        Resources_Design.errorMsgMaxPowerSupply,
                        true,
                        Resources_Design.errorTitleMaxPowerSupply,
                        DialogButtons.OK,
                        DialogIcon.Error);
                }
                catch (NoMatchingPowerSuppliesException)
                {
                    ModalDialogWindow.ShowModalDialog(
                        Application.Current.MainWindow,
                        Resources_Design.errorMsgNoMatchingPowerSupplies,
                        true,
                        Resources_Design.errorTitleNoMatchingPowerSupplies,
                        DialogButtons.OK,
                        DialogIcon.Warning);
                }
                catch (RedundantPowerSuppliesException)
                {
                    ModalDialogWindow.ShowModalDialog(
                        Application.Current.MainWindow,
                        Resources_Design.errorMsgRedundantPowerSupplies,
                        true,
                        Resources_Design.errorTitleRedundantPowerSupplies,
                        DialogButtons.OK,
                        DialogIcon.Warning);
                }
                catch (MissingModelTopologyException ex)
                {
                    ModalDialogWindow.ShowModalDialog(
                        Application.Current.MainWindow,
                        string.Format(Resources_Design.errorMsgMissingModel, ex.Model),
                        true,
                        Resources_Design.errorTitleMissingModel,
                        DialogButtons.OK,
                        DialogIcon.Warning);
                }
            }
            else // Integrator
            {
                // When opened from topology, the topology already present is checked as it is,
                // without a refresh.
                if (!openedFromTopology)
                    KnxTopologyManager.RefreshIntegratorTopology();

                if (KnxTopologyManager.NotAssociatedDevices.Count > 0)
                {
                    // Adds a newline separator only when the panel message is already present. If
                    // both checks fail, the message reads txtPanelsNotDone, a newline, then
                    // txtTopologyNotDone.
                    resultMessage += resultMessage == "" ? Resources_Design.txtTopologyNotDone : "\n" + Resources_Design.txtTopologyNotDone;
                }

            }

            if(resultMessage != "")
            {
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    resultMessage,
                    true,
                    Resources_Design.ZoneSolutionTitle,
                    DialogButtons.OK,
                    DialogIcon.Error);
            }
        }

        /// <summary>
        /// Adds to the current collection without clearing it, so a second call lists every bus
        /// twice. It throws if DroppedDevices has not yet been created.
        /// </summary>
        public void GetAllDroppedBusesInCurrentInstallation()
        {
            foreach (var device in installation.GetDevices(DeviceType.Bus))
            {
                var bus = device as BusDevice;
                // Skips devices that are not BusDevice instances and buses of type IP, so only
                // non-IP buses reach the list.
                if (bus != null && bus.BusType != BusType.IP)
                {
                    BomDevice newBomDevice = new BomDevice(bus);
                    DroppedDevices.Add(newBomDevice);
                }
            }
        }

        private void InitializeCatalog()
        {
            // A new collection is assigned through the property so the change notification fires
            // before the buses are added.
            DroppedDevices = new ObservableCollection<BomDevice>();
            GetAllDroppedBusesInCurrentInstallation();
        }

        private ICommand applyColorCommand;

        /// <summary>
        /// The command is created on the first read and the same instance is returned after that.
        /// </summary>
        public ICommand ApplyColorBinding
        {
            get
            {
                return applyColorCommand
                    ?? (applyColorCommand = new DelegateCommand(ApplyColorExecute));
            }
        }

        /// <summary>
        /// Applies the selected colour to each listed device in turn, then sets ColorToggled to
        /// false.
        /// </summary>
        private void ApplyColorExecute()
        {
            foreach (var device in DroppedDevices)
            {
                device.ApplyColor(SelectedFinitionColor);
            }
            ColorToggled = false;
        }

        private ICommand generateEtsProjectCommand;

        /// <summary>
        /// Created lazily in the same way as ApplyColorBinding.
        /// </summary>
        public ICommand GenerateEtsProjectCommand
        {
            get
            {
                return generateEtsProjectCommand ?? (generateEtsProjectCommand = new DelegateCommand(GenerateEtsProjectExecute));
            }
        }

        /// <summary>
        /// Floors are named after their parent domain and their own name. A floor named Ground
        /// under a parent named House gives House-Ground, and every other domain type keeps its own
        /// name.
        /// </summary>
        private class MyDomainNamingStrategy : IDomainNamingStrategy
        {
            public string GetName(Domain domain)
            {
                if (domain.DomainType == DomainType.Floor)
                    return domain.Parent.Name + "-" + domain.Name;
                return domain.Name;
            }
        }

        /// <summary>
        /// Joins the domain path, the catalog product model and the device name with " - " between
        /// them.
        /// </summary>
        private class MyDeviceNamingStrategy : IDeviceNamingStrategy
        {
            public string GetName(BusDevice device)
            {
                return device.Domain.GetPath() + " - " + device.CatalogProduct.Model + " - " + device.Name;
            }
        }

        /// <summary>
        /// Takes the first tuple element returned by ReportCreatorHelper.GetNameFromGa as the
        /// address name.
        /// </summary>
        private class MyGroupAddressNamingStrategy : IGroupAddressNamingStrategy
        {
            public string GetName(GroupAddress address)
            {
                return ReportCreatorHelper.GetNameFromGa(address).Item1;
            }

            private Dictionary<int, string> m_names = new System.Collections.Generic.Dictionary<int, string>();
        }
    }
}
