// Stand-in for SkiaSharp.Extended.UI (not served here): the Lottie view as a plain view that plays nothing.
namespace SkiaSharp.Extended.UI.Controls;

/// <summary>Keeps the animation file name (Source) and RepeatCount; nothing is loaded or drawn.</summary>
public class SKLottieView : View
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(SKLottieView));
    public static readonly BindableProperty RepeatCountProperty = BindableProperty.Create(nameof(RepeatCount), typeof(int), typeof(SKLottieView), 0);

    public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    public int RepeatCount { get => (int)GetValue(RepeatCountProperty); set => SetValue(RepeatCountProperty, value); }
}
