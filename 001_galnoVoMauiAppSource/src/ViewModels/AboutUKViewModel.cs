/*
 * Loads the organization info list in the background and exposes it with a text state that goes
 * from "Loading" to "Success" or "Empty". GetInfo fetches through the REST service on a worker
 * task, trims the first two entries, and sets InfoUK and CurrentState together on the main thread.
 * Each command finds one entry by its exact Label text in InfoUK, then either acts on its Value or
 * shows a localized warning popup.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.Views.Popups;
using galnoVo.Maui.Resources.Translations;
using Microsoft.Maui.ApplicationModel.Communication;

namespace galnoVo.Maui.AppSource.ViewModels;

public partial class AboutUKViewModel : ObservableObject
{
    /// <summary>
    /// The service is resolved through DependencyService when the field is initialized, which
    /// happens before the constructor body calls GetInfo.
    /// </summary>
    IRestService _rest = DependencyService.Get<IRestService>();
    /// <summary>
    /// This code uses the states "Loading", "Success" and "Empty". The setter raises change
    /// notification on every assignment, even when the value is unchanged.
    /// </summary>
    private string _state = "Loading";
    public string CurrentState { 
            get => _state;
            set {
                _state = value;
                OnPropertyChanged(nameof(CurrentState));
            }   
        }


    public ObservableCollection<AboutUKModel> infoUK;

    public ObservableCollection<AboutUKModel> InfoUK
    {
        get => infoUK;
        set
        {
            infoUK = value;
            OnPropertyChanged(nameof(InfoUK));
        }
    }
    public AboutUKViewModel()
    {
        // The load is started but not awaited, so InfoUK stays null until the dispatched update
        // runs.
        GetInfo();
    }
    
    public void GetInfo()
    {
        CurrentState = "Loading";
        Task.Run(async () =>
        {
            ObservableCollection<AboutUKModel> info;
            try
            {
                info = await _rest.GetUKInfo();
                // Index 1 is removed before index 0 so both removals take the first two original
                // items: A,B,C,D becomes A,C,D, then C,D. A failed fetch, or a response with fewer
                // than two items, counts as no data.
                info?.RemoveAt(1);
                info?.RemoveAt(0);
            }
            catch (Exception)
            {
                info = null;
            }
            // The bound list and state change on the main thread.
            Application.Current.Dispatcher.Dispatch(() =>
            {
                // Only a null list selects Empty. A two-item response trims to an empty but
                // non-null list, which still counts as Success.
                InfoUK = info;
                if (InfoUK is not null)
                {
                    CurrentState = "Success";
                }
                else
                {
                    CurrentState = "Empty";
                }
            });
        });
    }
    

    [RelayCommand]
    async Task MakeAPhoneCall(object obj)
    {
        // The entry is matched by exact Label text, and the first match wins if several entries
        // share that label.
        if (InfoUK
                .Where(x => x.Label == "Телефон обсл. организации").FirstOrDefault() is null)
        {
           await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningNoOrgPhone")));
        }
        else
        {
            if (PhoneDialer.Default.IsSupported) 
                PhoneDialer.Default.Open(InfoUK.Where(x => x.Label == "Телефон обсл. организации").FirstOrDefault().Value);
        }
        
        await Task.Delay(100);
    }
    [RelayCommand]
    async Task SendEmail(object obj)
    {
        if (InfoUK
                .Where(x => x.Label == "E-mail обсл. организации").FirstOrDefault() is null)
        {
            await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningNoOrgEmail")));
        }
        else
        {
            // When an email entry is found, no mail client is opened; a fixed popup text is shown
            // instead.
            await PopupAction.DisplayPopup(new ActionWarningPopup("Скоро..."));
        }
        
        await Task.Delay(100);
    }
    [RelayCommand]
    async Task GoToSite(object obj)
    {
        var site = InfoUK
            .Where(x => x.Label == "Сайт обсл. организации").FirstOrDefault();
        if (site is null)
        {
            await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningNoOrgSite")));
        }
        else
        {
            Uri uri = new UriBuilder("http", site.Value).Uri;
            await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
    }
}
