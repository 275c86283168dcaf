/*
 * Maps a period code to a grouping key: "999999" keeps its own key, every other six-digit code
 * shares "000000", and any other value, null included, becomes "Ext".
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;

namespace galnoVo.Framework.Converters {
    public class PeriodStringToKeyConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            string periodCode = value as string;
            Regex re = new Regex(@"^\d\d\d\d\d\d$", RegexOptions.IgnoreCase);
            // Checked first so that the sentinel does not collapse into "000000".
            if (periodCode == "999999") {
                return periodCode;
            }
            // The null check comes before IsMatch, so null falls through to "Ext".
            if (periodCode != null && re.IsMatch(periodCode)) {
                return "000000";
            }
            return "Ext";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
