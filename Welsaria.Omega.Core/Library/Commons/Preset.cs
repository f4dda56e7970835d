using System.Collections.Generic;

namespace Welsaria.Omega.Core.Library.Commons
{
    /// <summary>
    /// A preset of a product or a channel type: values given to some of its parameters.
    /// </summary>
    public class Preset : LibraryItem
    {

        public int Order { get; set; }

        public bool IsDefault { get; set; }

        public bool IsScene { get; set; }

        public Icon Icon { get; set; }

        /// <summary>
        /// Values of the preset, by parameter identifier.
        /// </summary>
        public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();
    }
}
