using System;
using System.Linq;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.Services.KnxTopology.Models;
using JaldeMex.Omega.UI.Panels.ActuatorParameters;
using JaldeMex.Omega.UI.Panels.KnxTopology;
using JaldeMex.Omega.UI.Panels.Resources;
using Omega.Tests.Controls;
using Omega.Tests.Topology;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;
using Xunit;

namespace Omega.Tests.Panels
{
    /// <summary>
    /// Parameters of the actuators and additional devices, and the individual address edit of the KNX topology view.
    /// Applying a product preset or a parameter change goes through ProductParameterHelper.CheckThenCommit, whose link
    /// warning is a WPF dialog: not run here; nor KnxTopologyViewModel / ControllerViewModel, whose constructors reach WPF dialogs.
    /// </summary>
    public class ParameterAndAddressTests : IDisposable
    {
        private readonly TopologyProject project = new TopologyProject();

        public void Dispose()
        {
            project.Dispose();
        }

        [Fact]
        public void ActuatorAndAdditionalDeviceParameters_ShowPresetsAndSections()
        {
            TestLibrary.EnsureLoaded();
            var device = project.AddDevice("C-PARAM", "Thermostat");

            var actuator = new ActuatorParameterViewModel(device);
            Assert.Equal(new[] { "comfort", "eco" }, actuator.Preset.PossibleItems.Select(i => i.Value));
            Assert.Equal("comfort", actuator.Preset.SelectedItem.Value);
            Assert.Equal(new[] { "delay", "mode", "led" }, actuator.ProductParams.Select(p => p.BusParamLoad.Definition.Id));
            Assert.True(actuator.PresetSelectionChanged.CanExecute(null));

            var additional = new AdditionnalDeviceParametersViewModel(new KnxDevice("Thermostat", KnxDeviceType.Device, device));
            var parameters = additional.SelectedAdvancedParameter;
            Assert.Equal(new[] { "Display", "General" }, parameters.Sections.Select(s => s.Name));
            Assert.Same(parameters.Sections[0], parameters.SelectedSection);
            Assert.Equal(new[] { "delay", "mode" }, parameters.Sections[1].Parameters.Select(p => p.BusParamLoad.Definition.Id));
            Assert.Equal("comfort", parameters.Preset.SelectedItem.Value);
            Assert.False(additional.ParamSelectionChanged.CanExecute(null));
        }

        [Fact]
        public void IndividualAddressEdit_RefusesATakenOrInvalidAddress()
        {
            var first = project.AddDevice("MTN649204", "Switch");
            var second = project.AddDevice("MTN649350", "Dimmer");
            SModeDeviceDesigner.UpdateIA(first, 5);
            SModeDeviceDesigner.UpdateIA(second, 6);

            var vm = new DevicePhysicalAddressViewModel(new KnxDevice("Dimmer", KnxDeviceType.Actuator, second));
            Assert.Equal(new[] { "0", "0", "6" }, new[] { vm.Area, vm.Line, vm.Address });

            foreach (var refused in new[] { ("5", Resources_Panel.txtErrorPhysicalAddress), ("256", Resources_Panel.txtErrorPhysicalAddressRange),
                                            ("a", Resources_Panel.txtErrorPhysicalAddressNotNumber), (" ", Resources_Panel.txtErrorNotEmpty) })
            {
                vm.Address = refused.Item1;
                Assert.Equal(refused.Item2, vm["Address"]);
                Assert.False(vm.IsValid);
                Assert.False(vm.Ok.CanExecute(null));
            }

            vm.Address = "7";
            Assert.Null(vm["Address"]);
            Assert.True(vm.Ok.CanExecute(null));
            var closed = false;
            vm.CloseModal = () => closed = true;
            vm.Ok.Execute(null);
            Assert.True(closed);
            Assert.Equal(DialogResult.Ok, vm.ButtonResult);
        }
    }
}
