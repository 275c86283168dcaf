/*
 * Plain settable holder for a link string and a payid string, with no JSON attributes.
 */
namespace galnoVo.Maui.AppSource.Models;

public class PaymentLinkModel
{
    public string link { get; set; }
    public string payid { get; set; }
}
