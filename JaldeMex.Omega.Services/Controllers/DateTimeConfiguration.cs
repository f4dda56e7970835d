/*
 * Holds the controller's time zone and raises a change notification on each edit, which Controller
 * subscribes to for comparison and saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IO.Swagger.Model;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.Services.Controllers
{
	public class DateTimeConfiguration : NotifyPropertyChangedBase
	{
		private DeviceDateTime.TimezoneEnum zone;

		public DeviceDateTime.TimezoneEnum Zone
		{
			get { return zone; }
			set
			{
				if (zone != value)
				{
					zone = value;
					OnPropertyChanged(nameof(Zone));
				}
			}
		}

		/// <summary>
		/// Starts from the enum's default member; setting the field directly raises no
		/// notification.
		/// </summary>
		public DateTimeConfiguration()
		{
			zone = default(DeviceDateTime.TimezoneEnum);
		}

		public static IEnumerable<DeviceDateTime.TimezoneEnum> GetAllZones()
		{
			return Enum.GetValues(typeof(DeviceDateTime.TimezoneEnum)).Cast<DeviceDateTime.TimezoneEnum>();
		}
	}
}
