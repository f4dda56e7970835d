using System.Collections.Generic;
using Welsaria.Omega.Core.Library.Commons;

namespace Welsaria.Omega.Core.Library.ConnectionCodes
{
    /// <summary>
    /// A connection code: the kind of value a datapoint exchanges, its KNX datapoint type and its size in bits.
    /// </summary>
    public class ConnectionCode
    {
        public int Id { get; set; }

        public string Abbrev { get; set; }

        public string DPT { get; set; }

        public int Size { get; set; }

        public IDictionary<string, AbstractL10N> Localizations { get; set; } = new Dictionary<string, AbstractL10N>();
    }
}
