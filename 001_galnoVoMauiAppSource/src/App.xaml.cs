using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Maui.AppSource.Views;

namespace galnoVo.Maui;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();

        SettingsApp.LoadSettings();
        ThemeManager.Initialize();

        // A stored sign-in (with "remember") opens the current flat, or the first-flat page while
        // the account has none.
        Page start = !SettingsApp.Auth_IsLoggedIn ? new LoginPage()
            : SettingsApp.Address_FlatId == "" ? new FirstTimeAddAddressPage()
            : new MainPage();
        MainPage = new NavigationPage(start);
    }
}
