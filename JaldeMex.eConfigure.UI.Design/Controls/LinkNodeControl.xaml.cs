/*
 * A user control for a link node that raises its own bubbling LinkClicked routed event when
 * OnNodeClicked runs, passing the DataContext link and no channel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls
{
	public partial class LinkNodeControl : UserControl
	{
		public event RoutedEventHandler LinkClicked
		{
			add { AddHandler( LinkClickedEvent, value ); }
			remove { RemoveHandler( LinkClickedEvent, value ); }
		}

		/// <summary>
		/// This is a different routed event from LinkControl.LinkClickedEvent, so a handler added
		/// for one does not receive the other.
		/// </summary>
		public static readonly RoutedEvent LinkClickedEvent =
			EventManager.RegisterRoutedEvent( "LinkClicked", RoutingStrategy.Bubble,
				typeof(RoutedEventHandler), typeof(LinkNodeControl) );

		public LinkNodeControl()
		{
			InitializeComponent();
		}

		private void OnNodeClicked( object sender, MouseButtonEventArgs e )
		{
			// The direct cast throws if DataContext is set to something other than a
			// LinkViewModel, and Channel is always null here.
			RaiseEvent( new LinkClickedEventArgs( ( LinkViewModel )DataContext, null, this, LinkClickedEvent ) );
		}
	}
}
