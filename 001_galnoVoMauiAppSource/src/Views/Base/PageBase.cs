/*
 * A ContentPage base whose PageTitle and PageContent bindable properties copy each new value into
 * the page's Title and Content, so XAML can bind them. PageMode, PageRightIcon and
 * ContentDisplayMode are plain auto-properties with no change handling.
 */
namespace galnoVo.Maui.AppSource.Views.Base;

public enum PageMode { Shell, Back, Navigate }

public enum PageRightIcon { None }

public enum ContentDisplayMode { Grid, Fill, NoScroll }

/// <summary>
/// A page that shows PageContent under PageTitle.
/// </summary>
public class PageBase : ContentPage
{
    public static readonly BindableProperty PageTitleProperty =
        BindableProperty.Create(nameof(PageTitle), typeof(string), typeof(PageBase), null,
            propertyChanged: (bindable, oldValue, newValue) => ((PageBase)bindable).Title = (string)newValue);

    /// <summary>
    /// Setting PageContent replaces Content outright; assigning Content directly later is not
    /// copied back into PageContent.
    /// </summary>
    public static readonly BindableProperty PageContentProperty =
        BindableProperty.Create(nameof(PageContent), typeof(View), typeof(PageBase), null,
            propertyChanged: (bindable, oldValue, newValue) => ((PageBase)bindable).Content = (View)newValue);

    public string PageTitle
    {
        get => (string)GetValue(PageTitleProperty);
        set => SetValue(PageTitleProperty, value);
    }

    public View PageContent
    {
        get => (View)GetValue(PageContentProperty);
        set => SetValue(PageContentProperty, value);
    }

    public PageMode PageMode { get; set; }

    public PageRightIcon PageRightIcon { get; set; }

    public ContentDisplayMode ContentDisplayMode { get; set; }
}
