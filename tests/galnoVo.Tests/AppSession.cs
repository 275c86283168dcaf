using Portal;
using PhoneHost;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace galnoVo.Tests;

/// <summary>
/// One try of the app as a user makes it: a fresh portal stand-in, no stored settings, and the
/// app started on the phone stand-in against that portal.
/// </summary>
public sealed class AppSession : IDisposable
{
    public const string Login = "79001112233";
    public const string Password = "secret1";
    public const string LoginWithoutFlats = "79004445566";
    public const string PasswordWithoutFlats = "secret2";

    static readonly string SettingsFile = Path.Combine(Path.GetTempPath(), $"galnovo-tests-{Environment.ProcessId}.json");

    public PortalServer Portal { get; }
    public Phone Phone { get; private set; }
    public string Screen => Phone.Screen();

    public AppSession()
    {
        Portal = PortalServer.Start();
        Environment.SetEnvironmentVariable("GALNOVO_API_URL", Portal.Url);
        Environment.SetEnvironmentVariable("GALNOVO_SETTINGS_FILE", SettingsFile);
        File.Delete(SettingsFile);
        Phone = Phone.Start();
    }

    /// <summary>Quits the app and starts it again; stored settings stay.</summary>
    public string Restart()
    {
        Phone = Phone.Start();
        return Screen;
    }

    /// <summary>Types the commands one after another; the screen after the last.</summary>
    public string Do(params string[] commands)
    {
        string screen = null;
        foreach (var command in commands)
            screen = Phone.Do(command);
        return screen;
    }

    public string SignIn(string login = Login, string password = Password, bool remember = false)
    {
        Do("swipe up", $"type SignInPhoneEntry {login}", $"type SignInPasswordEntry {password}");
        if (remember)
            Do("check RememberCheckBox");
        return Do("tap SignInButton");
    }

    public void Dispose()
    {
        // Work the app left running (a delayed reload, say) ends against this portal, not the next test's.
        Phone.Settle();
        Portal.Dispose();
    }
}
