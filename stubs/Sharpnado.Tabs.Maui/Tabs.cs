// Stand-in for Sharpnado.Tabs.Maui (not served here): tab strip and view switcher from plain MAUI layouts.
[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Tabs")]

namespace Sharpnado.Tabs;

public enum TabType { Fixed, Scrollable }

/// <summary>A row of tab items (its children); tapping one sets SelectedIndex.</summary>
public class TabHostView : HorizontalStackLayout
{
    public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
        nameof(SelectedIndex), typeof(int), typeof(TabHostView), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((TabHostView)b).Update());
    public static readonly BindableProperty IsSegmentedProperty = BindableProperty.Create(nameof(IsSegmented), typeof(bool), typeof(TabHostView), false);
    public static readonly BindableProperty SegmentedHasSeparatorProperty = BindableProperty.Create(nameof(SegmentedHasSeparator), typeof(bool), typeof(TabHostView), false);
    public static readonly BindableProperty SegmentedOutlineColorProperty = BindableProperty.Create(nameof(SegmentedOutlineColor), typeof(Color), typeof(TabHostView));
    public static readonly BindableProperty TabTypeProperty = BindableProperty.Create(nameof(TabType), typeof(TabType), typeof(TabHostView), TabType.Fixed);
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(TabHostView), 0d);

    public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
    public bool IsSegmented { get => (bool)GetValue(IsSegmentedProperty); set => SetValue(IsSegmentedProperty, value); }
    public bool SegmentedHasSeparator { get => (bool)GetValue(SegmentedHasSeparatorProperty); set => SetValue(SegmentedHasSeparatorProperty, value); }
    public Color SegmentedOutlineColor { get => (Color)GetValue(SegmentedOutlineColorProperty); set => SetValue(SegmentedOutlineColorProperty, value); }
    public TabType TabType { get => (TabType)GetValue(TabTypeProperty); set => SetValue(TabTypeProperty, value); }
    public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

    protected override void OnChildAdded(Element child)
    {
        base.OnChildAdded(child);
        Update();
    }

    void Update()
    {
        for (int i = 0; i < Children.Count; i++)
            if (Children[i] is TabItem t) t.IsSelected = i == SelectedIndex;
    }
}

/// <summary>A tab: its shown view carries a tap gesture that selects it in its TabHostView.</summary>
public abstract class TabItem : ContentView
{
    public static readonly BindableProperty SelectedTabColorProperty = BindableProperty.Create(
        nameof(SelectedTabColor), typeof(Color), typeof(TabItem), null, propertyChanged: (b, o, n) => ((TabItem)b).Update());
    public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(
        nameof(IsSelected), typeof(bool), typeof(TabItem), false, propertyChanged: (b, o, n) => ((TabItem)b).Update());

    public Color SelectedTabColor { get => (Color)GetValue(SelectedTabColorProperty); set => SetValue(SelectedTabColorProperty, value); }
    public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }

    protected void Select()
    {
        if (Parent is TabHostView host) host.SelectedIndex = host.Children.IndexOf(this);
    }

    protected virtual void Update() => BackgroundColor = IsSelected ? SelectedTabColor : null;
}

public class TabTextItem : TabItem
{
    public static readonly BindableProperty LabelProperty = BindableProperty.Create(
        nameof(Label), typeof(string), typeof(TabTextItem), null, propertyChanged: (b, o, n) => ((TabTextItem)b).Update());
    public static readonly BindableProperty LabelSizeProperty = BindableProperty.Create(
        nameof(LabelSize), typeof(double), typeof(TabTextItem), 14d, propertyChanged: (b, o, n) => ((TabTextItem)b).Update());
    public static readonly BindableProperty UnselectedLabelColorProperty = BindableProperty.Create(
        nameof(UnselectedLabelColor), typeof(Color), typeof(TabTextItem), null, propertyChanged: (b, o, n) => ((TabTextItem)b).Update());

    public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
    public double LabelSize { get => (double)GetValue(LabelSizeProperty); set => SetValue(LabelSizeProperty, value); }
    public Color UnselectedLabelColor { get => (Color)GetValue(UnselectedLabelColorProperty); set => SetValue(UnselectedLabelColorProperty, value); }

    protected readonly Label text = new() { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

    public TabTextItem()
    {
        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) => Select();
        text.GestureRecognizers.Add(tap);
        Content = text;
    }

    protected override void Update()
    {
        base.Update();
        text.Text = Label;
        text.FontSize = LabelSize;
        text.TextColor = IsSelected ? SelectedColor : UnselectedLabelColor;
    }

    protected virtual Color SelectedColor => UnselectedLabelColor;
}

public class SegmentedTabItem : TabTextItem
{
    public static readonly BindableProperty SelectedLabelColorProperty = BindableProperty.Create(
        nameof(SelectedLabelColor), typeof(Color), typeof(SegmentedTabItem), null, propertyChanged: (b, o, n) => ((SegmentedTabItem)b).Update());

    public Color SelectedLabelColor { get => (Color)GetValue(SelectedLabelColorProperty); set => SetValue(SelectedLabelColorProperty, value); }

    protected override Color SelectedColor => SelectedLabelColor;
}

/// <summary>Shows only the child at SelectedIndex.</summary>
public class ViewSwitcher : Grid
{
    public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
        nameof(SelectedIndex), typeof(int), typeof(ViewSwitcher), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((ViewSwitcher)b).Update());
    public static readonly BindableProperty AnimateProperty = BindableProperty.Create(nameof(Animate), typeof(bool), typeof(ViewSwitcher), false);

    public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
    public bool Animate { get => (bool)GetValue(AnimateProperty); set => SetValue(AnimateProperty, value); }

    protected override void OnChildAdded(Element child)
    {
        base.OnChildAdded(child);
        Update();
    }

    void Update()
    {
        for (int i = 0; i < Children.Count; i++)
            if (Children[i] is VisualElement v) v.IsVisible = i == SelectedIndex;
    }
}
