/*
 * Converts a value to true only when it equals the converter parameter. ConvertBack returns the
 * parameter for true and Binding.DoNothing otherwise, so a cleared button leaves the source
 * unchanged.
 */
using System;
using System.Windows.Data;


namespace Infrastructure.Libraries
{
    public class RadioButtonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This is the "selected" radio button
            return value.Equals(true) ? parameter : Binding.DoNothing;
        }
    }
}
