/*
 * Builds the account screen: a localized title, the user name and email from stored settings with
 * placeholder text when they are empty, and a two-entry menu. Tapping an entry runs
 * MenuClickedCommand, which pushes a PolicyPage in the mode chosen by the entry's Id.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using galnoVo.Framework.UI;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Maui.AppSource.Views;
using galnoVo.Maui.Resources.Translations;

namespace galnoVo.Maui.AppSource.ViewModels;

public partial class AccountViewModel : ViewModels.Base.AppViewModelBase
{
    [ObservableProperty] private string name;

    [ObservableProperty] private string email;

    [ObservableProperty] private ObservableCollection<AccountMenuModel> menuItems;

    public ICommand MenuClickedCommand { get; private set; }

    [Obsolete]
    public AccountViewModel(IRestService appRestService) : base(appRestService)
    {
        Title = LocalizationResourceManager.Translate("TitleAccount").ToUpper();
        // Only an exact empty string shows the placeholder; any other value, whitespace included,
        // is shown as stored.
        Name = SettingsApp.User_Name == "" ? "Введите имя" : SettingsApp.User_Name;
        Email = SettingsApp.User_Email == "" ? "Введите Email" : SettingsApp.User_Email;

        // CommandInit creates MenuClickedCommand and PopulateData fills the menu items.
        CommandInit();
        PopulateData();
    }

    [Obsolete]
    private void PopulateData()
    {
        MenuItems = new ObservableCollection<AccountMenuModel>();

        MenuItems.Clear();
        MenuItems.Add(new AccountMenuModel() {Id = 0, Title = LocalizationResourceManager.Translate("StringContractOffer"), Icon = "\uE54E"});
        // The Ids are 0 and 2, not consecutive. The command switches on Id rather than list
        // position, so these values must match its cases.
        MenuItems.Add(new AccountMenuModel() {Id = 2, Title = LocalizationResourceManager.Translate("StringPrivacyPolicy"), Icon = "\uE5FA"});
    }

    private void CommandInit()
    {
        MenuClickedCommand =
            new Command<AccountMenuModel>(item =>
            {
                switch (item.Id)
                {
                    case 0:
                        // PushAsync is not awaited, so the command returns before navigation
                        // completes. Any Id without a case does nothing.
                        Application.Current.MainPage.Navigation.PushAsync(new PolicyPage(PolicyMode.User_Aggreement));
                        break;
                    case 2:
                        Application.Current.MainPage.Navigation.PushAsync(new PolicyPage(PolicyMode.Policy_Privacy));
                        break;
                    default:
                        break;
                }
            });
    }
}
