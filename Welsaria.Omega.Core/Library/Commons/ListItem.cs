using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.ParameterTypes;

namespace Welsaria.Omega.Core.Library.Commons
{
    /// <summary>
    /// An item of a list parameter type.
    /// </summary>
    public class ListItem : LibraryItem
    {
        [JsonIgnore]
        public ParameterType ParameterType { get; internal set; }

        public string Value { get; set; }

        public int Order { get; set; }

        public bool IsBasic { get; set; }

        public ListItem(ParameterType parameterType, string id, int order)
        {
            ParameterType = parameterType;
            Id = id;
            Order = order;
        }
    }
}
