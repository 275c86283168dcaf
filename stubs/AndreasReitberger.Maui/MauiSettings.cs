// Stand-in for AndreasReitberger.Maui (not served here): settings kept in a JSON file in place of the phone's preferences.
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using AndreasReitberger.Maui.Attributes;

namespace AndreasReitberger.Maui.Attributes
{
    /// <summary>Marks a static property of a settings class as a stored setting.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MauiSettingAttribute : Attribute
    {
        public string Name { get; set; }
        public object DefaultValue { get; set; }
    }
}

namespace AndreasReitberger.Maui
{
    /// <summary>
    /// Saves and loads T's static [MauiSetting] properties to a JSON file: the path in GALNOVO_SETTINGS_FILE,
    /// else settings.json next to the app. A setting not stored (or no file) gets its DefaultValue.
    /// </summary>
    public class MauiSettingsGeneric<T>
    {
        static readonly object gate = new();

        static string FilePath =>
            Environment.GetEnvironmentVariable("GALNOVO_SETTINGS_FILE") is { Length: > 0 } p ? p : Path.Combine(AppContext.BaseDirectory, "settings.json");

        static IEnumerable<(PropertyInfo Property, string Name, object Default)> Settings() =>
            from p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy)
            let a = p.GetCustomAttribute<MauiSettingAttribute>()
            where a != null && p.CanRead && p.CanWrite
            select (p, a.Name ?? p.Name, a.DefaultValue);

        public static void SaveSettings()
        {
            lock (gate)
            {
                var json = new JsonObject();
                foreach (var (p, name, _) in Settings())
                    json[name] = JsonSerializer.SerializeToNode(p.GetValue(null), p.PropertyType);
                var path = FilePath;
                var dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                File.WriteAllText(path, json.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
            }
        }

        public static void LoadSettings()
        {
            lock (gate)
            {
                var path = FilePath;
                var json = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject : null;
                foreach (var (p, name, def) in Settings())
                {
                    var t = p.PropertyType;
                    object value = json != null && json.TryGetPropertyValue(name, out var node) && node != null
                        ? node.Deserialize(t)
                        : def == null ? (t.IsValueType ? Activator.CreateInstance(t) : null)
                        : t.IsInstanceOfType(def) ? def : Convert.ChangeType(def, Nullable.GetUnderlyingType(t) ?? t);
                    p.SetValue(null, value);
                }
            }
        }
    }

    public class MauiSettings<T> : MauiSettingsGeneric<T> { }
}
