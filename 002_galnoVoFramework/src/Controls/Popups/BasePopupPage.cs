using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

namespace galnoVo.Framework.Controls.Popups {
    /// <summary>
    /// A page shown over the current one by PopupAction; it closes with a value for its caller.
    /// </summary>
    public class BasePopupPage : ContentPage {
        public static readonly BindableProperty ForegroundColorProperty =
            BindableProperty.Create(nameof(ForegroundColor), typeof(Color), typeof(BasePopupPage), null);

        public static readonly BindableProperty IsCloseOnBackgroundClickProperty =
            BindableProperty.Create(nameof(IsCloseOnBackgroundClick), typeof(bool), typeof(BasePopupPage), false);

        public static readonly BindableProperty MarginProperty =
            BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(BasePopupPage), default(Thickness));

        public static readonly BindableProperty HorizontalOptionsProperty =
            BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(BasePopupPage), LayoutOptions.Fill);

        public static readonly BindableProperty VerticalOptionsProperty =
            BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(BasePopupPage), LayoutOptions.Fill);

        public Color ForegroundColor {
            get { return (Color)GetValue(ForegroundColorProperty); }
            set { SetValue(ForegroundColorProperty, value); }
        }

        public bool IsCloseOnBackgroundClick {
            get { return (bool)GetValue(IsCloseOnBackgroundClickProperty); }
            set { SetValue(IsCloseOnBackgroundClickProperty, value); }
        }

        /// <summary>
        /// Where the popup stands over the page below it.
        /// </summary>
        public Thickness Margin {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        public LayoutOptions HorizontalOptions {
            get { return (LayoutOptions)GetValue(HorizontalOptionsProperty); }
            set { SetValue(HorizontalOptionsProperty, value); }
        }

        public LayoutOptions VerticalOptions {
            get { return (LayoutOptions)GetValue(VerticalOptionsProperty); }
            set { SetValue(VerticalOptionsProperty, value); }
        }

        internal TaskCompletionSource<object> Result { get; } = new TaskCompletionSource<object>();

        /// <summary>
        /// Back leaves the popup open: it closes through its own buttons, with the value its caller
        /// waits for.
        /// </summary>
        protected override bool OnBackButtonPressed() {
            return true;
        }
    }
}
