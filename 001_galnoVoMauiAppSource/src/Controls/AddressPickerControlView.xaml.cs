/*
 * Shows a popup list of addresses of one kind (street, house or flat) and loads them through a
 * view model for that kind. When the user picks an entry, its id is written to the matching
 * settings key and saved, and the popup closes with the picked item. The close button closes it
 * with null instead.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Maui.AppSource.ViewModels;
using galnoVo.Framework.Controls.Popups;

namespace galnoVo.Maui.AppSource.Controls;

public partial class AddressPickerControlView : BasePopupPage
{
    GetAddressViewModel viewModel;

    public AddressType AddressType { get; set; }

    public AddressPickerControlView(AddressType addressType)
    {
        InitializeComponent();

        AddressType = addressType;

        // Street and flat rows get height 70 and house rows get 50. Any other value keeps the
        // list's default row height.
        switch (this.AddressType)
        {
            case AddressType.Street:
                this.AddressSearchList.RowHeight = 70;
                break;
            case AddressType.House:
                this.AddressSearchList.RowHeight = 50;
                break;
            case AddressType.Flat:
                this.AddressSearchList.RowHeight = 70;
                break;
        }

        viewModel = new GetAddressViewModel();
        viewModel.GetDataByType(AddressType);

        this.BindingContext = viewModel;
    }

    private void HandleSelectedItem(object sender, SelectedItemChangedEventArgs e)
    {
        var item = e.SelectedItem;

        var address = item as AddressModel;

        // Each pick changes only the one settings key that matches this popup's type.
        switch (this.AddressType)
        {
            case AddressType.Street:
                SettingsApp.Address_StreetId = address.id.ToString();
                break;
            case AddressType.House:
                SettingsApp.Address_HouseId = address.id.ToString();
                break;
            case AddressType.Flat:
                // The flat the page opened with stays in Address_FlatId_Temp (AddAddressPage keeps
                // it there), so a second pick does not take the place of the confirmed flat.
                SettingsApp.Address_FlatId = address.id.ToString();
                break;
        }

        // The picked id is saved before the popup closes.
        SettingsApp.SaveSettings();

        SearchBar.IsEnabled = false;
        SearchBar.IsEnabled = true;

        // This call is not awaited, so the handler returns before the popup has finished closing.
        PopupAction.ClosePopup(item);
    }

    private async void CloseButton_Clicked(object sender, EventArgs e)
    {
        // Passing null lets the caller tell a cancel apart from a pick.
        await PopupAction.ClosePopup(null);
    }
}
