// Stand-in for the KNX ETS SDK (ETS is a host program this machine lacks): runtime access to the bus
// (group writes, device memory and properties, mask version, ping), answered from the devices of the
// in-memory ETS project.
using System;
using System.Linq;
using Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Sdk.DeviceApplicationSet;
using Knx.Ets.Sdk.Project;

namespace Knx.Ets.Sdk.Network
{
    public class GatewayConfiguration
    {
        public ushort IndividualAddress { get; set; }
    }

    public class NetworkManagement : IDisposable
    {
        private readonly Root m_root;

        internal NetworkManagement(Root root, GatewayConfiguration gateway)
        {
            m_root = root;
            LocalGatewayConfiguration = gateway;
        }

        public GatewayConfiguration LocalGatewayConfiguration { get; }

        /// <summary>Pings a device: its answer time in ms, or null when no device answers.</summary>
        public uint? Ping(ushort individualAddress) => m_root.FindBusDevice(individualAddress) != null ? 0u : (uint?)null;

        public void Dispose()
        {
        }
    }

    public class KnxCommunicationSync : IDisposable
    {
        private readonly Root m_root;

        internal KnxCommunicationSync(Root root, GatewayConfiguration gateway)
        {
            m_root = root;
        }

        /// <summary>Sends a GroupValue_Write telegram; with <paramref name="less7Bits"/> the value is the 6 low bits of one byte.</summary>
        public void GroupCommunicationWrite(ushort groupAddress, byte hopCount, bool less7Bits, byte[] data)
        {
            if (less7Bits && (data.Length != 1 || data[0] > 0x3F))
            {
                throw new ArgumentException("A value of less than 7 bits is one byte up to 0x3F", nameof(data));
            }
            m_root.GroupValues[groupAddress] = data.ToArray();
        }

        public void Dispose()
        {
        }
    }

    public class MaskVersion
    {
        internal MaskVersion(ushort version)
        {
            Version = version;
        }

        public ushort Version { get; }
    }

    public class DeviceDescriptor
    {
        internal DeviceDescriptor(MaskVersion maskVersion)
        {
            MaskVersion = maskVersion;
        }

        public MaskVersion MaskVersion { get; }
    }

    /// <summary>A connection to one device on the bus.</summary>
    public class DeviceManagement : IDisposable
    {
        private readonly Root m_root;
        private readonly ushort m_individualAddress;
        private Device m_device;

        internal DeviceManagement(Root root, ushort individualAddress)
        {
            m_root = root;
            m_individualAddress = individualAddress;
        }

        public void Connect()
        {
            m_device = m_root.FindBusDevice(m_individualAddress)
                ?? throw new InvalidOperationException($"Device {m_individualAddress >> 12}.{(m_individualAddress >> 8) & 0xF}.{m_individualAddress & 0xFF} does not answer");
        }

        public void Disconnect()
        {
            m_device = null;
        }

        private Device Connected => m_device ?? throw new InvalidOperationException("Not connected");

        public byte[] ReadMemory(ResourceAddressSpace space, uint address, uint size)
        {
            Device device = Connected;
            return Enumerable.Range(0, (int)size).Select(i => device.Memory.TryGetValue(address + (uint)i, out byte b) ? b : (byte)0).ToArray();
        }

        public void WriteMemory(ResourceAddressSpace space, uint address, byte[] data, byte[] mask, WriteOptions options)
        {
            byte[] old = ReadMemory(space, address, (uint)data.Length);
            byte[] value = Masked(old, data, mask);
            for (int i = 0; i < value.Length; i++)
            {
                Connected.Memory[address + (uint)i] = value[i];
            }
        }

        public DeviceDescriptor GetDeviceDescriptor() =>
            new DeviceDescriptor(new MaskVersion(Connected.Hardware2Program?.ApplicationProgram?.MaskVersion ?? 0));

        /// <summary>Reads a property; a property that the device lacks or protects is refused.</summary>
        public byte[] ReadProperty(byte objectIndex, byte propertyId, PropType type, ushort startElement, ushort count, uint size)
        {
            if (!Connected.Properties.TryGetValue((objectIndex, propertyId, startElement), out byte[] value))
            {
                throw new InvalidOperationException("Property read failed",
                    new Exception($"Property {propertyId} of object {objectIndex} is protected or does not exist"));
            }
            return value.ToArray();
        }

        public void WriteProperty(byte objectIndex, byte propertyId, PropType type, ushort startElement, ushort count, byte[] data, byte[] mask, WriteOptions options)
        {
            Connected.Properties.TryGetValue((objectIndex, propertyId, startElement), out byte[] old);
            Connected.Properties[(objectIndex, propertyId, startElement)] = Masked(old ?? new byte[data.Length], data, mask);
        }

        /// <summary>The bits of <paramref name="data"/> where <paramref name="mask"/> is set, the others from <paramref name="old"/>.</summary>
        private static byte[] Masked(byte[] old, byte[] data, byte[] mask) =>
            mask == null ? data.ToArray() : data.Select((d, i) => (byte)((old[i] & ~mask[i]) | (d & mask[i]))).ToArray();

        public void Dispose()
        {
        }
    }
}
