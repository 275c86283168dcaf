/*
 * Tests the main page tabs: debts by period, charges by service inside collapsible groups, and the
 * payments history with its filter. They also check how the tabs reload for another flat and what
 * they show once the portal server is gone. Screens are compared as text, with carriage returns
 * stripped wherever a check spans several lines.
 */
namespace galnoVo.Tests;

public class MainPageTests
{
    [Fact]
    public void MainPageShowsTheFlatsDebtsByPeriodAndChargesByService()
    {
        using var app = new AppSession();

        var screen = app.SignIn();

        Assert.Contains("[titleLabel] Label: ул. Ленина, д. 5, кв. 12", screen);
        Assert.Contains("[subTitleLabel] Label: Л/c №100012, г. Заречный", screen);
        // Each period shows its month caption with its debt total on the following line.
        Assert.Contains("Label: Июнь 2025\nLabel: 3936.07", screen.Replace("\r", ""));
        Assert.Contains("Label: Апрель 2025\nLabel: 1845.65", screen.Replace("\r", ""));
        // The groups start collapsed; a tap on one opens it.
        screen = app.Do("tap Начисления", "tap Июнь 2025");
        // Worked numbers: 5 m3 at 242.00 gives the 1210.00 charge.
        Assert.Contains("Label: Горячее водоснабжение\nLabel: 5 м3\nLabel: 242.00\nLabel: 1210.00", screen.Replace("\r", ""));
    }

    [Fact]
    public void ChoosingAnotherFlatReloadsHeaderAndTabs()
    {
        using var app = new AppSession();
        app.SignIn();

        var screen = app.Do("tap addressesButton", "tap пр. Мира, д. 3, корп. 1, кв. 45", "back");

        Assert.Contains("[titleLabel] Label: пр. Мира, д. 3, корп. 1, кв. 45", screen);
        Assert.Contains("[subTitleLabel] Label: Л/c №300045, г. Озёрный", screen);
        Assert.Contains("Label: Май 2025\nLabel: 2622.45", screen.Replace("\r", ""));
        // The second flat has no hot water charge, so that service must be absent, which shows the
        // tabs were reloaded rather than kept from the first flat.
        Assert.DoesNotContain("Горячее водоснабжение", screen);
        Assert.Contains("Номер платежа: 549900", app.Do("tap Платежи"));
    }

    [Fact]
    public void TabsShowNoDataWhenThePortalCannotBeReached()
    {
        using var app = new AppSession();
        app.SignIn();
        app.Do("tap addressesButton", "tap пр. Мира, д. 3, корп. 1, кв. 45");
        // Disposing the portal makes every later load fail; the tabs must settle on the no-data
        // text instead of staying on the loading text.
        app.Portal.Dispose();

        foreach (var screen in new[] { app.Do("back", "tap О компании"), app.Do("tap Платежи") })
        {
            Assert.Contains("Нет данных", screen);
            Assert.DoesNotContain("Загрузка...", screen);
        }
    }

    /// <summary>
    /// Each row gives the one payment expected to remain, or null for none, followed by the fields
    /// to type. The last row combines filters that no single payment matches.
    /// </summary>
    [Theory]
    [InlineData("548120", "paymentMonthEntry Март", "paymentYearEntry 2025")]
    [InlineData("548120", "paymentMonthEntry Март")]
    [InlineData("561377", "periodMonthEntry Март")]
    [InlineData("561377", "periodMonthEntry Март", "periodYearEntry 2025")]
    [InlineData("561378", "serviceEntry Вывоз ТКО")]
    [InlineData("561377", "paymentMonthEntry Апрель", "paymentYearEntry 2025", "serviceEntry Электроснабжение")]
    [InlineData(null, "paymentMonthEntry Апрель", "paymentYearEntry 2025", "periodMonthEntry Март", "periodYearEntry 2025", "serviceEntry Вывоз ТКО")]
    public void HistoryFilterNarrowsThePayments(string payment, params string[] fields)
    {
        using var app = new AppSession();
        app.SignIn();
        var screen = app.Do("tap Платежи");
        Assert.Contains("Номер платежа: 548120", screen);
        Assert.Contains("Номер платежа: 561377", screen);
        Assert.Contains("Номер платежа: 561378", screen);
        // The date must appear formatted with the current culture, and its compact all-digit form
        // must not appear at all.
        Assert.Contains($"Дата: {new DateTime(2025, 3, 10, 10, 30, 0)}\nНомер платежа: 548120", screen);
        Assert.DoesNotContain("20250310103000", screen);

        foreach (var field in fields)
            app.Do($"type {field}");
        screen = app.Do("tap filterButton");

        // Collects the known payment numbers still shown after filtering in a fixed order, so the
        // comparison with the expected list is exact.
        var shown = new[] { "548120", "561377", "561378" }.Where(id => screen.Contains($"Номер платежа: {id}")).ToList();
        Assert.Equal(payment == null ? new List<string>() : new List<string> { payment }, shown);
    }
}
