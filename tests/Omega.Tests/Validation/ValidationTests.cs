using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Validation.Helpers;
using JaldeMex.Omega.UI.Validation.Model;
using JaldeMex.Omega.UI.Validation.Resources;
using JaldeMex.Omega.UI.Validation.Tools.IdentifyDevice;
using JaldeMex.Omega.UI.Validation.Tools.ScanBusDevices;
using JaldeMex.Omega.UI.Validation.Tools.ScanBusMessages;
using JaldeMex.Omega.UI.Validation.Wizard;
using JaldeMex.Omega.UI.Validation.Wizard.Model;
using Welsaria.Omega.Core.Model;
using Xunit;

namespace Omega.Tests.Validation
{
    /// <summary>
    /// The validation tab as ValidationView joins it (its view model is internal: reached by reflection): the tool chosen,
    /// the bus tools on the ETS stand-in's bus and the bus monitor, the links-issues wizard. Under Mono, the interface
    /// selection (SelectInterface: a WPF dialog) can't run; everything else here runs.
    /// </summary>
    public class ValidationTests
    {
        private sealed class Validation : IDisposable
        {
            private readonly object viewModel = Activator.CreateInstance(typeof(WizardControlViewModel).Assembly.GetType("JaldeMex.Omega.UI.Validation.ValidationViewModel"), true);

            public object SelectedViewModel => viewModel.GetType().GetProperty("SelectedViewModel").GetValue(viewModel);

            public WizardControlViewModel Wizard => (WizardControlViewModel)viewModel.GetType().GetProperty("WizardControlViewModel").GetValue(viewModel);

            public void SelectTool(DiagnosticToolType tool)
            {
                ((ICommand)viewModel.GetType().GetProperty("SelectToolCommand").GetValue(viewModel)).Execute(tool);
            }

            public void Dispose()
            {
                ((IDisposable)viewModel).Dispose();
            }
        }

        [Fact]
        public void TheChosenToolIsSavedWithTheProject()
        {
            using (new ValidationProject(false))
            {
                using (var validation = new Validation())
                {
                    Assert.Null(validation.SelectedViewModel);
                    validation.SelectTool(DiagnosticToolType.IdentificationLine);
                    validation.SelectTool(DiagnosticToolType.IdentificationBus);
                }
                using (var validation = new Validation())
                {
                    var identify = Assert.IsType<IdentifyDeviceViewModel>(validation.SelectedViewModel);
                    Assert.IsType<BusMessagesIdentificationViewModel>(identify.SelectedViewModel);
                    validation.SelectTool(DiagnosticToolType.ScanLine);
                }

                // a view model of another project (other name) does not save over this one
                ProjectManagerService.CurrentProject.Project.ProjectName += "-renamed";
                using (var validation = new Validation())
                {
                    Assert.IsType<ScanBusDevicesViewModel>(validation.SelectedViewModel);
                    validation.SelectTool(DiagnosticToolType.BusMonitoring);
                }
                using (var validation = new Validation())
                {
                    Assert.IsType<ScanBusDevicesViewModel>(validation.SelectedViewModel);
                }
            }
        }

        [Fact]
        public async Task TheScanListsTheDevicesAnsweringOnTheLineAgainstTheProject()
        {
            using (var project = new ValidationProject(false))
            {
                var scan = new ScanBusDevicesViewModel();
                Assert.Equal(new[] { "1.1" }, scan.Lines);
                scan.SelectedLine = "1.1";
                await scan.ScanAsync();

                Assert.Equal(Resources_Validation.txtScanResultOk, scan.Status);
                Assert.Equal(new[] { "1.1.7 Sensor", "1.1.8 Actuator" }, scan.FoundDevices.Select(d => d.Address + " " + d.Name));
                Assert.Equal(new[] { "1.1.9 Spare sensor" }, scan.MissingDevices.Select(d => d.Address + " " + d.Name));
                Assert.Equal(new[] { "1.1.20" }, scan.UnknownDevices.Select(d => d.Address));
                Assert.True(ServiceAccessor.TopologyDesigner.Topology.IsPhysicalDevicePresent((SModeDevice)project.Sensor.PhysicalDevice));

                project.Ets.Root.BusInterface = null;
                await scan.ScanAsync();
                Assert.Equal(Resources_Validation.txtScanResultError, scan.Status);
                Assert.Empty(scan.FoundDevices);
                Assert.Empty(scan.MissingDevices);
            }
        }

        [Fact]
        public async Task TheIndividualAddressCheckFindsTheDeviceAndSwitchesItsProgrammingMode()
        {
            using (new ValidationProject(false))
            {
                var check = new IndividualAddressCheckViewModel { Address = "1.1" };
                await check.CheckAsync();
                Assert.Equal(Resources_Validation.txtErrorAddressFormat, check.Status);

                check.Address = "1.1.9";
                await check.CheckAsync();
                Assert.Equal(Resources_Validation.txtIndividualAddNotFound, check.Status);
                Assert.Null(check.Device);

                check.Address = "1.1.8";
                await check.CheckAsync();
                Assert.Equal("Actuator", check.Device.Name);
                Assert.Equal(ProgrammingMode.Unknown, check.ProgrammingMode);
                await check.SetProgrammingModeAsync(true);
                Assert.Equal(ProgrammingMode.On, check.ProgrammingMode);
                await check.SetProgrammingModeAsync(false);
                Assert.Equal(ProgrammingMode.Off, check.ProgrammingMode);

                check.Address = "1.1.20";
                await check.CheckAsync();
                Assert.True(check.Device.IsUnknown);
                Assert.Equal(Resources_Validation.txtUnknownDeviceDescription, check.Status);
            }
        }

        [Fact]
        public void TheBusMonitorListsTheTelegramsWithTheirSender()
        {
            using (new ValidationProject(false))
            {
                var monitor = new ScanBusMessagesViewModel();
                Assert.True(monitor.StartScanCanExecute());
                monitor.StartScanBusWork();
                try
                {
                    Assert.False(monitor.StartScanCanExecute());
                    ValidationProject.SendTelegram(20);
                    ValidationProject.SendTelegram(7);
                    Assert.True(ValidationProject.WaitFor(() => monitor.Messages.Count == 2));
                    // the test's synchronization context may raise the two in either order
                    var message = monitor.Messages.Single(m => m.SourceAddress == "1.1.7");
                    Assert.Equal(new object[] { "1.1.7", "Sensor", "0/0/1", "GroupValueWrite", "Low" },
                        new object[] { message.SourceAddress, message.Device.Name, message.DestinationAddress, message.Service, message.Priority });
                    Assert.True(monitor.Messages.Single(m => m.SourceAddress == "1.1.20").Device.IsUnknown);
                }
                finally
                {
                    monitor.StopScanBusWork();
                }
                Assert.True(monitor.StartScanCanExecute());
            }
        }

        [Fact]
        public async Task TheWizardFindsTheActuatorSeenOnTheBusForLinkedDevices()
        {
            using (var project = new ValidationProject(true))
            using (var validation = new Validation())
            {
                var wizard = validation.Wizard;
                wizard.StartGuideCommand.Execute(null);
                Assert.Equal(Resources_Validation.scenarioLinksIssuesSelectToolHeader1, wizard.SelectedStep.Header);

                // source: the device in programming mode
                wizard.AnswerCommand.Execute(AnswerType.ProgTool);
                var identify = Assert.IsType<IdentifyDeviceViewModel>(validation.SelectedViewModel);
                var progMode = Assert.IsType<ProgModeIdentificationViewModel>(identify.SelectedViewModel);
                Assert.False(wizard.NextStepCommand.CanExecute(null));
                project.SetProgrammingMode(7, true);
                await progMode.SearchAsync();
                Assert.Equal(new[] { "1.1.7" }, progMode.Devices.Select(d => d.Address));
                wizard.NextStepCommand.Execute(null);
                project.SetProgrammingMode(7, false);

                // actuator: the device seen on the bus, once the noisy one is muted
                wizard.AnswerCommand.Execute(AnswerType.BusTool);
                var bus = Assert.IsType<BusMessagesIdentificationViewModel>(identify.SelectedViewModel);
                bus.StartDetection();
                try
                {
                    ValidationProject.SendTelegram(20);
                    Assert.True(ValidationProject.WaitFor(() => bus.DetectedDevices.Count == 1));
                    bus.IgnoreDeviceCommand.Execute(bus.DetectedDevices[0]);
                    ValidationProject.SendTelegram(20);
                    ValidationProject.SendTelegram(8);
                    Assert.True(ValidationProject.WaitFor(() => bus.DetectedDevices.Count == 1));
                }
                finally
                {
                    bus.StopDetection();
                }
                Assert.Equal(new[] { "1.1.20" }, bus.IgnoredDevices.Select(d => d.Address));
                wizard.NextStepCommand.Execute(null);

                // the two share a link: the bus monitor runs until the device sends
                Assert.Equal(Resources_Validation.scenarioLinksIssuesConnectedDevicesHeader, wizard.SelectedStep.Header);
                var monitor = Assert.IsType<ScanBusMessagesViewModel>(validation.SelectedViewModel);
                try
                {
                    ValidationProject.SendTelegram(8);
                    Assert.True(ValidationProject.WaitFor(() => wizard.SelectedStep.TemporaryList.Count == 1));
                }
                finally
                {
                    monitor.StopScanBusWork();
                }
                wizard.AnswerCommand.Execute(AnswerType.Triggered);
                Assert.Equal(Resources_Validation.scenarioLinksIssuesDiagnosisActuatorAction, wizard.SelectedStep.Action);
                Assert.Null(validation.SelectedViewModel);

                wizard.OkCommand.Execute(null);
                Assert.True(wizard.GuideStarted);
                Assert.Equal(Resources_Validation.scenarioLinksIssuesSelectToolHeader1, wizard.SelectedStep.Header);
            }
        }

        [Fact]
        public async Task TheWizardTellsWhatItCannotIdentifyAndWhenTheDevicesAreNotLinked()
        {
            using (var project = new ValidationProject(false))
            using (var validation = new Validation())
            {
                var wizard = validation.Wizard;
                wizard.StartGuideCommand.Execute(null);
                wizard.AnswerCommand.Execute(AnswerType.ProgTool);
                var progMode = (ProgModeIdentificationViewModel)((IdentifyDeviceViewModel)validation.SelectedViewModel).SelectedViewModel;

                await progMode.SearchAsync();
                Assert.Equal(Resources_Validation.txtNoDeviceInProgrammingMode, progMode.Status);
                Assert.Equal(Resources_Validation.scenarioLinksIssuesNoDeviceFound, wizard.SelectedStep.Result);
                project.SetProgrammingMode(7, true);
                project.SetProgrammingMode(20, true);
                await progMode.SearchAsync();
                Assert.Equal(string.Format(Resources_Validation.scenarioLinksIssuesToManyDevicesFound, 2), wizard.SelectedStep.Result);
                project.SetProgrammingMode(7, false);
                await progMode.SearchAsync();
                Assert.Equal(string.Format(Resources_Validation.scenarioLinksIssuesUnknownFound, "1.1.20"), wizard.SelectedStep.Result);
                Assert.False(wizard.NextStepCommand.CanExecute(null));
                project.SetProgrammingMode(20, false);
                project.SetProgrammingMode(7, true);
                await progMode.SearchAsync();
                wizard.NextStepCommand.Execute(null);

                wizard.AnswerCommand.Execute(AnswerType.ProgTool);
                project.SetProgrammingMode(7, false);
                project.SetProgrammingMode(8, true);
                await progMode.SearchAsync();
                wizard.NextStepCommand.Execute(null);

                Assert.Equal(Resources_Validation.scenarioLinksIssuesNotConnectedAction, wizard.SelectedStep.Action);
                wizard.CancelCommand.Execute(null);
                Assert.False(wizard.GuideStarted);
            }
        }
    }
}
