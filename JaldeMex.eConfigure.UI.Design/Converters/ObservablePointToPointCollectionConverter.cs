/*
 * Copies the points of an observable collection into a new WPF point collection for binding to
 * shapes, and copies them back into a new observable collection in the other direction.
 */
namespace JaldeMex.Omega.UI.Design.Converters
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Converts ObservableCollection of type Point to the PointCollection type.
    /// </summary>
    public class ObservablePointToPointCollectionConverter : IValueConverter
    {
        /// <summary>
        /// Model to View converter.
        /// </summary>
        public object Convert(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be an ObservableCollection<Point>; otherwise this is null.
            var thisCollection = value as ObservableCollection<Point>;

            // Point is a struct, so each point is copied; later edits to the source collection do
            // not reach this result until the binding converts again.
            var newCollection = new PointCollection();
            foreach (var point in thisCollection)
            {
                newCollection.Add(point);
            }
            return newCollection;
        }

        /// <summary>
        /// View to Model converter.
        /// </summary>
        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            var thisCollection = value as PointCollection;

            // Returns a new collection rather than updating the model's existing one.
            var newCollection = new ObservableCollection<Point>();
            foreach (Point point in thisCollection)
            {
                newCollection.Add(point);
            }
            return newCollection;
        }
    }
}
