// Stand-in for DevExpress.Maui.Editors (not served here): EditBase and NumericEdit as plain MAUI Entries.
using System.Globalization;

namespace DevExpress.Maui.Editors;

/// <summary>An Entry whose LabelText shows as its placeholder; the other looks are kept as values.</summary>
public class EditBase : Entry
{
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
        nameof(LabelText), typeof(string), typeof(EditBase), null, propertyChanged: (b, o, n) => ((Entry)b).Placeholder = (string)n);
    /// <summary>
    /// HelpText is only stored and never drawn in this stub, while DevExpress editors show it as a
    /// line under the input box.
    /// </summary>
    public static readonly BindableProperty HelpTextProperty = BindableProperty.Create(nameof(HelpText), typeof(string), typeof(EditBase));
    public static readonly BindableProperty HelpTextColorProperty = BindableProperty.Create(nameof(HelpTextColor), typeof(Color), typeof(EditBase));
    /// <summary>
    /// BorderColor and the focused colors below leave the plain Entry unchanged, while the
    /// DevExpress editor paints its frame and label with them.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(EditBase));
    public static readonly BindableProperty LabelColorProperty = BindableProperty.Create(
        nameof(LabelColor), typeof(Color), typeof(EditBase), null, propertyChanged: (b, o, n) => ((Entry)b).PlaceholderColor = (Color)n);
    public static readonly BindableProperty FocusedBorderColorProperty = BindableProperty.Create(nameof(FocusedBorderColor), typeof(Color), typeof(EditBase));
    public static readonly BindableProperty FocusedLabelColorProperty = BindableProperty.Create(nameof(FocusedLabelColor), typeof(Color), typeof(EditBase));
    public static readonly BindableProperty LabelFontSizeProperty = BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(EditBase), 0d);

    public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
    public string HelpText { get => (string)GetValue(HelpTextProperty); set => SetValue(HelpTextProperty, value); }
    public Color HelpTextColor { get => (Color)GetValue(HelpTextColorProperty); set => SetValue(HelpTextColorProperty, value); }
    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
    public Color LabelColor { get => (Color)GetValue(LabelColorProperty); set => SetValue(LabelColorProperty, value); }
    public Color FocusedBorderColor { get => (Color)GetValue(FocusedBorderColorProperty); set => SetValue(FocusedBorderColorProperty, value); }
    public Color FocusedLabelColor { get => (Color)GetValue(FocusedLabelColorProperty); set => SetValue(FocusedLabelColorProperty, value); }
    public double LabelFontSize { get => (double)GetValue(LabelFontSizeProperty); set => SetValue(LabelFontSizeProperty, value); }
}

/// <summary>A number field: typed text that parses ("500,25" or "500.25") sets Value; a set Value shows as text in DisplayFormat.</summary>
public class NumericEdit : EditBase
{
    public static readonly BindableProperty ValueProperty = BindableProperty.Create(
        nameof(Value), typeof(decimal?), typeof(NumericEdit), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((NumericEdit)b).Show());
    public static readonly BindableProperty DisplayFormatProperty = BindableProperty.Create(
        nameof(DisplayFormat), typeof(string), typeof(NumericEdit), null, propertyChanged: (b, o, n) => ((NumericEdit)b).Show());

    public decimal? Value { get => (decimal?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public string DisplayFormat { get => (string)GetValue(DisplayFormatProperty); set => SetValue(DisplayFormatProperty, value); }

    bool showing;

    public NumericEdit()
    {
        Keyboard = Keyboard.Numeric;
        TextChanged += (s, e) =>
        {
            if (showing) return;
            var t = e.NewTextValue?.Trim();
            if (string.IsNullOrEmpty(t)) { SetParsed(null); return; }
            const NumberStyles style = NumberStyles.Float | NumberStyles.AllowCurrencySymbol;
            if (decimal.TryParse(t, style, CultureInfo.CurrentCulture, out var d)
                || decimal.TryParse(t.Replace(',', '.'), style, CultureInfo.InvariantCulture, out d))
                SetParsed(d);
        };
    }

    void SetParsed(decimal? d)
    {
        showing = true;
        try { Value = d; } finally { showing = false; }
    }

    void Show()
    {
        if (showing) return;
        var v = Value;
        var f = DisplayFormat;
        showing = true;
        try
        {
            Text = v == null ? "" : string.IsNullOrEmpty(f) ? v.Value.ToString(CultureInfo.CurrentCulture)
                : f.Contains('{') ? string.Format(CultureInfo.CurrentCulture, f, v.Value) : v.Value.ToString(f, CultureInfo.CurrentCulture);
        }
        finally { showing = false; }
    }
}
