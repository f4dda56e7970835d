using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.Common.Controls.Catalog
{
    /// <summary>
    /// Shows a catalog (its <see cref="CatalogViewModel"/> as DataContext): the filters, then its products, each draggable
    /// onto the view holding the catalog.
    /// </summary>
    public partial class CatalogControl : UserControl
    {
        /// <summary>
        /// DragDropAdornerSupport Dependency Property
        /// </summary>
        public static readonly DependencyProperty DragDropAdornerSupportProperty =
            DependencyProperty.Register("DragDropAdornerSupport", typeof(IDragDropAdornerSupport), typeof(CatalogControl),
                                        new PropertyMetadata(null));

        /// <summary>
        /// The view showing the adorner of the dragged products: by default the first view holding this catalog that supports it.
        /// </summary>
        public IDragDropAdornerSupport DragDropAdornerSupport
        {
            get { return (IDragDropAdornerSupport)GetValue(DragDropAdornerSupportProperty); }
            set { SetValue(DragDropAdornerSupportProperty, value); }
        }

        public CatalogControl()
        {
            InitializeComponent();
            Loaded += CatalogControl_Loaded;
        }

        private void CatalogControl_Loaded(object sender, RoutedEventArgs e)
        {
            DependencyObject parent = this;
            while (DragDropAdornerSupport == null && (parent = VisualTreeHelper.GetParent(parent)) != null)
            {
                DragDropAdornerSupport = parent as IDragDropAdornerSupport;
            }
        }
    }
}
