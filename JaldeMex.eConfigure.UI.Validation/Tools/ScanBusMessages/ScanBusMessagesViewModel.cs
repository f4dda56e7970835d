using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Validation.Event;
using JaldeMex.Omega.UI.Validation.Helpers;
using JaldeMex.Omega.UI.Validation.Model;
using JaldeMex.Omega.UI.Validation.Resources;

namespace JaldeMex.Omega.UI.Validation.Tools.ScanBusMessages
{
    /// <summary>
    /// The bus monitor: the telegrams seen on the bus, their senders matched with the project's devices.
    /// Opened from the wizard, it sends the senders seen so far after each telegram.
    /// </summary>
    public class ScanBusMessagesViewModel : NotifyPropertyChangedBase
    {
        private readonly BusMonitor monitor = new BusMonitor();
        private string status;
        private ICommand startScanCommand;
        private ICommand stopScanCommand;
        private ICommand cleanListCommand;

        public ScanBusMessagesViewModel()
        {
            monitor.MessageReceived += OnMessage;
        }

        public ObservableCollection<BusMessage> Messages { get; } = new ObservableCollection<BusMessage>();

        public bool OpenedFromWizard { get; set; }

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
            get { return startScanCommand ?? (startScanCommand = new DelegateCommand(StartScanBusWork, StartScanCanExecute)); }
        }

        public ICommand StopScanCommand
        {
            get { return stopScanCommand ?? (stopScanCommand = new DelegateCommand(StopScanBusWork, () => monitor.IsListening)); }
        }

        public ICommand CleanListCommand
        {
            get { return cleanListCommand ?? (cleanListCommand = new DelegateCommand(Messages.Clear)); }
        }

        public bool StartScanCanExecute()
        {
            return !monitor.IsListening;
        }

        public void StartScanBusWork()
        {
            Messages.Clear();
            monitor.Start();
            Status = monitor.IsListening ? Resources_Validation.txtDetectionRunning : Resources_Validation.errMsgError;
        }

        public void StopScanBusWork()
        {
            monitor.Stop();
            Status = Resources_Validation.txtDetectionStopped;
        }

        private void OnMessage(BusMessage message)
        {
            message.Device = BusHelper.ToBusDevice(ProjectManagerService.CurrentProject.Installation, message.Source, DiagnosticToolType.BusMonitoring);
            Messages.Add(message);
            if (OpenedFromWizard)
            {
                var senders = Messages.GroupBy(m => m.Source).Select(g => (object)g.First().Device).ToList();
                EventAggregator.Instance.Publish(new ToolResultEventMessage { Results = senders });
            }
        }
    }
}
