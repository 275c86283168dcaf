/*
 * Backs the first-time add-address screen: its one command marks the first-time flag, saves
 * settings, then opens the address page.
 */
using AndreasReitberger.Maui;
using CommunityToolkit.Mvvm.Input;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Maui.AppSource.ViewModels.Base;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace galnoVo.Maui.AppSource.ViewModels
{
    public partial class FirstTimeAddressViewModel : AppViewModelBase
    {
        #region Constructor
        public FirstTimeAddressViewModel(IRestService appRestService) : base(appRestService)
        {
            Title = galnoVo.Maui.Resources.Translations.LocalizationResourceManager.Translate(nameof(galnoVo.Maui.Resources.Translations.AppResources.TitleAddAnAddress)).ToUpper();
        }
        #endregion
        #region Command
        /// <summary>
        /// The toolkit generates a bindable GoToAddAddressPageCommand property from this method.
        /// </summary>
        [RelayCommand]
        private async Task GoToAddAddressPage()
        {
            SettingsApp.Address_IsFirstTimeAddAddress = true;
            // Saving comes before the push, so the flag stays stored even if navigation throws.
            SettingsApp.SaveSettings();
            await NavigationService.PushAsync(new Views.AddAddressPage());
        }
        #endregion
    }
}
