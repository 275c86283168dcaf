/*
 * Tests the sign-in and sign-up forms on the login page. The form is reached with a swipe up and
 * the fields are filled by entry name. The outcomes are checked as the page shown, the warning
 * popup text and the accounts held by the portal server.
 */
namespace galnoVo.Tests;

public class SignInTests
{
    [Fact]
    public void SignUpGoesBackToTheSignInFormAndTheNewAccountSignsIn()
    {
        using var app = new AppSession();
        // The phone is typed with mask characters, but the portal stores only the eleven digits,
        // which the later sign-in uses.
        app.Do("swipe up", "tap ShowSignUpButton", "type SignUpPhoneEntry +7 (900) 111-22-44",
            "type SignUpPasswordEntry qwerty1", "type SignUpConfPasswordEntry qwerty1");

        var screen = app.Do("tap SignUpButton");

        Assert.Contains("[SignInPhoneEntry]", screen);
        Assert.DoesNotContain("[SignUpPhoneEntry]", screen);
        Assert.Equal("qwerty1", app.Portal.Data.Account("79001112244").pass);
        // A fresh account has no flats, so signing in must lead to the first-flat page.
        Assert.Contains("(FirstTimeAddAddressPage)", app.SignIn("79001112244", "qwerty1"));
    }

    [Fact]
    public void SignInToAnAccountWithFlatsOpensTheMainPageOfTheFirstFlat()
    {
        using var app = new AppSession();

        var screen = app.SignIn();

        Assert.Contains("(MainPage)", screen);
        Assert.Contains("[titleLabel] Label: ул. Ленина, д. 5, кв. 12", screen);
    }

    [Fact]
    public void SignInToAnAccountWithoutFlatsOpensTheFirstFlatPage()
    {
        using var app = new AppSession();

        Assert.Contains("(FirstTimeAddAddressPage)", app.SignIn(AppSession.LoginWithoutFlats, AppSession.PasswordWithoutFlats));
    }

    /// <summary>
    /// Each row names the form ("in" or "up"), the entries and the expected warning. The cases are
    /// a wrong password, a ten-digit phone, a five-character password, a mismatched confirmation
    /// and an already registered phone.
    /// </summary>
    [Theory]
    [InlineData("in", "79001112233", "wrongpass", null, "Неверный номер телефона или пароль")]
    [InlineData("in", "7900111223", "secret1", null, "Номер телефона должен содержать 11 цифр")]
    [InlineData("in", "79001112233", "abcde", null, "Пароль должен содержать не менее 6 символов")]
    [InlineData("up", "79001112255", "qwerty1", "qwerty2", "Пароли не совпадают. Введите одинаковый пароль")]
    [InlineData("up", "79001112233", "qwerty1", "qwerty1", "Пользователь с таким номером уже зарегистрирован")]
    public void WrongEntriesShowTheirWarning(string form, string login, string password, string confirmation, string warning)
    {
        using var app = new AppSession();
        string screen;
        if (form == "in")
        {
            screen = app.SignIn(login, password);
        }
        else
        {
            app.Do("swipe up", "tap ShowSignUpButton", $"type SignUpPhoneEntry {login}",
                $"type SignUpPasswordEntry {password}", $"type SignUpConfPasswordEntry {confirmation}");
            screen = app.Do("tap SignUpButton");
        }

        Assert.Contains("(ActionWarningPopup, modal)", screen);
        Assert.Contains(warning, screen);
        // Назад closes the warning and must return to the login page in every case.
        Assert.Contains("(LoginPage)", app.Do("tap Назад"));
    }

    [Theory]
    [InlineData("ContractOfferButton", "https://www.housing-portal.example/info/org/agreement.htm")]
    [InlineData("PrivacyPolicyButton", "https://www.housing-portal.example/info/org/politics.htm")]
    public void PolicyLinksOpenTheirDocument(string link, string address)
    {
        using var app = new AppSession();

        // The policy buttons are tapped without signing in, and the policy page must show the
        // document's address.
        var screen = app.Do($"tap {link}");

        Assert.Contains("(PolicyPage)", screen);
        Assert.Contains(address, screen);
    }
}
