/*
 * Turns an enum or bool into a Visibility by matching it against the converter parameter. Every
 * other case yields Hidden: a null value or parameter, or any other value type. ConvertBack always
 * returns Hidden.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Infrastructure.Libraries
{
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-enum values and null inputs end up here. Only a bool gets a real comparison.
            if (value == null || parameter == null || !(value is System.Enum) )
            {
                if (value is Boolean)
                {
                    // Default boolean to case sensitive True/False
                    bool b;
                    // A parameter that fails to parse, including null, leaves b false. In that
                    // case false shows as Visible and true as Hidden, while a parameter of "True"
                    // makes true Visible.
                    Boolean.TryParse((string)parameter, out b);

                    if ((bool)value == b)
                        return Visibility.Visible;
                    else
                        return Visibility.Hidden;
                }

                return Visibility.Hidden;
            }

            string val = value.ToString();

            // Find in any of the Comma separated strings
            foreach (string para in parameter.ToString().Split(','))
            {
                if (val.Equals(para))
                    return Visibility.Visible;
            }

            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Visibility.Hidden;
        }
    }
}
