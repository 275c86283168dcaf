/*
 * Backs a login screen that switches between a sign-in form and a sign-up form, checks the entered
 * login and password locally, and then calls the REST service. Sign-in runs under a loading
 * overlay. It stores the returned key in SettingsApp, fetches the account's address list, saves
 * the first address as current and replaces the root page. Sign-up only switches back to the
 * sign-in form on success. Both flows treat a result code of "-1" or null as failure and show a
 * translated warning popup.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using AndreasReitberger.Maui;
using AiForms.Dialogs;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.AppSource.ViewModels.Base;
using galnoVo.Maui.AppSource.Views;
using galnoVo.Maui.AppSource.Views.Popups;
using galnoVo.Maui.Resources.Translations;
using System.Text.RegularExpressions;
using galnoVo.Maui.AppSource.SettingsStorage;

namespace galnoVo.Maui.AppSource.ViewModels
{
    public partial class LoginViewModel : AppViewModelBase
    {
        #region Properties
        /// <summary>
        /// Every REST call in this class goes through this field, which is resolved from the MAUI
        /// DependencyService when the view model is created.
        /// </summary>
        readonly IRestService _rest = DependencyService.Get<IRestService>();

        [ObservableProperty]
        string _signInUsername;

        [ObservableProperty]
        string _signInPassword;
        
        [ObservableProperty]
        string _signUpUsername;

        [ObservableProperty]
        string _signUpPassword;

        [ObservableProperty]
        string _signUpConfPassword;

        /// <summary>
        /// When true, sign-in also sets SettingsApp.Auth_IsLoggedIn. The auth key is stored either
        /// way.
        /// </summary>
        [ObservableProperty]
        bool _isRemember;

        /// <summary>
        /// The constructor and every command that touches these two flags set them as an opposite
        /// pair, so exactly one form is visible.
        /// </summary>
        [ObservableProperty]
        bool _isSignInVisible;

        [ObservableProperty]
        bool _isSignUpVisible;

        [ObservableProperty]
        SignResultModel signResult;

        #endregion
        #region Commands

        [RelayCommand]
        [Obsolete]
        public async Task SignIn()
        {
            // Null means the field was never filled. An empty string passes this check and is
            // rejected by the length checks below.
            if (SignInUsername == null || SignInPassword == null)
            {
                await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningLoginAndPassword")));
                return;
            }
            // Only digits count here. For example, "+7 (912) 345-67-89" strips to 79123456789,
            // which has 11 digits and passes. The same stripped value is what gets sent to the
            // service.
            if (Regex.Replace(SignInUsername, "[^0-9]", "").Length < 11)
            {
                await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningLoginAtLeast11Digits")));
                return;
            }
            // This counts every character of the password, not just digits.
            if (SignInPassword.Length < 6)
            {
                await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningPasswordAtLeast6Digits")));
                return;
            }
            // Everything after validation runs inside the loading overlay. That is why each
            // failure branch hides the overlay itself before showing its popup.
            await Loading.Instance.StartAsync(async progress =>
            {
                await Task.Delay(10);
                // Код входа
                SignResult = await _rest.SignIn(Regex.Replace(SignInUsername, "[^0-9]", ""), SignInPassword);
                // A code of "-1" is reported as a wrong login or password, and a null code as a
                // generic error. Any other code is treated as success.
                if (SignResult.Code == "-1")
                {
                    Loading.Instance.Hide();
                    await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningWrongLoginOrPassword")));
                    return;
                }
                if (SignResult.Code == null)
                {
                    Loading.Instance.Hide();
                    await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningSomethingWrong")));
                    return;
                }

                if (IsRemember)
                {
                    SettingsApp.Auth_IsLoggedIn = true;
                }
                // The key is stored and saved whether or not IsRemember is set.
                SettingsApp.Auth_AuthId = SignResult.Key;
                MauiSettingsGeneric<SettingsApp>.SaveSettings();

                // Получаем информации об адресах
                var addressesList = new List<AccountAddressModel>(await _rest.GetAddressesList());
                
                // The Where(...).First() lookups below match by the V just taken from the first
                // entry, so they return fields of that same first entry.
                if (addressesList.Count != 0)
                {
                    SettingsApp.Address_FlatId = addressesList.First().V;             // Айди адреса
                    SettingsApp.Address_CurrentAddress = addressesList.Where(x => x.V == SettingsApp.Address_FlatId).First().Address;     // Улица, номер дома, номер квартиры

                    SettingsApp.Address_CurrentCity = addressesList.Where(x => x.V == SettingsApp.Address_FlatId).First().City;          // Город
                    SettingsApp.Address_CurrentFlsk = addressesList.Where(x => x.V == SettingsApp.Address_FlatId).First().Flsk;

                    MauiSettingsGeneric<SettingsApp>.SaveSettings();

                    // Assigning MainPage instead of pushing a page discards the login page from
                    // the navigation stack.
                    Application.Current.MainPage = new NavigationPage(new MainPage());
                }
                else
                {
                    // With no addresses, this flag is saved and the user is sent to add one before
                    // reaching the main page.
                    SettingsApp.Address_IsFirstTimeAddAddress = true;
                    MauiSettingsGeneric<SettingsApp>.SaveSettings();
                    Application.Current.MainPage = new NavigationPage(new FirstTimeAddAddressPage());
                }
            });
        }

        [RelayCommand]
        [Obsolete]
        public async Task SignUp()
        {
            if (SignUpUsername == null || SignUpPassword == null)
            {
                await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningLoginAndPassword")));
                return;
            }
            if (Regex.Replace(SignUpUsername, "[^0-9]", "").Length < 11)
            {
                await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningLoginAtLeast11Digits")));
                return;
            }
            if (SignUpPassword.Length < 6)
            {
                await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningPasswordAtLeast6Digits")));
                return;
            }
            // A null confirmation never equals a non-null password, so it is rejected here.
            if (SignUpPassword != SignUpConfPassword)
            {
                await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningEnterSamePassword")));
                return;
            }
            // Код регистрации
            SignResult = await _rest.SignUp(Regex.Replace(SignUpUsername, "[^0-9]", ""), SignUpPassword);

            // For sign-up, "-1" is reported as an already existing user.
            if (SignResult.Code == "-1")
            {
                await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningUserAlreadyExists")));
                return;
            }
            if (SignResult.Code == null)
            {
                await PopupAction.DisplayPopup(new ActionWarningPopup(LocalizationResourceManager.Translate("ActionWarningSomethingWrong")));
                return;
            }
            // On success nothing is stored and no one is logged in. The user is only returned to
            // the sign-in form.
            IsSignInVisible = true;
            IsSignUpVisible = false;
        }

        /// <summary>
        /// Both show commands wait half a second before swapping the visibility flags.
        /// </summary>
        [RelayCommand]
        public async Task ShowSignIn()
        {
            await Task.Delay(500);
            IsSignInVisible = true;
            IsSignUpVisible = false;
        }
        [RelayCommand]
        public async Task ShowSignUp()
        {
            await Task.Delay(500);
            IsSignInVisible = false;
            IsSignUpVisible = true;
        }

        [RelayCommand]
        public async Task ShowPolicyPage(object obj)
        {
            // obj must be a boxed Framework.UI.PolicyMode. A null value or a value of any other
            // type makes the cast throw.
            await NavigationService.PushAsync(new PolicyPage((Framework.UI.PolicyMode)obj));
        }

        #endregion
        /// <summary>
        /// The screen starts on the sign-in form.
        /// </summary>
        public LoginViewModel(IRestService appRestService) : base(appRestService)
        {
            IsSignInVisible = true;
            IsSignUpVisible = false;

        }
    }
}
