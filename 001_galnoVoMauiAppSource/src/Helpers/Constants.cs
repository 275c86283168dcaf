/*
 * Holds app-wide settings: a mutable user id, a set of named duration values and the REST endpoint
 * templates. Callers fill the templates' numbered placeholders with string.Format. Exchange is a
 * lazily created shared instance that keeps references to three DevExpress DataGridView objects,
 * so any code reaching Exchange.Data sees the same grids.
 */
using DevExpress.Maui.DataGrid;
using galnoVo.Maui.AppSource.Models;

namespace galnoVo.Maui.AppSource.Helpers;


public static class Constants
{
    /// <summary>
    /// This is a static field rather than a const, so it can be reassigned at run time.
    /// </summary>
    public static string UserAuthId = "<USER_AUTH_ID>";

    /// <summary>
    /// Settable static presets that rise from 60 to 1800, so any assignment changes them for the
    /// whole app.
    /// </summary>
    public static uint MicroDuration { get; set; } = 60;

    public static uint ExtraSmallDuration { get; set; } = 100;

    public static uint SmallDuration { get; set; } = 300;

    public static uint MediumDuration { get; set; } = 600;

    public static uint LongDuration { get; set; } = 1200;

    public static uint ExtraLongDuration { get; set; } = 1800;

    public static class RestServices
    {
        // Sign-up and sign-in are POSTed here with t, login and pass in the JSON body
        // (SignUpContent, SignInContent), so the password stays out of the URL.
        public const string SignUpUrl = "https://www.portal.example/portal5/app_hint.php";
        public const string SignInUrl = "https://www.portal.example/portal5/app_hint.php";
        public const string GetTokenUrl = "https://www.portal.example/portal5/app_hint.php?t=token&v={0}";
        public const string GetStreetUrl = "https://www.portal.example/portal5/app_hint.php?t=street&k={0}";
        /// <summary>
        /// Placeholder order differs between templates. This one, the other two-key templates up to
        /// GetServicesUrl and both setuinfo templates take v as {0} and k as {1}. GetCountersUrl
        /// through GetUKInfoURL take k as {0} and v as {1}.
        /// </summary>
        public const string GetHouseUrl = "https://www.portal.example/portal5/app_hint.php?t=house&v={0}&k={1}";
        public const string GetFlatUrl = "https://www.portal.example/portal5/app_hint.php?t=flat&v={0}&k={1}";
        public const string AddAddressUrl = "https://www.portal.example/portal5/app_hint.php?t=mobadd&v={0}&k={1}&pass={2}";
        public const string DeleteAddressUrl = "https://www.portal.example/portal5/app_hint.php?t=mobdel&v={0}&k={1}";
        public const string GetAddressesListUrl = "https://www.portal.example/portal5/app_hint.php?t=moblist&k={0}";
        public const string GetPaysUrl = "https://www.portal.example/portal5/app_hint.php?t=pays&v={0}&k={1}";
        public const string GetDebtUrl = "https://www.portal.example/portal5/app_hint.php?t=debt&v={0}&k={1}";
        public const string GetPayDebtUrl = "https://www.portal.example/portal5/app_hint.php?t=paydebt&v={0}&k={1}";
        public const string GetCountUrl = "https://www.portal.example/portal5/app_hint.php?t=count&v={0}&k={1}";
        public const string GetServicesUrl = "https://www.portal.example/portal5/app_hint.php?t=services&v={0}&k={1}";
        public const string GetCountersUrl = "https://www.portal.example/portal5/app_hint.php?t=counters&k={0}&v={1}";
        /// <summary>
        /// Takes six arguments in the order k, v, volume, num, crc, counterid.
        /// </summary>
        public const string SetCountersUrl = "https://www.portal.example/portal5/app_hint.php?t=setcounter&k={0}&v={1}&volume={2}&num={3}&crc={4}&counterid={5}";
        /// <summary>
        /// The three prepay templates differ only in which of period and ext they carry, so sum
        /// moves from {4} to {3} when one of them is left out.
        /// </summary>
        public const string SetPrepayWithAllUrl = "https://www.portal.example/portal5/app_hint.php?t=prepay&k={0}&v={1}&period={2}&ext={3}&sum={4}";
        public const string SetPrepayWithoutPeriodUrl = "https://www.portal.example/portal5/app_hint.php?t=prepay&k={0}&v={1}&ext={2}&sum={3}";
        public const string SetPrepayWithoutExtUrl = "https://www.portal.example/portal5/app_hint.php?t=prepay&k={0}&v={1}&period={2}&sum={3}";
        /// <summary>
        /// The mkpay variants mirror the prepay ones and add optype as the last placeholder, {5} or
        /// {4}.
        /// </summary>
        public const string SetMKPayWithAllUrl = "https://www.portal.example/portal5/app_hint.php?t=mkpay&k={0}&v={1}&period={2}&ext={3}&sum={4}&optype={5}";
        public const string SetMKPayWithoutPeriodUrl = "https://www.portal.example/portal5/app_hint.php?t=mkpay&k={0}&v={1}&ext={2}&sum={3}&optype={4}";
        public const string SetMKPayWithoutExtUrl = "https://www.portal.example/portal5/app_hint.php?t=mkpay&k={0}&v={1}&period={2}&sum={3}&optype={4}";
        public const string GetStatusOfPaymentUrl = "https://www.portal.example/portal5/app_hint.php?t=chksbppay&k={0}&v={1}";
        public const string GetUKInfoURL = "https://www.portal.example/portal5/app_hint.php?t=info&k={0}&v={1}";
        public const string SetUserNameUrl = "https://www.portal.example/portal5/app_hint.php?t=setuinfo&v={0}&k={1}&p=name";
        public const string SetUserEmailUrl = "https://www.portal.example/portal5/app_hint.php?t=setuinfo&v={0}&k={1}&p=mail";
    }
}

public class Exchange
{
    /// <summary>
    /// Set only inside the Data getter on first read, then returned unchanged on every later read.
    /// </summary>
    private static Exchange _instance;
    public static Exchange Data
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Exchange();
            }
            return _instance;
        }
    }

    public DataGridView? PaysDataGridView { get; set; }
    public DataGridView? DebtDataGridView { get; set; }
    public DataGridView? CountDataGridView { get; set; }
}
