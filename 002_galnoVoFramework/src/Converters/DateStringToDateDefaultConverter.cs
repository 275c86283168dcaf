using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace galnoVo.Framework.Converters {
    public class DateStringToDateDefaultConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            string buildCancellationValue = value as string;
            // Requires at least 20 characters. Characters 6 through 19 must hold a yyyyMMddHHmmss
            // timestamp.
            string buildCancellationDateTimeString = buildCancellationValue.Substring(6, 14);
            DateTime dd = DateTime.ParseExact(buildCancellationDateTimeString, "yyyyMMddHHmmss", null);
            // Every occurrence of that 14-character run is replaced, formatted in the current
            // culture.
            return buildCancellationValue.Replace(buildCancellationDateTimeString, dd.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
