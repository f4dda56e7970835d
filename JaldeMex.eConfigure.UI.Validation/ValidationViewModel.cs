/*
 * Holds the validation screen's state. It creates three tool view models once and switches
 * SelectedViewModel among them, either through SelectToolCommand or through OpenToolEventMessage
 * received from the shared EventAggregator, which the wizard publishes. The chosen tool and the
 * project name are read from a per-installation blob in the constructor and written back in
 * Dispose, so Dispose must be called to keep the selection and to end the event subscription. A
 * modal dialog lets the user pick an interface, which is stored in the static
 * InterfaceHelper.SelectedInterface.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Services;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.ProjectManagement.UiState;
using JaldeMex.Omega.Services.Standalone;
using JaldeMex.Omega.Services.Standalone.NetworkInterfaces;
using JaldeMex.Omega.UI.Commissioning.Network;
using JaldeMex.Omega.UI.Validation.Event;
using JaldeMex.Omega.UI.Validation.Model;
using JaldeMex.Omega.UI.Validation.Resources;
using JaldeMex.Omega.UI.Validation.Tools.IdentifyDevice;
using JaldeMex.Omega.UI.Validation.Tools.ScanBusDevices;
using JaldeMex.Omega.UI.Validation.Tools.ScanBusMessages;
using JaldeMex.Omega.UI.Validation.Wizard;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Validation
{
    class ValidationViewModel : NotifyPropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Captured once in the constructor, so both the blob read and the blob write use this
        /// installation.
        /// </summary>
        private readonly Installation installation;
        /// <summary>
        /// Kept so Dispose can unsubscribe and the aggregator stops delivering messages to OpenTool
        /// on this instance.
        /// </summary>
        private readonly Subscription<OpenToolEventMessage> toolSelectionToken;
        private object selectedViewModel;
        /// <summary>
        /// Holds the project name read from the blob, or the current project's name when nothing
        /// was saved; SaveDataToBlob writes only while this matches the current project.
        /// </summary>
        private string projectName;
        /// <summary>
        /// Each tool view model is created once and reused, so switching tools only changes which
        /// instance is selected, and each keeps its own state across switches.
        /// </summary>
        private readonly ScanBusDevicesViewModel scanBusDevicesViewModel;
        private readonly IdentifyDeviceViewModel identifyDeviceViewModel;
        private readonly ScanBusMessagesViewModel scanBusMessagesViewModel;
        private WizardControlViewModel wizardControlViewModel;
        private ICommand selectToolCommand;
        private ICommand selectInterface;

        public object SelectedViewModel
        {
            get { return selectedViewModel; }
            set
            {
                selectedViewModel = value;
                // The notification lets bound views swap the displayed tool.
                OnPropertyChanged(nameof(SelectedViewModel));
            }
        }

        public ICommand SelectToolCommand
        {
            get
            {
                // Created on first access; the command parameter must be a DiagnosticToolType.
                return selectToolCommand ??
                       (selectToolCommand =
                           new DelegateCommand<DiagnosticToolType>(SelectedToolExecute));
            }
        }

        public WizardControlViewModel WizardControlViewModel
        {
            get { return wizardControlViewModel; }
            set
            {
                wizardControlViewModel = value;
                OnPropertyChanged(nameof(WizardControlViewModel));
            }
        }

        #region InterfaceModal

        //Select Interface Command
        public ICommand SelectInterface
        {
            get { return selectInterface ?? (selectInterface = new DelegateCommand(SelectInterfaceExecute)); }
        }

        void SelectInterfaceExecute()
        {
            ShowInterfaceSelectionModal();
        }

        void ShowInterfaceSelectionModal()
        {
            var interfaceModal = new InterfaceModal();

            // The dialog is owned by the main window and has no standard buttons, so it can only
            // be closed through the view model's OnButtonClicked event.
            ModalDialogWindow modal = new ModalDialogWindow(Application.Current.MainWindow, interfaceModal, true, Resources_Validation.titleSelectInterface, DialogButtons.None,
                DialogIcon.None);

            // This must be wired before ShowDialog, which blocks until OnRequestClose closes the
            // window.
            interfaceModal.interfaceModalViewModel.OnButtonClicked += modal.OnRequestClose;
            modal.ShowDialog();

            // Only a Yes result replaces the shared selected interface; any other result keeps the
            // previous one.
            if (interfaceModal.interfaceModalViewModel.DialogResult == DialogButtonResult.Yes)
            {
                InterfaceHelper.SelectedInterface = interfaceModal.interfaceModalViewModel.SelectedInterface;
            }
        }
        #endregion

        public void Dispose()
        {
            // Saving comes first because GetEnumFromViewModel reads the current selection.
            SaveDataToBlob();
            EventAggregator.Instance.UnSubscribe(toolSelectionToken);
        }

        public ValidationViewModel()
        {
            // A current project must exist when this view model is built.
            installation = ProjectManagerService.CurrentProject.Installation;
            toolSelectionToken =
                EventAggregator.Instance.Subscribe<OpenToolEventMessage>(OpenTool);

            scanBusDevicesViewModel = new ScanBusDevicesViewModel();
            identifyDeviceViewModel = new IdentifyDeviceViewModel();
            scanBusMessagesViewModel = new ScanBusMessagesViewModel();

            // RetrieveDataFromBlob runs last because it needs installation and all three tool view
            // models already assigned.
            WizardControlViewModel = new WizardControlViewModel();
            RetrieveDataFromBlob();
        }

        /// <summary>
        /// Maps the current selection back to an enum value for saving, and later checks override
        /// earlier ones. For example, an IdentifyDeviceViewModel whose SelectedViewModel is an
        /// IndividualAddressCheckViewModel gives IdentificationIndividual, the same view model with
        /// no known sub view gives Identification, and a null selection gives None.
        /// </summary>
        private DiagnosticToolType GetEnumFromViewModel()
        {
            var type = DiagnosticToolType.None;
            if (selectedViewModel is ScanBusMessagesViewModel)
            {
                type = DiagnosticToolType.BusMonitoring;
            }
            if (selectedViewModel is ScanBusDevicesViewModel)
            {
                type = DiagnosticToolType.ScanLine;
            }
            if (selectedViewModel is IdentifyDeviceViewModel identifyViewModel)
            {
                type = DiagnosticToolType.Identification;
                if (identifyViewModel.SelectedViewModel is BusMessagesIdentificationViewModel)
                {
                    type = DiagnosticToolType.IdentificationBus;
                }
                if (identifyViewModel.SelectedViewModel is IndividualAddressCheckViewModel)
                {
                    type = DiagnosticToolType.IdentificationIndividual;
                }
                if (identifyViewModel.SelectedViewModel is ProgModeIdentificationViewModel)
                {
                    type = DiagnosticToolType.IdentificationLine;
                }

            }
            return type;
        }

        private void RetrieveDataFromBlob()
        {
            var savedData = ProjectManagerService.GetBlob<ValidationDto>(installation, BlobIdentifiers.GetValidationSelectedToolBlobId());
            // With no saved blob, the current project's name is recorded so the first Dispose will
            // save, and no tool is selected.
            if (savedData == null)
            {
                projectName = ProjectManagerService.CurrentProject.Project.ProjectName;
                return;
            }

            var data = (ValidationDto)savedData;
            projectName = data.ProjectName;
            // All four identification values select the identification tool and pass the exact
            // value on to OpenTool, which restores the sub-tool; a value not listed here throws.
            switch (data.Tool)
            {
                case DiagnosticToolType.ScanLine:
                    SelectedViewModel = scanBusDevicesViewModel;
                    break;
                case DiagnosticToolType.Identification:
                case DiagnosticToolType.IdentificationLine:
                case DiagnosticToolType.IdentificationIndividual:
                case DiagnosticToolType.IdentificationBus:
                    SelectedViewModel = identifyDeviceViewModel;
                    identifyDeviceViewModel.OpenTool(data.Tool);
                    break;
                case DiagnosticToolType.BusMonitoring:
                    SelectedViewModel = scanBusMessagesViewModel;
                    break;
                case DiagnosticToolType.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SaveDataToBlob()
        {
            // A blob that names another project is neither overwritten nor refreshed by this
            // instance. For example, if the blob held "A" and the current project is "B",
            // projectName stays "A" and nothing is written.
            if (projectName != ProjectManagerService.CurrentProject.Project.ProjectName)
            {
                return;
            }
            var toSave = new ValidationDto()
            {
                ProjectName = ProjectManagerService.CurrentProject.Project.ProjectName,
                Tool = GetEnumFromViewModel()
            };

            ProjectManagerService.SaveBlob(installation, BlobIdentifiers.GetValidationSelectedToolBlobId(), toSave);
        }

        private void SelectedToolExecute(DiagnosticToolType tool)
        {
            SelectTool(tool);
        }

        /// <summary>
        /// fromWizard is passed to the identification sub-tools and to the bus monitor; the command
        /// path leaves it false. Plain Identification clears the sub-view so that no sub-tool is
        /// open.
        /// </summary>
        private void SelectTool(DiagnosticToolType tool, bool fromWizard = false)
        {
            switch (tool)
            {
                case DiagnosticToolType.None:
                    SelectedViewModel = null;
                    break;
                case DiagnosticToolType.ScanLine:
                    SelectedViewModel = scanBusDevicesViewModel;
                    break;
                case DiagnosticToolType.Identification:
                    SelectedViewModel = identifyDeviceViewModel;
                    identifyDeviceViewModel.SelectedViewModel = null;
                    break;
                case DiagnosticToolType.IdentificationLine:
                    SelectedViewModel = identifyDeviceViewModel;
                    identifyDeviceViewModel.OpenTool(tool, fromWizard);
                    break;
                case DiagnosticToolType.IdentificationIndividual:
                    SelectedViewModel = identifyDeviceViewModel;
                    identifyDeviceViewModel.OpenTool(tool, fromWizard);
                    break;
                case DiagnosticToolType.IdentificationBus:
                    SelectedViewModel = identifyDeviceViewModel;
                    identifyDeviceViewModel.OpenTool(tool, fromWizard);
                    break;
                case DiagnosticToolType.BusMonitoring:
                    // The flag is set before the switch, so it is already in place when
                    // SelectedViewModel changes.
                    scanBusMessagesViewModel.OpenedFromWizard = fromWizard;
                    SelectedViewModel = scanBusMessagesViewModel;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Handles messages from the wizard. The tool is selected with fromWizard true, and the
        /// opened identification sub-tool is reset through CleanOnBack. A None message, sent by the
        /// wizard's Cancel, clears the selection.
        /// </summary>
        private void OpenTool(OpenToolEventMessage message)
        {
            SelectTool(message.Tool, true);

            if (message.Tool == DiagnosticToolType.IdentificationLine)
            {
                identifyDeviceViewModel.ProgModeIdentificationViewModel.CleanOnBack();
            }

            if (message.Tool == DiagnosticToolType.IdentificationBus)
            {
                identifyDeviceViewModel.BusMessagesIdentificationViewModel.CleanOnBack();
            }

            if (message.Tool == DiagnosticToolType.IdentificationIndividual)
            {
                identifyDeviceViewModel.IndividualAddressCheckViewModel.CleanOnBack();
            }

            // The bus scan starts on its own only when the wizard opened the monitor and
            // StartScanCanExecute allows it.
            if (message.Tool == DiagnosticToolType.BusMonitoring && scanBusMessagesViewModel.StartScanCanExecute())
            {
                scanBusMessagesViewModel.StartScanBusWork();
            }
        }
    }
}
