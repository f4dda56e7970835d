using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Welsaria.Omega.Core.Library.Commons
{
    /// <summary>
    /// A section of parameters (General, Measures, ...), shown in its order.
    /// </summary>
    public class Section : LibraryItem
    {
        private List<string> parameterIds;

        public int Order { get; set; }

        public List<Section> Sections { get; set; } = new List<Section>();

        /// <summary>
        /// Parameters of the section, written by their identifiers.
        /// </summary>
        [JsonIgnore]
        public IList<Parameter> Parameters { get; } = new List<Parameter>();

        [JsonProperty("Parameters", ObjectCreationHandling = ObjectCreationHandling.Replace)]
        internal List<string> ParameterIds
        {
            get { return Parameters.Select(p => p.Id).ToList(); }
            set { parameterIds = value; }
        }

        public Section(IWithParameters owner)
        {
        }

        /// <summary>
        /// Joins the section to the parameters of its owner once read.
        /// </summary>
        internal void Link(IWithParameters owner)
        {
            foreach (var section in Sections)
                section.Link(owner);
            if (parameterIds != null)
            {
                foreach (var id in parameterIds)
                {
                    var parameter = owner.Parameters.FirstOrDefault(p => p.Id == id);
                    if (parameter != null)
                        Parameters.Add(parameter);
                }
                parameterIds = null;
            }
        }
    }
}
