using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using NLog;
using JaldeMex.Omega.Services.Standalone.NetworkInterfaces;
using Welsaria.Omega.Core.Design;

namespace JaldeMex.Omega.UI.Commissioning.Network
{
    /// <summary>
    /// The KNX bus interface used to commission: the one selected, or the only one found on the network.
    /// </summary>
    public static class InterfaceHelper
    {
        // KNXnet/IP search (KNX standard 03.08.02): request and response service types, system multicast endpoint
        private const ushort SearchRequest = 0x0201;
        private const ushort SearchResponse = 0x0202;
        private const int KnxPort = 3671;
        /// <summary>The setting (appSettings or environment) naming the multicast group, by default the KNX system group</summary>
        public const string KnxMulticastSetting = "KnxMulticastAddress";

        public static IPAddress KnxMulticastGroup => IPAddress.Parse(ConfigurationManager.AppSettings[KnxMulticastSetting]
            ?? Environment.GetEnvironmentVariable(KnxMulticastSetting) ?? "224.0.23.12");
        private const int SearchTimeoutMs = 2000;

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public static DisplayConnectionInterface SelectedInterface { get; set; }

        /// <summary>
        /// The interface found when it is the only one; null otherwise (the user selects it).
        /// </summary>
        public static DisplayConnectionInterface SelectInterface()
        {
            var interfaces = GetInterfaces();
            return interfaces.Count == 1 ? interfaces[0] : null;
        }

        /// <summary>
        /// The KNXnet/IP interfaces that answer a search on every IPv4 network of this computer.
        /// </summary>
        public static List<DisplayConnectionInterface> GetInterfaces()
        {
            var found = new List<DisplayConnectionInterface>();
            var locals = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address).Where(a => a.AddressFamily == AddressFamily.InterNetwork);
            foreach (var local in locals)
            {
                try
                {
                    using (var udp = new UdpClient(new IPEndPoint(local, 0)))
                    {
                        var endPoint = (IPEndPoint)udp.Client.LocalEndPoint;
                        var request = new List<byte> { 0x06, 0x10, SearchRequest >> 8, SearchRequest & 0xFF, 0x00, 0x0E, 0x08, 0x01 };
                        request.AddRange(endPoint.Address.GetAddressBytes());
                        request.Add((byte)(endPoint.Port >> 8));
                        request.Add((byte)endPoint.Port);
                        udp.Send(request.ToArray(), request.Count, new IPEndPoint(KnxMulticastGroup, KnxPort));
                        var end = DateTime.Now.AddMilliseconds(SearchTimeoutMs);
                        while (DateTime.Now < end)
                        {
                            var receive = udp.ReceiveAsync();
                            if (!receive.Wait(end - DateTime.Now))
                            {
                                break;
                            }
                            var found1 = Parse(receive.Result.Buffer);
                            if (found1 != null && found.All(f => !f.IpAddress.Equals(found1.IpAddress)))
                            {
                                found.Add(found1);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.Warn("KNXnet/IP search from " + local + " failed: " + e.Message);
                }
            }
            return found;
        }

        // Search response: header (6), control endpoint HPAI (8), device information DIB (54)
        private static DisplayConnectionInterface Parse(byte[] data)
        {
            if (data.Length < 68 || (data[2] << 8 | data[3]) != SearchResponse)
            {
                return null;
            }
            int ia = data[18] << 8 | data[19];
            return new DisplayConnectionInterface
            {
                Type = DisplayConnectionInterface.Ethernet,
                IpAddress = new IPAddress(data.Skip(8).Take(4).ToArray()),
                IpPort = (ushort)(data[12] << 8 | data[13]),
                Address = LineDesigner.AddressToString(ia >> 8) + "." + (ia & 0xFF),
                MacAddress = new PhysicalAddress(data.Skip(32).Take(6).ToArray()),
                Name = Encoding.ASCII.GetString(data, 38, 30).TrimEnd('\0')
            };
        }
    }
}
