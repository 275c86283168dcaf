/*
 * A modal page where the user picks a street, a house and a flat from three dropdown controls,
 * enters a password and submits it through the REST service to add an address. Submission needs
 * all three picks and a non-empty password, and otherwise shows a warning popup and stops. After
 * the service accepts the add, the page reads the address list back, copies one flat's address,
 * city and Flsk into SettingsApp, clears the street and house ids and saves settings. Back
 * navigation and a later add both restore the flat id kept in Address_FlatId_Temp.
 */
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
        /// <summary>
        /// Resolved once through DependencyService when the page is created; every REST call on
        /// this page goes through it.
        /// </summary>
        IRestService _rest = DependencyService.Get<IRestService>();

        /// <summary>
        /// Holds the result of the latest AddAddress call; each submit replaces it.
        /// </summary>
        ApiResultModel resultModels = new ApiResultModel();
        public AddAddressPage()
        {
            InitializeComponent();

            // All four inputs start enabled; OnAppearing narrows this each time the page is shown.
            streetDropDownControl.IsEnabled = true;
            houseDropDownControl.IsEnabled = true;
            flatDropDownControl.IsEnabled = true;
            passTextField.IsEnabled = true;
            // The flat in use until a new one is confirmed; back and a confirmed add return to it.
            SettingsApp.Address_FlatId_Temp = SettingsApp.Address_FlatId;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Street set and house null enables house and disables flat and password. House set
            // and flat null enables flat and disables password. Any other case, including nothing
            // picked, only enables password and leaves the rest unchanged.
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
            // Only an AddressDropDownButton sender opens its picker; any other sender is ignored.
            if(sender is AddressDropDownButton dropDownButton)
                dropDownButton.IsDisplayPickerControl = true; 
        }

        [Obsolete]
        private async void AddAddressClicked(object sender, EventArgs e)
        {
            if(this.streetDropDownControl.CurrentItem == null || this.houseDropDownControl.CurrentItem == null || this.flatDropDownControl.CurrentItem == null)
            {
                ActionWarningPopup warningPopup = new ActionWarningPopup("Please, enter a valid data!");
                await PopupAction.DisplayPopup(warningPopup);
                return;
            }

            // Only an empty string is rejected here, so a password of spaces reaches the service.
            if (this.passTextField.Text == "")
            {
                ActionWarningPopup warningPopup = new ActionWarningPopup("Please, enter a password!");
                await PopupAction.DisplayPopup(warningPopup);
                return;
            }

            // An error_code of "1" is treated as a wrong password; any other value counts as
            // success.
            resultModels = await _rest.AddAddress(this.passTextField.Text);

            if (resultModels.error_code == "1")
            {
                ActionWarningPopup warningPopup = new ActionWarningPopup("Invalid password!");
                await PopupAction.DisplayPopup(warningPopup);
                return;
            }
            else
            {
                // On first setup the chosen flat id in Address_FlatId becomes current. Otherwise
                // the flat in use, kept in Address_FlatId_Temp, stays current and the added one
                // joins the list.
                if (SettingsApp.Address_IsFirstTimeAddAddress == true)
                {
                    // The list is fetched after the add, so it includes the new flat. Each lookup
                    // uses First(), which throws if no entry has V equal to Address_FlatId.
                    ObservableCollection<AccountAddressModel> addresses = new ObservableCollection<AccountAddressModel>(await _rest.GetAddressesList());

                    SettingsApp.Address_CurrentAddress = addresses.Where(n => n.V == SettingsApp.Address_FlatId).First().Address;
                    SettingsApp.Address_CurrentCity = addresses.Where(n => n.V == SettingsApp.Address_FlatId).First().City;
                    SettingsApp.Address_CurrentFlsk = addresses.Where(n => n.V == SettingsApp.Address_FlatId).First().Flsk;

                    SettingsApp.Address_StreetId = "";
                    SettingsApp.Address_HouseId = "";
                    // The first flat is in, so the next one is added from the list.
                    SettingsApp.Address_IsFirstTimeAddAddress = false;

                    MauiSettingsGeneric<SettingsApp>.SaveSettings();
                    // Replaces the whole main page with a new NavigationPage around MainPage
                    // instead of popping the modal.
                    App.Current.MainPage = new NavigationPage(new MainPage());
                }
                else
                {
                    ObservableCollection<AccountAddressModel> addresses = new ObservableCollection<AccountAddressModel>(await _rest.GetAddressesList());

                    SettingsApp.Address_CurrentAddress = addresses.Where(n => n.V == SettingsApp.Address_FlatId_Temp).First().Address;
                    SettingsApp.Address_CurrentCity = addresses.Where(n => n.V == SettingsApp.Address_FlatId_Temp).First().City;
                    SettingsApp.Address_CurrentFlsk = addresses.Where(n => n.V == SettingsApp.Address_FlatId_Temp).First().Flsk;
                    // Address_FlatId goes back to the flat in use before the page opened, and Temp
                    // is then emptied before saving.
                    SettingsApp.Address_FlatId = SettingsApp.Address_FlatId_Temp;
                    SettingsApp.Address_FlatId_Temp = "";
                    SettingsApp.Address_StreetId = "";
                    SettingsApp.Address_HouseId = "";

                    MauiSettingsGeneric<SettingsApp>.SaveSettings();
                    // PopModalAsync expects this page to have been pushed modally.
                    await Navigation.PopModalAsync();
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The system back returns to the flat in use, as the close button does.
            GoBack_Tapped(this, EventArgs.Empty);
            // Returning true stops the default back handling. GoBack_Tapped is async void, so it
            // runs without being awaited here.
            return true;
        }

        private async void GoBack_Tapped(object sender, EventArgs e)
        {
            // Runs even when nothing was added: the flat id is restored and the street and house
            // ids are cleared before saving.
            SettingsApp.Address_FlatId = SettingsApp.Address_FlatId_Temp;
            SettingsApp.Address_StreetId = "";
            SettingsApp.Address_HouseId = "";
            MauiSettingsGeneric<SettingsApp>.SaveSettings();
            await Navigation.PopModalAsync();
        }
    }
}
