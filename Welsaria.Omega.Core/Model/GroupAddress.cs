using Newtonsoft.Json;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// A KNX group address of a datapoint of a function in a link; forced when the user chose it.
    /// </summary>
    [JsonObject(MemberSerialization.Fields)]
    public class GroupAddress
    {
        private readonly Link link;
        private readonly IFunction function;

        [JsonConstructor]
        private GroupAddress() { }

        internal GroupAddress(Link link, IFunction function, string datapointId, int address, bool isForced)
        {
            this.link = link;
            this.function = function;
            DatapointId = datapointId;
            Address = address;
            IsForced = isForced;
        }

        public int Address { get; private set; }
        public string DatapointId { get; private set; }
        public bool IsForced { get; private set; }

        /// <summary>
        /// Is the address a status (supervision) address rather than a command one?
        /// </summary>
        public bool IsSupervision { get; internal set; }

        public Link Link => link;
        public int LinkId => link.Id;
        public IFunction Function => function;
        public int FunctionId => function.Id;
        public AbstractDevice Device => function.GetDevice();
    }
}
