namespace galnoVo.Maui.AppSource.Views;

public partial class BillsPage : ContentView
{
    /// <summary>
    /// Binding context, tabs and state views all come from the XAML.
    /// </summary>
    public BillsPage()
    {
        InitializeComponent();
        // BillsViewModel collapses the grids' groups through these.
        Helpers.Exchange.Data.DebtDataGridView = debtGrid;
        Helpers.Exchange.Data.CountDataGridView = countGrid;
    }
}
