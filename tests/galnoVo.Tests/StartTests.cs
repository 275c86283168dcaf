/*
 * Checks startup: a fresh session shows the sign-in page, and after a remembered sign-in a restart
 * skips it and opens the main page.
 */
namespace galnoVo.Tests;

public class StartTests
{
    [Fact]
    public void StartOpensTheSignInScreen()
    {
        using var app = new AppSession();

        Assert.Contains("(LoginPage)", app.Screen);
        // Swiping up on the sign-in page must reveal the phone entry field.
        Assert.Contains("[SignInPhoneEntry]", app.Do("swipe up"));
    }

    [Fact]
    public void StoredSignInOpensTheMainPage()
    {
        using var app = new AppSession();
        app.SignIn(remember: true);

        var screen = app.Restart();

        Assert.Contains("(MainPage)", screen);
        Assert.Contains("ул. Ленина, д. 5, кв. 12", screen);
    }
}
