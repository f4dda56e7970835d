/*
 * Compares the two values of a multi-binding as channel view models and returns whether they are
 * equal, so a view can flag the selected channel; the conversion only works one way.
 */
using System;
using System.Windows;
using System.Windows.Data;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Converters
{
    public class ChannelEqualConverter : IMultiValueConverter
    {

        #region IMultiValueConverter Members

        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns false unless exactly two non-null values arrive.
            if (value == null || value.Length != 2 || value[0] == null || value[1] == null)
            {
                return false;
            }

            // Casting throws if either value is not a ChannelViewModel.
            var selectedChannel = (ChannelViewModel)value[0];
            var channel = (ChannelViewModel)value[1];
            return selectedChannel == channel;  
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
