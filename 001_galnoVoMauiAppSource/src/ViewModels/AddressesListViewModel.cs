/*
 * Shows the account's saved addresses, lets the user pick the current one, delete one after
 * confirmation, or open a page to add one. Loading fetches the list from the REST service and
 * re-marks the address whose id matches the stored flat id. Selecting or deleting writes the
 * chosen entry's address, city, Flsk and V into the shared app settings and saves them, so the
 * settings and the checked flags must be kept in step.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace galnoVo.Maui.AppSource.ViewModels;

public partial class AddressesListViewModel : AppViewModelBase
{
    /// <summary>
    /// Set once in the constructor; it wraps OnDeleteAddress, which receives the tapped address as
    /// its parameter.
    /// </summary>
    public ICommand DeleteAddressCommand { get; protected set; } = null!;

    #region RestService
    /// <summary>
    /// Resolved from the MAUI DependencyService, separately from the IRestService that the
    /// constructor hands to the base class.
    /// </summary>
    IRestService _rest = Microsoft.Maui.Controls.DependencyService.Get<IRestService>();
    #endregion

    #region Models
    [ObservableProperty]
    private ObservableCollection<AccountAddressModel> addresses;

    /// <summary>
    /// Holds the response of the last delete call; only its error_code is read.
    /// </summary>
    private ApiResultModel resultModels = new();
    #endregion

    public AddressesListViewModel(IRestService appRestService) : base(appRestService)
    {
        Title = Resources.Translations.LocalizationResourceManager.Translate("StringPageTitleAddresses").ToUpper();
        DeleteAddressCommand = new Command(OnDeleteAddress);
        // The load is started but not awaited, so the constructor returns before Addresses is
        // filled.
        LoadingAddressesList();
    }

    public void LoadingAddressesList()
    {
        // The 500 ms delay, the busy flag and the list call run on a worker thread; the
        // collection and settings are replaced on the UI thread through the dispatcher.
        Task.Run(async () =>
        {
            IsBusy = true;

            await Task.Delay(500);

            var list = await _rest.GetAddressesList();
            Application.Current.Dispatcher.Dispatch(() =>
            {
                Addresses = new ObservableCollection<AccountAddressModel>(list);

                // Matches on V against the stored flat id; if the saved id is 7 and the list holds
                // V values 3 and 7, the second entry is checked.
                var selectedAddress = Addresses.Where(x => x.V == SettingsStorage.SettingsApp.Address_FlatId).FirstOrDefault();
                
                if (selectedAddress != null)
                {
                    selectedAddress.IsChecked = true;

                    SettingsStorage.SettingsApp.Address_CurrentAddress = selectedAddress.Address;
                    SettingsStorage.SettingsApp.Address_CurrentCity = selectedAddress.City;
                    SettingsStorage.SettingsApp.Address_CurrentFlsk = selectedAddress.Flsk;
                    // Writes back the same V that was matched, so only the other three settings
                    // can change here.
                    SettingsStorage.SettingsApp.Address_FlatId = selectedAddress.V;
                    SettingsStorage.SettingsApp.SaveSettings();
                }

                IsBusy = false;
            });
        });
    }

    [RelayCommand]
    private async Task SelectedAddress(object obj)
    {
        var selectedAddress = obj as AccountAddressModel;

        // With exactly one address, a tap changes neither the checked flags nor the settings; it
        // only waits the 500 ms.
        if (Addresses.Count != 1)
        {
            foreach (var item in Addresses)
            {
                if (item != selectedAddress)
                {
                    item.IsChecked = false;
                }
            }

            // A toggle, so tapping the already checked entry unchecks it, while the settings below
            // are still set to that entry.
            selectedAddress.IsChecked = !selectedAddress.IsChecked;

            SettingsStorage.SettingsApp.Address_CurrentAddress = selectedAddress.Address;
            SettingsStorage.SettingsApp.Address_CurrentCity = selectedAddress.City;
            SettingsStorage.SettingsApp.Address_CurrentFlsk = selectedAddress.Flsk;
            SettingsStorage.SettingsApp.Address_FlatId = selectedAddress.V;
            // Set only on a user choice or on a replacement after a delete, not when the list is
            // loaded.
            SettingsStorage.SettingsApp.Address_IsAddressChanged = true;
            SettingsStorage.SettingsApp.SaveSettings();
        }
        await Task.Delay(500);
    }

    private async void OnDeleteAddress(object obj)
    {
        var address = obj as AccountAddressModel;
        if (address != null)
        {
            var popupAction = await Framework.Controls.Popups.PopupAction.DisplayPopup(new Views.Popups.ConfirmationPopup(Resources.Translations.LocalizationResourceManager.Translate("ConfirmationAreYouSure")));

            // The popup result is a string; any value other than "true" leaves the list untouched.
            if (popupAction == "true")
            {
                // An error_code of "1" shows a warning and keeps the list unchanged.
                resultModels = await _rest.DeleteAddress(address.V);

                if (resultModels.error_code == "1")
                {
                    await Framework.Controls.Popups.PopupAction.DisplayPopup(new Views.Popups.ActionWarningPopup(Resources.Translations.LocalizationResourceManager.Translate("ActionWarningSomethingWrong")));

                    return;
                }

                var addrList = new ObservableCollection<AccountAddressModel>(await _rest.GetAddressesList());

                if (addrList.Count != 0)
                {
                    // Current-address matching compares address text, not flat id. When the
                    // current address is deleted, the first remaining entry becomes current.
                    // Otherwise the shown list is reloaded with the current one checked.
                    if(SettingsStorage.SettingsApp.Address_CurrentAddress == address.Address)
                    {
                        // The list is fetched a second time rather than reusing addrList.
                        Addresses = new ObservableCollection<AccountAddressModel>(await _rest.GetAddressesList());
                        if (Addresses.Count == 0)
                        {
                            return;
                        }

                        // The first remaining entry becomes current; with V values 5 and 9 left,
                        // the settings take V 5 and IsAddressChanged is raised.
                        Addresses.First().IsChecked = true;

                        SettingsStorage.SettingsApp.Address_CurrentAddress = Addresses.First().Address;
                        SettingsStorage.SettingsApp.Address_CurrentCity = Addresses.First().City;
                        SettingsStorage.SettingsApp.Address_CurrentFlsk = Addresses.First().Flsk;
                        SettingsStorage.SettingsApp.Address_FlatId = Addresses.First().V;
                        SettingsStorage.SettingsApp.Address_IsAddressChanged = true;
                        SettingsStorage.SettingsApp.SaveSettings();
                    }
                    else
                        LoadingAddressesList();
                }
                else
                    Addresses = addrList;
            }
        }
    }

    [RelayCommand]
    async Task AddAddress()
    {
        // Opens as a modal page; nothing here reloads the list when it closes.
        await NavigationService.PushModalAsync(new Views.AddAddressPage());
    }
}
