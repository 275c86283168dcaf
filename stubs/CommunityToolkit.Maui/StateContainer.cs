// Stand-in for CommunityToolkit.Maui (not served here): the StateContainer/StateView attached properties.
using System.Collections.ObjectModel;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Layouts")]

namespace CommunityToolkit.Maui.Layouts;

/// <summary>
/// On a layout: its StateViews join its children; of those and of its children with a StateKey, only the one keyed
/// by CurrentState is visible. Its other children stay as they are.
/// </summary>
public static class StateContainer
{
    public static readonly BindableProperty CurrentStateProperty = BindableProperty.CreateAttached(
        "CurrentState", typeof(string), typeof(StateContainer), null, propertyChanged: (b, o, n) => Update(b));

    public static readonly BindableProperty StateViewsProperty = BindableProperty.CreateAttached(
        "StateViews", typeof(IList<View>), typeof(StateContainer), null, defaultValueCreator: b =>
        {
            var list = new ObservableCollection<View>();
            list.CollectionChanged += (s, e) =>
            {
                if (b is Layout layout && e.NewItems != null)
                    foreach (View v in e.NewItems)
                        if (!layout.Children.Contains(v)) layout.Children.Add(v);
                Update(b);
            };
            return list;
        });

    public static string GetCurrentState(BindableObject b) => (string)b.GetValue(CurrentStateProperty);
    public static void SetCurrentState(BindableObject b, string value) => b.SetValue(CurrentStateProperty, value);
    public static IList<View> GetStateViews(BindableObject b) => (IList<View>)b.GetValue(StateViewsProperty);

    /// <summary>
    /// This stub adds state views to the layout as soon as they are listed and only toggles
    /// IsVisible, and the layout's other children keep their visibility. The toolkit instead swaps
    /// the layout's children for the active state view and restores them when CurrentState is null.
    /// </summary>
    internal static void Update(BindableObject b)
    {
        var state = GetCurrentState(b);
        var keyed = (b as Layout)?.Children.OfType<View>().Where(v => StateView.GetStateKey(v) != null) ?? [];
        foreach (var v in GetStateViews(b).Union(keyed).ToList())
            v.IsVisible = state != null && StateView.GetStateKey(v) == state;
    }
}

public static class StateView
{
    public static readonly BindableProperty StateKeyProperty = BindableProperty.CreateAttached(
        "StateKey", typeof(string), typeof(StateView), null, propertyChanged: (b, o, n) =>
        {
            if (b is not Element e) return;
            e.ParentChanged -= OnParentChanged;
            e.ParentChanged += OnParentChanged;
            OnParentChanged(e, EventArgs.Empty);
        });

    static void OnParentChanged(object sender, EventArgs e)
    {
        if (((Element)sender).Parent is Layout p) StateContainer.Update(p);
    }

    public static string GetStateKey(BindableObject b) => (string)b.GetValue(StateKeyProperty);
    public static void SetStateKey(BindableObject b, string value) => b.SetValue(StateKeyProperty, value);
}
