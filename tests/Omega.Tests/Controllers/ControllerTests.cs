using System.Linq;
using IO.Swagger.Model;
using JaldeMex.Omega.Services.Controllers;
using Xunit;

namespace Omega.Tests.Controllers
{
    /// <summary>
    /// Controller settings. The Controller class itself holds a WPF image (ImageSource field, product image loaded on every
    /// add and load), so Mono can't load it: these tests take the settings and the user accounts it is made of.
    /// </summary>
    public class ControllerTests
    {
        [Fact]
        public void ABadUserAccountIsRefusedUntilMended()
        {
            var account = new UserAccount("secret1", "x");

            Assert.NotEmpty(account["UserName"]);
            account.UserName = "john doe!";
            Assert.NotEmpty(account["UserName"]);
            account.UserName = "john_doe-2";
            Assert.Empty(account["UserName"]);

            account.Password = "12345";
            Assert.NotEmpty(account["Password"]);
            account.Password = "123456";
            Assert.Empty(account["Password"]);
            account.RepeatPassword = "654321";
            Assert.NotEmpty(account["RepeatPassword"]);
            Assert.Equal(new[] { "RepeatPassword" }, account.Messages.Keys);

            account.RepeatPassword = "123456";
            Assert.Empty(account["RepeatPassword"]);
            Assert.Empty(account.Messages);
        }

        [Fact]
        public void TheChoicesOfferedAreOfTheTypeTheSettingsHoldAndSend()
        {
            Assert.Contains(new DateTimeConfiguration().Zone, DateTimeConfiguration.GetAllZones());
            Assert.Equal(System.Enum.GetValues(typeof(DeviceDateTime.TimezoneEnum)).Length, DateTimeConfiguration.GetAllZones().Count());
            Assert.Contains(new ModbusConfiguration().Parity, ModbusConfiguration.GetAllParities());
            Assert.Contains(new EthernetConfiguration().Protocol, EthernetConfiguration.GetAllProtocols());
            // 006 sends the duplex mode cast to the controller's enum
            Assert.Equal(ModbusRtuSettings.DuplexEnum.Full, (ModbusRtuSettings.DuplexEnum)ModbusDuplex.Full);
        }
    }
}
