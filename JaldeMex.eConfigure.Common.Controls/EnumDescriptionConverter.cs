/*
 * Converts an enum value into display text for WPF bindings: Convert casts the bound value to Enum
 * and GetEnumDescription returns the text of the DescriptionAttribute on its field, or the member
 * name if there is none. ConvertBack always yields an empty string.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace JaldeMex.Omega.Common.Controls
{
    public class EnumDescriptionConverter : IValueConverter
    {
        string GetEnumDescription(Enum enumObj)
        {
            var fieldInfo = enumObj.GetType().GetField(enumObj.ToString());
            // A value with no single named field, such as an undefined number or a combined flags
            // value, finds no field and shows its ToString text.
            if (fieldInfo == null)
                return enumObj.ToString();

            object[] attributes = fieldInfo.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

            if (attributes.Length == 0)
                return enumObj.ToString(); ;

            return (attributes[0] as System.ComponentModel.DescriptionAttribute).Description;
        }

        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {

            System.Enum myEnum = (System.Enum)value;
            return GetEnumDescription(myEnum);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
