/*
 * Groups group objects, schedulers, holidays, scheduler events, Modbus devices, touch app settings
 * and users into one object, so Json.NET can write and read them as a single JSON document.
 */
using System.Collections.Generic;
using IO.Swagger.Model;
using Newtonsoft.Json;

namespace JaldeMex.Omega.UI.Commissioning.Backup
{
    public class ControllerBackupModel
    {
        [JsonProperty]
        public List<KnxGrpObj> BackupGrpAddresses { get; set; }

        [JsonProperty]
        public List<Scheduler> BackupSchedulers { get; set; }

        [JsonProperty]
        public List<Holiday> BackupSchedulersHolidays { get; set; }

        /// <summary>
        /// Json.NET writes these int keys as JSON property-name strings and parses them back on
        /// read.
        /// </summary>
        [JsonProperty]
        public Dictionary<int, List<SchedulerEvent>> BackupEventList { get; set; }

        [JsonProperty]
        public List<ModbusDevice> BackupModbusDevices { get; set; }

        [JsonProperty]
        public TouchAppConfig BackupWidgets { get; set; }

		[JsonProperty]
		public List<User> BackupUsers { get; set; }

	}
}
