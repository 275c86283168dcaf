/*
 * Gives rich text a tappable span: tapping it passes the Url bindable property to
 * Launcher.OpenAsync, so the link opens whatever Url holds at tap time, not at construction.
 */
using System;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace galnoVo.Framework.Controls {
    public class HyperlinkSpan : Span {
        public static readonly BindableProperty UrlProperty =
            BindableProperty.Create(nameof(Url), typeof(string), typeof(HyperlinkSpan), null, BindingMode.OneWay);

        public string Url {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        public HyperlinkSpan() {
            // The command reads Url on each tap, so later binding updates are followed.
            GestureRecognizers.Add(new TapGestureRecognizer() {
                Command = new Command(async () => {
                    await Launcher.OpenAsync(Url);
                })
            });
        }
    }
}
