/*
 * Tests shared controls, popups, the period converter and the translation helpers by calling them
 * directly. An AppSession is started so that the app and its services exist, and the screen text
 * and phone output show the effects.
 */
using galnoVo.Framework.Controls;
using galnoVo.Framework.Controls.Popups;
using galnoVo.Framework.Converters;
using galnoVo.Maui.AppSource.Views.Popups;
using galnoVo.Maui.Resources.Translations;
using Microsoft.Maui.Controls;

namespace galnoVo.Tests;

public class FrameworkTests
{
    [Theory]
    [InlineData("Принять", "true")]
    [InlineData("Отклонить", "false")]
    public void ConfirmationPopupHandsItsAnswerToTheCaller(string button, string answer)
    {
        using var app = new AppSession();
        // DisplayPopup returns a task that completes with the tapped answer; Settle lets the popup
        // appear before the screen is read.
        Task<dynamic> result = PopupAction.DisplayPopup(new ConfirmationPopup("Удалить?"));
        app.Phone.Settle();
        Assert.Contains("(ConfirmationPopup, modal)", app.Screen);

        var screen = app.Do($"tap {button}");

        Assert.True(result.IsCompleted);
        // The answer comes back as the string "true" or "false", not as a bool.
        Assert.Equal(answer, (string)result.Result);
        Assert.Contains("(LoginPage)", screen);
    }

    [Fact]
    public void PeriodKeyOfAnUnboundValueIsExt()
    {
        var converter = new PeriodStringToKeyConverter();

        Assert.Equal("Ext", converter.Convert(null, typeof(string), null, null));
        // A null value maps to "Ext", and the period string given here maps to "000000".
        Assert.Equal("000000", converter.Convert("202504", typeof(string), null, null));
    }

    [Fact]
    public void HyperlinkSpanTapOpensItsUrl()
    {
        using var app = new AppSession();
        var span = new HyperlinkSpan { Url = "https://www.housing-portal.example/info" };

        ((TapGestureRecognizer)span.GestureRecognizers[0]).Command.Execute(null);
        app.Phone.Settle();

        Assert.Contains("launcher: https://www.housing-portal.example/info", app.Phone.Output);
    }

    [Fact]
    public void TranslationsGiveTheKeysText()
    {
        using var app = new AppSession();

        Assert.Equal("Назад", LocalizationResourceManager.Translate("ButtonBack"));
        var binding = (Binding)((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "StringDebts" }).ProvideValue(null);
        // ProvideValue returns a Binding whose Source is the translated text itself rather than a
        // path to it.
        Assert.Equal("Долги", binding.Source);
        // {Binding Source={localization:Translate StringDebts}} on the bills tabs.
        Assert.Contains("Label: Долги", app.SignIn());
    }
}
