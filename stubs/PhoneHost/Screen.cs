// Stands in for the phone's screen: turns the page on top into text, one shown element a line,
// and makes list rows from item templates as a platform handler would.
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace PhoneHost;

/// <summary>One row of a list: the item, its view (or cell) and the list it belongs to.</summary>
sealed record Row(object Item, Element View, Cell Cell, VisualElement List);

/// <summary>One element found on the screen; Line is null for elements that are visible but not printed.</summary>
sealed record Shown(Element Element, string Name, string Text, string Line, Row Row);

sealed class Screen
{
    public static int RowsMade;
    public readonly List<Shown> Elements = new();
    readonly List<string> lines = new();
    static readonly ConditionalWeakTable<VisualElement, Rows> rows = new();
    static readonly MethodInfo nameOf = typeof(NameScope).GetMethod("NameOf", BindingFlags.NonPublic | BindingFlags.Instance);

    public Screen(Page page, bool modal)
    {
        lines.Add($"Page: {(string.IsNullOrEmpty(page.Title) ? "" : page.Title + " ")}({page.GetType().Name}{(modal ? ", modal" : "")})");
        Walk(page, "", null);
    }

    public override string ToString() => string.Join(Environment.NewLine, lines);

    /// <summary>The element's x:Name, from the name scopes of it and its ancestors; else the StyleId
    /// that a page built in code gives it.</summary>
    public static string NameOf(Element element)
    {
        for (var e = element; e != null; e = e.Parent)
            if (NameScope.GetNameScope(e) is NameScope scope && nameOf.Invoke(scope, new object[] { element }) is string name)
                return name;
        return string.IsNullOrEmpty(element.StyleId) ? null : element.StyleId;
    }

    void Walk(Element e, string indent, Row row)
    {
        if (e is VisualElement v && (!v.IsVisible || v.Opacity <= 0)) return;
        var name = NameOf(e);
        var (kind, text) = Describe(e);
        var line = kind == null ? null : $"{indent}{(name != null ? $"[{name}] " : "")}{kind}: {text}";
        Elements.Add(new Shown(e, name, text, line, row));
        if (line != null) lines.Add(line);
        if (e is Label { FormattedText: { } formatted })
            foreach (var span in formatted.Spans.Where(s => s.GestureRecognizers.Count > 0))
                Add(span, $"{indent}Span: {span.Text}", span.Text, row);
        if (kind != null) return;
        if (e is ItemsView or ListView) { WalkRows((VisualElement)e, indent + "  ", row); return; }
        foreach (var child in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>())
            Walk(child, indent, row);
    }

    void Add(Element e, string line, string text, Row row)
    {
        Elements.Add(new Shown(e, NameOf(e), text, line, row));
        lines.Add(line);
    }

    static (string kind, string text) Describe(Element e) => e switch
    {
        Label l => l.FormattedText != null ? ("Label", string.Concat(l.FormattedText.Spans.Select(s => s.Text)))
                  : string.IsNullOrEmpty(l.Text) ? (null, null) : ("Label", l.Text),
        Button b => ("Button", b.Text),
        ImageButton i => ("ImageButton", Source(i.Source)),
        Entry { IsPassword: true } p => ("Entry", string.IsNullOrEmpty(p.Text) ? $"({p.Placeholder})" : new string('•', p.Text.Length)),
        InputView i => (i.GetType().Name, string.IsNullOrEmpty(i.Text) ? $"({i.Placeholder})" : i.Text),
        CheckBox c => ("CheckBox", c.IsChecked ? "[x]" : "[ ]"),
        Switch s => ("Switch", s.IsToggled ? "[x]" : "[ ]"),
        RadioButton r => ("RadioButton", (r.IsChecked ? "[x] " : "[ ] ") + r.Content),
        Image i when i.GestureRecognizers.Count > 0 => ("Image", Source(i.Source)),
        WebView w => ("WebView", (w.Source as UrlWebViewSource)?.Url),
        _ => (null, null),
    };

    static string Source(ImageSource s) => s switch
    {
        FileImageSource f => f.File,
        FontImageSource f => f.Glyph,
        UriImageSource u => u.Uri?.ToString(),
        _ => s?.ToString(),
    };

    // Rows are made once per items source, and again when the source or its contents change.
    void WalkRows(VisualElement list, string indent, Row outer)
    {
        // The list's Header and Footer are not shown, though a CollectionView draws them above and
        // below the rows.
        var state = rows.GetValue(list, l => new Rows(l));
        state.Refresh();
        var name = NameOf(list);
        lines.Add($"{indent[2..]}{(name != null ? $"[{name}] " : "")}List: {state.All.Count(r => r.Item != null)} items");
        if (state.All.Count == 0 && list is ItemsView { EmptyView: { } empty } iv)
        {
            if (empty is View ev) { ev.Parent ??= list; Walk(ev, indent, outer); }
            else if (iv.EmptyViewTemplate?.CreateContent() is View tv) { tv.BindingContext = empty; tv.Parent = list; Walk(tv, indent, outer); }
            else lines.Add($"{indent}Label: {empty}");
        }
        foreach (var r in state.All)
        {
            var first = lines.Count;
            if (r.Cell is TextCell tc) Add(tc, $"{indent}Label: {tc.Text}{(string.IsNullOrEmpty(tc.Detail) ? "" : " / " + tc.Detail)}", tc.Text, r);
            else if (r.View != null) Walk(r.View, indent, r);
            if (lines.Count > first && r.Item != null) lines[first] = indent[..^2] + "- " + lines[first].TrimStart();
        }
    }

    /// <summary>The item views of one list, made from its templates.</summary>
    sealed class Rows(VisualElement list)
    {
        public List<Row> All = new();
        IEnumerable source;
        volatile bool dirty = true;

        public void Refresh()
        {
            var now = list is ItemsView iv ? iv.ItemsSource : ((ListView)list).ItemsSource;
            if (!dirty && ReferenceEquals(now, source)) return;
            if (source is INotifyCollectionChanged old) old.CollectionChanged -= Changed;
            if (now is INotifyCollectionChanged ncc) ncc.CollectionChanged += Changed;
            source = now;
            dirty = false;
            Interlocked.Increment(ref RowsMade);
            foreach (var r in All) { if (r.Cell != null) r.Cell.Parent = null; else if (r.View != null) r.View.Parent = null; }
            All = new();
            var grouped = list is GroupableItemsView { IsGrouped: true } || list is ListView { IsGroupingEnabled: true };
            // A row is made for every item at once, where a platform list makes rows only for
            // items scrolled into view.
            foreach (var item in (now ?? Array.Empty<object>()).Cast<object>().ToList())
            {
                if (!grouped) { All.Add(Make(item, ItemTemplate, false)); continue; }
                // Group footers are never made, though a grouped CollectionView shows
                // GroupFooterTemplate.
                All.Add(Make(item, list is GroupableItemsView g ? g.GroupHeaderTemplate : ((ListView)list).GroupHeaderTemplate, true));
                foreach (var inner in ((IEnumerable)item).Cast<object>().ToList()) All.Add(Make(inner, ItemTemplate, false));
            }
        }

        DataTemplate ItemTemplate => list is ItemsView iv ? iv.ItemTemplate : ((ListView)list).ItemTemplate;
        void Changed(object sender, NotifyCollectionChangedEventArgs e) => dirty = true;

        Row Make(object item, DataTemplate template, bool header)
        {
            if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, list);
            var content = template?.CreateContent() ?? new Label { Text = item?.ToString() };
            var rowItem = header ? null : item;
            if (content is Cell cell)
            {
                cell.BindingContext = item;
                cell.Parent = list;
                return new Row(rowItem, (cell as ViewCell)?.View, cell, list);
            }
            var view = (View)content;
            view.BindingContext = item;
            view.Parent = list;
            return new Row(rowItem, view, null, list);
        }
    }
}
