/*
 * Serializable id/value pair for a bus parameter; a null parameter, as during JSON
 * deserialization, leaves both properties for Json.NET to set.
 */
using Welsaria.Omega.Core.Model;
using Newtonsoft.Json;

namespace JaldeMex.Omega.UI.Design.Solution
{

    public class SParameter
    {
        public string Id { get; set; }
        public string Value { get; set; }

        [JsonConstructor]
        public SParameter(Welsaria.Omega.Core.Model.BusParameter param)
        {
            if (param != null)
            {
                Id = param.Definition.Id;
                Value = param.Value;
            }
        }
    }
}
