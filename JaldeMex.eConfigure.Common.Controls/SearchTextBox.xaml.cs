using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.Common.Controls
{
    /// <summary>
    /// Search box: raises <see cref="OnSearch"/> with the typed keyword each time the text changes.
    /// </summary>
    public partial class SearchTextBox : UserControl
    {
        /// <summary>
        /// Search routed event
        /// </summary>
        public static readonly RoutedEvent SearchEvent =
            EventManager.RegisterRoutedEvent("OnSearch", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        /// <summary>
        /// Raised with a <see cref="SearchEventArgs"/> when the keyword changes.
        /// </summary>
        public event RoutedEventHandler OnSearch
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        public SearchTextBox()
        {
            InitializeComponent();
        }

        private void SearchText_TextChanged(object sender, TextChangedEventArgs e)
        {
            RaiseEvent(new SearchEventArgs(SearchEvent, this) { Keyword = SearchText.Text });
        }
    }
}
