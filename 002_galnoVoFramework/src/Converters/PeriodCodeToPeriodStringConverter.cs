/*
 * Turns a six-digit period code into a Russian month name followed by the year. The code is read
 * as YYYYMM: the first four digits are the year and the last two pick the month. The special code
 * "999999" gets a fixed label for services under direct contracts. Any other text is returned
 * unchanged.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;

namespace galnoVo.Framework.Converters {
    public class PeriodCodeToPeriodStringConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            string month = "";
            // Matches exactly six digits; IgnoreCase has no effect on digits.
            Regex re = new Regex(@"^\d\d\d\d\d\d$", RegexOptions.IgnoreCase);
            string periodCode = value as string;
            // The sentinel is checked before the digit test, because "999999" is also six digits.
            if (periodCode == "999999") {
                return "Услуги по прямым договорам";
            }
            // Strings that are not six digits, such as "Ext", pass through as they are.
            if (!re.IsMatch(periodCode)) {
                return periodCode;
            }

            // Characters 4 and 5 pick the month, so "…03" gives "Март" followed by the four-digit
            // prefix.
            switch (periodCode.Substring(4, 2)) {
                case "01":
                    month = $"Январь {periodCode.Substring(0, 4)}";
                    break;
                case "02":
                    month = $"Февраль {periodCode.Substring(0, 4)}";
                    break;
                case "03":
                    month = $"Март {periodCode.Substring(0, 4)}";
                    break;
                case "04":
                    month = $"Апрель {periodCode.Substring(0, 4)}";
                    break;
                case "05":
                    month = $"Май {periodCode.Substring(0, 4)}";
                    break;
                case "06":
                    month = $"Июнь {periodCode.Substring(0, 4)}";
                    break;
                case "07":
                    month = $"Июль {periodCode.Substring(0, 4)}";
                    break;
                case "08":
                    month = $"Август {periodCode.Substring(0, 4)}";
                    break;
                case "09":
                    month = $"Сентябрь {periodCode.Substring(0, 4)}";
                    break;
                case "10":
                    month = $"Октябрь {periodCode.Substring(0, 4)}";
                    break;
                case "11":
                    month = $"Ноябрь {periodCode.Substring(0, 4)}";
                    break;
                case "12":
                    month = $"Декабрь {periodCode.Substring(0, 4)}";
                    break;
            }

            // A six-digit code whose last two digits are outside 01–12, such as "…13", matches no
            // case and yields the empty string.
            return month;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
