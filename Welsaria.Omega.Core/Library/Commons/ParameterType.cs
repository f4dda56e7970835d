using Welsaria.Omega.Core.Library.ParameterTypes;

namespace Welsaria.Omega.Core.Library.Commons
{
    /// <summary>
    /// Type of a parameter: a list of items or a range of values.
    /// </summary>
    public class ParameterType : LibraryItem
    {
        public ParameterTypeType Type { get; set; }

        /// <summary>
        /// Identifier of the type in the source it comes from (ETS).
        /// </summary>
        public string ExternalId { get; set; }

        public bool IsCheckBox { get; set; }

        public bool IsDummy { get; set; }

        public bool IsLocked { get; set; }

        public bool IsRevisionLocked { get; set; }

        public ListParameter ListParameter { get; set; }

        public RangeParameter RangeParameter { get; set; }
    }
}
