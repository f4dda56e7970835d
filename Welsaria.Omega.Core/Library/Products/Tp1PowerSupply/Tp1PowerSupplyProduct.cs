namespace Welsaria.Omega.Core.Library.Products.Tp1PowerSupply
{
    /// <summary>
    /// What a KNX TP1 power supply holds: the current it delivers (mA).
    /// </summary>
    public class Tp1PowerSupplyProduct
    {
        public int Power { get; set; }
    }
}
