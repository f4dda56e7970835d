/*
 * Routed event arguments that carry the zone view model a click refers to.
 */
using System.Windows;

namespace JaldeMex.Omega.UI.Design.Controls
{
	public class ZoneClickedEventArgs : RoutedEventArgs
	{
		public Omega.UI.Design.Domains.ZoneViewModel Zone { get; private set; }

		internal ZoneClickedEventArgs(Omega.UI.Design.Domains.ZoneViewModel zone, object source, RoutedEvent routedEvent) : base(routedEvent, source)
		{
			this.Zone = zone;
		}
	}
}
