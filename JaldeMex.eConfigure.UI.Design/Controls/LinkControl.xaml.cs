/*
 * A user control for a link line that raises a bubbling LinkClicked routed event when
 * OnLineClicked runs. The event carries the link view model taken from DataContext and the channel
 * held in the Channel dependency property. ChannelX, ChannelY, NodeX and NodeY are plain double
 * dependency properties that each start at 0.0, and this class never reads them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls
{
	/// <summary>
	/// Routed event data that adds the clicked link and its channel to the usual source and event
	/// identity. The constructor is internal, so only code in this assembly can create it, and both
	/// properties are set there and nowhere else.
	/// </summary>
	public class LinkClickedEventArgs : RoutedEventArgs
	{
		public LinkViewModel Link { get; private set; }

		public ChannelViewModel Channel { get; private set; }

		internal LinkClickedEventArgs( LinkViewModel link, ChannelViewModel channel, object source, RoutedEvent routedEvent )
			: base( routedEvent, source )
		{
			Link = link;
			Channel = channel;
		}
	}

	public partial class LinkControl : UserControl
	{
		/// <summary>
		/// Handlers get a plain RoutedEventArgs and must cast it to LinkClickedEventArgs to read
		/// Link and Channel.
		/// </summary>
		public event RoutedEventHandler LinkClicked
		{
			add { AddHandler( LinkClickedEvent, value ); }
			remove { RemoveHandler( LinkClickedEvent, value ); }
		}

		public static readonly RoutedEvent LinkClickedEvent =
			EventManager.RegisterRoutedEvent( "LinkClicked", RoutingStrategy.Bubble,
				typeof(RoutedEventHandler), typeof(LinkControl) );

		private void OnLineClicked( object sender, MouseButtonEventArgs e )
		{
			// If DataContext is not a LinkViewModel, the "as" cast passes null instead of
			// throwing. Channel is also null unless something has set it, because that is its
			// registered default.
			RaiseEvent( new LinkClickedEventArgs( DataContext as LinkViewModel, Channel, this, LinkClickedEvent ) );
		}

		public ChannelViewModel Channel
		{
			get { return (ChannelViewModel)GetValue(ChannelProperty); }
			set { SetValue(ChannelProperty, value); }
		}
		public static readonly DependencyProperty ChannelProperty = DependencyProperty.Register( "Channel", typeof(ChannelViewModel), typeof(LinkControl), new PropertyMetadata( null ) );

		public double ChannelX
		{
			get { return (double)GetValue(ChannelXProperty); }
			set { SetValue(ChannelXProperty, value); }
		}
		public static readonly DependencyProperty ChannelXProperty = DependencyProperty.Register( "ChannelX", typeof(double), typeof(LinkControl), new PropertyMetadata( 0.0 ) );

		public double ChannelY
		{
			get { return (double)GetValue(ChannelYProperty); }
			set { SetValue(ChannelYProperty, value); }
		}
		public static readonly DependencyProperty ChannelYProperty = DependencyProperty.Register( "ChannelY", typeof(double), typeof(LinkControl), new PropertyMetadata( 0.0 ) );

		public double NodeX
		{
			get { return (double)GetValue(NodeXProperty); }
			set { SetValue(NodeXProperty, value); }
		}
		public static readonly DependencyProperty NodeXProperty = DependencyProperty.Register( "NodeX", typeof(double), typeof(LinkControl), new PropertyMetadata( 0.0 ) );

		public double NodeY
		{
			get { return (double)GetValue(NodeYProperty); }
			set { SetValue(NodeYProperty, value); }
		}
		public static readonly DependencyProperty NodeYProperty = DependencyProperty.Register( "NodeY", typeof(double), typeof(LinkControl), new PropertyMetadata( 0.0 ) );

		public LinkControl()
		{
			InitializeComponent();
		}
	}
}
