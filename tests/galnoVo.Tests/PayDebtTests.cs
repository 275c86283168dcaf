/*
 * Tests the debt payment flow. OpenPayment signs in and opens the payment page, where ticking
 * period cards builds the amount. Оплатить validates the amount and opens the split page, and
 * accepting there posts a pay link to the portal server and opens it in the browser. The last test
 * also calls IRestService directly.
 */
using galnoVo.Maui.AppSource.Services;
using Microsoft.Maui.Controls;

namespace galnoVo.Tests;

public class PayDebtTests
{
    static AppSession OpenPayment()
    {
        var app = new AppSession();
        app.SignIn();
        app.Do("tap payButton");
        return app;
    }

    [Fact]
    public void TickedCardsMakeTheAmount()
    {
        using var app = OpenPayment();

        app.Do("tap Апрель 2025 / [ ]", "tap Май 2025 / [ ]");
        // Worked numbers: April 1845.65 plus May 2786.00 gives 4631.65, and unticking April leaves
        // 2786.00. The c2 format uses the current culture's currency.
        Assert.Contains($"[PayDebtSumEntry] NumericEdit: {4631.65m:c2}", app.Screen);

        Assert.Contains($"[PayDebtSumEntry] NumericEdit: {2786.00m:c2}", app.Do("tap Апрель 2025 / [x]"));
    }

    /// <summary>
    /// The rows cover no ticked card and amounts just outside the 10 to 15000 range; no row may
    /// create a pay link.
    /// </summary>
    [Theory]
    [InlineData(false, null, "Выберите задолженность для оплаты")]
    [InlineData(true, "9.99", "Сумма к оплате должна быть от 10 до 15000 рублей")]
    [InlineData(true, "15000.01", "Сумма к оплате должна быть от 10 до 15000 рублей")]
    public void WrongSelectionOrAmountShowsItsWarning(bool tick, string amount, string warning)
    {
        using var app = OpenPayment();
        if (tick)
            app.Do("tap Апрель 2025 / [ ]");
        if (amount != null)
            app.Do($"type PayDebtSumEntry {amount}");

        var screen = app.Do("tap Оплатить");

        Assert.Contains(warning, screen);
        Assert.Empty(app.Portal.Data.PayLinks);
    }

    [Fact]
    public void TappedCardShowsItsDetails()
    {
        using var app = OpenPayment();

        var screen = app.Do("tap Апрель 2025");

        Assert.Contains("(DetailedPayDebtPage, modal)", screen);
        Assert.Contains("Холодное водоснабжение", screen);
        Assert.Contains("(PayDebtPage)", app.Do("tap Закрыть"));
    }

    [Fact]
    public void PaymentGoesThroughTheSplitToTheBanksLink()
    {
        using var app = OpenPayment();
        app.Do("tap Апрель 2025 / [ ]");

        var screen = app.Do("tap Оплатить");
        Assert.Contains("(PrepayPage, modal)", screen);
        Assert.Contains("Содержание жилья", screen);
        Assert.Contains($"{1450.20m:c2}", screen);
        // Declining the split must post nothing. The later accept posts one link carrying the
        // chosen operation type and April's 1845.65.
        app.Do("tap Отклонить");
        Assert.Empty(app.Portal.Data.PayLinks);

        app.Do("tap Оплатить", "tap СБП", "tap Принять");

        var link = Assert.Single(app.Portal.Data.PayLinks);
        Assert.Equal(("sbp", 1845.65m), (link.optype, link.sum));
        Assert.Contains($"browser: {link.link}", app.Phone.Output);
    }

    [Fact]
    public void PrepayAndLinkWithoutChosenRowsSendTheSumAlone()
    {
        using var app = OpenPayment();
        app.Do("tap Апрель 2025 / [ ]", "tap Оплатить", "tap СБП", "tap Принять");
        var rest = DependencyService.Get<IRestService>();

        // These calls run outside the UI, so Settle lets each request finish before its result is
        // read. With no chosen rows the prepay result is empty.
        var prepay = rest.SetPrepay("500.00");
        app.Phone.Settle();
        Assert.Empty(prepay.Result);
        var link = rest.SetMkPay(500m, "sber", [], []);
        app.Phone.Settle();

        Assert.Equal(2, app.Portal.Data.PayLinks.Count);
        var sent = app.Portal.Data.PayLinks[1];
        // Without rows, the period and ext values are sent as null, and only the operation type
        // and the sum go through.
        Assert.Equal((null, null, "sber", 500m), (sent.period, sent.ext, sent.optype, sent.sum));
        Assert.Equal(sent.link, link.Result.link);
    }
}
