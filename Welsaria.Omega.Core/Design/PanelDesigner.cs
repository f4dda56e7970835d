using System.Linq;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Connectors of the panels; each change is saved before it returns.
    /// </summary>
    public static class PanelDesigner
    {
        public static PanelConnector CreatePanelConnector(Domain panel)
        {
            var connector = new PanelConnector(panel);
            panel.Installation.Save();
            return connector;
        }

        /// <summary>
        /// Wire a function (actuator channel or load) to the connector
        /// </summary>
        public static void CreateConnection(PanelConnector connector, IFunction function)
        {
            connector.functions.Add(function);
            (function as BusFunction)?.panelConnectors.Add(connector);
            (function as PowerDevice)?.panelConnectors.Add(connector);
            // a load and an actuator function on the same connector are wired together
            foreach (var load in connector.functions.OfType<PowerDevice>())
            {
                connector.functions.OfType<BusFunction>().ToList().ForEach(f => PowerDesigner.ApplyToBusFunction(load, f));
            }
            connector.Domain.Installation.Save();
        }

        public static void DeletePanelConnector(Domain panel, PanelConnector connector)
        {
            foreach (var load in connector.functions.OfType<PowerDevice>().Where(l => connector.functions.Contains(l.connectedFunction)))
            {
                PowerDesigner.ApplyToBusFunction(load, null);
            }
            foreach (var function in connector.functions)
            {
                (function as BusFunction)?.panelConnectors.Remove(connector);
                (function as PowerDevice)?.panelConnectors.Remove(connector);
            }
            connector.functions.Clear();
            panel.Installation.Save();
        }
    }
}
