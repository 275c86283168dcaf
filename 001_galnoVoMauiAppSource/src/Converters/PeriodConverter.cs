/*
 * Static helpers that translate between period codes, month numbers and Russian month names for
 * display. Convert reads a six-character year-month code and returns the month name followed by
 * the year. ConvertBack maps a month name to its two-digit code, and ConvertMonthToString maps an
 * unpadded month number to its name. Input that matches nothing gives empty text from Convert and
 * null from the other two.
 */
namespace galnoVo.Maui.AppSource.Converters;

public static class PeriodConverter
{
    public static string Convert(string value)
    {
        string result = "";
        // The sentinel code is checked before any slicing, so it returns its fixed label even
        // though it is not a year-month pair.
        if (value == "999999")
        {
            return "Внешние";
        }
        // Characters at indexes 4–5 pick the month and characters 0–3 become the year, so a YYYYMM
        // code with month 03 yields the March name followed by the four year digits. A null value
        // or one shorter than six characters throws, and an unmatched month leaves the empty
        // result.
        switch (value.Substring(4, 2))
        {
            case "01":
                result = $"Январь {value.Substring(0, 4)}";
                break;
            case "02":
                result = $"Февраль {value.Substring(0, 4)}";
                break;
            case "03":
                result = $"Март {value.Substring(0, 4)}";
                break;
            case "04":
                result = $"Апрель {value.Substring(0, 4)}";
                break;
            case "05":
                result = $"Май {value.Substring(0, 4)}";
                break;
            case "06":
                result = $"Июнь {value.Substring(0, 4)}";
                break;
            case "07":
                result = $"Июль {value.Substring(0, 4)}";
                break;
            case "08":
                result = $"Август {value.Substring(0, 4)}";
                break;
            case "09":
                result = $"Сентябрь {value.Substring(0, 4)}";
                break;
            case "10":
                result = $"Октябрь {value.Substring(0, 4)}";
                break;
            case "11":
                result = $"Ноябрь {value.Substring(0, 4)}";
                break;
            case "12":
                result = $"Декабрь {value.Substring(0, 4)}";
                break;
        }
        return result;
    }

    public static string? ConvertBack(string value)
    {
        string? result = "";
        switch (value)
        {
            case "Январь":
                result = "01";
                break;
            case "Февраль":
                result = "02";
                break;
            case "Март":
                result = "03";
                break;
            case "Апрель":
                result = "04";
                break;
            case "Май":
                result = "05";
                break;
            case "Июнь":
                result = "06";
                break;
            case "Июль":
                result = "07";
                break;
            case "Август":
                result = "08";
                break;
            case "Сентябрь":
                result = "09";
                break;
            case "Октябрь":
                result = "10";
                break;
            case "Ноябрь":
                result = "11";
                break;
            case "Декабрь":
                result = "12";
                break;
            // Any text other than the twelve exact names, including different letter case or
            // surrounding spaces, returns null.
            default:
                result = null;
                break;
        }
        return result;
    }

    public static string ConvertMonthToString(string? value)
    {
        string result = "";
        switch (value)
        {
            // Cases are unpadded, so "01" falls to the default, unlike the two-digit codes used by
            // Convert and ConvertBack.
            case "1":
                result = "Январь";
                break;
            case "2":
                result = "Февраль";
                break;
            case "3":
                result = "Март";
                break;
            case "4":
                result = "Апрель";
                break;
            case "5":
                result = "Май";
                break;
            case "6":
                result = "Июнь";
                break;
            case "7":
                result = "Июль";
                break;
            case "8":
                result = "Август";
                break;
            case "9":
                result = "Сентябрь";
                break;
            case "10":
                result = "Октябрь";
                break;
            case "11":
                result = "Ноябрь";
                break;
            case "12":
                result = "Декабрь";
                break;
            default:
                result = null;
                break;
        }
        return result;
    }
}
