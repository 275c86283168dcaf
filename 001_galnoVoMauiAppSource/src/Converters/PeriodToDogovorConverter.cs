/*
 * Binding converter that shows the Dogovor of a PayDebtModel collection behind a fixed label. A
 * null or non-enumerable value gives empty text, and with several items only the last one's
 * Dogovor remains.
 */
using galnoVo.Maui.AppSource.Models;
using System.Globalization;

namespace galnoVo.Maui.AppSource.Converters;

public class PeriodToDogovorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var collection = value as IEnumerable<object>;
        string result = "";
        if (collection == null)
        {
            return result;
        }

        foreach (var item in collection)
        {
            // Each pass overwrites result, and the cast throws for any item that isn't a
            // PayDebtModel.
            result = string.Format("Договор: {0}", ((PayDebtModel)item).Dogovor);
        }
        return result;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
