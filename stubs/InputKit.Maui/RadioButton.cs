// Stand-in for InputKit.Maui (not served here): radio buttons from plain MAUI labels.
namespace InputKit.Shared.Controls;

/// <summary>Holds RadioButtons; checking one unchecks the others.</summary>
public class RadioButtonGroupView : StackLayout { }

/// <summary>A mark ("◉"/"○") and its Text; tapping either checks it.</summary>
public class RadioButton : HorizontalStackLayout
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        nameof(Text), typeof(string), typeof(RadioButton), null, propertyChanged: (b, o, n) => ((RadioButton)b).text.Text = (string)n);
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(RadioButton));
    public static readonly BindableProperty CircleColorProperty = BindableProperty.Create(
        nameof(CircleColor), typeof(Color), typeof(RadioButton), null, propertyChanged: (b, o, n) => ((RadioButton)b).mark.TextColor = (Color)n);
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        nameof(TextColor), typeof(Color), typeof(RadioButton), null, propertyChanged: (b, o, n) => ((RadioButton)b).text.TextColor = (Color)n);
    public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
        nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((RadioButton)b).OnChecked((bool)n));

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    /// <summary>
    /// Color is stored but never applied in this stub, while InputKit uses it for the dot of a
    /// checked button.
    /// </summary>
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    public Color CircleColor { get => (Color)GetValue(CircleColorProperty); set => SetValue(CircleColorProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }

    readonly Label mark = new() { Text = "○" }, text = new();

    public RadioButton()
    {
        Spacing = 6;
        foreach (var l in new[] { mark, text })
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => IsChecked = true;
            l.GestureRecognizers.Add(tap);
            Add(l);
        }
    }

    void OnChecked(bool on)
    {
        mark.Text = on ? "◉" : "○";
        if (on && Parent is RadioButtonGroupView g)
            foreach (var other in g.Children.OfType<RadioButton>())
                if (other != this) other.IsChecked = false;
    }
}
