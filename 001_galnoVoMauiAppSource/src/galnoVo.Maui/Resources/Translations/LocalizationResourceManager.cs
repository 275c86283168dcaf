using System.Globalization;

namespace galnoVo.Maui.Resources.Translations;

/// <summary>
/// Looks up the app's texts in AppResources by key.
/// </summary>
public static class LocalizationResourceManager
{
    public static string Translate(string key)
        => AppResources.ResourceManager.GetString(key, CultureInfo.CurrentUICulture) ?? key;
}
