using System.Collections.ObjectModel;
using AndreasReitberger.Maui;
using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.AppSource.Controls;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Maui.AppSource.Views;
using galnoVo.Maui.AppSource.Views.Popups;

namespace galnoVo.Maui.AppSource.Views
{
    public partial class AddAddressPage : ContentPage
    {
        IRestService _rest = DependencyService.Get<IRestService>();

        ApiResultModel resultModels = new ApiResultModel();
        public AddAddressPage()
        {
            InitializeComponent();

            streetDropDownControl.IsEnabled = true;
            houseDropDownControl.IsEnabled = true;
            flatDropDownControl.IsEnabled = true;
            passTextField.IsEnabled = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // With no street picked, the last branch runs, so every control stays enabled as the
            // constructor set it.
            if (streetDropDownControl.CurrentItem != null && houseDropDownControl.CurrentItem == null)
            {
                houseDropDownControl.IsEnabled = true;
                flatDropDownControl.IsEnabled = false;
                passTextField.IsEnabled = false;
            }
            else if (houseDropDownControl.CurrentItem != null && flatDropDownControl.CurrentItem == null)
            {
                flatDropDownControl.IsEnabled = true;
                passTextField.IsEnabled = false;
            }
            else
            {
                passTextField.IsEnabled = true;
            }
        }

        private void OpenPickerEvent(object sender, EventArgs e)
        {
            // Only AddressDropDownButton senders open a picker; any other sender is ignored.
            if(sender is AddressDropDownButton dropDownButton)
                dropDownButton.IsDisplayPickerControl = true; 
        }

        [Obsolete]
        private async void AddAddressClicked(object sender, EventArgs e)
        {
            // All three pickers need a selection before the password is checked.
            if(this.streetDropDownControl.CurrentItem == null || this.houseDropDownControl.CurrentItem == null || this.flatDropDownControl.CurrentItem == null)
            {
                ActionWarningPopup warningPopup = new ActionWarningPopup("Please, enter a valid data!");
                await PopupAction.DisplayPopup(warningPopup);
                return;
            }

            if (this.passTextField.Text == "")
            {
                ActionWarningPopup warningPopup = new ActionWarningPopup("Please, enter a password!");
                await PopupAction.DisplayPopup(warningPopup);
                return;
            }

            // Blocks until the request finishes. An error_code of "1" is treated as a wrong
            // password; any other value counts as success.
            resultModels = _rest.AddAddress(this.passTextField.Text).Result;

            if (resultModels.error_code == "1")
            {
                ActionWarningPopup warningPopup = new ActionWarningPopup("Invalid password!");
                await PopupAction.DisplayPopup(warningPopup);
                return;
            }
            else
            {
                // On first setup the chosen flat id is already in Address_FlatId. Otherwise the
                // choice waits in Address_FlatId_Temp and is moved to Address_FlatId only after
                // the server accepts the password.
                if (SettingsApp.Address_IsFirstTimeAddAddress == true)
                {
                    // Fetched only after AddAddress succeeds. The lookups below expect the linked
                    // flat to be in this list.
                    ObservableCollection<AccountAddressModel> GetAddresses = new ObservableCollection<AccountAddressModel>(_rest.GetAddressesList().Result);

                    // First() throws if no entry's V matches the flat id.
                    SettingsApp.Address_CurrentAddress = GetAddresses.Where(n => n.V == SettingsApp.Address_FlatId).First().Address;
                    SettingsApp.Address_CurrentCity = GetAddresses.Where(n => n.V == SettingsApp.Address_FlatId).First().City;
                    SettingsApp.Address_CurrentFlsk = GetAddresses.Where(n => n.V == SettingsApp.Address_FlatId).First().Flsk;

                    // Street and house ids are cleared; only the flat id is kept.
                    SettingsApp.Address_StreetId = "";
                    SettingsApp.Address_HouseId = "";
                    // The first flat is in, so the next one is added from the list.
                    SettingsApp.Address_IsFirstTimeAddAddress = false;

                    MauiSettingsGeneric<SettingsApp>.SaveSettings();
                    // Replaces the root page, so there is no navigating back to this page.
                    App.Current.MainPage = new NavigationPage(new MainPage());
                }
                else
                {
                    ObservableCollection<AccountAddressModel> GetAddresses = new ObservableCollection<AccountAddressModel>(_rest.GetAddressesList().Result);

                    SettingsApp.Address_CurrentAddress = GetAddresses.Where(n => n.V == SettingsApp.Address_FlatId_Temp).First().Address;
                    SettingsApp.Address_CurrentCity = GetAddresses.Where(n => n.V == SettingsApp.Address_FlatId_Temp).First().City;
                    SettingsApp.Address_CurrentFlsk = GetAddresses.Where(n => n.V == SettingsApp.Address_FlatId_Temp).First().Flsk;
                    SettingsApp.Address_FlatId = SettingsApp.Address_FlatId_Temp;
                    SettingsApp.Address_FlatId_Temp = "";
                    SettingsApp.Address_StreetId = "";
                    SettingsApp.Address_HouseId = "";

                    MauiSettingsGeneric<SettingsApp>.SaveSettings();
                    await Navigation.PopModalAsync();
                }
            }
        }

        private async void GoBack_Tapped(object sender, EventArgs e)
        {
            SettingsApp.Address_FlatId = SettingsApp.Address_FlatId_Temp;
            SettingsApp.Address_StreetId = "";
            SettingsApp.Address_HouseId = "";
            MauiSettingsGeneric<SettingsApp>.SaveSettings();
            await Navigation.PopModalAsync();
        }
    }
}
