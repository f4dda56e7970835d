using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Commons;

namespace Welsaria.Omega.Core.Library.ChannelTypes
{
    /// <summary>
    /// A preset of a channel type.
    /// </summary>
    public class ChannelTypePreset : Preset
    {
        [JsonIgnore]
        public ChannelType ChannelType { get; internal set; }

        public ChannelTypePreset(ChannelType channelType, string id, int order)
        {
            ChannelType = channelType;
            Id = id;
            Order = order;
        }
    }
}
