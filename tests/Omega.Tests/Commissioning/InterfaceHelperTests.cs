using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using JaldeMex.Omega.UI.Commissioning.Network;
using Xunit;

namespace Omega.Tests.Commissioning
{
    /// <summary>
    /// The bus interface the KNX download goes through, as CommissioningViewModel selects it (InterfaceHelper.SelectInterface)
    /// and gives it the commissioning address (FalconHelper). The KNXnet/IP search goes to the multicast setting, here a
    /// KNX IP interface stand-in on 127.0.0.1 that answers with its search response.
    /// </summary>
    public class InterfaceHelperTests : IDisposable
    {
        private readonly UdpClient knxInterface = new UdpClient(new IPEndPoint(IPAddress.Loopback, 3671));
        private readonly Task answering;

        public InterfaceHelperTests()
        {
            Environment.SetEnvironmentVariable(InterfaceHelper.KnxMulticastSetting, "127.0.0.1");
            answering = Task.Run(async () =>
            {
                while (true)
                {
                    var request = (await knxInterface.ReceiveAsync()).Buffer;
                    if (request[2] != 0x02 || request[3] != 0x01) continue;
                    // header, control endpoint 10.1.2.3:3671, device DIB: address 1.1.250, MAC, name
                    var response = new byte[68];
                    new byte[] { 0x06, 0x10, 0x02, 0x02, 0x00, 0x44, 0x08, 0x01, 10, 1, 2, 3, 0x0E, 0x57, 0x36, 0x01, 0x02, 0x00, 0x11, 0xFA }.CopyTo(response, 0);
                    new byte[] { 0x00, 0x0E, 0x8C, 0x00, 0x00, 0x01 }.CopyTo(response, 32);
                    System.Text.Encoding.ASCII.GetBytes("IP Interface").CopyTo(response, 38);
                    var replyTo = new IPEndPoint(new IPAddress(request.Skip(8).Take(4).ToArray()), request[12] << 8 | request[13]);
                    await knxInterface.SendAsync(response, response.Length, replyTo);
                }
            });
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(InterfaceHelper.KnxMulticastSetting, null);
            knxInterface.Close();
            // the port is free for the bus monitor tests once the pending receive has ended
            Assert.Throws<AggregateException>(() => answering.Wait(5000));
        }

        [Fact]
        public void TheOnlyInterfaceFoundIsSelectedAndGetsTheCommissioningAddress()
        {
            var found = InterfaceHelper.SelectInterface();

            Assert.NotNull(found);
            Assert.Equal(("IP Interface", "1.1.250", "10.1.2.3", 3671, "000E8C000001"),
                (found.Name, found.Address, found.IpAddress.ToString(), (int)found.IpPort, found.MacAddress.ToString()));
            Assert.True(FalconHelper.SetIndividualAddress(found));
            Assert.Equal(FalconHelper.InterfaceIndividualAddress, found.Address);
            Assert.False(FalconHelper.SetIndividualAddress(found)); // ETS needs no restart
        }
    }
}
