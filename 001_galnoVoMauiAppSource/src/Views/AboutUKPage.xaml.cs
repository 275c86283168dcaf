namespace galnoVo.Maui.AppSource.Views;

public partial class AboutUKPage : ContentView
{
	/// <summary>
	/// InitializeComponent (AboutUKPage.Layout.cs) builds the page in code with its AboutUKViewModel.
	/// </summary>
	public AboutUKPage()
	{
		InitializeComponent();
	}
}
