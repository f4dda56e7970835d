using System.Windows;

namespace JaldeMex.Omega.Common.Controls
{
    /// <summary>
    /// Arguments of the search event of the <see cref="SearchTextBox"/>: the keyword typed.
    /// </summary>
    public class SearchEventArgs : RoutedEventArgs
    {
        public string Keyword { get; set; }

        public SearchEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
