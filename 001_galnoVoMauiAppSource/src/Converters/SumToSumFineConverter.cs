/*
 * Binding converter that totals a PayDebtModel collection into one labelled text holding the
 * overall sum and the fine, each formatted as ru-RU currency. ConvertBack is not supported.
 */
using galnoVo.Maui.AppSource.Models;
using System.Globalization;

namespace galnoVo.Maui.AppSource.Converters;



public class SumToSumFineConverter : IValueConverter
{
    public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var collection = value as IEnumerable<object>;
        if (collection == null)
        {
            // A null input gives plain "0.00", not the labelled two-part text.
            return "0.00";
        }

        double sum = 0;
        double sumFine = 0;

        foreach (var item in collection)
        {
            // Sum already includes Fine, so items with Summ 100/Fine 5 and Summ 50/Fine 0 give a
            // sum of 155 and a fine of 5.
            sum += ((PayDebtModel)item).Sum;
            sumFine += ((PayDebtModel)item).Fine;
        }

        return string.Format("Сумма: {0}, Пеня: {1}",
            sum.ToString("c",
            new CultureInfo("ru-RU")),
            sumFine.ToString("c",
            new CultureInfo("ru-RU")));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
