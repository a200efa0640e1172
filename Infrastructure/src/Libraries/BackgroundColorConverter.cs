/*
 * WPF converter that chooses a background brush. It compares the text of the bound value with each
 * comma-separated entry of the converter parameter, returning one opaque brush on a match and a
 * different one otherwise. ConvertBack always returns Visibility.Hidden.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;


namespace Infrastructure.Libraries
{
    public class BackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The comparison is exact and case-sensitive. With the parameter "A,B", a value of B
            // matches, but with "A, B" it does not, because the second entry is " B".
            string val = value.ToString();

            // Find in any of the Comma separated strings
            foreach (string para in parameter.ToString().Split(','))
            {
                if (val.Equals(para))
                    return new SolidColorBrush(Color.FromArgb(255,16,36,65));
            }

            return new SolidColorBrush(Color.FromArgb(255, 0, 4, 7));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Visibility.Hidden;
        }
    }
}
