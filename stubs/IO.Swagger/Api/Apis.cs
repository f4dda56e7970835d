// Stand-in for IO.Swagger.Api, the Swagger-generated API classes of the IP controllers' REST interface:
// only the operations that 003 and 006 call. Each sends its request through Configuration's ApiClient to
// <base path>/<resource>: GET reads, PUT sets a setting or replaces one item, POST adds to a list.
using System.Collections.Generic;
using System.Threading.Tasks;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace IO.Swagger.Api
{
    // What every API class holds: the configuration whose ApiClient sends its calls.
    public abstract class ApiBase
    {
        protected ApiBase(Configuration configuration)
        {
            Configuration = configuration;
        }

        public Configuration Configuration { get; }
    }

    public class DeviceApi : ApiBase
    {
        public DeviceApi(Configuration configuration) : base(configuration)
        {
        }

        public ApiResponse<DeviceInfo> DeviceInfoWithHttpInfo() =>
            Configuration.Call<DeviceInfo>("GET", "/device/info");

        public Task<ApiResponse<DeviceConfigAPI>> DeviceConfigApiGetAsyncWithHttpInfo() =>
            Configuration.CallAsync<DeviceConfigAPI>("GET", "/device/config/api");

        public Task<ApiResponse<object>> DeviceConfigApiSetAsyncWithHttpInfo(DeviceConfigAPI body) =>
            Configuration.CallAsync<object>("PUT", "/device/config/api", body);

        public Task<ApiResponse<object>> DeviceConfigGeneralSetAsyncWithHttpInfo(DeviceConfigGeneral body) =>
            Configuration.CallAsync<object>("PUT", "/device/config/general", body);

        public Task<ApiResponse<DeviceDateTime>> DeviceDatetimeGetAsyncWithHttpInfo() =>
            Configuration.CallAsync<DeviceDateTime>("GET", "/device/datetime");

        public Task<ApiResponse<DeviceDateTime>> DeviceDatetimeSetAsyncWithHttpInfo(DeviceDateTime body) =>
            Configuration.CallAsync<DeviceDateTime>("PUT", "/device/datetime", body);

        public Task<ApiResponse<object>> DeviceHostnameAsyncWithHttpInfo(string hostname) =>
            Configuration.CallAsync<object>("PUT", "/device/hostname", hostname);

        public Task<ApiResponse<object>> DeviceFactoryResetAsyncWithHttpInfo(bool? confirm) =>
            Configuration.CallAsync<object>("POST", "/device/factoryreset?confirm=" + (confirm == true ? "true" : "false"));

        public Task DeviceRebootAsync() =>
            Configuration.CallAsync<object>("POST", "/device/reboot");
    }

    public class NetworkApi : ApiBase
    {
        public NetworkApi(Configuration configuration) : base(configuration)
        {
        }

        public Task NetworkLanSetAsync(NetworkLanSettings body) =>
            Configuration.CallAsync<object>("PUT", "/network/lan", body);

        public ApiResponse<object> NetworkLanSetWithHttpInfo(NetworkLanSettings body) =>
            Configuration.Call<object>("PUT", "/network/lan", body);
    }

    public class KnxApi : ApiBase
    {
        public KnxApi(Configuration configuration) : base(configuration)
        {
        }

        public Task<ApiResponse<object>> KnxConnectionSetAsyncWithHttpInfo(KnxConnectionSettings body) =>
            Configuration.CallAsync<object>("PUT", "/knx/connection", body);

        public Task<ApiResponse<List<KnxGrpObj>>> KnxGrpsListAsyncWithHttpInfo() =>
            Configuration.CallAsync<List<KnxGrpObj>>("GET", "/knx/grp");

        public Task<ApiResponse<object>> KnxGrpPostAsyncWithHttpInfo(KnxGrpObjCreate body) =>
            Configuration.CallAsync<object>("POST", "/knx/grp", body);

        public Task<ApiResponse<object>> KnxGrpPutAsyncWithHttpInfo(string address, KnxGrpObjCreate body) =>
            Configuration.CallAsync<object>("PUT", "/knx/grp/" + System.Uri.EscapeDataString(address), body);
    }

    public class ModbusApi : ApiBase
    {
        public ModbusApi(Configuration configuration) : base(configuration)
        {
        }

        public void ModbusRtuSet(ModbusRtuSettings body) =>
            Configuration.Call<object>("PUT", "/modbus/rtu", body);
    }

    public class TouchApi : ApiBase
    {
        public TouchApi(Configuration configuration) : base(configuration)
        {
        }

        public Task<ApiResponse<object>> AppsTouchConfigPutAsyncWithHttpInfo(TouchAppConfig body) =>
            Configuration.CallAsync<object>("PUT", "/touch/config", body);
    }

    public class AppsApi : ApiBase
    {
        public AppsApi(Configuration configuration) : base(configuration)
        {
        }

        public Task<ApiResponse<List<App>>> AppsGetAsyncWithHttpInfo() =>
            Configuration.CallAsync<List<App>>("GET", "/apps");

        public Task<ApiResponse<object>> AppsPostAsyncWithHttpInfo(List<App> body) =>
            Configuration.CallAsync<object>("POST", "/apps", body);
    }

    public class UsersApi : ApiBase
    {
        public UsersApi(Configuration configuration) : base(configuration)
        {
        }

        public Task<ApiResponse<List<User>>> UserListAsyncWithHttpInfo() =>
            Configuration.CallAsync<List<User>>("GET", "/user");

        public Task<ApiResponse<object>> UserPostAsyncWithHttpInfo(UserCreate body) =>
            Configuration.CallAsync<object>("POST", "/user", body);
    }

    public class SchedulerApi : ApiBase
    {
        public SchedulerApi(Configuration configuration) : base(configuration)
        {
        }

        public Task<ApiResponse<List<Scheduler>>> SchedulerListAsyncWithHttpInfo() =>
            Configuration.CallAsync<List<Scheduler>>("GET", "/scheduler");

        public Task<ApiResponse<object>> SchedulerPostAsyncWithHttpInfo(SchedulerCreate body) =>
            Configuration.CallAsync<object>("POST", "/scheduler", body);

        public Task<ApiResponse<List<SchedulerEvent>>> SchedulerEventListAsyncWithHttpInfo(int? id) =>
            Configuration.CallAsync<List<SchedulerEvent>>("GET", $"/scheduler/{id}/event");

        public Task<ApiResponse<object>> SchedulerEventPostAsyncWithHttpInfo(int? id, SchedulerEventCreate body) =>
            Configuration.CallAsync<object>("POST", $"/scheduler/{id}/event", body);

        public Task<ApiResponse<List<Holiday>>> SchedulerHolidayListAsyncWithHttpInfo() =>
            Configuration.CallAsync<List<Holiday>>("GET", "/scheduler/holiday");

        public Task<ApiResponse<object>> SchedulerHolidayPostAsyncWithHttpInfo(HolidayCreate body) =>
            Configuration.CallAsync<object>("POST", "/scheduler/holiday", body);
    }
}
