// Stand-in for UraniumUI.Material (not served here): the material TextField as a plain MAUI Entry.
[assembly: XmlnsDefinition("http://schemas.enisn-projects.io/dotnet/maui/uraniumui/material", "UraniumUI.Material.Controls")]

namespace UraniumUI.Material.Controls;

/// <summary>An Entry whose Title shows as its placeholder; Text starts empty.</summary>
public class TextField : Entry
{
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(
        nameof(Title), typeof(string), typeof(TextField), null, propertyChanged: (b, o, n) => ((Entry)b).Placeholder = (string)n);
    public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(
        nameof(TitleColor), typeof(Color), typeof(TextField), null, propertyChanged: (b, o, n) => ((Entry)b).PlaceholderColor = (Color)n);
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TextField));
    public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(TextField), default(Thickness));

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public Color TitleColor { get => (Color)GetValue(TitleColorProperty); set => SetValue(TitleColorProperty, value); }
    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
    public IList<View> Attachments { get; } = new List<View>();

    public TextField() => Text = "";
}

/// <summary>The show/hide toggle of a password field; kept as a plain view here.</summary>
public class TextFieldPasswordShowHideAttachment : ContentView { }
