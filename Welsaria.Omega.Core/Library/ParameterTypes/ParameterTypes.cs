using System.Collections.Generic;
using Welsaria.Omega.Core.Library.Commons;

namespace Welsaria.Omega.Core.Library.ParameterTypes
{
    /// <summary>
    /// Kind of values a parameter type takes.
    /// </summary>
    public enum ParameterTypeType
    {
        LIST,
        RANGE
    }

    /// <summary>
    /// Format of the values of a range parameter.
    /// </summary>
    public enum DataFormat
    {
        INT,
        FLOAT,
        STRING
    }

    /// <summary>
    /// Items of a list parameter type.
    /// </summary>
    public class ListParameter
    {
        public List<ListItem> Items { get; set; } = new List<ListItem>();

        public ListParameter(ParameterType parameterType)
        {
        }
    }

    /// <summary>
    /// Bounds of a range parameter type.
    /// </summary>
    public class RangeParameter
    {
        public DataFormat Format { get; set; }

        public double Min { get; set; }

        public double Max { get; set; }
    }
}
