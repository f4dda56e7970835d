/*
 * Keeps one in-memory backup of a controller's KNX group addresses, schedulers, holidays,
 * scheduler events, users, Modbus devices and touch widgets in static properties that all methods
 * share. Load or Init fills them and records the controller, and Save writes them as JSON to a
 * per-controller file named after its MAC address. GetBackupFromControllerAsync refreshes them
 * from a live controller through the Swagger APIs. The Restore methods post them back to a
 * controller, and RestoreBackupSchedulersAsync must run before RestoreBackupEventListAsync because
 * it builds the skip list and id map the event restore reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using Newtonsoft.Json;
using NLog;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;

namespace JaldeMex.Omega.UI.Commissioning.Backup
{
    public static class ControllerBackup
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private const string BackupFolder = "Controllers Backups";
        private const string JsonExtension = ".json";

        /// <summary>
        /// Set only by Load, and Save reads it to build the file name, so Load has to run before
        /// any Save.
        /// </summary>
        private static DeviceInfo controller;

        public static List<KnxGrpObj> BackupGrpAddresses { get; private set; }
        public static List<Scheduler> BackupSchedulers { get; private set; }
        public static List<Holiday> BackupSchedulersHolidays { get; private set; }
        public static Dictionary<int, List<SchedulerEvent>> BackupEventList { get; private set; }
        public static List<User> BackupUserApiList { get; private set; }
        public static List<ModbusDevice> BackupModbusDevices { get; private set; }
        public static TouchAppConfig BackupWidgets { get; private set; }
        /// <summary>
        /// Backup scheduler ids that were filtered out or rejected on restore; their events are not
        /// posted.
        /// </summary>
        private static List<int> schedulersNotAdded;
        /// <summary>
        /// Maps each backup scheduler id to the id the controller assigned when it was re-created.
        /// </summary>
        private static Dictionary<int, int> restoredSchedulerIds;

        /// <summary>
        /// Resets six of the seven backup collections to empty; BackupWidgets keeps whatever value
        /// it already had.
        /// </summary>
        public static void Init()
        {
            BackupGrpAddresses = new List<KnxGrpObj>();
            BackupSchedulers = new List<Scheduler>();
            BackupSchedulersHolidays = new List<Holiday>();
            BackupEventList = new Dictionary<int, List<SchedulerEvent>>();
            BackupModbusDevices = new List<ModbusDevice>();
            BackupUserApiList = new List<User>();
        }

        /// <summary>
        /// Load the backup of schedulers & associated event list of the controller
        /// </summary>
        /// <param name="controllerInfo"></param>
        /// <returns>true if there is a backup and it is loaded, false if no backup is present, the control will initiate an empty list</returns>
        public static bool Load(DeviceInfo controllerInfo)
        {
            controller = controllerInfo;
            // The file name is the MAC without colons, e.g. "00:1A:2B" gives "001A2B.json".
            var macAddress = controller.Mac.Replace(":", string.Empty);

            var folderPath = Path.Combine(ConfigSettings.OmegaProjectFolderPath, BackupFolder);
            var backupPath = Path.Combine(folderPath, macAddress + JsonExtension);

            if (File.Exists(backupPath))
            {
                string data;
                using (var sr = new StreamReader(new FileStream(backupPath, FileMode.Open, FileAccess.Read), Encoding.UTF8))
                {
                    data = sr.ReadToEnd();
                }
                var loadedBackup = JsonConvert.DeserializeObject<ControllerBackupModel>(data);

                BackupGrpAddresses = loadedBackup.BackupGrpAddresses;
                BackupSchedulers = loadedBackup.BackupSchedulers;
                BackupSchedulersHolidays = loadedBackup.BackupSchedulersHolidays;
                BackupEventList = loadedBackup.BackupEventList;
                BackupModbusDevices = loadedBackup.BackupModbusDevices;
	            // Lists other than users are taken exactly as deserialized, so a property missing
	            // from the JSON stays null here.
	            BackupWidgets = loadedBackup.BackupWidgets;
                BackupUserApiList = loadedBackup.BackupUsers ?? new List<User>();

                return true;
            }
            // With no file, the collections start empty so later Save and restore loops have
            // something to iterate.
            Init();
            return false;
        }

        /// <summary>
        /// Saves current backup properties into .json file.
        /// </summary>
        public static void Save()
        {
            var macAddress = controller.Mac.Replace(":", string.Empty);

            var folderPath = Path.Combine(ConfigSettings.OmegaProjectFolderPath, BackupFolder);
            var backupPath = Path.Combine(folderPath, macAddress + JsonExtension);

            // The folder is created outside the try block, so a failure here surfaces as the raw
            // IO exception, not a BackupException.
            if (!Directory.Exists(folderPath))
                Directory.CreateDirectory(folderPath);

            var backup = new ControllerBackupModel
            {
                BackupGrpAddresses = BackupGrpAddresses,
                BackupSchedulers = BackupSchedulers,
                BackupSchedulersHolidays = BackupSchedulersHolidays,
                BackupEventList = BackupEventList,
                BackupModbusDevices = BackupModbusDevices,
                BackupWidgets = BackupWidgets,
                BackupUsers = BackupUserApiList
            };

            try
            {
                var json = JsonConvert.SerializeObject(backup);
                // Overwrites any existing backup for this controller with the full current state.
                File.WriteAllText(backupPath, json);
            }
            catch (Exception e)
            {
                logger.Error("Error when saving backup on hard drive : " + e);
                // The error is logged first, then rethrown wrapped so callers can catch a single
                // exception type.
                throw new BackupException("Impossible to save the controller backup", e);
            }
        }

        public static async Task GetBackupFromControllerAsync(Configuration configuration)
        {
            var schedApi = new SchedulerApi(configuration);
            var knxApi = new KnxApi(configuration);
			var modApi = new ModbusApi(configuration);
			var touchApi = new TouchApi(configuration);
            var userApi = new UsersApi(configuration);
            try
            {
                // Each list is fetched in turn; the Modbus and touch APIs created above are not
                // queried in this method.
                var knxResponse = await knxApi.KnxGrpsListAsyncWithHttpInfo();
                var responseList = await schedApi.SchedulerListAsyncWithHttpInfo();
                var responseHolidayList = await schedApi.SchedulerHolidayListAsyncWithHttpInfo();
                var dict = new Dictionary<int, List<SchedulerEvent>>();
                ApiResponse<List<User>> userApiResponse = null;
                // A failing user query is only logged, leaving userApiResponse null so the
                // previous user backup survives below.
                try
                {
                    userApiResponse = await userApi.UserListAsyncWithHttpInfo();
                }
                catch (Exception ex)
                {
                    logger.Error("Error while retrieving end user list in Controller" + ex.ToString());
                }
                if (responseList.Data.Count > 0)
                {
                    foreach (Scheduler sched in responseList.Data)
                    {
                        var events = await schedApi.SchedulerEventListAsyncWithHttpInfo(sched.Id);
                        // Events are keyed by the controller's scheduler id; these are the keys
                        // RestoreBackupEventListAsync later translates through
                        // restoredSchedulerIds.
                        dict.Add((int)sched.Id, events.Data);
                    }
                }
                // Properties are assigned only after every fetch succeeded, so any exception
                // leaves the whole backup unchanged. An empty list from the controller also keeps
                // the previous backup rather than clearing it; Modbus devices and widgets are
                // never refreshed here.
                BackupGrpAddresses = knxResponse.Data.Count > 0 ? knxResponse.Data : BackupGrpAddresses;
                BackupSchedulers = responseList.Data.Count > 0 ? responseList.Data : BackupSchedulers;
                BackupSchedulersHolidays = responseHolidayList.Data.Count > 0 ? responseHolidayList.Data : BackupSchedulersHolidays;
                BackupEventList = dict.Count > 0 ? dict : BackupEventList;
                // If the user call failed, userApiResponse is null, the comparison is false and
                // BackupUserApiList is kept.
                BackupUserApiList = userApiResponse?.Data?.Count > 0 ? userApiResponse?.Data : BackupUserApiList;
            }
            catch (Exception ex)
            {
                // Any failure, including one from a single event list, aborts the whole refresh
                // and is rethrown as BackupException.
                logger.Error(ex, "Error when saving backup on hard drive.\n{0}", ex);
                throw new BackupException("Impossible to retrieve backup from controller", ex);
            }
        }

        public static async Task RestoreGroupAddressesAsync(Configuration configuration)
        {
            var knxApi = new KnxApi(configuration);
            foreach (var grpAddr in BackupGrpAddresses)
            {
                // Only addresses whose main group is 13, 14 or 15 are re-created; others are just
                // logged as warnings.
                if (IsAvailableForCustomer(grpAddr.Address))
                {
                    var newGroupAddress = new KnxGrpObjCreate
                    {
                        Export = grpAddr.Export,
                        Log = grpAddr.Log,
                        Highpriolog = grpAddr.Highpriolog,
                        Pollinterval = grpAddr.Pollinterval,
                        Datatype = grpAddr.Datatype,
                        Address = grpAddr.Address,
                        Units = grpAddr.Units,
                        Tags = grpAddr.Tags,
                        Comment = grpAddr.Comment,
                        Name = grpAddr.Name ?? grpAddr.Address
                    };
                    var response = await knxApi.KnxGrpPostAsyncWithHttpInfo(newGroupAddress);
                    // A non-201 response is logged and the loop moves on, so one rejected address
                    // does not stop the rest.
                    if (response.StatusCode != 201)
                        logger.Error("error in grp Address: " + grpAddr.Address);
                }
                else
                {
                    logger.Warn("grp Address outside authorized value: " + grpAddr.Address);
                }
            }
        }

        public static async Task RestoreBackupSchedulersAsync(Configuration configuration)
        {
            var schedApi = new SchedulerApi(configuration);
            // Both collections are recreated on every call, so mappings from an earlier restore
            // run are discarded.
            schedulersNotAdded = new List<int>();
            restoredSchedulerIds = new Dictionary<int, int>();
            foreach (var sched in BackupSchedulers)
            {
                // The scheduler's target object is filtered with the same main-group rule as group
                // addresses.
                if (IsAvailableForCustomer(sched._Object))
                {
                    var newSchedule = new SchedulerCreate
                    {
                        StartDay = sched.StartDay,
                        EndDay = sched.EndDay,
                        Name = sched.Name,
                        Sortorder = sched.Sortorder,
                        Active = sched.Active,
                        _Object = sched._Object,
                        StartMonth = sched.StartMonth,
                        EndMonth = sched.EndMonth
                    };
                    var responseSched = await schedApi.SchedulerPostAsyncWithHttpInfo(newSchedule);
                    if (responseSched.StatusCode != 201)
                    {
                        logger.Error("error in commissioning scheduler" + sched.Name);
                        Console.Write("error in commissioning scheduler" + sched.Name);
                        // Recording the id makes the event restore skip this scheduler's events.
                        if (sched.Id != null) schedulersNotAdded.Add((int)sched.Id);
                    }
                    else if (sched.Id != null)
                    {
                        // the reset controller gives it a new id: the one of its schedulers that no restored scheduler has yet
                        var schedulers = (await schedApi.SchedulerListAsyncWithHttpInfo()).Data;
                        // Example: backup ids 7 then 9 on a controller that creates 1 then 2.
                        // After the first post the list is [1], so 7 maps to 1; after the second
                        // it is [1, 2], 1 is already used, so 9 maps to 2. This depends on the
                        // controller listing its schedulers so that the first unused id is the new
                        // one.
                        restoredSchedulerIds[(int)sched.Id] = (int)schedulers.First(s => !restoredSchedulerIds.ContainsValue((int)s.Id)).Id;
                    }
                }
                else
                {
                    // Filtered schedulers are also recorded so their events are skipped.
                    if (sched.Id != null) schedulersNotAdded.Add((int)sched.Id);
                }

            }
        }

        public static async Task RestoreBackupEventListAsync(Configuration configuration)
        {
            var schedApi = new SchedulerApi(configuration);

            // Each key must be either in schedulersNotAdded or mapped in restoredSchedulerIds,
            // otherwise the dictionary lookup below throws KeyNotFoundException.
            foreach (var item in BackupEventList)
            {
                if (SkippedScheduler(item.Key)) continue;
                foreach (var evt in item.Value)
                {
                    // Defaults used when the stored event has no value: no holidays and type Int.
                    var holidaysPost = SchedulerEventCreate.HolidaysEnum.None;
                    var typePost = SchedulerEventCreate.TypeEnum.Int;
                    if (evt.Holidays != null)
                    {
                        // The read model's enum is cast to the create model's enum by its
                        // underlying number, so both enums must share values.
                        holidaysPost = (SchedulerEventCreate.HolidaysEnum)evt.Holidays;
                    }
                    if (evt.Type != null)
                    {
                        typePost = (SchedulerEventCreate.TypeEnum)evt.Type;
                    }

                    var newSchedEvent = new SchedulerEventCreate
                    {
                        Holidays = holidaysPost,
                        Active = evt.Active,
                        Daysofmonth = evt.Daysofmonth,
                        Daysofweek = evt.Daysofweek,
                        Dayweeknrs = evt.Dayweeknrs,
                        Months = evt.Months,
                        Year = evt.Year,
                        TimeOffset = evt.TimeOffset,
                        Time = evt.Time,
                        Type = typePost,
                        Value = evt.Value,
                        Name = evt.Name,
                    };

                    // Events are posted under the new id, not the backup id, e.g. an event of
                    // backup scheduler 9 goes to scheduler 2 in the example above.
                    var responseEvent = await schedApi.SchedulerEventPostAsyncWithHttpInfo(restoredSchedulerIds[item.Key], newSchedEvent);
                    // Failed events are logged by value and skipped; remaining events are still
                    // posted.
                    if (responseEvent.StatusCode != 201)
                    {
                        logger.Error("error in commissioning scheduler event " + evt.Value);
                        Console.Write("error in commissioning scheduler event" + evt.Value);
                    }
                }
            }
        }

        public static async Task RestoreBackupSchedulersHolidaysAsync(Configuration configuration)
        {
            var schedApi = new SchedulerApi(configuration);

            foreach (var holi in BackupSchedulersHolidays)
            {
                // A holiday with no stored type is restored as Season.
                var typePost = HolidayCreate.TypeEnum.Season;
                if (holi.Type != null)
                {
                    // Relies on the Holiday and HolidayCreate type enums having matching
                    // underlying values.
                    typePost = (HolidayCreate.TypeEnum)holi.Type;
                }
                var newHoliday = new HolidayCreate
                {
                    Name = holi.Name,
                    Year = holi.Year,
                    Day = holi.Day,
                    Duration = holi.Duration,
                    Month = holi.Month,
                    Type = typePost,
                    Dayofweek = holi.Dayofweek,
                    Dayweeknr = holi.Dayweeknr
                };

                // The response is not checked, so a rejected holiday goes unnoticed and the loop
                // continues.
                await schedApi.SchedulerHolidayPostAsyncWithHttpInfo(newHoliday);
            }
        }

        /// <summary>
        /// Users are re-created from the stored fields, including the password as held in the
        /// backup; responses are not checked.
        /// </summary>
        public static async Task RestoreBackupUsersAsync(Configuration configuration)
        {
            var userApi = new UsersApi(configuration);
            foreach (var user in BackupUserApiList)
            {
                var newUser = new UserCreate
                {
                    Name = user.Name,
                    Password = user.Password,
                    Login = user.Login,
                    AccessSchedulers = user.AccessSchedulers,
                    AccessTrends = user.AccessTrends,
                    AccessVis = user.AccessVis
                };
                await userApi.UserPostAsyncWithHttpInfo(newUser);
            }
        }

        private static bool SkippedScheduler(int key)
        {
            // Valid only after RestoreBackupSchedulersAsync has created schedulersNotAdded.
            return schedulersNotAdded.Contains(key);
        }

        private static bool IsAvailableForCustomer(string address)
        {
            // Compares the text before the first '/' with "13", "14" and "15": "14/2/5" gives
            // true, "1/2/3" gives false, and a string with no '/' is compared whole.
            return (address.Split(new char[] { '/' })[0] == "13" || address.Split(new char[] { '/' })[0] == "14" || address.Split(new char[] { '/' })[0] == "15");
        }
    }
}
