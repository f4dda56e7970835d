using System.Linq;
using Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Sdk.Project;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Ets;
using Welsaria.Omega.Core.Library.ParameterTypes;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Library.Products.SMode;
using Welsaria.Omega.Core.Library.Products.Tp1PowerSupply;
using Xunit;

namespace Omega.Tests.Ets
{
    [Collection("Ets")]
    public class EtsProductCreationTests
    {
        [Fact]
        public void TurnsAnEtsDeviceIntoAnOmegaProduct()
        {
            Device device = EtsTestProject.AddDevice(EtsTestProject.Create());

            Product product = EtsProductCreationHelper.CreateProduct(device);
            var parameters = EtsProductCreationHelper.GetParameters(device).ToList();
            var datapoints = EtsProductCreationHelper.GetDatapoints(device).ToList();

            Assert.Equal("SW-1_A0B1_12", product.Id);
            Assert.Equal(BusType.TP, product.BusType);
            Assert.Equal("Maker", product.References.Single().Manufacturer);
            var smode = (SModeProduct)product.Extension;
            Assert.Equal(EtsTestProject.H2P, smode.H2p);
            Assert.Equal("SW-1", smode.OrderNumber);
            Assert.Equal(10, ((SModeCatalogEntry)product.CatalogEntries.Single().Extension).Consumption);

            Assert.Equal(new[] { "M-0064_A-A0B1-12_P-1_R-1", "M-0064_A-A0B1-12_P-2_R-1" }, parameters.Select(p => p.Id));
            Assert.All(parameters, p => Assert.True(p.IsConfigurable));
            Assert.Equal(new[] { "0", "2" }, parameters[0].ParameterType.ListParameter.Items.Select(i => i.Value));
            Assert.Equal(new double[] { 0, 60 }, new[] { parameters[1].ParameterType.RangeParameter.Min, parameters[1].ParameterType.RangeParameter.Max });
            Assert.Equal("M-0064_A-A0B1-12_PT-Delay", parameters[1].ParameterType.ExternalId);

            EtsDatapoint datapoint = datapoints.Single();
            Assert.False(datapoint.IsOutput);
            Assert.Equal(1, datapoint.Size);
            Assert.Equal("1.001", datapoint.DPT);

            // a configurable parameter created on the product is mapped to its ETS parameter
            var parameter = product.CreateParameter(parameters[0]);
            Assert.Same(parameter, smode.Parameters.Single(m => m.Sid == parameters[0].Id).Parameter);
        }

        [Fact]
        public void ReadOnlyHiddenAndBidirectionalEtsItemsAreSorted()
        {
            Device device = EtsTestProject.AddDevice(EtsTestProject.Create());
            device.ParameterInstanceRefs[0].ParameterRef.Access = Access.Read;
            device.ParameterInstanceRefs[1].ParameterRef.Access = Access.None;
            device.ComObjectInstanceRefs[0].TransmitFlag = true;

            EtsParameter readOnly = EtsProductCreationHelper.GetParameters(device).Single();
            var datapoints = EtsProductCreationHelper.GetDatapoints(device).ToList();
            Product powerSupply = EtsProductCreationHelper.CreateProduct(device, true);

            Assert.False(readOnly.IsConfigurable);
            Assert.Equal(ParameterTypeType.LIST, readOnly.ParameterType.Type);
            Assert.Equal(new[] { true, false }, datapoints.Select(d => d.IsOutput));
            Assert.Equal(10, ((Tp1PowerSupplyProduct)powerSupply.Extension).Power);
        }

        [Fact]
        public void AnEtsParameterOfAnUnsupportedTypeIsNotConfigurable()
        {
            Device device = EtsTestProject.AddDevice(EtsTestProject.Create());
            device.ParameterInstanceRefs[1].ParameterRef.Parameter.ParameterType = new Knx.Ets.Sdk.Product.ParameterTypeTime { Id = "M-0064_A-A0B1-12_PT-Time", Name = "Time" };
            Product product = EtsProductCreationHelper.CreateProduct(device);
            var parameters = EtsProductCreationHelper.GetParameters(device).ToList();
            var channel = product.CreateChannel(EtsProductCreationHelper.CreateChannelType("out", FunctionDirection.Output), "Output");

            Assert.Equal(EtsProductCreationHelper.MappingCompatibility.NotConfigurable, channel.CanMapParameter(parameters[1], product.CreateParameter(parameters[0])));
        }
    }
}
