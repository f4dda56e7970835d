using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Validation.Helpers;
using JaldeMex.Omega.UI.Validation.Model;
using JaldeMex.Omega.UI.Validation.Resources;
using JaldeMex.Omega.UI.Validation.Tools.ScanBusMessages;

namespace JaldeMex.Omega.UI.Validation.Tools.IdentifyDevice
{
    /// <summary>
    /// Identification from the bus: while listening, the device operated (a push button pressed, a detector
    /// triggered) shows up as a sender; devices that send on their own can be muted.
    /// </summary>
    public class BusMessagesIdentificationViewModel : IdentificationViewModel
    {
        private readonly BusMonitor monitor = new BusMonitor();
        private ICommand startCommand;
        private ICommand stopCommand;
        private ICommand ignoreDeviceCommand;
        private ICommand keepDeviceCommand;

        public BusMessagesIdentificationViewModel()
        {
            monitor.MessageReceived += OnMessage;
        }

        /// <summary>
        /// The senders seen since the detection started
        /// </summary>
        public ObservableCollection<BusDevice> DetectedDevices { get; } = new ObservableCollection<BusDevice>();

        /// <summary>
        /// The muted senders
        /// </summary>
        public ObservableCollection<BusDevice> IgnoredDevices { get; } = new ObservableCollection<BusDevice>();

        public ICommand StartCommand
        {
            get { return startCommand ?? (startCommand = new DelegateCommand(StartDetection, () => !monitor.IsListening)); }
        }

        public ICommand StopCommand
        {
            get { return stopCommand ?? (stopCommand = new DelegateCommand(StopDetection, () => monitor.IsListening)); }
        }

        public ICommand IgnoreDeviceCommand
        {
            get { return ignoreDeviceCommand ?? (ignoreDeviceCommand = new DelegateCommand<BusDevice>(d => Move(d, DetectedDevices, IgnoredDevices))); }
        }

        public ICommand KeepDeviceCommand
        {
            get { return keepDeviceCommand ?? (keepDeviceCommand = new DelegateCommand<BusDevice>(d => Move(d, IgnoredDevices, DetectedDevices))); }
        }

        public void StartDetection()
        {
            DetectedDevices.Clear();
            monitor.Start();
            Status = monitor.IsListening ? Resources_Validation.txtDetectionRunning : Resources_Validation.errMsgError;
        }

        /// <summary>
        /// Stops listening: the senders detected are the identified devices
        /// </summary>
        public void StopDetection()
        {
            monitor.Stop();
            Status = DetectedDevices.Count == 0 ? Resources_Validation.txtNoMessageCaught : Resources_Validation.txtDetectionStopped;
            PublishResults(DetectedDevices);
        }

        private void OnMessage(BusMessage message)
        {
            if (DetectedDevices.Concat(IgnoredDevices).All(d => d.IndividualAddress != message.Source))
            {
                DetectedDevices.Add(BusHelper.ToBusDevice(ProjectManagerService.CurrentProject.Installation, message.Source, DiagnosticToolType.IdentificationBus));
            }
        }

        private static void Move(BusDevice device, ObservableCollection<BusDevice> from, ObservableCollection<BusDevice> to)
        {
            if (device != null && from.Remove(device))
            {
                to.Add(device);
            }
        }

        public override void CleanOnBack()
        {
            monitor.Stop();
            DetectedDevices.Clear();
            Status = null;
        }
    }
}
