using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace galnoVo.Framework.Converters {
    /// <summary>
    /// Shows the first '/'-separated segment of a service label. The value must be a string.
    /// </summary>
    public class CountersServConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Empty segments are dropped, so leading slashes are skipped: "/A/B" gives "A", and ""
            // or "//" gives "".
            string[] arrayValues = (value as string).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            return arrayValues.Length > 0 ? arrayValues[0] : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
