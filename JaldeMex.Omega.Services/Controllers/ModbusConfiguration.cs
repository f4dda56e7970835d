/*
 * Holds bindable Modbus serial settings: an auto-configure flag, bitrate, parity and duplex mode,
 * each raising a change notification only when its value actually changes. Static helpers supply
 * the choices a caller can offer: a fixed list of bitrates and every ModbusParity value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.Services.Controllers
{
	public class ModbusConfiguration : NotifyPropertyChangedBase
	{
		/// <summary>
		/// The Bitrate setter does not check values against this list, so any int can be stored;
		/// the default of 19200 is one of its entries.
		/// </summary>
		private static readonly int[] bitrates = new[] {1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400, 460800, 500000};

		private bool autoConfigure;
		private int bitrate = 19200;
		private ModbusParity parity = ModbusParity.Even;
		private ModbusDuplex duplexMode;

		public bool AutoConfigure
		{
			get { return autoConfigure; }
			set
			{
				if (autoConfigure != value)
				{
					autoConfigure = value;
					OnPropertyChanged(nameof(AutoConfigure));
				}
			}
		}

		public int Bitrate
		{
			get { return bitrate; }
			set
			{
				if (bitrate != value)
				{
					bitrate = value;
					OnPropertyChanged(nameof(Bitrate));
				}
			}
		}

		public ModbusParity Parity
		{
			get { return parity; }
			set
			{
				if (parity != value)
				{
					parity = value;
					OnPropertyChanged(nameof(Parity));
				}
			}
		}

		public ModbusDuplex DuplexMode
		{
			get { return duplexMode; }
			set
			{
				if (duplexMode != value)
				{
					duplexMode = value;
					OnPropertyChanged((nameof(DuplexMode)));
				}
			}
		}

		public static IEnumerable<int> GetAllBitrates()
		{
			return bitrates;
		}

		public static IEnumerable<ModbusParity> GetAllParities()
		{
			return Enum.GetValues(typeof(ModbusParity)).Cast<ModbusParity>();
		}
	}
}
