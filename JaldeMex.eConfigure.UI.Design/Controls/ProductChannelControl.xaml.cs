/*
 * Wraps an inner element named Draggable and raises its drag and mouse input again as bubbling
 * routed events on this control. Drag events are passed on only while ProductControl.GetIsLinkable
 * is true for this control. The DragDelta and DragCompleted handlers are attached when a drag
 * starts and removed when it ends. hasMoved links dragging to mouse-up, so a release with no
 * forwarded movement counts as a click. Separately, a left-button press runs the select-channel
 * command and leaves this channel as the only selected one on its device.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls
{
	public partial class ProductChannelControl : UserControl
	{
		/// <summary>
		/// Becomes true once a linkable drag forwards a delta, is reset to false when a linkable
		/// drag starts, and is read by OnMouseUp.
		/// </summary>
		private bool hasMoved;
        /// <summary>
        /// Static, so one value is shared by every instance. If either flag is true, OnMouseClick
        /// raises MouseClick on a left-button press.
        /// </summary>
        public static bool MultifloorLinkCreationMode = false;
        public static bool SceneMode = false;

		public event RoutedEventHandler DragStarted
		{
			add { AddHandler( DragStartedEvent, value ); }
			remove { RemoveHandler( DragStartedEvent, value ); }
		}
		public event RoutedEventHandler DragDelta
		{
			add { AddHandler( DragDeltaEvent, value ); }
			remove { RemoveHandler( DragDeltaEvent, value ); }
		}
		public event RoutedEventHandler DragCompleted
		{
			add { AddHandler( DragCompletedEvent, value ); }
			remove { RemoveHandler( DragCompletedEvent, value ); }
		}

		public event RoutedEventHandler MouseClick
		{
			add { AddHandler( MouseClickEvent, value ); }
			remove { RemoveHandler( MouseClickEvent, value ); }
		}

		/// <summary>
		/// "new" hides UIElement.MouseUp, so only code that uses this type sees this routed event,
		/// and code that uses a UIElement reference still gets the base event.
		/// </summary>
		public new event RoutedEventHandler MouseUp
		{
			add { AddHandler( MouseUpEvent, value ); }
			remove { RemoveHandler( MouseUpEvent, value ); }
		}

		public static readonly RoutedEvent DragStartedEvent =
			EventManager.RegisterRoutedEvent( "DragStarted", RoutingStrategy.Bubble,
				typeof(RoutedEventHandler), typeof(ProductChannelControl) );
		public static readonly RoutedEvent DragDeltaEvent =
			EventManager.RegisterRoutedEvent( "DragDelta", RoutingStrategy.Bubble,
				typeof(RoutedEventHandler), typeof(ProductChannelControl) );
		public static readonly RoutedEvent DragCompletedEvent =
			EventManager.RegisterRoutedEvent( "DragCompleted", RoutingStrategy.Bubble,
				typeof(RoutedEventHandler), typeof(ProductChannelControl) );

		public static readonly RoutedEvent MouseClickEvent =
			EventManager.RegisterRoutedEvent( "MouseClick", RoutingStrategy.Bubble,
				typeof(RoutedEventHandler), typeof(ProductChannelControl) );

		public static readonly new RoutedEvent MouseUpEvent =
			EventManager.RegisterRoutedEvent( "MouseUp", RoutingStrategy.Bubble,
				typeof(RoutedEventHandler), typeof(ProductChannelControl) );

		public ProductChannelControl()
		{
			InitializeComponent();

			Draggable.DragStarted += OnDragStarted;
			Draggable.PreviewMouseLeftButtonDown += OnMouseClick;
			Draggable.PreviewMouseLeftButtonUp += OnMouseUp;

			hasMoved = false;
		}

		private void OnDragStarted( object sender, DragStartedEventArgs e )
		{
			if( ProductControl.GetIsLinkable( this ) )
			{
				hasMoved = false;
				// These are attached for each drag and removed in OnDragCompleted. If they were
				// not removed, every drag would add another subscription and the events would be
				// raised more than once.
				Draggable.DragDelta += OnDragDelta;
				Draggable.DragCompleted += OnDragCompleted;
				RaiseEvent( new RoutedEventArgs( DragStartedEvent, this ) );
				e.Handled = true;
			}
		}

		private void OnDragDelta( object sender, DragDeltaEventArgs e )
		{
			if( ProductControl.GetIsLinkable( this ) )
			{
				hasMoved = true;
				RaiseEvent( new RoutedEventArgs( DragDeltaEvent, this ) );
				e.Handled = true;
			}
		}

		private void OnDragCompleted( object sender, DragCompletedEventArgs e )
		{
			// The handlers are removed before the linkable check, so they are detached even if the
			// control stopped being linkable during the drag.
			Draggable.DragDelta -= OnDragDelta;
			Draggable.DragCompleted -= OnDragCompleted;
			if( ProductControl.GetIsLinkable( this ) )
			{
				RaiseEvent( new RoutedEventArgs( DragCompletedEvent, this ) );
				e.Handled = true;
			}
		}

		private void OnMouseClick( object sender, MouseButtonEventArgs e )
		{
			if (MultifloorLinkCreationMode || SceneMode)
			{
				if (ProductControl.GetIsLinkable(this))
				{
					RaiseEvent(new ChannelClickedEventArgs(DataContext as ChannelViewModel, this, MouseClickEvent));
					e.Handled = true;
				}
			}
		}
       

		private void OnMouseUp( object sender, MouseButtonEventArgs e )
		{
			// Unlike the drag events, this does not check GetIsLinkable. A release right after a
			// drag that forwarded at least one delta raises nothing.
			if( !hasMoved)
			{
				RaiseEvent(new ChannelClickedEventArgs(DataContext as ChannelViewModel, this, MouseUpEvent));
				e.Handled = true;
				
			}
		}

		protected override void OnPreviewMouseLeftButtonDown( MouseButtonEventArgs e )
		{
			ICommand command = ProductControl.GetSelectChannelCommand( this );

			// Marking the tunnelling press as handled means handlers added with += further down
			// the route for the same press, such as OnMouseClick on Draggable, are skipped.
			if( command != null && command.CanExecute( DataContext ) )
			{
				command.Execute( DataContext );

				var channelVm = DataContext as ChannelViewModel;

				if( channelVm != null )
				{
					// ParentDevice must be non-null here. For example, with channels A, B and C
					// where B is selected, clicking A sets B and C to false and then A to true.
					foreach( ChannelViewModel channel in channelVm.ParentDevice.Channels )
					{
						if(channelVm == channel)
						{
							continue;
						}
						channel.IsSelected = false;
					}

					channelVm.IsSelected = true;
				}

				e.Handled = true;
			}
		}
	}
}
