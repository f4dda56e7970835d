using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.Common.Controls.OmegaProduct
{
    /// <summary>
    /// This class represents a bus device (BusDevice) or a power device (PowerDevice).
    /// This class also manages the product name according to the device name.
    /// </summary>
    public class OmegaProduct
    {
        public string Name { get; set; }
        public ProductType Type { get; set; }
        public BusDevice Device { get; set; }
        public PowerDevice Load { get; set; }

        public OmegaProduct(BusDevice busDevice)
        {
            this.Device = busDevice;
            this.Type = ProductType.Bus;

            // A null device still gives a Bus product, but Name then stays null and Load is never
            // set here.
            if (this.Device != null)
                this.Name = this.Device.Name;
        }

        public OmegaProduct(PowerDevice powerDevice)
        {
            this.Load = powerDevice;
            this.Type = ProductType.Power;

            // Same rule for loads: a null load keeps Type Power and leaves Name null.
            if (this.Load != null)
                this.Name = this.Load.Name;
        }
    }
}
