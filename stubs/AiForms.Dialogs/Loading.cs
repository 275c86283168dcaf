// Stand-in for AiForms.Dialogs (not served here): the loading overlay as a state with no UI.
namespace AiForms.Dialogs;

/// <summary>While StartAsync's work runs, IsShowing is true; Message and Progress hold what the overlay would show.</summary>
public class Loading : IProgress<double>
{
    public static Loading Instance { get; } = new();

    public bool IsShowing { get; private set; }
    public string Message { get; private set; }
    public double Progress { get; private set; }

    public async Task StartAsync(Func<IProgress<double>, Task> action)
    {
        IsShowing = true;
        Progress = 0;
        try { await action(this); }
        finally { Hide(); }
    }

    public void Hide()
    {
        IsShowing = false;
        Message = null;
    }

    public void SetMessage(string message) => Message = message;

    void IProgress<double>.Report(double value) => Progress = value;
}
