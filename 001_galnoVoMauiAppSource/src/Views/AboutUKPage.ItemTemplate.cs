/*
 * Builds the view for one templated item: a three-row grid with a small caption bound to "Label"
 * and a bold text bound to "Value". Heights and font sizes come from the OnScreenSize markup
 * extension, called by hand through a minimal service provider that tells it which object and
 * property it is sizing.
 */
using Microsoft.Maui.Controls.Xaml;
using mpric.MAUI.PhoneMarkups;

namespace galnoVo.Maui.AppSource.Views;

public partial class AboutUKPage : ContentView
{
    /// <summary>
    /// Returns a new grid on each call; the third row is a fixed 1.5-unit strip with no child
    /// placed in it.
    /// </summary>
    private static object LoadDataTemplate()
    {
        var grid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1.5) }
            },
            VerticalOptions = LayoutOptions.CenterAndExpand,
            Padding = new Thickness(26, 0)
        };
        // The strings are default, large and small sizes, so a small screen gets 40 instead of 60.
        grid.HeightRequest = OnScreenSizeValue(grid, VisualElement.HeightRequestProperty, "60", "60", "40");

        var label = new Label
        {
            Margin = new Thickness(0, 3, 0, 0),
            VerticalOptions = LayoutOptions.End
        };
        Grid.SetRow(label, 0);
        label.FontSize = OnScreenSizeValue(label, Label.FontSizeProperty, "13", "13", "12");
        label.SetBinding(Label.TextProperty, "Label");
        // A dynamic resource keeps the colour tied to the key, so a later change to that resource
        // recolours the text.
        label.SetDynamicResource(Label.TextColorProperty, "BaseLightTextColorDark");
        grid.Children.Add(label);

        var value = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontAutoScalingEnabled = false,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetRow(value, 1);
        value.FontSize = OnScreenSizeValue(value, Label.FontSizeProperty, "14", "14", "13");
        value.SetBinding(Label.TextProperty, "Value");
        value.SetDynamicResource(Label.TextColorProperty, "BaseTextColorDark");
        grid.Children.Add(value);

        return grid;
    }

    private static double OnScreenSizeValue(BindableObject target, BindableProperty property, string defaultSize, string large, string small)
    {
        var extension = new OnScreenSize
        {
            DefaultSize = defaultSize,
            Large = large,
            Small = small
        };
        // The cast throws InvalidCastException unless the extension returns a boxed double for
        // this property.
        return (double)((IMarkupExtension)extension).ProvideValue(new ValueTarget(target, property));
    }

    private sealed class ValueTarget : IProvideValueTarget, IServiceProvider
    {
        public ValueTarget(object targetObject, object targetProperty)
        {
            TargetObject = targetObject;
            TargetProperty = targetProperty;
        }

        public object TargetObject { get; }

        public object TargetProperty { get; }

        /// <summary>
        /// Requests for any other service get null.
        /// </summary>
        public object GetService(Type serviceType) =>
            serviceType == typeof(IProvideValueTarget) ? this : null;
    }
}
