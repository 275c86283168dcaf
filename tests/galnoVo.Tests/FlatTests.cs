/*
 * Tests adding, choosing and deleting flats. PickFlat fills the street, house and flat drop-downs
 * in turn. The tests then check which page is reached, which row in the addresses list carries the
 * checked glyph, and the flat ids linked to the account on the portal server. The glyph constants
 * are matched directly in the screen text.
 */
namespace galnoVo.Tests;

public class FlatTests
{
    const string Checked = "\uE86C", Unchecked = "\uEF4A", Delete = "\uE92B";

    /// <summary>
    /// Each drop-down is tapped open before its entry is tapped; the screen after the flat pick is
    /// returned.
    /// </summary>
    static string PickFlat(AppSession app, string street, string house, string flat)
        => app.Do("tap streetDropDownControl", $"tap {street}", "tap houseDropDownControl", $"tap {house}",
            "tap flatDropDownControl", $"tap {flat}");

    [Fact]
    public void FirstFlatWithItsPasswordOpensItsMainPage()
    {
        using var app = new AppSession();
        app.SignIn(AppSession.LoginWithoutFlats, AppSession.PasswordWithoutFlats);
        app.Do("tap Добавить адрес", "tap streetDropDownControl");
        // Typing into the search bar narrows the street list, so a street that does not match must
        // disappear from it.
        Assert.DoesNotContain("ул. Ленина", app.Do("type SearchBar Сад"));

        var screen = app.Do("tap ул. Садовая", "tap houseDropDownControl", "tap д. 14", "tap flatDropDownControl", "tap кв. 15");
        Assert.Contains("[flatDropDownControl] Button: кв. 15", screen);
        screen = app.Do("type passTextField 1515", "tap addAddressButton");

        Assert.Contains("(MainPage)", screen);
        Assert.Contains("[titleLabel] Label: ул. Садовая, д. 14, кв. 15", screen);
        // The account that started with no flats ends up linked to flat 102 alone.
        Assert.Equal(new List<int> { 102 }, app.Portal.Data.Account(AppSession.LoginWithoutFlats).flats);
    }

    /// <summary>
    /// The three rows cover a picked flat with an empty password, a password with no flat picked,
    /// and a picked flat with a wrong password. No row may link a flat on the portal.
    /// </summary>
    [Theory]
    [InlineData(true, "", "Please, enter a password!")]
    [InlineData(false, "1515", "Please, enter a valid data!")]
    [InlineData(true, "0000", "Invalid password!")]
    public void WrongFlatEntriesShowTheirWarning(bool pickFlat, string password, string warning)
    {
        using var app = new AppSession();
        app.SignIn(AppSession.LoginWithoutFlats, AppSession.PasswordWithoutFlats);
        app.Do("tap Добавить адрес");
        if (pickFlat)
            PickFlat(app, "ул. Садовая", "д. 14", "кв. 15");

        var screen = app.Do($"type passTextField {password}", "tap addAddressButton");

        Assert.Contains(warning, screen);
        Assert.Empty(app.Portal.Data.Account(AppSession.LoginWithoutFlats).flats);
    }

    [Fact]
    public void AnotherFlatIsAddedToTheListAndChosen()
    {
        using var app = new AppSession();
        app.SignIn();
        app.Do("tap addressesButton", "tap Добавить адрес");
        PickFlat(app, "ул. Садовая", "д. 14", "кв. 15");

        var screen = app.Do("type passTextField 1515", "tap addAddressButton");

        Assert.Contains("(AddressesListPage)", screen);
        Assert.Contains("ул. Садовая, д. 14, кв. 15", screen);
        // After adding, the new flat is listed, but the flat chosen before it keeps the checked
        // glyph until the new row is tapped.
        Assert.Contains($"- Label: {Checked}\n  Label: ул. Ленина, д. 5, кв. 12", screen.Replace("\r", ""));

        screen = app.Do("tap ул. Садовая, д. 14, кв. 15");

        Assert.Contains($"- Label: {Checked}\n  Label: ул. Садовая, д. 14, кв. 15", screen.Replace("\r", ""));
        Assert.Contains($"- Label: {Unchecked}\n  Label: ул. Ленина, д. 5, кв. 12", screen.Replace("\r", ""));
        Assert.Contains("[titleLabel] Label: ул. Садовая, д. 14, кв. 15", app.Do("back"));
    }

    [Fact]
    public void LeavingTheAddingAfterTwoPicksKeepsTheFlatInUse()
    {
        using var app = new AppSession();
        app.SignIn();
        app.Do("tap addressesButton", "tap Добавить адрес");
        PickFlat(app, "ул. Садовая", "д. 14", "кв. 15");
        // The same flat is picked a second time, and backing out afterwards must not change which
        // flat is chosen.
        app.Do("tap flatDropDownControl", "tap кв. 15");

        var screen = app.Do("back");

        Assert.Contains("(AddressesListPage)", screen);
        Assert.Contains($"- Label: {Checked}\n  Label: ул. Ленина, д. 5, кв. 12", screen.Replace("\r", ""));
    }

    [Theory]
    [InlineData("Отклонить", true)]
    [InlineData("Принять", false)]
    public void DeletingAFlatAsksFirst(string answer, bool kept)
    {
        using var app = new AppSession();
        app.SignIn();
        app.Do("tap addressesButton");

        // The delete glyph on that row opens a confirmation. Declining keeps flat 301 both on
        // screen and on the portal, while accepting removes it from both.
        Assert.Contains("(ConfirmationPopup, modal)", app.Do($"tap пр. Мира, д. 3, корп. 1, кв. 45 / {Delete}"));
        // The list is left and reopened so the check reads it after the answer has been handled.
        var screen = app.Do($"tap {answer}", "back", "tap addressesButton");

        Assert.Equal(kept, screen.Contains("пр. Мира, д. 3, корп. 1, кв. 45"));
        Assert.Equal(kept, app.Portal.Data.Account(AppSession.Login).flats.Contains(301));
    }
}
