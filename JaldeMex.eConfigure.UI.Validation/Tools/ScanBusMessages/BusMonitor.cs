using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using JaldeMex.Omega.UI.Commissioning.Network;
using NLog;
using Welsaria.Omega.Core.Design;

namespace JaldeMex.Omega.UI.Validation.Tools.ScanBusMessages
{
    /// <summary>
    /// Listens to the telegrams of the bus that KNX IP routers and interfaces forward on the network
    /// (KNXnet/IP routing indications, standard 03.08.05, on UDP port 3671 and the KNX system multicast group).
    /// The telegrams are raised on the thread (synchronization context) that created the monitor.
    /// </summary>
    public class BusMonitor
    {
        private const ushort RoutingIndication = 0x0530;
        private const byte LDataInd = 0x29;
        private const int KnxPort = 3671;
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private UdpClient client;

        public event Action<BusMessage> MessageReceived;

        public bool IsListening => client != null;

        /// <summary>
        /// Starts listening (not listening afterwards when the port can't be had)
        /// </summary>
        public void Start()
        {
            var udp = new UdpClient();
            udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            try
            {
                udp.Client.Bind(new IPEndPoint(IPAddress.Any, KnxPort));
            }
            catch (SocketException e)
            {
                logger.Error(e, "The bus monitor can't listen on port {0}", KnxPort);
                udp.Close();
                return;
            }
            try
            {
                udp.JoinMulticastGroup(InterfaceHelper.KnxMulticastGroup);
            }
            catch (Exception e) when (e is SocketException || e is ArgumentException)
            {
                logger.Warn("No KNX multicast on this network: " + e.Message);
            }
            client = udp;
            Task.Run(() => ReceiveAsync(udp));
        }

        public void Stop()
        {
            client?.Close();
            client = null;
        }

        private async Task ReceiveAsync(UdpClient udp)
        {
            try
            {
                while (true)
                {
                    var message = Parse((await udp.ReceiveAsync()).Buffer);
                    if (message != null && context != null)
                    {
                        context.Post(_ => MessageReceived?.Invoke(message), null);
                    }
                    else if (message != null)
                    {
                        MessageReceived?.Invoke(message);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // stopped
            }
            catch (SocketException e)
            {
                logger.Warn("Bus monitor stopped: " + e.Message);
            }
        }

        /// <summary>
        /// The telegram of a routing indication (cEMI L_Data.ind), null for any other frame
        /// </summary>
        public static BusMessage Parse(byte[] data)
        {
            if (data.Length < 8 || (data[2] << 8 | data[3]) != RoutingIndication || data[6] != LDataInd)
            {
                return null;
            }
            int frame = 8 + data[7];
            if (data.Length < frame + 8)
            {
                return null;
            }
            byte control1 = data[frame], control2 = data[frame + 1];
            int source = data[frame + 2] << 8 | data[frame + 3];
            int destination = data[frame + 4] << 8 | data[frame + 5];
            int apci = (data[frame + 7] & 0x03) << 2 | (data.Length > frame + 8 ? data[frame + 8] >> 6 : 0);
            return new BusMessage
            {
                Timestamp = DateTime.Now,
                Source = source,
                DestinationAddress = (control2 & 0x80) != 0
                    ? destination.GaToString()
                    : Helpers.BusHelper.AddressToString(destination),
                Priority = ((BusMessagePriority)((control1 >> 2) & 0x03)).ToString(),
                Service = apci == 0 ? "GroupValueRead" : apci == 1 ? "GroupValueResponse" : apci == 2 ? "GroupValueWrite" : "APCI " + apci
            };
        }

        private enum BusMessagePriority
        {
            System,
            Normal,
            Urgent,
            Low
        }
    }
}
