// Stand-in for DevExpress.Maui.DataGrid (not served here): a plain grid made of ordinary MAUI labels.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows.Input;

namespace DevExpress.Maui.DataGrid;

public enum ColumnSortOrder { None, Ascending, Descending }
public enum DataSummaryType { None, Sum, Count }

/// <summary>A column: shows the item's FieldName property as text (DisplayFormat "N2" or "{0:N2}").</summary>
public class GridColumn : BindableObject
{
    public static readonly BindableProperty CaptionProperty = BindableProperty.Create(nameof(Caption), typeof(string), typeof(GridColumn));
    public string Caption { get => (string)GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
    public string FieldName { get; set; }
    public double FontSize { get; set; }
    public double HeaderFontSize { get; set; }
    public TextAlignment HorizontalContentAlignment { get; set; }
    public double Width { get; set; }
    public string DisplayFormat { get; set; }
    public ColumnSortOrder SortOrder { get; set; }
    public bool IsGrouped { get; set; }
    /// <summary>{0} is the caption, {1} the group's value.</summary>
    public string GroupCaptionDisplayFormat { get; set; }
    /// <summary>Its binding context is a GroupRowData: [DataName], [SummaryValues][Sum] and RowHandle.</summary>
    public DataTemplate GroupCaptionTemplate { get; set; }
    internal string Text(object item) => DataGridView.Format(DataGridView.Field(item, FieldName), DisplayFormat);
}

public class TextColumn : GridColumn { }
public class NumberColumn : GridColumn { }

public class GridColumnSummary
{
    public string FieldName { get; set; }
    public DataSummaryType Type { get; set; }
    public string DisplayFormat { get; set; }
}

public class TotalSummaryAppearance
{
    public Thickness Padding { get; set; }
}

/// <summary>
/// What a group caption template binds to: [DataName] (the group's value) and [SummaryValues][Sum] (by summary
/// type or field name). MAUI hands a path like [A][B] to one indexer as "A][B", so the indexer walks it.
/// </summary>
public class GroupRowData
{
    readonly Dictionary<string, object> values = new();
    public int RowHandle { get; set; }

    public object this[string key]
    {
        get
        {
            object v = null;
            IDictionary<string, object> d = values;
            foreach (var k in key.Split("]["))
            {
                v = d != null && d.TryGetValue(k, out var x) ? x : null;
                d = v as IDictionary<string, object>;
            }
            return v;
        }
        set => values[key] = value;
    }
}

/// <summary>
/// Shows a header row of captions, then the rows of ItemsSource (grouped by the grouped column, each group
/// under its caption with its summaries). Tapping a group caption collapses or expands it; a swipe down,
/// or Refresh(), pulls to refresh.
/// </summary>
public class DataGridView : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
        nameof(ItemsSource), typeof(IEnumerable), typeof(DataGridView), null, propertyChanged: (b, o, n) =>
        {
            var g = (DataGridView)b;
            if (o is INotifyCollectionChanged oc) oc.CollectionChanged -= g.OnItemsChanged;
            if (n is INotifyCollectionChanged nc) nc.CollectionChanged += g.OnItemsChanged;
            g.Rebuild();
        });
    public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(DataGridView), false);
    public static readonly BindableProperty PullToRefreshCommandProperty = BindableProperty.Create(nameof(PullToRefreshCommand), typeof(ICommand), typeof(DataGridView));
    public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(DataGridView), false, BindingMode.TwoWay);

    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
    public ICommand PullToRefreshCommand { get => (ICommand)GetValue(PullToRefreshCommandProperty); set => SetValue(PullToRefreshCommandProperty, value); }
    public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
    /// <summary>
    /// SelectionMode and ShowAutoFilterRow are only stored: this stub selects no rows and draws no
    /// filter row, whereas the DevExpress grid applies SelectionMode and shows an auto-filter row
    /// when ShowAutoFilterRow is true.
    /// </summary>
    public SelectionMode SelectionMode { get; set; }
    public bool ShowAutoFilterRow { get; set; }
    public ObservableCollection<GridColumn> Columns { get; } = new();
    public ObservableCollection<GridColumnSummary> GroupSummaries { get; } = new();
    public TotalSummaryAppearance TotalSummaryAppearance { get; set; }

    readonly HashSet<object> collapsed = new();
    readonly List<object> groupKeys = new();

    public DataGridView()
    {
        Columns.CollectionChanged += (s, e) =>
        {
            foreach (GridColumn c in e.NewItems ?? Array.Empty<GridColumn>()) c.PropertyChanged += (_, _) => Rebuild();
            Rebuild();
        };
        GroupSummaries.CollectionChanged += (s, e) => Rebuild();
        var swipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
        swipe.Swiped += (s, e) => Refresh();
        GestureRecognizers.Add(swipe);
    }

    /// <summary>Pull to refresh: sets IsRefreshing and runs PullToRefreshCommand.</summary>
    public void Refresh()
    {
        if (!IsPullToRefreshEnabled) return;
        IsRefreshing = true;
        var cmd = PullToRefreshCommand;
        if (cmd?.CanExecute(null) == true) cmd.Execute(null);
    }

    /// <summary>Shows only the group captions until a caption is tapped.</summary>
    public void CollapseAllGroups(bool all)
    {
        foreach (var k in groupKeys) collapsed.Add(k);
        Rebuild();
    }

    void OnItemsChanged(object s, NotifyCollectionChangedEventArgs e) => Rebuild();

    void Rebuild()
    {
        var d = Dispatcher;
        if (d != null && d.IsDispatchRequired) d.Dispatch(Build); else Build();
    }

    /// <summary>
    /// All rows are rebuilt as labels in a plain VerticalStackLayout with no ScrollView, so rows
    /// beyond the view's height cannot be scrolled to. The DevExpress grid, by contrast, scrolls
    /// and virtualizes its rows.
    /// </summary>
    void Build()
    {
        var cols = Columns.ToList();
        var shown = cols.Where(c => !c.IsGrouped).ToList();
        var group = cols.FirstOrDefault(c => c.IsGrouped);
        var stack = new VerticalStackLayout();
        stack.Add(Row(shown, c => c.Caption ?? c.FieldName, c => c.HeaderFontSize, FontAttributes.Bold));

        var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        IOrderedEnumerable<object> sorted = null;
        foreach (var c in (group == null ? cols : cols.Where(c => c != group).Prepend(group)).Where(c => c.SortOrder != ColumnSortOrder.None || c == group))
        {
            Func<object, object> key = x => Field(x, c.FieldName);
            bool desc = c.SortOrder == ColumnSortOrder.Descending;
            sorted = sorted == null ? (desc ? items.OrderByDescending(key) : items.OrderBy(key))
                                    : (desc ? sorted.ThenByDescending(key) : sorted.ThenBy(key));
        }
        var rows = sorted?.ToList() ?? items;

        groupKeys.Clear();
        int handle = -1;
        foreach (var g in rows.GroupBy(x => group == null ? null : Field(x, group.FieldName)))
        {
            var list = g.ToList();
            if (group != null)
            {
                groupKeys.Add(g.Key ?? "");
                stack.Add(Caption(group, g.Key, list, handle--));
            }
            if (group == null || !collapsed.Contains(g.Key ?? ""))
                foreach (var item in list)
                    stack.Add(Row(shown, c => c.Text(item), c => c.FontSize, FontAttributes.None));
        }
        Content = stack;
    }

    View Caption(GridColumn group, object key, List<object> list, int handle)
    {
        var sums = new Dictionary<string, object>();
        var texts = new List<string>();
        foreach (var s in GroupSummaries)
        {
            var vals = list.Select(x => Field(x, s.FieldName)).Where(v => v != null).Select(v => Convert.ToDouble(v, CultureInfo.InvariantCulture)).ToList();
            object r = s.Type switch
            {
                DataSummaryType.Sum => vals.Sum(),
                DataSummaryType.Count => list.Count,
                _ => null
            };
            sums[s.Type.ToString()] = r;
            if (s.FieldName != null) sums[s.FieldName] = r;
            texts.Add(Format(r, s.DisplayFormat));
        }
        var data = new GroupRowData { RowHandle = handle };
        data["DataName"] = key;
        data["SummaryValues"] = sums;

        View view;
        if (group.GroupCaptionTemplate?.CreateContent() is View v)
        {
            view = v;
            view.BindingContext = data;
        }
        else
        {
            var text = string.Format(group.GroupCaptionDisplayFormat ?? "{0}: {1}", group.Caption ?? group.FieldName, Format(key, group.DisplayFormat));
            view = new Label { Text = string.Join(" ", texts.Prepend(text)), FontAttributes = FontAttributes.Bold };
        }
        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) =>
        {
            var k = key ?? "";
            if (!collapsed.Remove(k)) collapsed.Add(k);
            Rebuild();
        };
        view.GestureRecognizers.Add(tap);
        return view;
    }

    static Grid Row(List<GridColumn> cols, Func<GridColumn, string> text, Func<GridColumn, double> size, FontAttributes attrs)
    {
        var grid = new Grid();
        for (int i = 0; i < cols.Count; i++)
        {
            var c = cols[i];
            grid.ColumnDefinitions.Add(new ColumnDefinition(c.Width > 0 ? new GridLength(c.Width) : GridLength.Star));
            var label = new Label { Text = text(c), HorizontalTextAlignment = c.HorizontalContentAlignment, FontAttributes = attrs };
            if (size(c) > 0) label.FontSize = size(c);
            grid.Add(label, i, 0);
        }
        return grid;
    }

    internal static object Field(object item, string name) =>
        item == null || name == null ? null : item.GetType().GetProperty(name)?.GetValue(item);

    internal static string Format(object value, string format) =>
        value == null ? "" : string.IsNullOrEmpty(format) ? Convert.ToString(value, CultureInfo.CurrentCulture)
        : format.Contains('{') ? string.Format(CultureInfo.CurrentCulture, format, value)
        : value is IFormattable f ? f.ToString(format, CultureInfo.CurrentCulture) : value.ToString();
}
