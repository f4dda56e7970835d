/*
 * Copies a bus function's name, channel, preset choice, id and link flag into a flat object for
 * JSON. Parameters are kept only if they differ from their definition's default, and only when a
 * preset exists or the preset id is "None".
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.UI.Design.Solution
{
    public class SBusFunction
    {
        public string Name { get; set; }
        public string ChannelName { get; set; }
        public string ChannelPresetValue { get; set; }
        public int FunctionId { get; set; }
        public string ChannelId { get; set; }
        public bool IsLinked { get; set; }
        public int Order { get; set; }

        public List<SParameter> ChannelParameters { get; set; }

        [JsonConstructor]
        public SBusFunction(IFunction ifunction)
        {
            // A null argument leaves every property at its default, so the setters alone fill the
            // object.
            if (ifunction != null)
            {
                // This cast throws InvalidCastException for any IFunction that is not a
                // BusFunction.
                BusFunction busifunction = (BusFunction)ifunction;

                Name = busifunction.Name;

                // ChannelName gets the channel's Id, the same value as ChannelId.
                ChannelName = busifunction.Channel.Id;
                Order = busifunction.Channel.Order;
                ChannelId = busifunction.Channel.Id;

                // If neither case holds, ChannelPresetValue and ChannelParameters stay null.
                if (busifunction.Preset != null || busifunction.PresetId == "None")
                {
                    ChannelPresetValue = busifunction.Preset != null ? busifunction.Preset.Id : "None";

                    var parameters = busifunction.GetParameters().Where(p => p.Value != p.Definition.DefaultValue);
                    ChannelParameters = parameters.Select(bp => new SParameter(bp)).ToList();
                }

                FunctionId = busifunction.Id;
                IsLinked = busifunction.IsLinked;
            }
        }
    }
}
