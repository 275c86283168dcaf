using Microsoft.Maui.Controls.Xaml;

namespace galnoVo.Maui.Resources.Translations;

/// <summary>
/// {localization:Translate Key}: binds the target to the key's text.
/// </summary>
[ContentProperty(nameof(Text))]
[RequireService([typeof(IProvideValueTarget)])]
public class TranslateExtension : IMarkupExtension<BindingBase>
{
    public string Text { get; set; }

    public BindingBase ProvideValue(IServiceProvider serviceProvider)
    {
        // As the Source of another binding ({Binding Source={localization:Translate Key}}), that
        // binding reads the text from this one's Source.
        if (serviceProvider?.GetService(typeof(IProvideValueTarget)) is IProvideValueTarget { TargetObject: BindingExtension outer })
            outer.Path = nameof(Binding.Source);

        return new Binding(".", BindingMode.OneWay, source: LocalizationResourceManager.Translate(Text));
    }

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
}
