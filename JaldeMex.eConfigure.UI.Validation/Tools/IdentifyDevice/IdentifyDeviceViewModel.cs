using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Validation.Model;

namespace JaldeMex.Omega.UI.Validation.Tools.IdentifyDevice
{
    /// <summary>
    /// The identify-device tool and its three ways: programming button, individual address, bus messages.
    /// </summary>
    public class IdentifyDeviceViewModel : NotifyPropertyChangedBase
    {
        private object selectedViewModel;
        private ICommand selectToolCommand;

        public ProgModeIdentificationViewModel ProgModeIdentificationViewModel { get; } = new ProgModeIdentificationViewModel();
        public IndividualAddressCheckViewModel IndividualAddressCheckViewModel { get; } = new IndividualAddressCheckViewModel();
        public BusMessagesIdentificationViewModel BusMessagesIdentificationViewModel { get; } = new BusMessagesIdentificationViewModel();

        /// <summary>
        /// The way chosen (null: none yet)
        /// </summary>
        public object SelectedViewModel
        {
            get { return selectedViewModel; }
            set
            {
                selectedViewModel = value;
                OnPropertyChanged(nameof(SelectedViewModel));
            }
        }

        public ICommand SelectToolCommand
        {
            get { return selectToolCommand ?? (selectToolCommand = new DelegateCommand<DiagnosticToolType>(tool => OpenTool(tool))); }
        }

        public void OpenTool(DiagnosticToolType tool, bool fromWizard = false)
        {
            IdentificationViewModel identification = null;
            switch (tool)
            {
                case DiagnosticToolType.IdentificationLine:
                    identification = ProgModeIdentificationViewModel;
                    break;
                case DiagnosticToolType.IdentificationIndividual:
                    identification = IndividualAddressCheckViewModel;
                    break;
                case DiagnosticToolType.IdentificationBus:
                    identification = BusMessagesIdentificationViewModel;
                    break;
            }
            if (identification != null)
            {
                identification.FromWizard = fromWizard;
            }
            SelectedViewModel = identification;
        }
    }
}
