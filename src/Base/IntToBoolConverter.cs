using System;
using System.Globalization;
using System.Windows.Data;

namespace IXDEMEX.Base
{
    /// <summary>
    /// Shows a policy value as a check box: 1 is checked, and a check box sets 1 or 0.
    /// </summary>
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int && (int)value == 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? 1 : 0;
        }
    }
}
