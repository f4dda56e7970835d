/*
 * Carries a link invalidation cause through a routed event, with the raising channel control
 * serving as both Channel and the event's source.
 */
using System.Windows;

namespace JaldeMex.Omega.UI.Design.Controls
{
	public class LinkInvalidationSuggestedEventArgs : RoutedEventArgs
	{
		public LinkInvalidationCause Cause { get; private set; }

		public ProductChannelControl Channel { get; private set; }

		internal LinkInvalidationSuggestedEventArgs(LinkInvalidationCause cause, ProductChannelControl source, RoutedEvent routedEvent) : base(routedEvent, source)
		{
			this.Channel = source;
			this.Cause = cause;
		}
	}
}
