namespace galnoVo.Maui.AppSource.Controls.SharedViews;

/// <summary>
/// A Border that shows the image in Source; its StrokeShape rounds the corners.
/// </summary>
public class RoundedCornerImage : Border
{
    public static readonly BindableProperty SourceProperty =
        BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(RoundedCornerImage), null);

    public ImageSource Source
    {
        get => (ImageSource)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public RoundedCornerImage()
    {
        var image = new Image();
        image.SetBinding(Image.SourceProperty, new Binding(nameof(Source), source: this));
        Content = image;
    }
}
