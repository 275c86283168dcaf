/*
 * Drives the company tab through AppSession: each test signs in, opens the tab by its caption,
 * taps a button and checks the screen text or what the phone reported. The contact buttons are
 * found by the glyph strings held in these constants, so a changed icon on the page breaks the
 * taps.
 */
namespace galnoVo.Tests;

public class AboutCompanyTests
{
    const string Call = "\uE0CD", Email = "\uE0BE", Site = "\uE894";

    [Fact]
    public void AboutTabShowsTheCompanysRowsWithoutTheHeaderRows()
    {
        using var app = new AppSession();
        app.SignIn();

        var screen = app.Do("tap О компании");

        Assert.Contains("List: 6 items", screen);
        Assert.Contains("  Label: +79000000001", screen);
        Assert.DoesNotContain("Лицевой счёт", screen);
    }

    [Theory]
    [InlineData(Call, "dialer: +79000000001", null)]
    [InlineData(Site, "browser: http://uk-zarechye.example/", null)]
    [InlineData(Email, null, "Скоро...")]
    public void ContactButtonsOpenWhatTheCompanyHas(string button, string output, string popup)
    {
        using var app = new AppSession();
        app.SignIn();
        app.Do("tap О компании");

        var screen = app.Do($"tap {button}");

        // Each row checks only one side: the call and site rows expect phone output, while the
        // email row expects popup text instead.
        if (output != null)
            Assert.Contains(output, app.Phone.Output);
        if (popup != null)
            Assert.Contains(popup, screen);
    }

    [Fact]
    public void CallingACompanyWithoutAPhoneShowsTheWarning()
    {
        using var app = new AppSession();
        app.SignIn();
        // Switching to the second flat first means the company opened has no phone, so the call
        // tap must warn and leave the phone output empty.
        app.Do("tap addressesButton", "tap пр. Мира, д. 3, корп. 1, кв. 45", "back", "tap О компании");

        var screen = app.Do($"tap {Call}");

        Assert.Contains("У обслуживающей организации не указан телефон", screen);
        Assert.Empty(app.Phone.Output);
    }
}
