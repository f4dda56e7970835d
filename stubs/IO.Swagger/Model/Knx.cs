// Stand-in for the KNX models of IO.Swagger.Model (the Swagger-generated controller client): connection
// settings and group address objects, with the fields 006 reads or fills.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    // Data type of a group address object. 006 names Value1count and casts the other data types in by their
    // index (0-38, the order of the core's KnxDataType); those travel as their number.
    [JsonConverter(typeof(StringEnumConverter))]
    public enum KnxDt
    {
        Value1count
    }

    public class KnxConnectionSettings
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CmodeEnum
        {
            Disable
        }

        // The callers fill the positions kept below; the fields whose names they don't show are kept by position.
        public KnxConnectionSettings(object arg1, object arg2, int? option3, object arg4, object arg5, object arg6,
            bool? option7, bool? option8, object arg9, object arg10, object arg11, string multicastIp,
            int? option13, object arg14, bool? option15, string option16, string knxAddress, CmodeEnum? cmode)
        {
            Option3 = option3;
            Option7 = option7;
            Option8 = option8;
            MulticastIp = multicastIp;
            Option13 = option13;
            Option15 = option15;
            Option16 = option16;
            KnxAddress = knxAddress;
            Cmode = cmode;
        }

        public int? Option3 { get; set; }
        public bool? Option7 { get; set; }
        public bool? Option8 { get; set; }
        public string MulticastIp { get; set; }
        public int? Option13 { get; set; }
        public bool? Option15 { get; set; }
        public string Option16 { get; set; }
        public string KnxAddress { get; set; }
        public CmodeEnum? Cmode { get; set; }
    }

    // A group address object as the controller lists it.
    public class KnxGrpObj
    {
        public string Address { get; set; }
        public string Name { get; set; }
        public KnxDt? Datatype { get; set; }
        public string Units { get; set; }
        public bool? Export { get; set; }
        public bool? Log { get; set; }
        public bool? Highpriolog { get; set; }
        public int? Pollinterval { get; set; }
        public string Tags { get; set; }
        public string Comment { get; set; }
    }

    // A group address object as it is sent to be created or replaced.
    public class KnxGrpObjCreate : KnxGrpObj
    {
        public Dictionary<string, string> Enums { get; set; }
    }
}
