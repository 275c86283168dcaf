namespace galnoVo.Maui.AppSource.Views;

public partial class AboutUKPage : ContentView
{
	/// <summary>
	/// Code-behind only loads the XAML; the company name arrives through the Company.CompanyName
	/// binding.
	/// </summary>
	public AboutUKPage()
	{
		InitializeComponent();
	}
}
