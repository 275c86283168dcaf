using galnoVo.Framework.Controls.Popups;
using Font = Microsoft.Maui.Font;

namespace galnoVo.Maui.AppSource.Views.Popups;

public partial class PrepayPage : BasePopupPage
{


    /// <summary>
    /// Accept closes the popup with the chosen payment type, Reject with "false".
    /// </summary>
    async void AcceptButton_Clicked(object sender, EventArgs e)
    {
        await PopupAction.ClosePopup(sbpRadioButton.IsChecked ? "sbp" : "sber");
    }

    async void RejectButton_Clicked(object sender, EventArgs e)
    {
        await PopupAction.ClosePopup("false");
    }

}
