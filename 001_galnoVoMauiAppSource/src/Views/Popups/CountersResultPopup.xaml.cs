using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.AppSource.Models;

namespace galnoVo.Maui.AppSource.Views.Popups
{
    public partial class CountersResultPopup : BasePopupPage
    {
        /// <summary>
        /// One entry per sent meter: its number, the volume sent and the portal's message.
        /// </summary>
        public List<CountersResultsPopupModel> Results { get; set; }

        public CountersResultPopup(List<CountersResultsPopupModel> results)
        {
            InitializeComponent();

            Results = results;
            BindingContext = this;
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await PopupAction.ClosePopup();
        }
    }
}
