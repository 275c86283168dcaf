// Stands in for the phone's platform services: the main thread, the animation clock, and the
// browser, launcher and dialer that the platform hands links and numbers to.
using System.Collections.Concurrent;
using System.Reflection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Animations;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Animation = Microsoft.Maui.Animations.Animation;

namespace PhoneHost;

/// <summary>The main thread: work is queued and run by <see cref="Phone.Settle"/> on the thread that started the phone.
/// As on the phone, an await on the main thread comes back to it.</summary>
sealed class MainQueue : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    public static readonly MainQueue Instance = new();
    readonly ConcurrentQueue<Action> queue = new();
    Thread thread;

    // One provider for the whole process: MAUI caches the dispatcher per thread, so a restart re-points it instead.
    public void Attach()
    {
        thread = Thread.CurrentThread;
        queue.Clear();
        DispatcherProvider.SetCurrent(this);
        SetSynchronizationContext(this);
        typeof(Microsoft.Maui.ApplicationModel.MainThread)
            .GetMethod("SetCustomImplementation", BindingFlags.NonPublic | BindingFlags.Static)
            ?.Invoke(null, new object[] { (Func<bool>)(() => !IsDispatchRequired), (Action<Action>)(a => Dispatch(a)) });
    }

    public IDispatcher GetForCurrentThread() => this;
    public bool IsDispatchRequired => Thread.CurrentThread != thread;
    public bool Dispatch(Action action) { queue.Enqueue(action); return true; }
    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }
    public IDispatcherTimer CreateTimer() => new QueueTimer(this);
    public override void Post(SendOrPostCallback callback, object state) => Dispatch(() => callback(state));
    public override SynchronizationContext CreateCopy() => this;

    /// <summary>Runs what is queued; true if anything ran. Errors are reported and the phone goes on.</summary>
    public bool RunPending(Action<Exception> onError)
    {
        var ran = false;
        while (queue.TryDequeue(out var action))
        {
            ran = true;
            try { action(); } catch (Exception e) { onError(e); }
        }
        return ran;
    }

    sealed class QueueTimer(MainQueue main) : IDispatcherTimer
    {
        System.Threading.Timer timer;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer != null;
        public event EventHandler Tick;
        public void Start()
        {
            Stop();
            var period = IsRepeating ? Interval : Timeout.InfiniteTimeSpan;
            timer = new System.Threading.Timer(_ => main.Dispatch(() =>
            {
                if (!IsRunning) return;
                if (!IsRepeating) Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, period);
        }
        public void Stop() { timer?.Dispose(); timer = null; }
    }
}

/// <summary>Animations finish at once: after <c>FadeTo(1)</c> the view's Opacity is 1.</summary>
sealed class InstantAnimations : IAnimationManager, ITicker
{
    readonly Queue<Animation> pending = new();
    bool ticking;
    public ITicker Ticker => this;
    public double SpeedModifier { get; set; } = 1;
    public bool AutoStartTicker { get; set; } = true;

    public void Add(Animation animation)
    {
        pending.Enqueue(animation);
        if (ticking) return;
        ticking = true;
        try
        {
            // A bounded number of ticks, so an animation that repeats for ever stops somewhere.
            for (var budget = 1000; pending.Count > 0 && budget > 0; budget--)
            {
                var a = pending.Dequeue();
                if (!a.HasFinished) a.Tick(1_000_000);
                if (!a.HasFinished) pending.Enqueue(a);
            }
        }
        finally { pending.Clear(); ticking = false; }
    }
    public void Remove(Animation animation) { }

    bool ITicker.IsRunning => false;
    bool ITicker.SystemEnabled => true;
    int ITicker.MaxFps { get; set; } = 60;
    Action ITicker.Fire { get; set; }
    void ITicker.Start() { }
    void ITicker.Stop() { }
}

/// <summary>The MauiContext a platform handler carries: the app's services plus the phone's animation clock and main thread.</summary>
sealed class PhoneContext(IServiceProvider services) : IMauiContext, IServiceProvider
{
    readonly InstantAnimations animations = new();
    public IServiceProvider Services => this;
    public IMauiHandlersFactory Handlers => services.GetService(typeof(IMauiHandlersFactory)) as IMauiHandlersFactory;
    public object GetService(Type type) =>
        type == typeof(IAnimationManager) ? animations
        : type == typeof(IDispatcher) ? MainQueue.Instance
        : services.GetService(type);
}

/// <summary>The platform's handler on the Application: it draws nothing, it only carries the MauiContext
/// that views find when they walk up to the application (that is how animations find their clock).</summary>
sealed class AppHandler(IMauiContext context) : IElementHandler
{
    public object PlatformView { get; } = new();
    public IElement VirtualView { get; private set; }
    public IMauiContext MauiContext { get; private set; } = context;
    public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
    public void SetVirtualView(IElement view) => VirtualView = view;
    public void UpdateValue(string property) { }
    public void Invoke(string command, object args = null) { }
    public void DisconnectHandler() => VirtualView = null;
}

/// <summary>What the platform exposes as IPlatformApplication.Current.</summary>
sealed class PlatformApp(IServiceProvider services, Func<IApplication> application) : IPlatformApplication
{
    public IServiceProvider Services => services;
    public IApplication Application => application();
}

/// <summary>The browser, launcher and dialer: each prints what it is handed. Also the device's
/// description, so that OnPlatform picks its Android values as on the phone.</summary>
sealed class Outside(Action<string> say) : IBrowser, ILauncher, IPhoneDialer, IDeviceInfo, IFontNamedSizeService
{
    public void Install()
    {
        Set(typeof(Browser), "SetDefault");
        Set(typeof(Launcher), "SetDefault");
        Set(typeof(PhoneDialer), "SetDefault");
        Set(typeof(DeviceInfo), "SetCurrent");
        DependencyService.RegisterSingleton<IFontNamedSizeService>(this);
    }

    // The phone's text sizes for FontSize="Small", "Medium" and the like.
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small or NamedSize.Caption => 12,
        NamedSize.Medium or NamedSize.Subtitle => 16,
        NamedSize.Large => 22,
        NamedSize.Title => 24,
        _ => 14
    };

    // Their setters are internal on this target.
    void Set(Type type, string setter) =>
        type.GetMethod(setter, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { this });

    public string Model => "Phone";
    public string Manufacturer => "Phone";
    public string Name => "Phone";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Physical;

    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) { say($"browser: {uri}"); return Task.FromResult(true); }
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
    public Task<bool> OpenAsync(Uri uri) { say($"launcher: {uri}"); return Task.FromResult(true); }
    public Task<bool> OpenAsync(OpenFileRequest request) { say($"launcher: {request.File?.FullPath}"); return Task.FromResult(true); }
    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
    public bool IsSupported => true;
    public void Open(string number) => say($"dialer: {number}");
}
