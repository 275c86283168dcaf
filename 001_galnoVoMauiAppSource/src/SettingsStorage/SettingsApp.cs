/*
 * Declares the app's persisted settings as static properties, each tagged with a MauiSetting
 * attribute that gives its stored name and default value. The generic MauiSettings base from the
 * AndreasReitberger.Maui library works on these properties. ThemeManager reads App_Theme here and
 * calls the base's SaveSettings after changing it. The values cover login state, user identity,
 * the current address and the chosen theme.
 */
using AndreasReitberger.Maui;
using AndreasReitberger.Maui.Attributes;
using galnoVo.Maui.AppSource.Themes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace galnoVo.Maui.AppSource.SettingsStorage
{
    /// <summary>
    /// Passes itself as the generic argument, so the base class is bound to this type.
    /// </summary>
    public class SettingsApp : MauiSettings<SettingsApp>
    {
        //App
        [MauiSetting(Name = nameof(Auth_IsLoggedIn), DefaultValue = false)]
        public static bool Auth_IsLoggedIn { get; set; }

        [MauiSetting(Name = nameof(Auth_AuthId), DefaultValue = "")]
        public static string Auth_AuthId { get; set; }

        [MauiSetting(Name = nameof(User_Name), DefaultValue = "")]
        public static string User_Name { get; set; }

        [MauiSetting(Name = nameof(User_Email), DefaultValue = "")]
        public static string User_Email { get; set; }

        //AddAddressView
        [MauiSetting(Name = nameof(Address_IsFirstTimeAddAddress), DefaultValue = false)]
        public static bool Address_IsFirstTimeAddAddress { get; set; }

        /// <summary>
        /// The street, house and flat identifiers are kept as strings, with an empty string as the
        /// default.
        /// </summary>
        [MauiSetting(Name = nameof(Address_StreetId), DefaultValue = "")]
        public static string Address_StreetId { get; set; }

        [MauiSetting(Name = nameof(Address_HouseId), DefaultValue = "")]
        public static string Address_HouseId { get; set; }

        [MauiSetting(Name = nameof(Address_FlatId), DefaultValue = "")]
        public static string Address_FlatId { get; set; }

        [MauiSetting(Name = nameof(Address_FlatId_Temp), DefaultValue = "")]
        public static string Address_FlatId_Temp { get; set; }

        [MauiSetting(Name = nameof(Address_CurrentAddress), DefaultValue = "")]
        public static string Address_CurrentAddress { get; set; }

        [MauiSetting(Name = nameof(Address_CurrentCity), DefaultValue = "")]
        public static string Address_CurrentCity { get; set; }

        [MauiSetting(Name = nameof(Address_CurrentFlsk), DefaultValue = "")]
        public static string Address_CurrentFlsk { get; set; }

        [MauiSetting(Name = nameof(Address_IsAddressChanged), DefaultValue = false)]
        public static bool Address_IsAddressChanged { get; set; }

        /// <summary>
        /// The default must match a key in ThemeManager's theme map. Any other stored value that is
        /// not a key makes SetTheme throw.
        /// </summary>
        [MauiSetting(Name = nameof(App_Theme), DefaultValue = "Deep")]
        public static string App_Theme { get; set; }

        [MauiSetting(Name = nameof(App_IsCountersButtonsVisible), DefaultValue = false)]
        public static bool App_IsCountersButtonsVisible { get; set; }


    }
}
