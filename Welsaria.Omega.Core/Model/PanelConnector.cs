using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// A connector of a panel where an actuator function and loads are wired.
    /// </summary>
    [JsonObject(MemberSerialization.Fields, IsReference = true)]
    public class PanelConnector
    {
        private readonly Domain domain;
        internal readonly List<IFunction> functions = new List<IFunction>();

        [JsonConstructor]
        private PanelConnector() { }

        internal PanelConnector(Domain domain)
        {
            this.domain = domain;
        }

        public Domain Domain => domain;

        /// <summary>
        /// The loads wired at the connector, with those wired to its actuator functions when withFunctionLoads
        /// </summary>
        public List<PowerDevice> GetPowerDevices(bool withFunctionLoads)
        {
            var loads = functions.OfType<PowerDevice>().ToList();
            if (withFunctionLoads)
            {
                loads.AddRange(functions.OfType<BusFunction>().SelectMany(f => f.connectedLoads).Except(loads));
            }
            return loads;
        }
    }
}
