// Stand-in for DevExpress.Maui.Controls (not served here): SimpleButton as a plain MAUI Button.
namespace DevExpress.Maui.Controls;

/// <summary>A Button with the extra properties the app's XAML sets; BorderThickness feeds BorderWidth.</summary>
public class SimpleButton : Button
{
    public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
        nameof(BorderThickness), typeof(double), typeof(SimpleButton), -1d,
        propertyChanged: (b, o, n) => ((Button)b).BorderWidth = (double)n);
    /// <summary>
    /// Icon, IconColor and PressedBorderColor are only stored and change nothing on screen, whereas
    /// the DevExpress SimpleButton draws the icon in IconColor and the pressed border colour.
    /// </summary>
    public static readonly BindableProperty PressedBorderColorProperty = BindableProperty.Create(nameof(PressedBorderColor), typeof(Color), typeof(SimpleButton));
    public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(SimpleButton));
    public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(SimpleButton));

    public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
    public Color PressedBorderColor { get => (Color)GetValue(PressedBorderColorProperty); set => SetValue(PressedBorderColorProperty, value); }
    public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty, value); }
    public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
}
