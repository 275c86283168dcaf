/*
 * Tests the account and theme screens end to end. Each test signs in, edits through the page's
 * named controls, then checks the rendered labels and the account data held by the portal server.
 * Most tests also restart the app to show that the change survives in the stored settings.
 */
using galnoVo.Maui.AppSource.SettingsStorage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace galnoVo.Tests;

public class AccountTests
{
    [Fact]
    public void ChangedNameReachesThePortalAndStaysAfterARestart()
    {
        using var app = new AppSession();
        app.SignIn(remember: true);
        Assert.Contains("[userNameLabel] Label: Введите имя", app.Do("tap accountButton"));

        // Tapping the name label opens the entry that the save and close buttons act on.
        app.Do("tap userNameLabel", "type userInformationEntry Пётр Петров");
        var screen = app.Do("tap saveButton");

        Assert.Contains("[userNameLabel] Label: Пётр Петров", screen);
        Assert.Equal("Пётр Петров", app.Portal.Data.Account(AppSession.Login).name);
        app.Restart();
        Assert.Contains("[userNameLabel] Label: Пётр Петров", app.Do("tap accountButton"));
    }

    [Fact]
    public void ClosingTheChangeKeepsTheEmail()
    {
        using var app = new AppSession();
        app.SignIn();
        app.Do("tap accountButton", "tap userEmailLabel", "type userInformationEntry ivan@example.org");

        // Closing instead of saving must leave both the label's prompt text and the portal's
        // stored mail unchanged.
        var screen = app.Do("tap closeButton");

        Assert.Contains("[userEmailLabel] Label: Введите Email", screen);
        Assert.Equal("ivanov@mail.example", app.Portal.Data.Account(AppSession.Login).mail);
    }

    [Fact]
    public void LogOutShowsTheSignInScreenAlsoAfterARestart()
    {
        using var app = new AppSession();
        app.SignIn(remember: true);

        Assert.Contains("(LoginPage)", app.Do("tap accountButton", "tap Выйти"));
        Assert.Contains("(LoginPage)", app.Restart());
    }

    [Fact]
    public void PickedThemeIsAppliedAndKeptAfterARestart()
    {
        using var app = new AppSession();
        app.SignIn(remember: true);

        var screen = app.Do("tap themesButton", "tap Дымка / APPLY");

        // Carriage returns are stripped so the expected line breaks match whatever newline the
        // screen text uses.
        Assert.Contains("- Label: Дымка\n  Label: Светлая тема с зелёными акцентами\n  Button: APPLIED", screen.Replace("\r", ""));
        Assert.Equal(Color.FromArgb("#85AF4B"), PrimaryColor());
        // A new process starts with no theme chosen yet.
        ThemeManager.SelectedTheme = "Deep";
        app.Restart();
        Assert.Equal(Color.FromArgb("#85AF4B"), PrimaryColor());
        Assert.Contains("Button: APPLIED", app.Do("tap themesButton", "tap Дымка / APPLIED"));
    }

    /// <summary>
    /// Reads the current Primary resource; if the key is absent the out value stays null and the
    /// cast gives null, which fails the colour comparison.
    /// </summary>
    private static Color PrimaryColor()
    {
        Application.Current.Resources.TryGetValue("Primary", out var primary);
        return (Color)primary;
    }
}
