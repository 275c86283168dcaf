/*
 * Builds, in code rather than XAML, the row template for prepayment entries: a three-column grid
 * of small labels that show a service name, a sum and a fine from each bound item, wrapped in a
 * ViewCell. The static factory creates a new template on each call, and the template builds fresh
 * views for every row.
 */
#nullable disable

using CommunityToolkit.Mvvm.Messaging;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Layouts;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.Resources.Translations;
using Microsoft.Maui.Controls.Shapes;
using galnoVo.Framework.Controls.Popups;


namespace galnoVo.Maui.AppSource.Views.Popups;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PrepayPage : BasePopupPage
{
    /// <summary>
    /// Every binding path is resolved against each row's BindingContext, so the item type must
    /// expose ServName, Summ and Fine.
    /// </summary>
    private static DataTemplate CreatePrepayItemTemplate()
    {
        // The lambda runs once per realized row, so no view instance is shared between rows.
        return new DataTemplate(() =>
        {
            // The two Star columns split the leftover width equally after the Auto column has
            // taken the width of the fine text.
            var grid = new Microsoft.Maui.Controls.Grid
            {
                Padding = new Thickness(20, 10),
                ColumnDefinitions =
                {
                    new Microsoft.Maui.Controls.ColumnDefinition(GridLength.Star),
                    new Microsoft.Maui.Controls.ColumnDefinition(GridLength.Star),
                    new Microsoft.Maui.Controls.ColumnDefinition(GridLength.Auto)
                },
                ColumnSpacing = 15
            };

            var serviceLabel = new Microsoft.Maui.Controls.Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                MaximumWidthRequest = 180
            };
            // A dynamic resource, unlike a fixed colour, follows later changes to BaseTextColor,
            // such as a theme switch.
            serviceLabel.SetDynamicResource(Microsoft.Maui.Controls.Label.TextColorProperty, "BaseTextColor");
            serviceLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Binding("ServName"));
            grid.Children.Add(serviceLabel);

            var sumLabel = new Microsoft.Maui.Controls.Label
            {
                FontSize = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.End
            };
            Microsoft.Maui.Controls.Grid.SetColumn(sumLabel, 1);
            sumLabel.SetDynamicResource(Microsoft.Maui.Controls.Label.TextColorProperty, "BaseTextColor");
            // The c2 format gives currency with two decimals in the current culture, for example
            // 1234.5 becomes $1,234.50 under en-US.
            sumLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Binding("Summ", stringFormat: "{0:c2}"));
            grid.Children.Add(sumLabel);

            var fineLabel = new Microsoft.Maui.Controls.Label
            {
                FontSize = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.End
            };
            Microsoft.Maui.Controls.Grid.SetColumn(fineLabel, 2);
            fineLabel.SetDynamicResource(Microsoft.Maui.Controls.Label.TextColorProperty, "BaseTextColor");
            fineLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Binding("Fine", stringFormat: "{0:c2}"));
            grid.Children.Add(fineLabel);

            // The grid sits inside a ViewCell because templates for cell-based lists must produce
            // a Cell, not a bare view.
            return new ViewCell { View = grid };
        });
    }
}
