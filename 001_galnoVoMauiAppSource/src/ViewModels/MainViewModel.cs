/*
 * Fills the main page's title and subtitle from the current address saved in SettingsApp.
 */
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Maui.AppSource.ViewModels.Base;
using System.ComponentModel;

namespace galnoVo.Maui.AppSource.ViewModels
{
    public partial class MainViewModel : AppViewModelBase, INotifyPropertyChanged
    {
        private bool _PaysNavigating;

        public bool PaysNavigating
        {
            get => _PaysNavigating;
            set => SetProperty(ref _PaysNavigating, value);
        }
        public MainViewModel(IRestService appRestService) : base(appRestService)
        {
            PaysNavigating = false;

            // The header is read once here, so a later change to the saved address shows only
            // after GetCurrentAddress is called again.
            GetCurrentAddress();
        }
        public void GetCurrentAddress()
        {
            TitleTxt = SettingsApp.Address_CurrentAddress;
            // Builds the subtitle from a fixed prefix, then the saved Flsk value, a comma and the
            // city.
            SubTitleTxt = "Л/c №" + SettingsApp.Address_CurrentFlsk + ", " + SettingsApp.Address_CurrentCity;
        }
    }
}
