/*
 * Handles the account page's taps. Logout clears the login flag and stored address fields, saves
 * settings, then replaces the app's root page with a login page. The name and email handlers await
 * an edit popup, then refresh their label from stored settings.
 */
using AndreasReitberger.Maui;
using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Maui.AppSource.Views.Base;
using galnoVo.Maui.AppSource.Views.Popups;
using System.Threading.Tasks;

namespace galnoVo.Maui.AppSource.Views;

public partial class AccountPage : ViewBase<ViewModels.AccountViewModel>
{
    public AccountPage()
    {
        InitializeComponent();
    }

    private async void Logout_Tapped(object sender, EventArgs e)
    {
        SettingsApp.Auth_IsLoggedIn = false;

        SettingsApp.Address_CurrentAddress = "";
        SettingsApp.Address_CurrentCity = "";
        SettingsApp.Address_CurrentFlsk = "";
        SettingsApp.Address_FlatId = "";

        SettingsApp.SaveSettings();

        // Replacing MainPage discards the current navigation stack, so the user can't navigate
        // back to this page after logging out.
        Application.Current!.MainPage = new NavigationPage(new LoginPage());

        await Task.Delay(1);
    }

    private async void ChangeUserName_Tapped(object sender, TappedEventArgs e)
    {
        await PopupAction.DisplayPopup(new UserInformationChangePopup(userNameLabel.Text, UserData.Name));
        // Read after the popup closes, so the label shows what the popup stored; an empty stored
        // name falls back to placeholder text.
        userNameLabel.Text = SettingsApp.User_Name == "" ? "Введите имя" : SettingsApp.User_Name;
    }



    private async void ChangeUserEmail_Tapped(object sender, TappedEventArgs e)
    {
        await PopupAction.DisplayPopup(new UserInformationChangePopup(userEmailLabel.Text, UserData.Email));
        userEmailLabel.Text = SettingsApp.User_Email == "" ? "Введите Email" : SettingsApp.User_Email;
    }
}
