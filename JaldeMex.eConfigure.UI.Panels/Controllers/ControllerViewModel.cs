using NLog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using Welsaria.Omega.Core.Design;
using JaldeMex.Omega.Services.Controllers;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Panels.Resources;
using ControllerLanguage = IO.Swagger.Model.DeviceConfigGeneral.LanguageEnum;
using DateTimeZone = IO.Swagger.Model.DeviceDateTime.TimezoneEnum;

namespace JaldeMex.Omega.UI.Panels.Controllers
{
    public class ControllerViewModel : NotifyPropertyChangedBase
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly Installation installation;
        private Controller controller;
        private readonly ProjectTypeEnum projectType;
        private const string controllerPowerSupplyProductId = "MTN693003";

        private bool areAllEthernetOptionsAvailable;
        private bool areAdvancedModbusOptionsAvailable;
        private bool isHalfDuplex;
        private bool isFullDuplex;

        /// <summary>
        /// Gets the configured controller.
        /// </summary>
        public Controller Controller
        {
            get { return controller; }
            private set
            {
                if (controller != value)
                {
                    controller = value;
                    OnPropertyChanged("Controller");
                }
            }
        }

        /// <summary>
        /// Gets the list of available controller types.
        /// </summary>
        public IEnumerable<ControllerReference> Types
        {
            get { return Controller.GetAllTypes(); }
        }

        /// <summary>
        /// Gets the list of available controller languages.
        /// </summary>
        public IEnumerable<ControllerLanguage> Languages
        {
            get { return Controller.GetAllLanguages(); }
        }

        /// <summary>
        /// Gets the list of available ethernet protocols.
        /// </summary>
        public IEnumerable<EthernetProtocol> Protocols
        {
            get { return EthernetConfiguration.GetAllProtocols(); }
        }

        /// <summary>
        /// Gets the list of available modbus bitrates.
        /// </summary>
        public IEnumerable<int> Bitrates
        {
            get { return ModbusConfiguration.GetAllBitrates(); }
        }

        /// <summary>
        /// Gets the list of available modbus parities.
        /// </summary>
        public IEnumerable<ModbusParity> Parities
        {
            get { return ModbusConfiguration.GetAllParities(); }
        }

        /// <summary>
        /// Gets the list of available zones.
        /// </summary>
        public IEnumerable<DateTimeZone> Zones
        {
            get { return DateTimeConfiguration.GetAllZones(); }
        }

        /// <summary>
        /// Gets a value indicating whether or not alls ethernet options are supported for the configured controller.
        /// </summary>
        public bool AreAllEthernetOptionsAvailable
        {
            get { return areAllEthernetOptionsAvailable; }
            private set
            {
                if (areAllEthernetOptionsAvailable != value)
                {
                    areAllEthernetOptionsAvailable = value;
                    OnPropertyChanged("AreAllEthernetOptionsAvailable");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not advanced modbus options are supported for the configured controller.
        /// </summary>
        public bool AreAdvancedModbusOptionsAvailable
        {
            get { return areAdvancedModbusOptionsAvailable; }
            private set
            {
                if (areAdvancedModbusOptionsAvailable != value)
                {
                    areAdvancedModbusOptionsAvailable = value;
                    OnPropertyChanged("AreAdvancedModbusOptionsAvailable");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the half duplex modbus mode is selected.
        /// </summary>
        public bool IsHalfDuplex
        {
            get { return isHalfDuplex; }
            set
            {
                if (isHalfDuplex != value)
                {
                    isHalfDuplex = value;
                    OnPropertyChanged("IsHalfDuplex");

                    if (value)
                    {
                        Controller.ModbusConfiguration.DuplexMode = ModbusDuplex.Half;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the full duplex modbus mode is selected.
        /// </summary>
        public bool IsFullDuplex
        {
            get { return isFullDuplex; }
            set
            {
                if (isFullDuplex != value)
                {
                    isFullDuplex = value;
                    OnPropertyChanged("IsFullDuplex");

                    if (value)
                    {
                        Controller.ModbusConfiguration.DuplexMode = ModbusDuplex.Full;
                    }
                }
            }
        }

        /// <summary>
        /// Computes modbus related properties.
        /// </summary>
        private void ComputeModbusProperties()
        {
            if (Controller != null)
            {
                AreAdvancedModbusOptionsAvailable = !Controller.ModbusConfiguration.AutoConfigure;
                IsHalfDuplex = Controller.ModbusConfiguration.DuplexMode == ModbusDuplex.Half;
                IsFullDuplex = Controller.ModbusConfiguration.DuplexMode == ModbusDuplex.Full;
            }
        }

        /// <summary>
        /// Computes ethernet related properties.
        /// </summary>
        private void ComputeEthernetProperties()
        {
            if (Controller != null)
            {
                AreAllEthernetOptionsAvailable = Controller.EthernetConfiguration.Protocol == EthernetProtocol.All;
            }
        }

        /// <summary>
        /// Compute netmaks and gateway using IP Address.
        /// </summary>
        private void ComputeNetmaskGateway()
        {
            if (Controller != null)
            {
                //Default value forced
                Controller.EthernetConfiguration.NetworkMask = "255.255.255.0";
                //Compute Gateway
                string[] ip = Controller.EthernetConfiguration.IPAddress.Split('.');
                Controller.EthernetConfiguration.GatewayIP = ip[0] + "." + ip[1] + "." + ip[2] + ".254";
            }
        }


        /// <summary>
        /// Event handler for modbus configuration property changes.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private void OnModbusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AutoConfigure" || e.PropertyName == "DuplexMode")
            {
                ComputeModbusProperties();
            }
        }

        /// <summary>
        /// Event handler for ethernet configuration property changes.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private void OnEthernetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Protocol")
            {
                ComputeEthernetProperties();
            }
        }

        /// <summary>
        /// Add a new controller to the installation.
        /// </summary>
        private void AddNewController()
        {
            if (Controller != null)
            {
                throw new InvalidOperationException("Cannot create new controller when one already exists.");
            }

            // Add a new controller to Core
            Controller = new Controller(projectType, installation);

            ControllerManager.Save(Controller);

            Controller.ModbusConfiguration.PropertyChanged += OnModbusPropertyChanged;
            Controller.EthernetConfiguration.PropertyChanged += OnEthernetPropertyChanged;

            ComputeModbusProperties();
            ComputeEthernetProperties();

            EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
            //otherwise when adding a controller in the first time, the calculation is done with side actions 
            //(like Modbus/Analog changes, and then the refresh is done magically) 
        }

        /// <summary>
        /// Removes existing controller from the installation.
        /// </summary>
        private void RemoveExistingController()
        {
            if (Controller == null)
            {
                throw new InvalidOperationException("There is no existing controller to remove.");
            }

            var schedulers = installation.GetBusDevices(BusType.VIRTUAL);

            if (schedulers.Count > 0)
            {
                // If not do not remove controller
                if (ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    Resources_Controllers.txtSchedulersToDelete,
                    true,
                    Resources_Controllers.txtDeleteControllerModalTitle) == DialogButtonResult.Cancel)
                {
                    return;
                }

                // Remove KNX Schedulers
                foreach (BusDevice device in schedulers)
                {
                    device.GetLinks().ToList().ForEach(l =>
                    {
                        var linkmembers = l.GetMembers(FunctionType.BinaryOutput).ToList();
                        if (linkmembers.Count == 2)
                        {
                            l.Delete();
                        }
                        else
                        {
                            foreach (AbstractLinkMember m in linkmembers)
                            {
                                if (m.Function.DeviceId == device.Id)
                                {
                                    m.Delete();
                                }
                            }
                        }
                    });

                    device.Delete();
                }
            }

            RemovePowerSupply();

            Controller.ModbusConfiguration.PropertyChanged -= OnModbusPropertyChanged;
            Controller.EthernetConfiguration.PropertyChanged -= OnEthernetPropertyChanged;

            Controller.RemoveCoreController();
            Controller = null;
            ControllerManager.ConfiguredController = null;

            ControllerManager.Save(Controller);

            EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
        }

        /// <summary>
        /// Gets the command to add a controller to the installation.
        /// </summary>
        public ICommand AddControllerCommand { get; private set; }

        /// <summary>
        /// Gets the command to remove the controller from the installation.
        /// </summary>
        public ICommand RemoveControllerCommand { get; private set; }

        public bool AreModbusOptionsAvailable => ControllerManager.AreModbusDevicesPresent(installation);

        public bool AreKnxOptionsAvailable => ControllerManager.AreKnxDevicesPresent(installation);

        /// <summary>
        /// Gets the command to add a user account.
        /// </summary>
        public ICommand AddUserAccountCommand { get; private set; }
        /// <summary>
        /// Gives the command to delete a user account
        /// </summary>
        private DelegateCommand<UserAccount> deleteEndUserAccount;
        /// <summary>
        /// Adds a user account
        /// </summary>
        private void AddUserAccount()
        {
            if (Controller.UserAccounts == null)
            {
                Controller.UserAccounts = new System.Collections.ObjectModel.ObservableCollection<UserAccount>();
            }

            if (Controller.UserAccounts != null)
            {
                Controller.UserAccounts.Add(new UserAccount("", ""));
                Controller.UserAccountsSuscription();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerViewModel"/> class.
        /// </summary>
        /// <param name="installation">The installation to use to retrieve the controllers.</param>
        /// <param name="projectType">The project type.</param>
        public ControllerViewModel(Installation installation, ProjectTypeEnum projectType)
        {
            this.installation = installation;
            this.projectType = projectType;

            try
            {
                Controller = ControllerManager.Load(installation, false);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Case where the controller type is unknown (like Optimy)
                logger.Error("Controller type error : replacing the unknown type by Homelynk, asking the user to set it again");
                ModalDialogWindow.ShowModalDialog(
                    Application.Current.MainWindow,
                    Resources_Controllers.txtErrorControllerType,
                    true,
                    Resources_Controllers.txtErrorTitle,
                    DialogButtons.OKCancel,
                    DialogIcon.Exclamation
                );
                Controller = ControllerManager.Load(installation, true);
            }

            if (Controller != null)
            {
                Controller.ModbusConfiguration.PropertyChanged += OnModbusPropertyChanged;
                Controller.EthernetConfiguration.PropertyChanged += OnEthernetPropertyChanged;

                ComputeModbusProperties();
                ComputeEthernetProperties();

                if (Controller.UserAccounts != null)
                {
                    Controller.UserAccountsSuscription();
                }
            }

            InitializeCommands();
        }

        /// <summary>
        /// Gets the command to remove a user account.
        /// </summary>
        public ICommand DeleteEndUserAccount
        {
            get { return deleteEndUserAccount ?? (deleteEndUserAccount = new DelegateCommand<UserAccount>(DeleteEndUserAccountExecute)); }
        }

        private void DeleteEndUserAccountExecute(UserAccount obj)
        {
            Controller.UserAccounts.Remove(obj);
            ControllerManager.Save(controller);
        }

        /// <summary>
        /// Initializes commands.
        /// </summary>
        private void InitializeCommands()
        {
            AddControllerCommand = new DelegateCommand(
                AddNewController,
                () => Controller == null
                );

            RemoveControllerCommand = new DelegateCommand(
                RemoveExistingController,
                () => Controller != null
                );

            AddUserAccountCommand = new DelegateCommand(
                AddUserAccount,
                () => Controller != null
                );
        }

        /// <summary>
        /// Removes the controller power supply.
        /// </summary>
        private void RemovePowerSupply()
        {
            BusDevice controllerPowerSupply = installation.GetBusDevices(BusType.TP1_POWER_SUPPLY).FirstOrDefault(p => p.CatalogProduct.ProductId == controllerPowerSupplyProductId);
            Domain building = installation.GetBuildings().First();

            if (controllerPowerSupply == null)
            {
                return;
            }

            DomainDesigner.DeleteDevice(building, controllerPowerSupply, true);
        }
    }
}
