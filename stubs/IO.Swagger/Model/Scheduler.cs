// Stand-in for the scheduler models of IO.Swagger.Model (the Swagger-generated controller client):
// schedulers, their events and holidays, with the fields 006 reads or fills. What is listed carries what
// was sent to create it, plus the scheduler's id given by the controller.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    public class SchedulerCreate
    {
        public SchedulerCreate(string address = null, bool? cstatus = null, int? mask = null, int? mode = null,
            object relative = null, int? scene = null, string name = null, int? hour = null)
        {
            Address = address;
            Cstatus = cstatus;
            Mask = mask;
            Mode = mode;
            Scene = scene;
            Name = name;
            Hour = hour;
        }

        public string Address { get; set; }
        public bool? Cstatus { get; set; }
        public int? Mask { get; set; }
        public int? Mode { get; set; }
        public int? Scene { get; set; }
        public string Name { get; set; }
        public int? Hour { get; set; }
        public string _Object { get; set; }
        public bool? Active { get; set; }
        public int? Sortorder { get; set; }
        public int? StartDay { get; set; }
        public int? StartMonth { get; set; }
        public int? EndDay { get; set; }
        public int? EndMonth { get; set; }
    }

    public class Scheduler : SchedulerCreate
    {
        public int? Id { get; set; }
    }

    public class SchedulerEventCreate
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public enum HolidaysEnum
        {
            None
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public enum TypeEnum
        {
            Int
        }

        public string Name { get; set; }
        public bool? Active { get; set; }
        public TypeEnum? Type { get; set; }
        public string Value { get; set; }
        public string Time { get; set; }
        public int? TimeOffset { get; set; }
        public HolidaysEnum? Holidays { get; set; }
        public string Daysofweek { get; set; }
        public string Daysofmonth { get; set; }
        public string Dayweeknrs { get; set; }
        public string Months { get; set; }
        public int? Year { get; set; }
    }

    public class SchedulerEvent : SchedulerEventCreate
    {
    }

    public class HolidayCreate
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TypeEnum
        {
            Season,
            Holiday
        }

        public string Name { get; set; }
        public TypeEnum? Type { get; set; }
        public int? Year { get; set; }
        public int? Month { get; set; }
        public int? Day { get; set; }
        public int? Duration { get; set; }
        public int? Dayofweek { get; set; }
        public int? Dayweeknr { get; set; }
    }

    public class Holiday : HolidayCreate
    {
    }
}
