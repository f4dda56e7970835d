using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Validation.Helpers;
using JaldeMex.Omega.UI.Validation.Model;
using JaldeMex.Omega.UI.Validation.Resources;
using NLog;
using Welsaria.Omega.Core.Design;

namespace JaldeMex.Omega.UI.Validation.Tools.ScanBusDevices
{
    /// <summary>
    /// Scan of a line: the devices that answer on the bus, listed against the project's devices of that line
    /// (found, missing, unknown).
    /// </summary>
    public class ScanBusDevicesViewModel : NotifyPropertyChangedBase
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private CancellationTokenSource scan;
        private string selectedLine;
        private string status;
        private ICommand startScanCommand;
        private ICommand stopScanCommand;

        public ObservableCollection<BusDevice> FoundDevices { get; } = new ObservableCollection<BusDevice>();
        public ObservableCollection<BusDevice> MissingDevices { get; } = new ObservableCollection<BusDevice>();
        public ObservableCollection<BusDevice> UnknownDevices { get; } = new ObservableCollection<BusDevice>();

        /// <summary>
        /// The lines of the project ("area.line")
        /// </summary>
        public List<string> Lines => ProjectManagerService.CurrentProject?.Installation.GetLines().Select(l => LineDesigner.AddressToString(l.Address)).ToList() ?? new List<string>();

        public string SelectedLine
        {
            get { return selectedLine; }
            set
            {
                selectedLine = value;
                OnPropertyChanged(nameof(SelectedLine));
            }
        }

        public bool IsScanning => scan != null;

        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public ICommand StartScanCommand
        {
            get { return startScanCommand ?? (startScanCommand = new DelegateCommand(() => ScanAsync(), () => !IsScanning && SelectedLine != null)); }
        }

        public ICommand StopScanCommand
        {
            get { return stopScanCommand ?? (stopScanCommand = new DelegateCommand(LeaveView, () => IsScanning)); }
        }

        /// <summary>
        /// Pings every address of the selected line and sorts the devices against the project
        /// </summary>
        public async Task ScanAsync()
        {
            var installation = ProjectManagerService.CurrentProject.Installation;
            var lineAddress = LineDesigner.StringToAddress(SelectedLine);
            FoundDevices.Clear();
            MissingDevices.Clear();
            UnknownDevices.Clear();
            scan = new CancellationTokenSource();
            OnPropertyChanged(nameof(IsScanning));
            Status = Resources_Validation.statusScanningLine;
            try
            {
                var network = ServiceAccessor.RuntimeNetwork;
                if (!await network.IsAvailableAsync())
                {
                    Status = Resources_Validation.txtEtsNotAvailable;
                    return;
                }
                var found = await BusHelper.ScanLineAsync(network, installation, lineAddress, DiagnosticToolType.ScanLine, scan.Token);
                if (scan.IsCancellationRequested)
                {
                    Status = Resources_Validation.txtScanResultError;
                    return;
                }
                ServiceAccessor.TopologyDesigner.SetLineDevices(lineAddress, found);
                foreach (var device in found)
                {
                    (device.IsUnknown ? UnknownDevices : FoundDevices).Add(device);
                }
                var line = installation.GetLines().First(l => l.Address == lineAddress);
                foreach (var device in line.GetDevices().Where(d => found.All(f => f.Device != d)))
                {
                    MissingDevices.Add(new BusDevice(BusHelper.GetIndividualAddress(device).Value, device, null));
                }
                Status = Resources_Validation.txtScanResultOk;
            }
            catch (Exception e)
            {
                logger.Error(e, "Scan of line {0} failed", SelectedLine);
                Status = Resources_Validation.txtScanResultError;
            }
            finally
            {
                scan = null;
                OnPropertyChanged(nameof(IsScanning));
            }
        }

        /// <summary>
        /// Stops the running scan (the view is left)
        /// </summary>
        public void LeaveView()
        {
            scan?.Cancel();
        }
    }
}
