using Microsoft.Maui.Controls;

namespace galnoVo.Framework.Controls.Popups {
    public static class PopupAction {
        /// <summary>
        /// Shows the popup over the current page and completes with the value it closes with.
        /// </summary>
        public static async Task<dynamic> DisplayPopup(BasePopupPage popup) {
            await Application.Current.MainPage.Navigation.PushModalAsync(popup, false);
            return await popup.Result.Task;
        }

        /// <summary>
        /// Closes the popup on top and hands value to the one waiting for it.
        /// </summary>
        public static async Task ClosePopup(object value = null) {
            var navigation = Application.Current.MainPage.Navigation;
            if (navigation.ModalStack.LastOrDefault() is BasePopupPage popup) {
                // The caller takes the value before the page under the popup shows again (a pop
                // sends that page Appearing at once), so its OnAppearing finds the value in place.
                popup.Result.TrySetResult(value);
                if (navigation.ModalStack.LastOrDefault() == popup) {
                    await navigation.PopModalAsync(false);
                }
            }
        }
    }
}
