/*
 * Shows a searchable list of ItemViewModel entries. On Loaded, the control wraps its Items
 * dependency property in a ParametersCatalogViewModel and makes that its DataContext. That view
 * model filters the collection's default view with a case-insensitive label match against
 * StrFilter and sorts it by EtsOrder. The code-behind shows or hides a placeholder text block, a
 * magnifying-glass button and an erase button as the search box gains focus, loses focus while
 * empty, is erased or gets Escape.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters.Controls
{
    /// <summary>
    /// Interaction logic for ParametersCatalog.xaml
    /// </summary>
    public partial class ParametersCatalog : UserControl
    {
        /// <summary>
        /// Created in LoadComponent, and stays null when Items was null at load time.
        /// </summary>
        private ParametersCatalogViewModel viewModel;

        public static readonly DependencyProperty ChannelViewModelProperty = DependencyProperty.Register(
            "ChannelViewModel", typeof(ChannelViewModel), typeof(ParametersCatalog));

        public ChannelViewModel ChannelViewModel
        {
            get { return (ChannelViewModel) GetValue(ChannelViewModelProperty); }
            set { SetValue(ChannelViewModelProperty, value); }
        }

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items", typeof(ObservableCollection<ItemViewModel>), typeof(ParametersCatalog));

        public ObservableCollection<ItemViewModel> Items
        {
            get { return (ObservableCollection<ItemViewModel>) GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public ParametersCatalog()
        {
            InitializeComponent();

            // Deferred to Loaded so that Items, normally set by a binding, has its value before
            // the view model wraps it.
            Loaded += (o, e) => LoadComponent();
        }

        private void LoadComponent()
        {
            if (Items == null)
            {
                return;
            }

            viewModel = new ParametersCatalogViewModel(Items);
            DataContext = viewModel;
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer) sender;
            // Delta is positive when the wheel turns away from the user, so subtracting it scrolls
            // up; one notch of 120 moves the offset back by 120. Setting Handled stops any further
            // handling of this wheel event.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void SearchTermTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            SearchTextBlock.Visibility = Visibility.Collapsed;
            MagnifyingGlassButton.Visibility = Visibility.Collapsed;
            EraseButton.Visibility = Visibility.Visible;
        }

        private void SearchTermTextBox_OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // An empty filter resets the search UI when focus is lost; typed text stays, along
            // with the erase button.
            if (string.IsNullOrEmpty(viewModel.StrFilter))
            {
                CancelSearch();
            }
        }

        private void EraseButton_Click(object sender, RoutedEventArgs e)
        {
            CancelSearch();
        }

        private void SearchTextBlock_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CancelSearch();
            }
        }

        /// <summary>
        /// Clearing StrFilter refreshes the view so all items show again; the placeholder and
        /// magnifying glass come back and the erase button is hidden.
        /// </summary>
        private void CancelSearch()
        {
            viewModel.StrFilter = string.Empty;
            SearchTextBlock.Visibility = Visibility.Visible;
            SearchTextBlock.Focus();
            MagnifyingGlassButton.Visibility = Visibility.Visible;
            EraseButton.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Works on the collection's default view, which is shared, so this filtering and sorting
    /// affect every binding that uses that default view of the same collection.
    /// </summary>
    public class ParametersCatalogViewModel : Common.Toolkit.NotifyPropertyChangedBase
    {
        private readonly System.ComponentModel.ICollectionView catalogCollectionView;

        private string strFilter = string.Empty;

        public string StrFilter
        {
            get { return strFilter; }
            set
            {
                // The value is trimmed before the comparison, so "  abc " after "abc" counts as no
                // change and causes no refresh.
                var str = value.Trim();

                if (strFilter.Equals(str))
                {
                    return;
                }

                strFilter = str;

                OnPropertyChanged(nameof(StrFilter));
                catalogCollectionView.Refresh();
            }
        }

        private ObservableCollection<ItemViewModel> catalogItems;

        public ObservableCollection<ItemViewModel> CatalogItems
        {
            get { return catalogItems; }
            set
            {
                catalogItems = value;
                OnPropertyChanged(nameof(CatalogItems));
            }
        }

        private ChannelViewModel channelViewModel;

        public ParametersCatalogViewModel(ObservableCollection<ItemViewModel> items)
        {
            CatalogItems = items;

            catalogCollectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(CatalogItems);

            catalogCollectionView.Filter = CustomFilter;

            // Only the first item is checked; either kind sorts ascending by EtsOrder, and an
            // empty collection gets no sort.
            if (items.FirstOrDefault()?.Parameter != null)
            {
                catalogCollectionView.SortDescriptions.Add(new System.ComponentModel.SortDescription("EtsOrder", System.ComponentModel.ListSortDirection.Ascending));
            }

            if (items.FirstOrDefault()?.DataPoint != null)
            {
                catalogCollectionView.SortDescriptions.Add(new System.ComponentModel.SortDescription("EtsOrder", System.ComponentModel.ListSortDirection.Ascending));
            }
        }

        private bool CustomFilter(object item)
        {
            if (item is ItemViewModel parameter)
            {
                // Both sides are lowercased, so the filter "TEMP" keeps the label "Room
                // temperature", and an empty filter keeps every label.
                return parameter.Label.ToLower().Contains(strFilter.ToLower());
            }

            return false;
        }
    }
}
