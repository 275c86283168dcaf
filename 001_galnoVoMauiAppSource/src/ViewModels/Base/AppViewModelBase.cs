/*
 * Base view model that holds a navigation handle, a page and a REST service for derived view
 * models, and exposes generated commands that pop the navigation or modal stack.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace galnoVo.Maui.AppSource.ViewModels.Base
{
    public partial class AppViewModelBase : galnoVo.Framework.MVVM.ViewModelBase
    {
        #region commands
        [RelayCommand]
        private async Task NavigateBack()
        {
            await NavigationService.PopAsync();
        }
        [RelayCommand]
        private async Task CloseModal()
        {
            await NavigationService.PopModalAsync();
        }
        #endregion

        /// <summary>
        /// The constructor does not set this, so it must be assigned before either command runs.
        /// </summary>
        public INavigation NavigationService { get; set; }
        public Microsoft.Maui.Controls.Page PageService { get; set; }

        protected Services.IRestService _appRestService { get; set; }
        public AppViewModelBase(Services.IRestService appRestService)
        {
            _appRestService = appRestService;
        }
    }
}
