using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Validation.Helpers;
using JaldeMex.Omega.UI.Validation.Model;
using JaldeMex.Omega.UI.Validation.Resources;
using NLog;

namespace JaldeMex.Omega.UI.Validation.Tools.IdentifyDevice
{
    /// <summary>
    /// Identification by individual address: does a device answer there, is it in programming mode; its programming
    /// mode (LED) can be switched on and off to find it in the installation.
    /// </summary>
    public class IndividualAddressCheckViewModel : IdentificationViewModel
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private string address;
        private BusDevice device;
        private ProgrammingMode programmingMode = ProgrammingMode.Unknown;
        private ICommand checkCommand;
        private ICommand progModeOnCommand;
        private ICommand progModeOffCommand;

        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                OnPropertyChanged(nameof(Address));
            }
        }

        /// <summary>
        /// The device that answered at the address
        /// </summary>
        public BusDevice Device
        {
            get { return device; }
            set
            {
                device = value;
                OnPropertyChanged(nameof(Device));
            }
        }

        public ProgrammingMode ProgrammingMode
        {
            get { return programmingMode; }
            set
            {
                programmingMode = value;
                OnPropertyChanged(nameof(ProgrammingMode));
            }
        }

        public ICommand CheckCommand
        {
            get { return checkCommand ?? (checkCommand = new DelegateCommand(() => CheckAsync())); }
        }

        public ICommand ProgModeOnCommand
        {
            get { return progModeOnCommand ?? (progModeOnCommand = new DelegateCommand(() => SetProgrammingModeAsync(true), () => Device != null)); }
        }

        public ICommand ProgModeOffCommand
        {
            get { return progModeOffCommand ?? (progModeOffCommand = new DelegateCommand(() => SetProgrammingModeAsync(false), () => Device != null)); }
        }

        public async Task CheckAsync()
        {
            Device = null;
            ProgrammingMode = ProgrammingMode.Unknown;
            var individualAddress = BusHelper.ParseAddress(Address);
            if (individualAddress == null)
            {
                Status = Resources_Validation.txtErrorAddressFormat;
                return;
            }
            Status = Resources_Validation.statusCheckingIndividualAddress;
            try
            {
                var network = ServiceAccessor.RuntimeNetwork;
                if (!await network.PingAsync(individualAddress.Value))
                {
                    Status = Resources_Validation.txtIndividualAddNotFound;
                    PublishResults(new BusDevice[0]);
                    return;
                }
                Device = BusHelper.ToBusDevice(ProjectManagerService.CurrentProject.Installation, individualAddress.Value, DiagnosticToolType.IdentificationIndividual);
                ProgrammingMode = await BusHelper.ReadProgrammingModeAsync(network, individualAddress.Value);
                Status = Device.IsUnknown ? Resources_Validation.txtUnknownDeviceDescription : null;
                PublishResults(new[] { Device });
            }
            catch (Exception e)
            {
                logger.Error(e, "Check of the individual address {0} failed", Address);
                Status = Resources_Validation.txtEtsNotAvailable;
            }
        }

        public async Task SetProgrammingModeAsync(bool on)
        {
            Status = on ? Resources_Validation.statusSendingProgModeOn : Resources_Validation.statusSendingProgModeOff;
            try
            {
                var network = ServiceAccessor.RuntimeNetwork;
                await BusHelper.WriteProgrammingModeAsync(network, Device.IndividualAddress, on);
                Status = Resources_Validation.statusUpdatingProgMode;
                ProgrammingMode = await BusHelper.ReadProgrammingModeAsync(network, Device.IndividualAddress);
                Status = null;
            }
            catch (Exception e)
            {
                logger.Error(e, "Programming mode of {0} not switched", Device.Address);
                Status = Resources_Validation.errMsgError;
            }
        }

        public override void CleanOnBack()
        {
            Address = null;
            Device = null;
            ProgrammingMode = ProgrammingMode.Unknown;
            Status = null;
        }
    }
}
