/*
 * Holds a bindable KNX address string with a preset default that raises a change notification only
 * on a real change; Mode is read-only and fixed.
 */
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.Services.Controllers
{
	public class KnxConfiguration : NotifyPropertyChangedBase
	{
		private string knxAddress = "1.1.251";

		public string KnxAddress
		{
			get { return knxAddress; }
			set
			{
				if (value != knxAddress)
				{
					knxAddress = value;
					OnPropertyChanged(nameof(KnxAddress));
				}
			}
		}

		public string Mode
		{
			get
			{
				return "TP-UART";
			}
		}
	}
}
