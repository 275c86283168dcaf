/*
 * The main screen hosts four tab views in switcher and pushes the other pages onto the navigation
 * stack. Each time it reappears it checks a shared settings flag. When the flag is set, it clears
 * and saves the flag, reloads the address through the view model and recreates the tabs.
 */
using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Maui.AppSource.ViewModels;

namespace galnoVo.Maui.AppSource.Views;

/// <summary>
/// The screen of the current flat: its address, its tabs and the way to the other pages.
/// </summary>
public partial class MainPage : Base.ViewBase<MainViewModel>
{
    public MainPage()
    {
        InitializeComponent();
        LoadTabs();
    }

    private void LoadTabs()
    {
        // Clearing first makes a repeat call from OnAppearing replace the tabs instead of
        // appending a second set.
        switcher.Children.Clear();
        switcher.Children.Add(new BillsPage());
        switcher.Children.Add(new CountersPage());
        switcher.Children.Add(new AboutUKPage());
        switcher.Children.Add(new PaysPage());
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Another flat was picked, added or deleted while this page was covered.
        if (SettingsApp.Address_IsAddressChanged)
        {
            SettingsApp.Address_IsAddressChanged = false;
            SettingsApp.SaveSettings();
            ViewModel.GetCurrentAddress();
            LoadTabs();
        }
    }

    private async void PayButton_Clicked(object sender, EventArgs e)
    {
        // PaysNavigating stops a second tap from pushing another PayDebtPage while the first push
        // is still being awaited.
        if (ViewModel.PaysNavigating)
            return;

        ViewModel.PaysNavigating = true;
        await Navigation.PushAsync(new PayDebtPage());
        ViewModel.PaysNavigating = false;
    }

    private async void AddressesButton_Clicked(object sender, EventArgs e)
        => await Navigation.PushAsync(new AddressesListPage());

    private async void AccountButton_Clicked(object sender, EventArgs e)
        => await Navigation.PushAsync(new AccountPage());

    private async void ThemesButton_Clicked(object sender, EventArgs e)
        => await Navigation.PushAsync(new ThemesPage());
}
