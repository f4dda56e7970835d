// Stand-in for the KNX ETS SDK (ETS is a host program this machine lacks): an in-memory ETS project
// (installation, buildings, areas, lines, devices with parameters and com objects, group ranges and
// addresses) and the events of its online operations.
using System;
using System.Collections.Generic;
using System.Linq;
using Knx.Ets.Common.Types;
using Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Common.Types.Strategies;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk.UnifiedCatalog;

namespace Knx.Ets.Sdk.Project
{
    public class Project : DomObject
    {
        public delegate void OnlineOperationsEvents(object sender, OnlineOperationEventArgs e);

        /// <summary>Raised on the progress and the end of downloads and unloads.</summary>
        public event OnlineOperationsEvents OnOnlineOperationsEvent;

        public Project(string name)
        {
            Id = "P-0001";
            Name = name;
            Root = new Root(this);
            DefaultInstallation = new Installation(this);
        }

        public Root Root { get; }

        public Installation DefaultInstallation { get; }

        public GroupAddressStyle GroupAddressStyle { get; set; } = GroupAddressStyle.Three;

        internal void RaiseOnlineOperationsEvent(OnlineOperationEventArgs e) => OnOnlineOperationsEvent?.Invoke(this, e);
    }

    public class Installation : DomObject
    {
        internal Installation(Project parent)
        {
            Parent = parent;
            Name = parent.Name;
            Areas = new AreaCollection(this);
            AllDevices = new DeviceCollection(this);
            Buildings = new BuildingPartCollection();
            GroupRanges = new GroupRangeCollection();
            Areas.Add("Backbone area", 1, AddressAllocations.ASCENDING, 0);
        }

        public Project Parent { get; }
        public Root Root => Parent.Root;
        public AreaCollection Areas { get; }
        public DeviceCollection AllDevices { get; }
        public BuildingPartCollection Buildings { get; }
        public GroupRangeCollection GroupRanges { get; }
    }

    public class Area : DomObject
    {
        internal Area(Installation parent)
        {
            Parent = parent;
            Lines = new LineCollection(this);
            Lines.Add("Main line", 1, AddressAllocations.ASCENDING, 0, parent.Root.KnxMasterData.MediumTypes["TP"]);
        }

        public Installation Parent { get; }
        public LineCollection Lines { get; }
    }

    public class AreaCollection : DomCollection<Area>
    {
        private readonly Installation m_parent;

        internal AreaCollection(Installation parent)
        {
            m_parent = parent;
        }

        public IList<Area> Add(string name, int count, AddressAllocations allocation, ushort startAddress) =>
            Add(name, count, allocation, startAddress, () => new Area(m_parent));
    }

    public class Line : DomObject
    {
        internal Line(Area parent, MediumType mediumType)
        {
            Parent = parent;
            MediumType = mediumType;
        }

        public Area Parent { get; }
        public MediumType MediumType { get; private set; }

        public void ChangeMediumType(MediumType mediumType)
        {
            MediumType = mediumType;
        }

        /// <summary>Places the devices on this line.</summary>
        public void Link(IEnumerable<Device> devices)
        {
            foreach (Device device in devices)
            {
                device.Line = this;
            }
        }
    }

    public class LineCollection : DomCollection<Line>
    {
        private readonly Area m_parent;

        internal LineCollection(Area parent)
        {
            m_parent = parent;
        }

        public IList<Line> Add(string name, int count, AddressAllocations allocation, ushort startAddress, MediumType mediumType) =>
            Add(name, count, allocation, startAddress, () => new Line(m_parent, mediumType));
    }

    public class BuildingPart : DomObject
    {
        public BuildingPartType Type { get; internal set; }
        public BuildingPartCollection BuildingParts { get; } = new BuildingPartCollection();

        /// <summary>Places the device in this building part.</summary>
        public void Link(Device device)
        {
            device.BuildingPart = this;
        }
    }

    public class BuildingPartCollection : DomCollection<BuildingPart>
    {
        public IList<BuildingPart> Add(string name, BuildingPartType type) => Add(new BuildingPart { Name = name, Type = type });
    }

    public class GroupRange : DomObject
    {
        internal GroupRange(GroupRange parent)
        {
            Parent = parent;
            GroupRanges = new GroupRangeCollection(this);
            GroupAddresses = new GroupAddressCollection(this);
        }

        /// <summary>The main range of a middle range; null for a main range.</summary>
        public GroupRange Parent { get; }
        public GroupRangeCollection GroupRanges { get; }
        public GroupAddressCollection GroupAddresses { get; }
    }

    public class GroupRangeCollection : DomCollection<GroupRange>
    {
        private readonly GroupRange m_parent;

        internal GroupRangeCollection(GroupRange parent = null)
        {
            m_parent = parent;
        }

        public IList<GroupRange> Add(string name, int count, AddressAllocations allocation, ushort startAddress) =>
            Add(name, count, allocation, startAddress, () => new GroupRange(m_parent));
    }

    public class GroupAddress : DomObject
    {
        internal GroupAddress(GroupRange parent)
        {
            Parent = parent;
        }

        public GroupRange Parent { get; }
    }

    public class GroupAddressCollection : DomCollection<GroupAddress>
    {
        private readonly GroupRange m_parent;

        internal GroupAddressCollection(GroupRange parent)
        {
            m_parent = parent;
        }

        public IList<GroupAddress> Add(string name, int count, AddressAllocations allocation, ushort startAddress) =>
            Add(name, count, allocation, startAddress, () => new GroupAddress(m_parent));
    }

    /// <summary>A device of the project, made from a catalog item, with its state on the bus.</summary>
    public class Device : DomObject
    {
        internal Device(Installation installation, UnifiedCatalogItem item)
        {
            Id = installation.Root.NewId(installation.Parent.Id + "_DI");
            CatalogItem = item;
            Product = item.Product;
            Hardware2Program = item.Hardware2Program;
            ApplicationProgram application = item.Hardware2Program?.ApplicationProgram;
            ParameterInstanceRefs = application?.ParameterRefs.Select(p => new ParameterInstanceRef(p)).ToList() ?? new List<ParameterInstanceRef>();
            ComObjectInstanceRefs = application?.ComObjectRefs.Select(c => new ComObjectInstanceRef(c)).ToList() ?? new List<ComObjectInstanceRef>();
            // interface objects of every KNX device: device, address table, association table, application program
            for (byte index = 0; index < 4; index++)
            {
                Properties[(index, 1, 1)] = new byte[] { 0, index };
            }
        }

        public string Description { get; set; }
        public CatalogItem CatalogItem { get; }
        public Product.Product Product { get; }
        public Hardware2Program Hardware2Program { get; }
        public IList<ParameterInstanceRef> ParameterInstanceRefs { get; }
        public IList<ComObjectInstanceRef> ComObjectInstanceRefs { get; }

        /// <summary>The line the device is placed on; its <see cref="DomObject.Address"/> is its number on that line.</summary>
        public Line Line { get; internal set; }
        public BuildingPart BuildingPart { get; internal set; }

        public bool IndividualAddressLoaded { get; set; }
        public bool ApplicationProgramLoaded { get; set; }
        public bool MediumConfigLoaded { get; set; }
        public bool CommunicationPartLoaded { get; set; }
        public bool ParametersLoaded { get; set; }

        /// <summary>The individual address (area.line.device) of the device.</summary>
        public ushort IndividualAddress => (ushort)((Line.Parent.Address << 12) | (Line.Address << 8) | Address);

        /// <summary>The memory of the device on the bus.</summary>
        public IDictionary<uint, byte> Memory { get; } = new Dictionary<uint, byte>();

        /// <summary>The property values of the device on the bus, by object index, property id and start element.</summary>
        public IDictionary<(byte, byte, ushort), byte[]> Properties { get; } = new Dictionary<(byte, byte, ushort), byte[]>();
    }

    public class DeviceCollection : DomCollection<Device>
    {
        private readonly Installation m_parent;

        internal DeviceCollection(Installation parent)
        {
            m_parent = parent;
        }

        public IList<Device> Add(UnifiedCatalogItem item, int count, AddressAllocations allocation, ushort startAddress)
        {
            if (Count + count > m_parent.Root.LicenseDeviceLimit)
            {
                throw new InvalidOperationException($"The ETS licence allows {m_parent.Root.LicenseDeviceLimit} devices in a project");
            }
            return Add(item.Product?.Text, count, allocation, startAddress, () => new Device(m_parent, item));
        }
    }

    public class ParameterInstanceRef
    {
        private object m_value;

        internal ParameterInstanceRef(ParameterRef parameterRef)
        {
            ParameterRef = parameterRef;
            m_value = parameterRef.DefaultValue ?? parameterRef.Parameter.Value;
        }

        public ParameterRef ParameterRef { get; }
        public bool IsActive { get; set; } = true;

        /// <summary>The value; setting a value that does not fit the parameter type throws.</summary>
        public object Value
        {
            get => m_value;
            set
            {
                ParameterRef.Parameter.ParameterType.Check(value);
                m_value = value;
            }
        }
    }

    public class ComObjectInstanceRef
    {
        internal ComObjectInstanceRef(ComObjectRef comObjectRef)
        {
            ComObjectRef = comObjectRef;
            ReadFlag = comObjectRef.ReadFlag;
            WriteFlag = comObjectRef.WriteFlag;
            TransmitFlag = comObjectRef.TransmitFlag;
        }

        public ComObjectRef ComObjectRef { get; }
        public uint Number => ComObjectRef.Number;
        public string Text => ComObjectRef.Text;
        public string FunctionText => ComObjectRef.FunctionText;
        public ComObjectSize ObjectSize => ComObjectRef.ObjectSize;
        public IList<DomObject> DatapointTypes => ComObjectRef.DatapointTypes;
        public bool IsActive { get; set; } = true;
        public bool ReadFlag { get; set; }
        public bool WriteFlag { get; set; }
        public bool TransmitFlag { get; set; }
        public IList<ComObjectInstanceRefConnector> Connectors { get; } = new List<ComObjectInstanceRefConnector>();

        /// <summary>Links the com object to the group address.</summary>
        public ComObjectInstanceRefConnector Link(GroupAddress groupAddress)
        {
            var connector = new ComObjectInstanceRefConnector { GroupAddress = groupAddress };
            Connectors.Add(connector);
            return connector;
        }
    }

    public class ComObjectInstanceRefConnector
    {
        public GroupAddress GroupAddress { get; internal set; }

        /// <summary>True if the com object sends to this group address.</summary>
        public bool Send { get; set; }
    }

    public class OnlineOperationEventArgs : EventArgs
    {
        internal OnlineOperationEventArgs(Device device)
        {
            Device = device;
        }

        public Device Device { get; }
    }

    /// <summary>The device has to be put in programming mode.</summary>
    public class OnlineOperationProgModeEventArgs : OnlineOperationEventArgs
    {
        internal OnlineOperationProgModeEventArgs(Device device) : base(device)
        {
        }
    }

    public class OnlineOperationProgressChangedEventArgs : OnlineOperationEventArgs
    {
        internal OnlineOperationProgressChangedEventArgs(Device device, uint progressInPercent) : base(device)
        {
            ProgressInPercent = progressInPercent;
        }

        public uint ProgressInPercent { get; }
    }

    public class OnlineOperationStateChangedEventArgs : OnlineOperationEventArgs
    {
        internal OnlineOperationStateChangedEventArgs(Device device, OnlineOperationState state) : base(device)
        {
            State = state;
        }

        public OnlineOperationState State { get; }
    }
}
