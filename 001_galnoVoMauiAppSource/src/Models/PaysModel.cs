/*
 * Immutable record of one payment built from raw values. The constructor turns the raw period code
 * into display text through PeriodConverter.Convert, so Period holds a month-and-year label or
 * empty text, not the code.
 */
using galnoVo.Maui.AppSource.Converters;

namespace galnoVo.Maui.AppSource.Models;

public class PaysModel
{
    public PaysModel(
        string flsk,
        double summ,
        double fine,
        string pay_id,
        string date,
        int doc_id,
        string period,
        string org,
        string serv)
	{
        Flsk = flsk;
        Summ = summ;
        Fine = fine;
        PayId = pay_id;
        DateString = date;
        DocId = doc_id;
        Period = PeriodConverter.Convert(period);
        Org = org;
        Serv = serv;
    }

    public string Flsk { get; }
    public double Summ { get; }
    public double Fine { get; }
    public string PayId { get; }
    public string DateString { get; }
    /// <summary>
    /// Parsed on every read with an exact fourteen-digit pattern using the current culture, so a
    /// DateString of any other shape throws FormatException.
    /// </summary>
    public DateTime DateDefault => DateTime.ParseExact(DateString, "yyyyMMddHHmmss", null);
    public int DocId { get; }
    public string Period { get; }
    public string Org { get; }
    public string Serv { get; }
    public string Header => string.Format("Дата: {0}\nНомер платежа: {1}\nМесто платежа: {2}",
        DateString,
        PayId,
        Org);
}
