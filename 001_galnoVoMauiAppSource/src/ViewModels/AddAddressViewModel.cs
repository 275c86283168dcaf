/*
 * Gives the add-address page an upper-cased localized title and otherwise relies on the base view
 * model, which is built with the REST service.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.ViewModels.Base;
using galnoVo.Maui.AppSource.Views;
using galnoVo.Maui.AppSource.Views.Popups;
using galnoVo.Maui.Resources.Translations;

namespace galnoVo.Maui.AppSource.ViewModels;

public class AddAddressViewModel : AppViewModelBase
{
    
    public AddAddressViewModel(IRestService appRestService) : base(appRestService)
    {
        Title = LocalizationResourceManager.Translate("TitleAddAddress").ToUpper();
    }
    
}
