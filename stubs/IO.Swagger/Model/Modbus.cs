// Stand-in for the Modbus models of IO.Swagger.Model (the Swagger-generated controller client).
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    public class ModbusRtuSettings
    {
        // Named as part 003's ModbusDuplex, which 006 casts in.
        [JsonConverter(typeof(StringEnumConverter))]
        public enum DuplexEnum
        {
            Half,
            Full
        }

        // 006 casts the bit rate itself in: each value is its rate, sent as a number.
        public enum BaudrateEnum
        {
            Baud1200 = 1200, Baud2400 = 2400, Baud4800 = 4800, Baud9600 = 9600, Baud19200 = 19200,
            Baud38400 = 38400, Baud57600 = 57600, Baud115200 = 115200, Baud230400 = 230400,
            Baud460800 = 460800, Baud500000 = 500000
        }

        public ModbusRtuSettings(DuplexEnum? duplex = null, BaudrateEnum? baudrate = null, bool? autoConfig = null,
            int? parityValue = null)
        {
            Duplex = duplex;
            Baudrate = baudrate;
            AutoConfig = autoConfig;
            ParityValue = parityValue;
        }

        public DuplexEnum? Duplex { get; set; }
        public BaudrateEnum? Baudrate { get; set; }
        public bool? AutoConfig { get; set; }
        public int? ParityValue { get; set; }
    }

    // A Modbus device of the controller: 006's backup keeps a list of them and reads no field.
    public class ModbusDevice
    {
    }
}
