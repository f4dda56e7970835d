namespace JaldeMex.Omega.UI.Design.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using JaldeMex.Omega.UI.Design.Domains;
    using JaldeMex.Omega.Services.Events;
    using JaldeMex.Omega.Services.AppSettings;
    /// <summary>
    /// Converts domain type to enabled.
    /// </summary>
    public class OpacityConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// Value -> Interface 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null,
        /// the valid null value is used.
        /// </returns>
        public object Convert(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value becomes 0. Strings are parsed with the current culture, not the culture
            // argument.
            var opacity  = System.Convert.ToDouble(value);
            // Maps a percentage to WPF's 0–1 opacity range, for example 75 becomes 0.75. There is
            // no clamping, so 150 gives 1.5.
            return opacity / 100;
        }

        /// <summary>
        /// Converts a value.
        /// Interface -> Value
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null,
        /// the valid null value is used.
        /// </returns>
        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter is one-way only, so it fails in a TwoWay or OneWayToSource binding.
            throw new NotSupportedException();
        }
    }
}
