/*
 * Gives group headers a fixed font size of 12, whatever value is bound; ConvertBack is not
 * supported and throws.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace galnoVo.Framework.Converters {
    public class GroupHeaderFontSizeConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return 12;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
