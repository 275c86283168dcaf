/*
 * Each time the page appears, it asks the REST service for the account's addresses. With none, it
 * clears the stored current-address settings, flags first-time entry, saves, and replaces the
 * app's main page with a first-time add-address page. Otherwise the view model loads the list,
 * receives this page's navigation and becomes the binding context.
 */
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.ViewModels;
using galnoVo.Maui.AppSource.Views.Base;
using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Framework.UI;
using System.Collections.ObjectModel;
using galnoVo.Maui.AppSource.Models;

namespace galnoVo.Maui.AppSource.Views;

public partial class AddressesListPage : ViewBase<AddressesListViewModel>
{
    private readonly IRestService _rest = DependencyService.Get<IRestService>();
    private AddressesListViewModel viewModel;

    public AddressesListPage()
    {
        InitializeComponent();
        // The view model is built here but bound only in OnAppearing, after the address check.
        viewModel = new AddressesListViewModel(_rest);
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // Проверим есть ли адреса ЛС у текущего аккаунта. Если нет, создаем страницу FirstTimeAddAddressPage
        if (new ObservableCollection<AccountAddressModel>(await _rest.GetAddressesList()).Count == 0)
        {
            SettingsApp.Address_CurrentAddress = "";
            SettingsApp.Address_CurrentCity = "";
            SettingsApp.Address_CurrentFlsk = "";
            SettingsApp.Address_FlatId = "";
            SettingsApp.Address_IsFirstTimeAddAddress = true;
            SettingsApp.SaveSettings();

            // This swaps the whole main page instead of pushing, so this page leaves the
            // navigation stack.
            Microsoft.Maui.Controls.Application.Current.MainPage = new NavigationPage(new FirstTimeAddAddressPage());
        }
        else
        {
            viewModel.LoadingAddressesList();
            viewModel.NavigationService = Navigation;
            // Binding comes last, after the view model has its navigation service.
            BindingContext = viewModel;                       
        }        
    }
}
