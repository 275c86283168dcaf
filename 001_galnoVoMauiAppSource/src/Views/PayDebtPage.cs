/*
 * Code-behind for the pay-debt page: it keeps a running selection of debts and starts the payment.
 * Tapping a card opens a detail popup with the entries from viewModel.PayDebtModelDetailed that
 * match the card's ClassId. Checking or unchecking a card updates the fields sum, checkedCount,
 * periodsList and extsList, and shows the total in PayDebtSumEntry. The prepay button reads that
 * shared state, validates it, calls SetPrepay and then asks for a payment type. It then calls
 * SetMkPay and opens the returned link in the system browser.
 */
using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.ViewModels;
using galnoVo.Maui.AppSource.Views.Popups;
using galnoVo.Maui.Resources.Translations;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace galnoVo.Maui.AppSource.Views;

public partial class PayDebtPage : ContentPage
{

    private readonly IRestService _rest = DependencyService.Get<IRestService>();

    public ObservableCollection<PayDebtModel> PayDebtModels { get; set; }
    public List<PayDebtModel> payDebtDetailed;
    public List<PayDebtModel> selectedDebts;
    public PaymentLinkModel PaymentLinks { get; set; }
    double sum = 0;
    int checkedCount;  
    List<string> periodsList = new List<string>();
    List<string> extsList = new List<string>();
    string[] periods, exts;


    PayDebtViewModel viewModel;
    public PayDebtPage()
    {
        InitializeComponent();
        // The cast expects BindingContext to be a PayDebtViewModel once InitializeComponent
        // returns. Both handlers query viewModel.PayDebtModelDetailed.
        viewModel = (PayDebtViewModel)BindingContext;
    }
    async void DetailedPayDebt_Tapped(object sender, EventArgs e)
    {
        bool byServ = false;
        var border = sender as Border;
        // For example, "123456" matches and filters by Period with byServ false, while a name such
        // as "Water" filters by OrgName with byServ true. With an empty ClassId neither branch
        // runs, and the popup is shown with whatever payDebtDetailed held before.
        Regex regexPeriod = new Regex(@"^\d\d\d\d\d\d$", RegexOptions.IgnoreCase);
        if (border.ClassId != "" && regexPeriod.IsMatch(border.ClassId))
        {
            payDebtDetailed = viewModel.PayDebtModelDetailed.Where(s => s.Period == border.ClassId).ToList();
            byServ = false;
        }
        if (border.ClassId != "" && !regexPeriod.IsMatch(border.ClassId))
        {
            payDebtDetailed = viewModel.PayDebtModelDetailed.Where(s => s.OrgName == border.ClassId).ToList();
            byServ = true;
        }

        await PopupAction.DisplayPopup(new DetailedPayDebtPage(payDebtDetailed, byServ));
    }
    void PayDebtCheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        var byServ = false;
        Regex regexPeriod = new Regex(@"^\d\d\d\d\d\d$", RegexOptions.IgnoreCase);
        if (checkBox.ClassId != "" && regexPeriod.IsMatch(checkBox.ClassId))
        {
            byServ = false;
            
        }
        if (checkBox.ClassId != "" && !regexPeriod.IsMatch(checkBox.ClassId))
        {
            byServ = true;      
        }
        if (checkBox.ClassId != "")
        {
            if (!byServ)
                selectedDebts = viewModel.PayDebtModelDetailed.Where(s => s.Period == checkBox.ClassId).ToList();
            else
               selectedDebts = viewModel.PayDebtModelDetailed.Where(s => s.OrgName == checkBox.ClassId).ToList();
            // A debt with Period "999999" adds Serv_Dogovor to extsList, and any other debt adds
            // its Period to periodsList. Every debt adds its Sum, whatever its period. Two debts
            // with the same period put that period in the list twice.
            if (checkBox.IsChecked)
            {
                checkedCount++;
                foreach (PayDebtModel p in selectedDebts)
                {
                    if (p.Period == "999999")
                        extsList.Add(p.Serv + "_" + p.Dogovor);
                    if (p.Period != "999999")
                        periodsList.Add(p.Period);
                       sum += p.Sum;
                }
            }
            else
            {
                checkedCount--;
                // List.Remove takes out only the first matching occurrence, so each unchecked debt
                // cancels exactly one entry added when it was checked.
                foreach (PayDebtModel p in selectedDebts)
                {
                    if (p.Period == "999999")
                        extsList.Remove(p.Serv + "_" + p.Dogovor);
                    if (p.Period != "999999")
                        periodsList.Remove(p.Period);
                    sum -= p.Sum;
                }
            }
            // The entry shows the absolute value rounded to two places. For example, a running sum
            // of -1234.567 displays as 1234.57.
            PayDebtSumEntry.Value = Math.Abs(Math.Round((decimal)sum, 2));            
        }
    }
    async void PrepayButtonClicked(object sender, EventArgs e)
    {
        int minSumForPay = 10;
        int maxSumForPay = 15000;
        periods = periodsList.Distinct().ToArray();
        exts = extsList.Distinct().ToArray();
        var payDebtSum = PayDebtSumEntry.Value.GetValueOrDefault();
        // This local string hides the sum field and always uses a dot separator. Under a comma
        // culture 1234,5 becomes "1234.5".
        string sum = Math.Abs(Math.Round(payDebtSum, 2)).ToString().Replace(",", ".");
        if (checkedCount ==0)
        {
            string info = LocalizationResourceManager.Translate("ActionWarningSelectPayDebt");
            await PopupAction.DisplayPopup(new ActionWarningPopup(info));
            return;
        }
        // The accepted range is 10 to 15000 inclusive, checked against the entry's current value,
        // which the user may have edited. If Value is null both lifted comparisons are false, so
        // the check passes and the sum string is "0".
        if (PayDebtSumEntry.Value < minSumForPay || PayDebtSumEntry.Value > maxSumForPay)
        {
            string info = LocalizationResourceManager.Translate("ActionWarningMinSumForPay");
            await PopupAction.DisplayPopup(new ActionWarningPopup(info));
            return;
        }
        await Task.Run(async () =>
        {
            PayDebtModels = await _rest.SetPrepay(sum, periods, exts);
        });
        // The popup returns the string "false" on cancel; any other string is passed to SetMkPay
        // as the payment type.
        string paymentType = await PopupAction.DisplayPopup(new PrepayPage(PayDebtModels));
        if (paymentType == "false")
            return;
        PaymentLinks = await _rest.SetMkPay(PayDebtSumEntry.Value, paymentType, periods, exts);
        // The Uri constructor throws if the returned link is not an absolute URI.
        Uri uri = new Uri(PaymentLinks.link);
        await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
    }
    void PayDebtSumEntry_Focused(object sender, FocusEventArgs e)
    {
    }
}
