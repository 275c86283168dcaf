// Stand-in for epj.Expander.Maui (not served here): only the animation switch the app calls.
namespace epj.Expander.Maui;

public static class Expander
{
    public static bool AnimationsEnabled { get; private set; }

    public static void EnableAnimations(bool enable) => AnimationsEnabled = enable;
}
