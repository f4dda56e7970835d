/*
 * Picks the child view for a ProductViewModel data context: a ProductDeviceControl when its Device
 * is non-null, otherwise a ProductLoadControl, with null or other contexts also getting the load
 * view. It also registers three attached properties, IsLinkable, SelectChannelCommand and
 * IsSelectable, whose Inherits flag lets a value set on this control reach every descendant. Child
 * controls read them through the static getters, as ProductDeviceControl does for its border.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls
{
	public class ProductControl : ContentControl
	{
		/// <summary>
		/// Starts as None, so the first data context change always creates a child; afterwards it
		/// avoids rebuilding when the kind of view stays the same.
		/// </summary>
		private RenderedState renderedState;

		public bool IsLinkable
		{
			get { return GetIsLinkable( this ); }
			set { SetIsLinkable( this, value ); }
		}

		public static readonly DependencyProperty IsLinkableProperty =
			DependencyProperty.RegisterAttached( "IsLinkable", typeof( bool ), typeof( ProductControl ),
				new FrameworkPropertyMetadata( false, FrameworkPropertyMetadataOptions.Inherits ) );

		[AttachedPropertyBrowsableForType(typeof(ProductControl))]
		public static bool GetIsLinkable( Control obj )
		{
			return ( bool )obj.GetValue( IsLinkableProperty );
		}

		public static void SetIsLinkable( Control obj, bool value )
		{
			obj.SetValue( IsLinkableProperty, value );
		}

		public ICommand SelectChannelCommand
		{
			get { return GetSelectChannelCommand( this ); }
			set { SetSelectChannelCommand( this, value ); }
		}

		public static readonly DependencyProperty SelectChannelCommandProperty =
			DependencyProperty.RegisterAttached( "SelectChannelCommand", typeof( ICommand ), typeof( ProductControl ),
				new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.Inherits ) );

		[AttachedPropertyBrowsableForType(typeof(ProductControl))]
		public static ICommand GetSelectChannelCommand( Control obj )
		{
			return ( ICommand )obj.GetValue( SelectChannelCommandProperty );
		}

		public static void SetSelectChannelCommand( Control obj, ICommand value )
		{
			obj.SetValue( SelectChannelCommandProperty, value );
		}

		public bool IsSelectable
		{
			get { return GetIsSelectable( this ); }
			set { SetIsSelectable( this, value ); }
		}

		public static readonly DependencyProperty IsSelectableProperty =
			DependencyProperty.RegisterAttached( "IsSelectable", typeof( bool ), typeof( ProductControl ),
				new FrameworkPropertyMetadata( false, FrameworkPropertyMetadataOptions.Inherits ) );

		[AttachedPropertyBrowsableForType(typeof(ProductControl))]
		public static bool GetIsSelectable( Control obj )
		{
			return ( bool )obj.GetValue( IsSelectableProperty );
		}

		public static void SetIsSelectable( Control obj, bool value )
		{
			obj.SetValue( IsSelectableProperty, value );
		}

		public ProductControl()
		{
			this.DataContextChanged += OnDataContextChanged;
		}

		private void OnDataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
		{
			// Setting the child's DataContext to null raises the child's own DataContextChanged
			// with the old view model, so a ProductDeviceControl unhooks its handlers from it
			// before anything else happens.
			if( e.OldValue is ProductViewModel && Content != null )
			{
				( Content as ProductDeviceControl )?.SetValue( DataContextProperty, null );

				( Content as ProductLoadControl )?.SetValue( DataContextProperty, null );
			}

			// A null or non-product context gives Load here, so the None case is never chosen as
			// the desired state.
			RenderedState desired = ( ( e.NewValue as ProductViewModel )?.Device != null ) ? RenderedState.Device : RenderedState.Load;

			if( desired != renderedState )
			{
				switch( desired )
				{
					case RenderedState.Device:
						// The new child has no local DataContext, so it inherits the new value
						// from this control.
						Content = new ProductDeviceControl();
						break;

					case RenderedState.Load:
						Content = new ProductLoadControl();
						break;

					default:
						Content = null;
						break;
				}

				renderedState = desired;
			}
			else
			{
				( Content as DependencyObject )?.ClearValue( DataContextProperty );
			}
		}

		private enum RenderedState
		{
			None,
			Device,
			Load,
		}
	}
}
