/*
 * Holds editable Ethernet settings for a controller as bindable properties: protocol, IP address,
 * network mask, gateway and two DNS servers. Each setter stores the new value and raises a change
 * notification through the base class only when it differs, so bound views are not refreshed for
 * unchanged values. Addresses are plain strings with preset defaults and are not validated here.
 * GetAllProtocols lists every EthernetProtocol value for callers that offer a choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.Services.Controllers
{
	public class EthernetConfiguration : NotifyPropertyChangedBase
	{
		private string ipAddress = "192.168.0.10";
		private string networkMask = "255.255.255.0";
		private string gatewayIP = "192.168.0.254";
		private string dns1 = "8.8.8.8";
		private string dns2 = "8.8.4.4";

		/// <summary>
		/// No initializer, so the protocol starts at the enum's default value.
		/// </summary>
		private EthernetProtocol protocol;

		public EthernetProtocol Protocol
		{
			get { return protocol; }
			set
			{
				if (protocol != value)
				{
					protocol = value;
					OnPropertyChanged(nameof(Protocol));
				}
			}
		}

		public string IPAddress
		{
			get { return ipAddress; }
			set
			{
				if (ipAddress != value)
				{
					ipAddress = value;
					OnPropertyChanged(nameof(IPAddress));
				}
			}
		}

		public string NetworkMask
		{
			get { return networkMask; }
			set
			{
				if (networkMask != value)
				{
					networkMask = value;
					OnPropertyChanged(nameof(NetworkMask));
				}
			}
		}

		public string GatewayIP
		{
			get { return gatewayIP; }
			set
			{
				if (gatewayIP != value)
				{
					gatewayIP = value;
					OnPropertyChanged(nameof(GatewayIP));
				}
			}
		}

		public string Dns1
		{
			get { return dns1; }
			set
			{
				if (dns1 != value)
				{
					dns1 = value;
					OnPropertyChanged(nameof(Dns1));
				}
			}
		}

		public string Dns2
		{
			get { return dns2; }
			set
			{
				if (dns2 != value)
				{
					dns2 = value;
					OnPropertyChanged(nameof(Dns2));
				}
			}
		}

		public static IEnumerable<EthernetProtocol> GetAllProtocols()
		{
			return Enum.GetValues(typeof(EthernetProtocol)).Cast<EthernetProtocol>();
		}
	}
}
