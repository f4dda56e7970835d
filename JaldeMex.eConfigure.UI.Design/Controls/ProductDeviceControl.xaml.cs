/*
 * Lays out one product device in a grid: channel cells, description cells when
 * KonamiCode.Instance.IsAdmin is true, and an icon, with the grid sized from NumberColumns and
 * NumberRows. The whole grid is rebuilt whenever the view model reports a layout-related property
 * change or its Channels collection changes. Handlers on the view model are attached and detached
 * on DataContextChanged and again on Loaded and Unloaded. Channel cells raise
 * LinkCanvas.LinkInvalidationSuggestedEvent when removed and after they load, so link drawing can
 * follow the rebuilt cells. The border shows selection in sky blue and a thin dark grey hover
 * outline when the inherited IsLinkable is true.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using JaldeMex.Omega.Common.Toolkit;
using Konami;
using JaldeMex.Omega.UI.Design.Operators;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls
{
	public partial class ProductDeviceControl : UserControl
	{
		/// <summary>
		/// Null when the data context is not a ProductViewModel.
		/// </summary>
		private ProductViewModel Product
		{
			get { return DataContext as ProductViewModel; }
		}

		public ProductDeviceControl()
		{
			channels = new List<ProductChannelControl>();

			InitializeComponent();

			this.DataContextChanged += OnDataContextChanged;

			// IsSelectable is inherited from an ancestor ProductControl, so the border is
			// refreshed whenever the inherited value changes.
			new PropertyChangeNotifier( this, ProductControl.IsSelectableProperty ).ValueChanged += ( s, e ) => UpdateBorder();

			Unloaded += ProductDeviceControl_Unloaded;
			Loaded += ProductDeviceControl_Loaded;
		}

		private void ProductDeviceControl_Loaded( object sender, RoutedEventArgs e )
		{
			Product.DisplayWidth = ActualWidth;
			Product.DisplayHeight = ActualHeight;

			// Removing before adding keeps one subscription even when DataContextChanged already
			// attached the same handlers.
			Product.PropertyChanged -= OnContextPropertyChanged;
			Product.Channels.CollectionChanged -= OnRenderedObjectChanged;
			Product.PropertyChanged += OnContextPropertyChanged;
			Product.Channels.CollectionChanged += OnRenderedObjectChanged;
		}

		private void ProductDeviceControl_Unloaded( object sender, RoutedEventArgs e )
		{
			if( Product != null )
			{
				// Detaching on unload stops the view model from driving a control that has left
				// the tree; Loaded attaches them again if it returns.
				Product.PropertyChanged -= OnContextPropertyChanged;
				Product.Channels.CollectionChanged -= OnRenderedObjectChanged;
			}
		}

		private void OnDataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
		{
			( e.OldValue as ProductViewModel )?.With( old =>
			{
				old.PropertyChanged -= OnContextPropertyChanged;
				old.Channels.CollectionChanged -= OnRenderedObjectChanged;
			} );

			UpdateBorder();

			UpdateChildren();

			( e.NewValue as ProductViewModel )?.With( @new =>
			{
				@new.PropertyChanged += OnContextPropertyChanged;
				@new.Channels.CollectionChanged += OnRenderedObjectChanged;
			} );
		}

		private void OnContextPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// An empty property name signals that all properties changed, so both the border and
			// the grid are refreshed.
			if( e.PropertyName == nameof(ProductViewModel.IsSelected) || e.PropertyName == string.Empty )
			{
				UpdateBorder();
			}

			if( e.PropertyName == nameof(ProductViewModel.Channels)
			    || e.PropertyName == nameof(ProductViewModel.ChannelsDescription)
			    || e.PropertyName == nameof(ProductViewModel.IconRepresentation)
			    || e.PropertyName == nameof(ProductViewModel.NumberRows)
			    || e.PropertyName == nameof(ProductViewModel.NumberColumns)
			    || e.PropertyName == string.Empty )
			{
				UpdateChildren();
			}
		}

		private void OnRenderedObjectChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			UpdateChildren();
		}

		/// <summary>
		/// The brush is looked up once and cached; FindResource throws if the key is not found.
		/// </summary>
		private Brush SkyBlue => skyBlue ?? ( skyBlue = ( Brush )this.FindResource( "SEColor_SkyBlue" ) );
		private Brush skyBlue;

		private void UpdateBorder()
		{
			// A 3-pixel sky blue border appears only when the product is selected and the
			// inherited IsSelectable is true; otherwise the border is removed.
			bool border = Product != null && Product.IsSelected && ProductControl.GetIsSelectable( this );
			PART_Border.BorderBrush = Product != null && border ? SkyBlue : null;
			PART_Border.BorderThickness = Product != null && border ? new Thickness( 3 ) : new Thickness( 0 );
		}

		private Brush DarkGrey => darkGrey ?? ( darkGrey = ( Brush )this.FindResource( "SEColor_DarkGrey" ) );
		private Brush darkGrey;
		private readonly List<ProductChannelControl> channels;

		private void UpdateChildren()
		{
			foreach( ProductChannelControl channel in channels )
			{
				// Each old cell announces its removal before the grid is cleared, so listeners can
				// drop links attached to it.
				channel.RaiseEvent( new LinkInvalidationSuggestedEventArgs( LinkInvalidationCause.Removed, channel, LinkCanvas.LinkInvalidationSuggestedEvent ) );
			}

			channels.Clear();

			PART_Grid.Children.Clear();
			PART_Grid.ColumnDefinitions.Clear();
			PART_Grid.RowDefinitions.Clear();

			if( Product != null )
			{
				for(int i = 0 ; i < Product.NumberColumns ; i++)
				{
					PART_Grid.ColumnDefinitions.Add( new ColumnDefinition(){ Width = GridLength.Auto} );
				}
				for(int i = 0 ; i < Product.NumberRows ; i++)
				{
					PART_Grid.RowDefinitions.Add( new RowDefinition(){Height = GridLength.Auto} );
				}

				// A zero count still gets one auto-sized definition, so children are placed in a
				// single cell; for example 3 columns and 0 rows gives 3 columns and 1 row.
				if( Product.NumberColumns == 0 )
				{
					PART_Grid.ColumnDefinitions.Add( new ColumnDefinition(){Width = GridLength.Auto} );
				}
				if( Product.NumberRows == 0 )
				{
					PART_Grid.RowDefinitions.Add( new RowDefinition(){Height = GridLength.Auto} );
				}

				foreach( ChannelViewModel channel in Product.Channels )
				{
					var cell = new ProductChannelControl
					{
						DataContext = channel
					};

					cell.SetValue( Grid.ColumnProperty, channel.Col );
					cell.SetValue( Grid.RowProperty, channel.Row );
					cell.SetValue( Grid.ColumnSpanProperty, channel.ColSpan );
					cell.SetValue( Grid.RowSpanProperty, channel.RowSpan );
					// Channel cells sit above description cells, which use ZIndex 0, where their
					// spans overlap.
					cell.SetValue(Panel.ZIndexProperty, 1);

					PART_Grid.Children.Add( cell );
					channels.Add( cell );

					// The AddedOrUpdated notice waits until the cell has loaded instead of being
					// raised during the rebuild.
					cell.Loaded += ChannelControl_Loaded;
				}

				if(KonamiCode.Instance.IsAdmin)
				{
					foreach( var channelDescription in Product.ChannelsDescription )
					{
						var cell = new ProductChannelDescriptionControl
						{
							DataContext = channelDescription
						};

						cell.SetValue( Grid.ColumnProperty, channelDescription.Col );
						cell.SetValue( Grid.RowProperty, channelDescription.Row );
						cell.SetValue( Grid.ColumnSpanProperty, channelDescription.ColSpan );
						cell.SetValue( Grid.RowSpanProperty, channelDescription.RowSpan );
						cell.SetValue(Panel.ZIndexProperty, 0);

						PART_Grid.Children.Add( cell );
					}
				}

				var icon = new ProductIconControl
				{
					DataContext = Product.IconRepresentation
				};

				icon.SetValue( Grid.ColumnProperty, Product.IconRepresentation.Col );
				icon.SetValue( Grid.RowProperty, Product.IconRepresentation.Row );
				icon.SetValue( Grid.ColumnSpanProperty, Product.IconRepresentation.ColSpan );
				icon.SetValue( Grid.RowSpanProperty, Product.IconRepresentation.RowSpan );

				PART_Grid.Children.Add( icon );

			}
		}
		private void ChannelControl_Loaded( object sender, RoutedEventArgs e )
		{
			var channel = sender as ProductChannelControl;
			if( channel != null )
			{
				channel.RaiseEvent( new LinkInvalidationSuggestedEventArgs( LinkInvalidationCause.AddedOrUpdated, channel, LinkCanvas.LinkInvalidationSuggestedEvent ) );
				// Detaching makes the notice fire once per cell, even if the cell is loaded again
				// later.
				channel.Loaded -= ChannelControl_Loaded;
			}
		}

		private void PART_Border_MouseEnter( object sender, MouseEventArgs e )
		{
			// The hover outline replaces the selection border, and MouseLeave restores the
			// selection state through UpdateBorder.
			if( ProductControl.GetIsLinkable( this ) )
			{
				PART_Border.BorderBrush = DarkGrey;
				PART_Border.BorderThickness = new Thickness( 1 );
			}
		}

		private void PART_Border_MouseLeave( object sender, MouseEventArgs e )
		{
			UpdateBorder();
		}
	}
}
