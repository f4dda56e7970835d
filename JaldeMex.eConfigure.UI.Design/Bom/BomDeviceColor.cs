/*
 * Defines a closed set of four bill-of-materials device colours, each pairing a fixed key,
 * returned by ToKey, with localized display text from the design resources, returned by ToString.
 */
using JaldeMex.Omega.UI.Design.Resources;
namespace JaldeMex.Omega.UI.Design.Bom
{
	public sealed class BomDeviceColor
	{
		private readonly string localKey;
		private readonly string defaultKey;

		/// <summary>
		/// Private, so only the static fields below create instances; the key comes first and the
		/// localized text second.
		/// </summary>
		private BomDeviceColor(string defaultKey, string localKey)
		{
			this.defaultKey = defaultKey;
			this.localKey = localKey;
		}

		public override string ToString()
		{
			return localKey;
		}
		public string ToKey()
		{
			return defaultKey;
		}

		public static readonly BomDeviceColor White = new BomDeviceColor("white", Resources_Design.txtBomColorWhite);
		public static readonly BomDeviceColor Anthracite = new BomDeviceColor("anthracite", Resources_Design.txtBomColorAnthracite);
		public static readonly BomDeviceColor Graphite = new BomDeviceColor("graphite", Resources_Design.txtBomColorGraphite);
		public static readonly BomDeviceColor Aluminium = new BomDeviceColor("aluminium", Resources_Design.txtBomColorAluminium);
	}
}
