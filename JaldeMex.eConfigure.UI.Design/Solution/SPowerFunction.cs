/*
 * Copies a function's id, name, preset id and link flag into a flat object for JSON, with no
 * channel or parameters.
 */
using Newtonsoft.Json;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.UI.Design.Solution
{
    public class SPowerFunction
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PresetId { get; set; }
        public bool IsLinked { get; set; }

        [JsonConstructor]
        public SPowerFunction(IFunction function)
        {
            // With a null function every property keeps its default value.
            if (function != null)
            {
                Id = function.Id;
                Name = function.Name;
                PresetId = function.PresetId;
                IsLinked = function.IsLinked;
            }
        }
    }
}
