/*
 * Captures a bus or power device as a plain, serializable snapshot. The snapshot holds the
 * device's position on the map of its own domain, its product identifiers, its parameters, its
 * functions, and the links of those functions wrapped as SLink objects. Each constructor copies
 * these from its model device and leaves every member unset when given null.
 */
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.UI.Design.Domains;
using System.Collections.Generic;
using System.Linq;


namespace JaldeMex.Omega.UI.Design.Solution
{
    public class SDevice
    {
        public double X { get; set; }

        public double Y { get; set; }

        public string ProductId { get; set; }

        public string CatalogProductID { get; set; }

        public string Name { get; set; }

        public List<SParameter> Parameters { get; set; }

        public List<SBusFunction> BusFunctions { get; set; }

        public List<SPowerFunction> PowerFunctions { get; set; }

        /// <summary>
        /// The private setter plus JsonProperty lets Json.NET restore the id on deserialization,
        /// while other code cannot change it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int UniqueId { get; private set; }

        public List<SLink> Links { get; set; }

        /// <summary>
        /// Json.NET matches constructor parameters to JSON property names. No property is named
        /// busDevice, so it receives null and the body is skipped. The public setters are then
        /// filled from the JSON.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public SDevice(BusDevice busDevice, ZoneViewModel zone = null)
        {
            if (busDevice != null)
            {
                UniqueId = busDevice.Id;
                // ProductId joins the catalog product's ProductId and Id with no separator, so
                // CatalogProductID keeps the plain catalog id on its own.
                ProductId = busDevice.CatalogProduct.ProductId + busDevice.CatalogProduct.Id;
                CatalogProductID = busDevice.CatalogProduct.Id;
                Name = busDevice.Name;
                X = busDevice.GetMap(busDevice.Domain).X;
                Y = busDevice.GetMap(busDevice.Domain).Y;
                // Only parameters whose value differs from their definition's default value are
                // kept in the snapshot.
                var parameters = busDevice.GetParameters(false).Where(p => p.Value != p.Definition.DefaultValue);
                Parameters = parameters.Select(bp => new SParameter(bp)).ToList();
                BusFunctions = busDevice.GetFunctions().Select(f => new SBusFunction(f)).ToList();
                if (Links == null)
                {
                    Links = new List<SLink>();
                }

                // Links are gathered from every function, each tagged with that function's own
                // type and the optional zone.
                foreach (var function in busDevice.GetAllFunctions())
                {
                    Links.AddRange(function.GetLinks().Select(l => new SLink(l, function.FunctionType, zone)).ToList());
                }
            }
        }

        public SDevice(PowerDevice powerDevice, ZoneViewModel zone = null, Domain domain = null)
        {
            if (powerDevice != null)
            {
                UniqueId = powerDevice.Id;
                ProductId = powerDevice.Product.Id;
                Name = powerDevice.Name;
                // Unlike the bus constructor, every parameter is kept here and CatalogProductID is
                // left unset.
                Parameters = powerDevice.GetParameters(false).Select(p => new SParameter(p)).ToList();
                PowerFunctions = powerDevice.GetFunctions().Select(f => new SPowerFunction(f)).ToList();
                X = powerDevice.GetMap(powerDevice.Domain).X;
                Y = powerDevice.GetMap(powerDevice.Domain).Y;
                if (Links == null)
                {
                    Links = new List<SLink>();
                }

                // Every power link is tagged with FunctionType.Power, whatever function it comes
                // from.
                Links.AddRange(powerDevice.GetLinks().Select(l => new SLink(l, FunctionType.Power, zone)).ToList());
            }
        }
    }
}
