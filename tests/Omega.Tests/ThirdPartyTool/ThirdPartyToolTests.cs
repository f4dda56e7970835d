using System.Collections.Generic;
using System.Linq;
using JaldeMex.Omega.UI.ThirdPartyTool.ChannelCreation;
using JaldeMex.Omega.UI.ThirdPartyTool.Models;
using JaldeMex.Omega.UI.ThirdPartyTool.Resources;
using Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Sdk.Project;
using Newtonsoft.Json;
using Omega.Tests.Ets;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Ets;
using Welsaria.Omega.Core.Library.Products;
using Xunit;
using Channel = JaldeMex.Omega.UI.ThirdPartyTool.Models.Channel;

namespace Omega.Tests.ThirdPartyTool
{
    /// <summary>
    /// The user-defined device tool (002) as far as it runs under Mono. ThirdPartyDevice holds WPF BitmapImage properties, and
    /// Mono can't load a class holding one (nor a class holding a ThirdPartyDevice): the tool's view models (device, channels,
    /// parameters, main window with test and commit), the modeler and reopening a device don't run here. What runs: the
    /// channels' rules and the channels as the device file saves and reopens them.
    /// </summary>
    public class ThirdPartyToolTests
    {
        private static readonly string catalogFolder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Catalog", "Devices");

        [Fact]
        public void AChannelNeedsALabelAndADirection()
        {
            var channel = new Channel(1, Mounting.DIN, false, 1, 2, 3) { Label = " " };

            Assert.Equal(Resources_ThirdPartyTool.txtValidationMessageLabel, channel["Label"]);
            Assert.Equal(Resources_ThirdPartyTool.txtOneDirection, channel["Direction"]);
            Assert.False(channel.IsValid());

            channel.Label = "Relay";
            channel.Direction = DirectionEnum.Output;
            Assert.Equal(string.Empty, channel["Label"] + channel["Direction"]);
            Assert.True(channel.IsValid());
        }

        [Fact]
        public void SavedChannelsKeepTheirParametersAndDatapoints()
        {
            LibraryManager.Clear();
            LibraryManager.LoadDirectory(catalogFolder);
            Project project = EtsTestProject.Create();
            Device device = EtsTestProject.AddDevice(project);
            device.ParameterInstanceRefs[0].ParameterRef.Access = Access.Read; // shown only: may go to several channels
            EtsParameter shown = EtsProductCreationHelper.GetParameters(device).First();
            EtsDatapoint switching = EtsProductCreationHelper.GetDatapoints(device).Single();
            var channels = new List<Channel>();
            for (int nb = 1; nb <= 2; nb++)
            {
                var channel = new Channel(nb, Mounting.DIN, false, nb, 0, nb) { Label = "Out " + nb, Direction = DirectionEnum.Output };
                channel.Parameters.Add(new Parameter(shown) { BasicLabel = "Mode " + nb, IsBasic = true, Order = 1 });
                channel.DataPoints.Add(new DataPoint(switching) { ConnectionCode = LibraryManager.ConnectionCodes.First(c => c.Size == switching.Size) });
                channels.Add(channel);
            }

            string json = JsonConvert.SerializeObject(channels.Select(c => new ChannelDto(c)).ToList());
            var saved = JsonConvert.DeserializeObject<List<ChannelDto>>(json).Select(c => c.DtoToObject()).ToList();

            Assert.NotNull(shown.ParameterType);
            Assert.All(saved, c => Assert.Equal("dummy", c.Parameters.Single().EtsParameter.ParameterType.Id));
            Assert.Equal(new[] { "Mode 1", "Mode 2" }, saved.Select(c => c.Parameters.Single().BasicLabel));
            Assert.Equal(new[] { (0, 1), (0, 2) }, saved.Select(c => (c.Row, c.Col)));
            Assert.All(saved, c => Assert.Equal("SW", c.DataPoints.Single().ConnectionCode.Abbrev));
        }
    }
}
