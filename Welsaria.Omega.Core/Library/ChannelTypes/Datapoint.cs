using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.ConnectionCodes;

namespace Welsaria.Omega.Core.Library.ChannelTypes
{
    /// <summary>
    /// Direction of a datapoint: input or output.
    /// </summary>
    public enum DatapointFlag
    {
        I,
        O,
        // names 002 uses
        Input = I,
        Output = O
    }

    /// <summary>
    /// A datapoint of a subunit, with its main connection code.
    /// </summary>
    public class Datapoint : LibraryItem
    {
        private ConnectionCode mainCC;

        [JsonIgnore]
        public Subunit Subunit { get; internal set; }

        public int Order { get; set; }

        public DatapointFlag Flags { get; set; }

        /// <summary>
        /// Main connection code, written by its identifier.
        /// </summary>
        [JsonIgnore]
        public ConnectionCode MainCC
        {
            get { return mainCC ?? (mainCC = LibraryManager.ConnectionCodes.FirstOrDefault(cc => cc.Id == MainCCId)); }
            set { mainCC = value; MainCCId = value?.Id ?? 0; }
        }

        [JsonProperty("MainCC")]
        internal int MainCCId { get; set; }

        public Datapoint(Subunit subunit, string id)
        {
            Subunit = subunit;
            Id = id;
        }
    }
}
