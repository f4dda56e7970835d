/*
 * Shows a product view model as a load element whose border marks selection. The control follows
 * the product's PropertyChanged through DataContextChanged and Loaded, and detaches on Unloaded
 * and from the replaced context. An "IsSelected" or empty property name recomputes the border, as
 * does any change of the attached IsSelectable value. On load the rendered size is written into
 * the view model's DisplayWidth and DisplayHeight. Hovering draws a thin grey outline, and leaving
 * restores the computed border.
 */
using JaldeMex.Omega.Common.Toolkit;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace JaldeMex.Omega.UI.Design.Controls
{
	/// <summary>
	/// Interaction logic for ProductLoadControl.xaml
	/// </summary>
	public partial class ProductLoadControl : ProductInteractiveControl
	{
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

		private System.Windows.Media.Brush darkGrey;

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

		private OmegaProduct.ProductViewModel Product => DataContext as OmegaProduct.ProductViewModel;

		public ProductLoadControl()
		{
			this.InitializeComponent();
			this.DataContextChanged += this.OnDataContextChanged;

			// Changing IsSelectable decides whether a selected product is highlighted, so the
			// border is recomputed on every change.
			new PropertyChangeNotifier(this, ProductControl.IsSelectableProperty).ValueChanged += (s, e) => { this.UpdateBorder(); };
			this.Unloaded += this.ProductLoadControl_Unloaded;
			this.Loaded += this.ProductLoadControl_Loaded;
		}

		private void ProductLoadControl_Loaded(object sender, RoutedEventArgs e)
		{
			// By Loaded the layout pass has produced ActualWidth and ActualHeight, so the view
			// model receives the rendered size.
			Product.DisplayWidth = ActualWidth;
			Product.DisplayHeight = ActualHeight;

			// Removing first leaves exactly one handler when DataContextChanged has already
			// attached it or the control is loaded again.
			this.Product.PropertyChanged -= this.OnContextPropertyChanged;
			this.Product.PropertyChanged += this.OnContextPropertyChanged;
		}

		private void ProductLoadControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (this.Product != null)
			{
				this.Product.PropertyChanged -= this.OnContextPropertyChanged;
			}
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var oldproduct = e.OldValue as OmegaProduct.ProductViewModel;
			if (oldproduct != null)
			{
				oldproduct.PropertyChanged -= this.OnContextPropertyChanged;
			}

			// DataContext already holds the new value here, so the border reflects the new
			// product.
			this.UpdateBorder();

			var newproduct = e.NewValue as OmegaProduct.ProductViewModel;
			if (newproduct != null)
			{
				newproduct.PropertyChanged += this.OnContextPropertyChanged;
			}
		}

		private void OnContextPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// An empty property name is the INotifyPropertyChanged signal that all properties may
			// have changed, so it is treated like IsSelected.
			if (e.PropertyName == "IsSelected" || e.PropertyName == string.Empty)
			{
				this.UpdateBorder();
			}
		}

		private void UpdateBorder()
		{
			// Highlighting needs IsSelectable true: a selected product on a selectable control
			// gets a 3-pixel SkyBlue border; otherwise the border is removed.
			if (Product != null && Product.IsSelected && ProductControl.GetIsSelectable(this))
			{
				this.BorderDevice.BorderBrush = this.SkyBlue;
				this.BorderDevice.BorderThickness = new Thickness(3d);
			}
			else
			{
				this.BorderDevice.BorderBrush = null;
				this.BorderDevice.BorderThickness = new Thickness(0d);
			}
		}

		private void BorderDevice_MouseEnter(object sender, MouseEventArgs e)
		{
			// Applied regardless of selection, so it replaces a blue selection border until the
			// mouse leaves.
			this.BorderDevice.BorderBrush = this.DarkGrey;
			this.BorderDevice.BorderThickness = new Thickness(1d);
		}

		private void BorderDevice_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			this.UpdateBorder();
		}
	}

}
