/*
 * Builds a JSON-constructible snapshot of selected products. Each ProductViewModel among the items
 * is filed as a power device when it has a Load, otherwise as a bus device when it has a Device,
 * and its X/Y position widens a bounding box. Other item types are skipped. When domain is null,
 * nothing is initialised, so both lists stay null and all bounds stay zero.
 */
using System.Collections.Generic;
using Welsaria.Omega.Core.Model;
using Newtonsoft.Json;
using Domain = Welsaria.Omega.Core.Model.Domain;
using Device = Welsaria.Omega.Core.Model.Device;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Domains;
using JaldeMex.Omega.UI.Design.Scene;

namespace JaldeMex.Omega.UI.Design.Solution
{
    public class SProducts
    {
        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }
        public List<SDevice> BusDevices { get; set; }
        public List<SDevice> PowerDevices { get; set; }

        [JsonConstructor]
        public SProducts(Domain domain, IEnumerable<SelectableItem> items = null)
        {
            if (domain != null)
            {
                // The box starts inverted so the first product overwrites all four bounds; with no
                // products, Min stays at 100000 and Max at -100000.
                MinX = 100000;
                MinY = 100000;
                MaxX = -100000;
                MaxY = -100000;
                BusDevices = new List<SDevice>();
                PowerDevices = new List<SDevice>();

                foreach(var i in items ?? new List<SelectableItem>())
                {
                    if(i is ProductViewModel)
                    {                        
                        var pvm = i as ProductViewModel;
                        // Load takes precedence, so a model with both goes only into PowerDevices.
                        // One with neither is added to no list but still widens the bounds.
                        if (pvm.Load != null)
                        {
                            PowerDevices.Add(new SDevice(pvm.Load, null, null));
                        }
                        else if (pvm.Device != null)
                        {
                            BusDevices.Add(new SDevice(pvm.Device, null));
                        }

                        if (i.X < MinX)
                            MinX = i.X;
                        if (i.Y < MinY)
                            MinY = i.Y;
                        if (i.X > MaxX)
                            MaxX = i.X;
                        if (i.Y > MaxY)
                            MaxY = i.Y;                       
                    }
                }

            }
        }
    }
}
