/*
 * A popup that sends the edited text to the rest service as the new name or e-mail, chosen by the
 * UserData value. On an accepted reply it also stores the text in the app settings and saves them.
 * Whatever the reply, Save closes the popup with null, as Close does.
 */
using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.SettingsStorage;

namespace galnoVo.Maui.AppSource.Views.Popups;

/// <summary>
/// Edits the user's name or e-mail; the new value is kept once the portal takes it.
/// </summary>
public partial class UserInformationChangePopup : BasePopupPage
{
    private readonly IRestService _rest = DependencyService.Get<IRestService>();
    private readonly UserData _userData;

    public UserInformationChangePopup(string current, UserData userData)
    {
        InitializeComponent();
        _userData = userData;
        userInformationEntry.Text = current;
    }

    private async void Save_Clicked(object sender, EventArgs e)
    {
        var value = userInformationEntry.Text ?? "";
        var result = _userData == UserData.Name
            ? await _rest.SetUserName(value)
            : await _rest.SetUserEmail(value);

        // A null reply, or an error_code of "1", counts as refused and leaves the stored value
        // unchanged.
        if (result != null && result.error_code != "1")
        {
            if (_userData == UserData.Name)
                SettingsApp.User_Name = value;
            else
                SettingsApp.User_Email = value;
            SettingsApp.SaveSettings();
        }

        await PopupAction.ClosePopup(null);
    }

    private async void Close_Clicked(object sender, EventArgs e)
    {
        await PopupAction.ClosePopup(null);
    }
}
