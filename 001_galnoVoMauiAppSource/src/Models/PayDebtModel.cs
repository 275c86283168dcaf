/*
 * Immutable record of one debt line. The constructor assigns its arguments to get-only properties.
 * Sum is computed on each read as Summ plus Fine, and it is the value SumToSumFineConverter adds
 * up as its overall sum, next to the separate Fine total.
 */
using galnoVo.Maui.AppSource.Converters;

namespace galnoVo.Maui.AppSource.Models;

public class PayDebtModel
{
    public PayDebtModel(
        string period,
        string serv,
        string serv_name,
        string org,
        string org_name,
        string dogovor,
        string uk_name,
        double summ,
        double fine)
    {
        Period = period;
        Serv = serv;
        ServName = serv_name;
        Org = org;
        OrgName = org_name;
        Dogovor = dogovor;
        UkName = uk_name;
        Summ = summ;
        Fine = fine;
    }

    public string Period { get; }
    public string Serv { get; }
    public string ServName { get; }
    public string Org { get; }
    public string OrgName { get; }
    public string Dogovor { get; }
    public string UkName { get; }
    public double Summ { get; }
    public double Fine { get; }
    public double Sum => Summ + Fine;
}
