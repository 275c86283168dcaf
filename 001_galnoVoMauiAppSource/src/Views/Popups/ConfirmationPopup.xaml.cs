/*
 * Shows a popup with the given text and closes it with the string "true" or "false", depending on
 * which button was pressed.
 */
using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.Resources.Translations;

namespace galnoVo.Maui.AppSource.Views.Popups
{
    public partial class ConfirmationPopup : BasePopupPage
    {
        public string Output { get; set; }

        public ConfirmationPopup(string output)
        {
            InitializeComponent();

            Output = output;
            // Bindings on this page resolve against the page itself, including Output.
            BindingContext = this;
        }

        private async void AcceptButton_Clicked(object sender, EventArgs e)
        {
            // The result is passed as text rather than a bool.
            await PopupAction.ClosePopup("true");
        }

        private async void RejectButton_Clicked(object sender, EventArgs e)
        {
            await PopupAction.ClosePopup("false");
        }
    }
}
