/*
 * Shows a product icon whose border marks selection, with a ProductIconRepresentation as
 * DataContext and its Parentdevice as the owning product. The control listens to the icon's
 * PropertyChanged from the Loaded and DataContextChanged handlers and stops listening on Unloaded,
 * so an "IsSelected" change redraws the border through UpdateBorder. A left-button press, when the
 * control is not linkable, clears IsSelected on each channel of the parent product and selects
 * this icon. Hovering an unselected icon draws a thin grey outline, and leaving the border
 * restores the state computed by UpdateBorder.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Design.Controls
{
	using Omega.UI.Design.OmegaProduct;

	/// <summary>
	/// Interaction logic for ProductIconControl.xaml
	/// </summary>
	public partial class ProductIconControl : ProductInteractiveControl
	{
		/// <summary>
		/// Hard cast, so a DataContext of another type throws InvalidCastException and a null
		/// DataContext fails on the Parentdevice access.
		/// </summary>
		private ProductViewModel Product => ((ProductIconRepresentation)DataContext).Parentdevice;

		/// <summary>
		/// Soft cast that yields null when there is no DataContext or it is another type, which is
		/// why the handlers test it.
		/// </summary>
		private ProductIconRepresentation Icon => DataContext as ProductIconRepresentation;

		private System.Windows.Media.Brush darkGrey;

		/// <summary>
		/// Looked up once through FindResource and then cached; FindResource throws if the key is
		/// not found in the resource tree.
		/// </summary>
		private System.Windows.Media.Brush DarkGrey
		{
			get
			{
				if (darkGrey == null)
				{
					darkGrey = (System.Windows.Media.Brush)FindResource("SEColor_DarkGrey");
				}
				return darkGrey;
			}
		}

		private System.Windows.Media.Brush skyBlue;

		private System.Windows.Media.Brush SkyBlue
		{
			get
			{
				if (skyBlue == null)
				{
					skyBlue = (System.Windows.Media.Brush)FindResource("SEColor_SkyBlue");
				}
				return skyBlue;
			}
		}

		public ProductIconControl()
		{
			this.InitializeComponent();
			this.DataContextChanged += this.ProductIconControl_DataContextChanged;
			this.Unloaded += this.ProductIconControl_Unloaded;
			this.Loaded += this.ProductIconControl_Loaded;
		}

		private void ProductIconControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (Icon != null)
			{
				// Removing first leaves exactly one handler when the control is loaded again or
				// DataContextChanged has already attached it.
				Icon.PropertyChanged -= this.Icon_PropertyChanged;
				Icon.PropertyChanged += this.Icon_PropertyChanged;
			}
		}

		private void ProductIconControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (Icon != null)
			{
				Icon.PropertyChanged -= this.Icon_PropertyChanged;
			}
		}

		private void ProductIconControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (DataContext != null)
			{
				this.Icon.PropertyChanged += this.Icon_PropertyChanged;
			}
			else
			{
				// The old icon is detached only when the context is cleared to null.
				var oldIcon = e.OldValue as ProductIconRepresentation;
				if (oldIcon != null)
				{
					oldIcon.PropertyChanged -= this.Icon_PropertyChanged;
				}
			}
		}

		private void Icon_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsSelected")
			{
				this.UpdateBorder();
			}
		}

		protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
		{
			if (!ProductControl.GetIsLinkable(this))
			{
				// Deselects every channel of the parent product before selecting this icon.
				System.Linq.Enumerable.ToList(Product.Channels).ForEach(c => { c.IsSelected = false; });
				Icon.IsSelected = true;
				this.UpdateBorder();
			}
		}

		private void PART_ProductBorder_MouseEnter(object sender, MouseEventArgs e)
		{
			if (!ProductControl.GetIsLinkable(this))
			{
				// The grey hover outline is skipped for a selected icon so it does not replace the
				// blue selection border.
				if (!Icon.IsSelected)
				{
					this.PART_ProductBorder.BorderBrush = this.DarkGrey;
					this.PART_ProductBorder.BorderThickness = new Thickness(1d);
				}
			}
		}

		private void PART_ProductBorder_MouseLeave(object sender, MouseEventArgs e)
		{
			this.UpdateBorder();
		}

		private void UpdateBorder()
		{
			// Highlighting needs the icon selected and IsSelectable false: IsSelected true with
			// IsSelectable false gives a 3-pixel SkyBlue border, while IsSelectable true gives no
			// border.
			var shouldhighlight = Icon != null && Icon.IsSelected && !ProductControl.GetIsSelectable(this);
			this.PART_ProductBorder.BorderBrush = Icon != null && shouldhighlight ? this.SkyBlue : null;
			this.PART_ProductBorder.BorderThickness = Icon != null && shouldhighlight ? new Thickness(3d) : new Thickness(0d);
		}
	}
}
