using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Controls.Parameters;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using Xunit;

namespace Omega.Tests.Controls
{
    [Collection("LibraryManager")]
    public class ProductParameterTests : IDisposable
    {
        private readonly string projectFile;
        private readonly BusDevice device;

        public ProductParameterTests()
        {
            TestLibrary.EnsureLoaded();
            projectFile = Path.Combine(Path.GetTempPath(), "omega-tests-controls-" + Path.GetRandomFileName() + ".opf");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "template.odb"), projectFile);
            DatabaseFactory.OpenCurrentDatabase(projectFile);

            var building = InstallationDesigner.CreateBuilding(InstallationDesigner.GetInstallation(), "Home", string.Empty);
            device = DomainDesigner.CreateBusDevice(building, LibraryManager.Catalog.Single(p => p.ProductId == "C-PARAM"), "Thermostat");
        }

        public void Dispose()
        {
            DatabaseFactory.CloseCurrentDatabase();
            File.Delete(projectFile);
        }

        // The sections of the product parameters as the design tab builds them (AdvancedDeviceParameterViewModel.UpdateProductParams).
        private List<ParameterSection> Sections(ActivationProcessor proc, bool isBasic = false)
        {
            var sections = new List<ParameterSection>();
            foreach (var section in device.Product.Sections)
            {
                var sectionParams = new ParameterSection(section.Id, LocalizationManager.Label(section), section);
                var parameters = device.GetParameters(true).Where(p => section.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                ProductParameterHelper.FillParams(parameters, sectionParams.Parameters, proc, false, false, isBasic);
                sections.Add(sectionParams);
            }

            sections.Sort();
            return sections;
        }

        [Fact]
        public void SectionsAndValuesFromTheParameters_ThenAPresetApplied()
        {
            var proc = new ActivationProcessor(device);
            var sections = Sections(proc);

            Assert.Equal(new[] { "Display", "General" }, sections.Select(s => s.Name));
            var general = sections[1].Parameters;
            Assert.Equal(new[] { "delay", "mode" }, general.Select(p => p.BusParamLoad.Definition.Id)); // by order, the hidden one left out

            var delay = Assert.IsType<TextInput>(general[0].InputParam);
            Assert.Equal("10", delay.Content);
            Assert.Equal(60, delay.Max);
            Assert.Equal("0..60 s", general[0].RangeAndType);

            var mode = Assert.IsType<ComboInput>(general[1].InputParam);
            Assert.Equal("Mode (Operating mode)", mode.Label);
            Assert.Equal(new[] { "Comfort", "Eco", "Off" }, mode.PossibleItems.Select(i => i.DisplayValue));
            Assert.Equal("0", mode.SelectedItem.Value);

            Assert.True(Assert.IsType<CheckInput>(sections[0].Parameters.Single().InputParam).IsChecked);

            // The preset combo: by order, the default one selected, the "_test" presets for the administrator only.
            var presets = ProductParameterHelper.InitPreset(null, device, false, false);
            Assert.Equal(new[] { "comfort", "eco" }, presets.PossibleItems.Select(i => i.Value));
            Assert.Equal("comfort", presets.SelectedItem.Value);
            Assert.Contains(ProductParameterHelper.InitPreset(null, device, false, true).PossibleItems, i => i.Value == "eco_test");

            // A channel preset applied (the product preset goes through CheckThenCommit, whose link warning is a WPF dialog: not run here).
            var function = device.GetFunction("out1");
            var channelPresets = ProductParameterHelper.InitChannelPreset(function, false, false);
            Assert.Equal(new[] { "plain", "delayed" }, channelPresets.PossibleItems.Select(i => i.Value));
            Assert.Equal("plain", channelPresets.SelectedItem.Value);

            ProductParameterHelper.UpdateChannelPreset("delayed", function, false, proc);

            Assert.Equal("delayed", function.PresetId);
            Assert.Equal("delayed", ProductParameterHelper.InitChannelPreset(function, false, false).SelectedItem.Value);
            var channelParams = new ObservableCollection<ProductParameters>();
            ProductParameterHelper.FillParams(function.GetParameters(true).ToList(), channelParams, new ActivationProcessor(device), false, true);
            Assert.True(channelParams.Single().IsChannelParam);
            Assert.Equal("5", ((TextInput)channelParams.Single().InputParam).Content);
        }

        [Fact]
        public void BasicMode_ShowsBasicItemsAndAdvancedWhenTheValueIsNotOne()
        {
            var proc = new ActivationProcessor(device);
            var mode = device.GetParameters(true).Single(p => p.Definition.Id == "mode");
            proc.GetProcessingParameter(mode).Value = "2";

            var general = Sections(proc, isBasic: true)[1].Parameters;

            Assert.Equal("Delay [0..60 s]", general[0].InputParam.Label);
            var combo = (ComboInput)general[1].InputParam;
            Assert.Equal("Operating mode", combo.Label);
            Assert.Equal(new[] { "Advanced parameters", "Comfort", "Eco" }, combo.PossibleItems.Select(i => i.DisplayValue));
            Assert.Same(combo.PossibleItems[0], combo.SelectedItem);
        }

        [Fact]
        public void ValueToCore_KeepsOnlyValuesInTheRange()
        {
            var delay = new ObservableCollection<ProductParameters>();
            ProductParameterHelper.FillParams(device.GetParameters(true).Where(p => p.Definition.Id == "delay").ToList(), delay, new ActivationProcessor(device), false, false);
            var text = (TextInput)delay.Single().InputParam;

            text.Content = "60";
            Assert.Equal("60", ProductParameterHelper.valueToCoreFromParam(delay.Single()));
            text.Content = "61";
            Assert.Equal(string.Empty, ProductParameterHelper.valueToCoreFromParam(delay.Single()));
            text.Content = "ten";
            Assert.Equal(string.Empty, ProductParameterHelper.valueToCoreFromParam(delay.Single()));
            Assert.NotNull(text["Content"]);

            text.Format = Welsaria.Omega.Core.Library.ParameterTypes.DataFormat.STRING;
            Assert.Equal("ten", ProductParameterHelper.valueToCoreFromParam(delay.Single()));

            // a checkbox gives "1" or "0"
            var led = new ObservableCollection<ProductParameters>();
            ProductParameterHelper.FillParams(device.GetParameters(true).Where(p => p.Definition.Id == "led").ToList(), led, new ActivationProcessor(device), false, false);
            Assert.Equal("1", ProductParameterHelper.valueToCoreFromParam(led.Single()));
            ((CheckInput)led.Single().InputParam).IsChecked = false;
            Assert.Equal("0", ProductParameterHelper.valueToCoreFromParam(led.Single()));
        }
    }
}
