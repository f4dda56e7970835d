// Stand-in for the LAN settings model of IO.Swagger.Model (the Swagger-generated controller client).
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    public class NetworkLanSettings
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public enum ProtoEnum
        {
            Manual,
            Dhcp
        }

        public NetworkLanSettings(string address = null, string netMask = null, int? port = null,
            ProtoEnum? proto = null, string gw = null, string bd = null, string dns = null)
        {
            Address = address;
            NetMask = netMask;
            Proto = proto;
            Gw = gw;
            Bd = bd;
            Dns = dns;
        }

        public string Address { get; set; }
        public string NetMask { get; set; }
        public ProtoEnum? Proto { get; set; }
        public string Gw { get; set; }
        public string Bd { get; set; }
        public string Dns { get; set; }
    }
}
