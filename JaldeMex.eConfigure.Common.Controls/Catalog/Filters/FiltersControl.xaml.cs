/*
 * Hosts the catalog search box and filters, exposes two visibility flags that are both true by
 * default, and passes each search keyword to a CatalogViewModel found in the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters
{
    /// <summary>
    /// Interaction logic for FiltersControl.xaml
    /// </summary>
    public partial class FiltersControl : UserControl
    {
        public static readonly DependencyProperty IsSearchBoxVisibleProperty =
           DependencyProperty.Register("IsSearchBoxVisible", typeof(bool), typeof(FiltersControl), new PropertyMetadata(true));

        public static readonly DependencyProperty AreFiltersVisibleProperty =
            DependencyProperty.Register("AreFiltersVisible", typeof(bool), typeof(FiltersControl), new PropertyMetadata(true));

        public bool IsSearchBoxVisible
        {
            get { return (bool)GetValue(IsSearchBoxVisibleProperty); }
            set { SetValue(IsSearchBoxVisibleProperty, value); }
        }

        public bool AreFiltersVisible
        {
            get { return (bool)GetValue(AreFiltersVisibleProperty); }
            set { SetValue(AreFiltersVisibleProperty, value); }
        }

        public FiltersControl()
        {
            InitializeComponent();

            // SearchBox exists only after InitializeComponent has run, so the subscription must
            // follow that call.
            SearchBox.OnSearch += OnSearch;
        }

        private void OnSearch(object sender, RoutedEventArgs e)
        {
            // The cast expects the search box to raise SearchEventArgs; any other argument type
            // throws InvalidCastException.
            string keyword = ((SearchEventArgs)e).Keyword;
            var viewModel = this.DataContext as CatalogViewModel;

            // Nothing happens without a CatalogViewModel or with a null keyword, but an empty
            // keyword is still set.
            if (viewModel != null && keyword != null)
            {
                //Set the keyword 
                viewModel.SearchString = keyword;
            }
        }
    }
}
