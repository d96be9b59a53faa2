/*
 * Both directions cast the bound value to bool and negate it, so a null or non-bool value throws
 * rather than passing through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DORROVO.Converter
{
    /// <summary>
    /// Negates a bool, both ways.
    /// </summary>
    public class InvertBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
