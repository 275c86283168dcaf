using galnoVo.Maui.AppSource.ViewModels;

namespace galnoVo.Maui.AppSource.Views;

/// <summary>
/// The payment history of the current flat, with its filter.
/// </summary>
public partial class PaysPage : ContentView
{
    public PaysPage()
    {
        InitializeComponent();
        Helpers.Exchange.Data.PaysDataGridView = paysGrid;
    }

    [Obsolete]
    private void FilterButton_Clicked(object sender, EventArgs e)
    {
        // An empty field is no filter.
        ((PaysViewModel)BindingContext).FilterData(FieldValue(paymentMonthEntry), FieldValue(paymentYearEntry),
            FieldValue(periodMonthEntry), FieldValue(periodYearEntry), FieldValue(serviceEntry));
    }

    private static string FieldValue(Entry entry)
        => string.IsNullOrWhiteSpace(entry.Text) ? null : entry.Text.Trim();
}
