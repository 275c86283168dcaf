/*
 * Changes the app's look by swapping a named resource dictionary into the current application's
 * merged resources and storing the choice in SettingsApp.App_Theme. Initialize should run once
 * Application.Current exists, so the stored theme is applied.
 */
using AndreasReitberger.Maui;
using galnoVo.Maui.AppSource.Themes;

namespace galnoVo.Maui.AppSource.SettingsStorage;

public static class ThemeManager
{
    private static readonly IDictionary<string, ResourceDictionary> _themesMap = new Dictionary<string, ResourceDictionary>()
        {
            ["Deep"] = new Deep(),
            ["Blackboard"] = new Blackboard(),
            ["BlackSun"] = new BlackSun(),
            ["CabernetLight"] = new CabernetLight(),
            ["Haze"] = new Haze()
        };

    /// <summary>
    /// Because this starts at "Deep", a call to SetTheme("Deep") returns early, before any
    /// dictionary is merged.
    /// </summary>
    public static string SelectedTheme { get; set; } = "Deep";

    public static void Initialize()
    {
        string theme = SettingsApp.App_Theme == ""
                    ? "Deep"
                    : SettingsApp.App_Theme;

        SetTheme(theme ?? "Deep");
    }

    public static void SetTheme(string themeName)
    {
        if (SelectedTheme == themeName)
            return;

        // An unknown name throws here, before the current resources are cleared.
        var resources = _themesMap[themeName];
        Application.Current.Resources.MergedDictionaries.Clear();
        Application.Current.Resources.MergedDictionaries.Add(resources);
        SelectedTheme = themeName;

        SettingsApp.App_Theme = SelectedTheme;
        SettingsApp.SaveSettings();
    }


}
