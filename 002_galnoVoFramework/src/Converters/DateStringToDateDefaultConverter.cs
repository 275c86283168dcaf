/*
 * Rewrites a string holding a compact timestamp in characters 6 to 19 as yyyyMMddHHmmss, swapping
 * that run for the parsed DateTime's default ToString text, which follows the current culture
 * rather than the culture argument.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace galnoVo.Framework.Converters {
    public class DateStringToDateDefaultConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            string text = value as string;
            // Input shorter than 20 characters throws here, and a run that is not a valid
            // timestamp makes ParseExact throw.
            string dateTimeString = text.Substring(6, 14);
            DateTime dateTime = DateTime.ParseExact(dateTimeString, "yyyyMMddHHmmss", null);
            // Replace swaps every occurrence of the run, not only the one at index 6.
            return text.Replace(dateTimeString, dateTime.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
