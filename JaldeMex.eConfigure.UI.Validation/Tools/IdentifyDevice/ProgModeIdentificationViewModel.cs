using System;
using System.Collections.ObjectModel;
using System.Threading;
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
    /// Identification with the programming button: the devices of the project's lines that are in programming mode.
    /// </summary>
    public class ProgModeIdentificationViewModel : IdentificationViewModel
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private ICommand searchCommand;

        public ObservableCollection<BusDevice> Devices { get; } = new ObservableCollection<BusDevice>();

        public ICommand SearchCommand
        {
            get { return searchCommand ?? (searchCommand = new DelegateCommand(() => SearchAsync())); }
        }

        public async Task SearchAsync()
        {
            Devices.Clear();
            Status = Resources_Validation.statusScanningLine;
            try
            {
                var network = ServiceAccessor.RuntimeNetwork;
                if (!await network.IsAvailableAsync())
                {
                    Status = Resources_Validation.txtEtsNotAvailable;
                    return;
                }
                var installation = ProjectManagerService.CurrentProject.Installation;
                foreach (var line in installation.GetLines())
                {
                    foreach (var device in await BusHelper.ScanLineAsync(network, installation, line.Address, DiagnosticToolType.IdentificationLine, CancellationToken.None))
                    {
                        if (await BusHelper.ReadProgrammingModeAsync(network, device.IndividualAddress) == ProgrammingMode.On)
                        {
                            Devices.Add(device);
                        }
                    }
                }
                Status = Devices.Count == 0 ? Resources_Validation.txtNoDeviceInProgrammingMode : Resources_Validation.txtScanResultOk;
                PublishResults(Devices);
            }
            catch (Exception e)
            {
                logger.Error(e, "Search of the devices in programming mode failed");
                Status = Resources_Validation.txtScanResultError;
            }
        }

        public override void CleanOnBack()
        {
            Devices.Clear();
            Status = null;
        }
    }
}
