using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ParameterTypes;

namespace Welsaria.Omega.Core.Library.Commons
{
    /// <summary>
    /// Definition of a parameter of a product or a channel type.
    /// </summary>
    public class Parameter : LibraryItem
    {
        private ParameterType type;

        public int Order { get; set; }

        public bool IsVisible { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsBasic { get; set; }

        public bool IsConfigurable { get; set; }

        public bool IsLockedForScene { get; set; }

        public string DefaultValue { get; set; }

        /// <summary>
        /// Type of the parameter, written by its identifier.
        /// </summary>
        [JsonIgnore]
        public ParameterType Type
        {
            get { return type ?? (type = LibraryManager.GetParameterType(TypeId)); }
            set { type = value; TypeId = value?.Id; }
        }

        [JsonProperty("Type")]
        internal string TypeId { get; set; }

        public Parameter(IWithParameters owner, bool isVisible, string id, int order)
        {
            IsVisible = isVisible;
            Id = id;
            Order = order;
        }
    }
}
