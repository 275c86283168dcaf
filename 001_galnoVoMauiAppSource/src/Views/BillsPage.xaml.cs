namespace galnoVo.Maui.AppSource.Views;

public partial class BillsPage : ContentView
{
    /// <summary>
    /// Binding context, tabs and state views all come from the XAML.
    /// </summary>
    public BillsPage()
    {
        InitializeComponent();
    }
}
