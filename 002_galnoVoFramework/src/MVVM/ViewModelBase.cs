using CommunityToolkit.Mvvm.ComponentModel;

namespace galnoVo.Framework.MVVM {
    /// <summary>
    /// Base of the app's view models: the page texts and the busy flag, all notifying.
    /// </summary>
    public partial class ViewModelBase : ObservableObject {
        [ObservableProperty]
        private string title;

        [ObservableProperty]
        private string titleTxt;

        [ObservableProperty]
        private string subTitleTxt;

        [ObservableProperty]
        private bool isBusy;

        /// <summary>
        /// Called by the page once its view model is set, with the page's parameters.
        /// </summary>
        public virtual void OnNavigatedTo(object parameters) {
        }
    }
}
