/*
 * Shows a popup pre-filled with old readings; submitting closes it with the entry's text, while
 * aborting closes it with an empty string.
 */
using galnoVo.Framework.Controls.Popups;

namespace galnoVo.Maui.AppSource.Views.Popups;
public partial class CountersChangeReadingsPopup : BasePopupPage
{

    public CountersChangeReadingsPopup(double oldReadings)
    {
        InitializeComponent();

        // ToString uses the current culture, so the decimal separator follows device settings.
        newReadingsEntry.Text = oldReadings.ToString();
    }

    async void SubmitButton_Clicked(object sender, EventArgs e)
    {
        await PopupAction.ClosePopup(newReadingsEntry.Text);
    }

    async void AbordButton_Clicked(object sender, EventArgs e)
    {
        await PopupAction.ClosePopup("");
    }
}
