/*
 * Shows or hides a wizard answer button by checking whether the button's name, passed as the
 * converter parameter, fits the current AnswerType. Each button binds the same AnswerType value
 * and passes its own name, so only the buttons matching that type become Visible. A null value, a
 * null parameter or an unlisted enum value collapses the button. ConvertBack throws, so bindings
 * must be one-way.
 */
using JaldeMex.Omega.UI.Validation.Wizard.Model;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace JaldeMex.Omega.UI.Validation.Wizard.Converter
{
    /// <summary>
    /// Converts AnswerType value to control visibility.
    /// </summary>
    public class AnswerTypeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Converts enum value to visibility.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return Visibility.Collapsed;
            // The value must be a boxed AnswerType; any other type throws on this unboxing cast.
            var answerValue = (AnswerType)value;
            if (parameter == null) return Visibility.Collapsed;
            // The parameter must be a string, and the matches below are case-sensitive.
            var paramString = (string)parameter;

            switch (answerValue)
            {
                case AnswerType.Next:
                    return paramString == "Next" ? Visibility.Visible : Visibility.Collapsed;
                case AnswerType.YesNo:
                    // Two parameters match one type: with YesNo, "Yes" and "No" are both Visible,
                    // while "Ok" is Collapsed.
                    return paramString == "Yes" || paramString == "No" ? Visibility.Visible : Visibility.Collapsed;
                case AnswerType.Ok:
                    return paramString == "Ok" ? Visibility.Visible : Visibility.Collapsed;
                case AnswerType.ProgBusTools:
                    return paramString == "Prog" || paramString == "Bus" ? Visibility.Visible : Visibility.Collapsed;
                case AnswerType.Triggered:
                    return paramString == "Triggered"? Visibility.Visible : Visibility.Collapsed;

                default:
                    return Visibility.Collapsed;
            }
        }


        #region Unused

        /// <summary>
        /// Not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();

        #endregion
    }
}
