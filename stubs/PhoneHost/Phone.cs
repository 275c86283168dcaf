// Stands in for the phone: starts the app the way the platform does, lets its work settle,
// shows the page on top as text and delivers typed touches. Tests drive the app through it.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace PhoneHost;

public sealed class Phone
{
    /// <summary>What the phone handed outside the app: "browser: uri", "launcher: uri", "dialer: number".</summary>
    public List<string> Output { get; } = new();
    /// <summary>Exceptions thrown by work the phone ran on the main thread.</summary>
    public List<string> Errors { get; } = new();
    public MauiApp MauiApp { get; private set; }
    public Application Application { get; private set; }
    public Window Window => Application?.Windows.FirstOrDefault();
    /// <summary>The page on top: the last modal page, else the main page (inside its NavigationPage).</summary>
    public Page Top => Window is { } w ? Inner(w.Navigation.ModalStack.LastOrDefault() ?? w.Page) : null;

    Page shownTop;
    long timerBaseline;
    Screen screen;

    /// <summary>Starts the app as the platform does: its MauiApp, its Application and window, the window's lifecycle.
    /// Each call starts a fresh app; the default is the app's own MauiProgram.CreateMauiApp.</summary>
    public static Phone Start(Func<MauiApp> create = null)
    {
        var phone = new Phone();
        MainQueue.Instance.Attach();
        new Outside(phone.Say).Install();
        phone.timerBaseline = System.Threading.Timer.ActiveCount;

        IApplication app = null;
        var mauiApp = phone.MauiApp = (create ?? Program.CreateMauiApp)();
        IPlatformApplication.Current = new PlatformApp(mauiApp.Services, () => app);
        var context = new PhoneContext(mauiApp.Services);
        app = mauiApp.Services.GetRequiredService<IApplication>();
        phone.Application = (Application)app;
        phone.Application.Handler = new AppHandler(context);
        var window = app.CreateWindow(new ActivationState(context));
        window.Created();
        window.Activated();
        phone.Settle();
        return phone;
    }

    /// <summary>Lets pending work settle, then draws the screen; list rows made by drawing get to settle too.</summary>
    public void Settle()
    {
        for (var i = 0; i < 3; i++)
        {
            Wait();
            var made = PhoneHost.Screen.RowsMade;
            screen = new Screen(Top, Window.Navigation.ModalStack.Count > 0);
            if (made == PhoneHost.Screen.RowsMade) return;
        }
    }

    /// <summary>Runs queued main-thread work until nothing has happened for 300 ms, at most 5 s. Queued pool
    /// work counts as something, and so do new timers (Task.Delay, a request's timeout) until their number
    /// has stood still for 1.5 s. Sends Appearing/Disappearing when the page on top changes.</summary>
    void Wait()
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        long lastBusy = 0, timersSince = 0, timers = -1;
        while (clock.ElapsedMilliseconds < 5000)
        {
            var now = clock.ElapsedMilliseconds;
            var count = System.Threading.Timer.ActiveCount;
            if (count != timers) (timers, timersSince) = (count, now);
            var busy = MainQueue.Instance.RunPending(Fail) | ShowTop() | ThreadPool.PendingWorkItemCount > 0
                | (count > timerBaseline && now - timersSince < 1500);
            if (busy) lastBusy = now;
            else if (now - lastBusy >= 300) break;
            Thread.Sleep(5);
        }
        // Timers still there now are taken as long-lived (an idle connection pool, a repeating timer).
        timerBaseline = System.Threading.Timer.ActiveCount;
    }

    bool ShowTop()
    {
        var top = Top;
        if (top == shownTop) return false;
        var old = shownTop;
        shownTop = top;
        Run(() => old?.SendDisappearing());
        Run(() => top?.SendAppearing());
        return true;
    }

    /// <summary>The page on top as text, one shown element a line.</summary>
    public string Screen() => Current.ToString();

    /// <summary>Does one typed command, lets the app settle, and returns the new screen, or a one-line
    /// message when the command is unknown or names nothing on the screen.</summary>
    public string Do(string command)
    {
        command = command.Trim();
        if (command.Length == 0 || command.StartsWith('#')) return null;
        var parts = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var arg = parts.Length > 1 ? parts[1].Trim() : "";
        var message = parts[0] switch
        {
            "tap" => Tap(arg),
            "type" => Type(arg),
            "check" => Check(arg),
            "swipe" => Swipe(arg),
            "back" => Back(),
            _ => $"unknown command: {parts[0]} (tap, type, check, swipe, back, quit)",
        };
        if (message != null) return message;
        Settle();
        return Screen();
    }

    string Tap(string what)
    {
        var found = Find(what, true, out var message);
        if (found == null) return message;
        if (found.Element is Span span)
        {
            Run(() => Fire(span.GestureRecognizers, span.Parent?.Parent as View));
            return null;
        }
        for (var e = found.Element; e != null && e is not Page; e = e.Parent)
        {
            if (e is VisualElement { IsEnabled: false }) return $"'{what}' is disabled";
            if (e is Button b) { Run(b.SendClicked); return null; }
            if (e is ImageButton ib) { Run(ib.SendClicked); return null; }
            if (e is CheckBox or Switch or RadioButton) return Check(e, what);
            if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) { Run(() => Fire(v.GestureRecognizers, v)); return null; }
            if (found.Row is { Item: not null } row && (e == row.View || e == row.Cell)) { Run(() => Select(row)); return null; }
        }
        return $"nothing to tap at '{what}'";
    }

    static void Fire(IEnumerable<IGestureRecognizer> recognizers, View sender)
    {
        var send = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (var tap in recognizers.OfType<TapGestureRecognizer>().ToList())
            send.Invoke(tap, new object[] { sender, null });
    }

    static void Select(Row row)
    {
        if (row.List is ListView lv)
        {
            lv.NotifyRowTapped(lv.ItemsSource.Cast<object>().ToList().IndexOf(row.Item), row.Cell);
        }
        else if (row.List is SelectableItemsView { SelectionMode: SelectionMode.Single } single) single.SelectedItem = row.Item;
        else if (row.List is SelectableItemsView { SelectionMode: SelectionMode.Multiple } multi)
        {
            var selected = multi.SelectedItems.ToList();
            if (!selected.Remove(row.Item)) selected.Add(row.Item);
            multi.UpdateSelectedItems(selected);
        }
    }

    string Type(string arg)
    {
        var parts = arg.Split(' ', 2);
        var found = Find(parts[0], false, out var message);
        if (found == null) return message;
        var property = found.Element is InputView ? InputView.TextProperty : Bindable(found.Element, "TextProperty");
        if (property == null) return $"'{parts[0]}' takes no text";
        Run(() => found.Element.SetValue(property, parts.Length > 1 ? parts[1] : ""));
        return null;
    }

    string Check(string name)
    {
        var found = Find(name, false, out var message);
        return found == null ? message : Check(found.Element, name);
    }

    string Check(Element e, string what)
    {
        if (e is RadioButton r) { Run(() => r.IsChecked = true); return null; }
        var property = Bindable(e, "IsCheckedProperty") ?? Bindable(e, "IsToggledProperty");
        if (property == null || property.ReturnType != typeof(bool)) return $"'{what}' cannot be checked";
        Run(() => e.SetValue(property, !(bool)e.GetValue(property)));
        return null;
    }

    string Swipe(string direction)
    {
        if (!Enum.TryParse<SwipeDirection>(direction, true, out var dir)) return "swipe up|down|left|right";
        var swipes = Current.Elements.Select(s => s.Element).OfType<View>().Distinct()
            .SelectMany(v => v.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(g => g.Direction.HasFlag(dir)).Select(g => (v, g)))
            .ToList();
        if (swipes.Count == 0) return $"nothing to swipe {direction}";
        foreach (var (v, g) in swipes) Run(() => g.SendSwiped(v, dir));
        return null;
    }

    string Back()
    {
        var window = Window;
        if (window.Navigation.ModalStack.LastOrDefault() is { } modal)
        {
            Run(() => { if (!modal.SendBackButtonPressed()) _ = window.Navigation.PopModalAsync(); });
            return null;
        }
        var handled = false;
        Run(() => handled = window.Page.SendBackButtonPressed());
        return handled ? null : "back: this is the first page (the phone would leave the app)";
    }

    Screen Current => screen ??= new Screen(Top, Window.Navigation.ModalStack.Count > 0);

    /// <summary>Finds a shown element: exact x:Name, else exact shown text (when byText), else one that contains it.</summary>
    Shown Find(string what, bool byText, out string message)
    {
        message = null;
        IEnumerable<Shown> all = Current.Elements;
        // "<row text> / <what>": only within the list row that shows <row text>.
        var slash = what.IndexOf(" / ", StringComparison.Ordinal);
        if (slash > 0)
        {
            var row = all.FirstOrDefault(s => s.Row != null && s.Text == what[..slash])?.Row;
            all = all.Where(s => row != null && s.Row == row);
            what = what[(slash + 3)..];
        }
        var hit = all.FirstOrDefault(s => s.Name == what)
            ?? (byText ? all.FirstOrDefault(s => s.Line != null && s.Text == what) : null);
        if (hit != null) return hit;
        var some = byText && what.Length > 0
            ? all.Where(s => s.Line != null && s.Text?.Contains(what, StringComparison.OrdinalIgnoreCase) == true).ToList()
            : new List<Shown>();
        if (some.Count == 1) return some[0];
        message = some.Count == 0
            ? $"nothing on the screen is {(byText ? "named or shows" : "named")} '{what}'"
            : $"'{what}' matches {some.Count}: {string.Join(" | ", some.Select(s => s.Text))}";
        return null;
    }

    static BindableProperty Bindable(Element e, string field) =>
        e.GetType().GetField(field, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty;

    static Page Inner(Page page) => page switch
    {
        NavigationPage n => Inner(n.CurrentPage),
        FlyoutPage f => Inner(f.Detail),
        TabbedPage t => Inner(t.CurrentPage),
        Shell s => Inner(s.CurrentPage),
        _ => page,
    };

    void Run(Action action)
    {
        try { action(); } catch (Exception e) { Fail(e); }
    }

    void Fail(Exception e)
    {
        while (e is TargetInvocationException { InnerException: { } inner }) e = inner;
        var line = $"error: {e.GetType().Name}: {e.Message}";
        Errors.Add(line);
        Console.WriteLine(line);
    }

    void Say(string line)
    {
        lock (Output) Output.Add(line);
        Console.WriteLine(line);
    }
}
