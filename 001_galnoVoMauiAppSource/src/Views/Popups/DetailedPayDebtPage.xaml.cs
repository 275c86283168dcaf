/*
 * A popup listing the given rows under a header taken from the first row: its OrgName when byServ,
 * otherwise its formatted Period. It binds to itself and closes with null.
 */
using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.AppSource.Converters;
using galnoVo.Maui.AppSource.Models;

namespace galnoVo.Maui.AppSource.Views.Popups;

/// <summary>
/// The rows of one tapped card: a period's, or with byServ an organisation's.
/// </summary>
public partial class DetailedPayDebtPage : BasePopupPage
{
    public string Header { get; set; }
    public List<PayDebtModel> Details { get; set; }

    public DetailedPayDebtPage(List<PayDebtModel> payDebtDetailed, bool byServ)
    {
        InitializeComponent();
        Details = payDebtDetailed;
        // The list must hold at least one row; an empty list throws here.
        Header = byServ ? payDebtDetailed[0].OrgName : PeriodConverter.Convert(payDebtDetailed[0].Period);
        BindingContext = this;
    }

    async void CloseButton_Clicked(object sender, EventArgs e)
    {
        await PopupAction.ClosePopup(null);
    }
}
