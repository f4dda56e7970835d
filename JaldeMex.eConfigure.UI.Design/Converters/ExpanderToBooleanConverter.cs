/*
 * Turns a value into true when it matches the converter parameter, either by Equals or by
 * identical ToString text (an enum value and its name as a string match); ConvertBack returns the
 * parameter for true and null otherwise.
 */
namespace JaldeMex.Omega.UI.Design.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class ExpanderToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter) || (value != null && parameter != null && value.ToString() == parameter.ToString()) ? true : false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToBoolean(value) ? parameter : null;
        }
    }
}
