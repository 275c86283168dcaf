// Stand-in for mpric.MAUI.PhoneMarkups (not served here): the OnScreenSize markup extension.
using System.ComponentModel;
using System.Reflection;

namespace mpric.MAUI.PhoneMarkups;

/// <summary>
/// Picks Small, DefaultSize or Large by the display's height in device units (below 700, up to 900,
/// above 900); with no display known (all zeros) it gives DefaultSize. The text is converted to the
/// target property's type (double, Thickness, ...).
/// </summary>
public class OnScreenSize : IMarkupExtension
{
    public string DefaultSize { get; set; }
    public string Large { get; set; }
    public string Small { get; set; }

    public object ProvideValue(IServiceProvider serviceProvider)
    {
        var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
        var type = target?.TargetProperty switch
        {
            BindableProperty bp => bp.ReturnType,
            PropertyInfo pi => pi.PropertyType,
            _ => null
        };
        var text = Pick() ?? DefaultSize;
        if (type == null || text == null || type == typeof(string) || type == typeof(object)) return text;
        return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
    }

    string Pick()
    {
        try
        {
            var d = DeviceDisplay.MainDisplayInfo;
            if (d.Density <= 0 || d.Height <= 0) return DefaultSize;
            var h = Math.Max(d.Height, d.Width) / d.Density;
            return h < 700 ? Small : h > 900 ? Large : DefaultSize;
        }
        catch (Exception) { return DefaultSize; }
    }
}
