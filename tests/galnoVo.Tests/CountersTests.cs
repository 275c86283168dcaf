/*
 * Tests the meter readings tab. OpenMeters signs in with remember set and opens the tab, then each
 * test drives a meter's step, reset and reading controls through "meter / control" tap paths. The
 * checks cover the reading and difference labels, the month's consumption, and the readings the
 * portal server has stored.
 */
namespace galnoVo.Tests;

public class CountersTests
{
    /// <summary>
    /// The caller owns and disposes the returned session; remember is set so the first test can
    /// restart and reopen the tab without signing in again.
    /// </summary>
    static AppSession OpenMeters()
    {
        var app = new AppSession();
        app.SignIn(remember: true);
        app.Do("tap Счётчики");
        return app;
    }

    [Fact]
    public void StepButtonsChangeTheReadingAndAreKeptShownAfterARestart()
    {
        using var app = OpenMeters();
        Assert.DoesNotContain("Button: +1\n", app.Screen.Replace("\r", ""));
        Assert.Contains("Button: +0.1", app.Do("check ButtonsVisibleCheckBox"));

        var screen = app.Do("tap ХВ-11223344 / +1", "tap ХВ-11223344 / +0.1");

        // Worked numbers: +1 then +0.1 moves the reading from 123.456 to 124.556, a difference of
        // 1.1. The expected value is formatted with the current culture, as the app formats it.
        Assert.Contains($"[consEntry] Label: 000124.556\n  [difLabel] Label: {1.1:+0.00}", screen.Replace("\r", ""));
        Assert.Contains($"[consumptionLabel] Label: Расход текущего месяца: {5.3:0.00}", screen);
        // A further -100 step leaves 1.1 − 100 = −98.9 as the difference.
        screen = app.Do("tap ХВ-11223344 / -100");
        Assert.Contains($"[difLabel] Label: {-98.9:0.00}", screen);
        app.Restart();
        Assert.Contains("[ButtonsVisibleCheckBox] CheckBox: [x]", app.Do("tap Счётчики"));
    }

    [Fact]
    public void TypedReadingIsSetAndTheResetPutsItBack()
    {
        using var app = OpenMeters();

        Assert.Contains("(CountersChangeReadingsPopup, modal)", app.Do("tap ГВ-11223345 / 000087.310"));
        var screen = app.Do($"type newReadingsEntry {90.5}", "tap Отправить");

        Assert.Contains("[consEntry] Label: 000090.500", screen);
        screen = app.Do("tap ГВ-11223345 / abordImageButton");
        Assert.Contains("[consEntry] Label: 000087.310", screen);
        Assert.DoesNotContain("[difLabel]", screen);
    }

    [Fact]
    public void SendingReachesThePortalAndShowsTheResults()
    {
        using var app = OpenMeters();
        app.Do("check ButtonsVisibleCheckBox", "tap ХВ-11223344 / +10");

        var screen = app.Do("tap Отправить показания");

        Assert.Contains("(CountersResultPopup, modal)", screen);
        Assert.Contains("ХВ-11223344", screen);
        Assert.Contains("Э-55667788", screen);
        // The +10 step is sent as a volume of 10, and the portal's meter counter becomes 123.456 +
        // 10 = 133.456.
        var reading = app.Portal.Data.Readings.Single(r => r.counter_id == "101-1");
        Assert.Equal(10m, reading.volume);
        Assert.Equal(133.456m, app.Portal.Data.Flat(101).meters[0].counter);
        Assert.Contains("[consEntry] Label: 000133.456", app.Do("tap Закрыть"));
    }
}
