/*
 * Builds the payment page in code: a grouped list of debt cards fills the top row, and a bottom
 * panel holds a currency amount editor and a pay button with focus and click handlers.
 */
using Microsoft.Maui.Controls;
using DevExpress.Maui.Editors;

using galnoVo.Maui.Resources.Translations;

using System;

using galnoVo.Framework;
using galnoVo.Framework.Converters;

using galnoVo.Maui.AppSource.ViewModels;
using galnoVo.Maui.AppSource.Converters;

using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

using Microsoft.Maui;

namespace galnoVo.Maui.AppSource.Views;

public partial class PayDebtPage : ContentPage
{
	NumericEdit PayDebtSumEntry;

    private void InitializeComponent()
    {
        NavigationPage.SetHasNavigationBar(this, true);
        Title = "Оплата";
        BindingContext = new PayDebtViewModel();

        Resources.Add("PeriodCodeToPeriodStringConverter", new PeriodCodeToPeriodStringConverter());
        Resources.Add("PeriodStringToKeyConverter", new PeriodStringToKeyConverter());
        Resources.Add("ExternalPeriodCodeToStringConverter", new ExternalPeriodCodeToStringConverter());
        Resources.Add("SumToSumFineConverter", new SumToSumFineConverter());
        Resources.Add("PeriodToUkConverter", new PeriodToUkConverter());
        Resources.Add("PeriodToDogovorConverter", new PeriodToDogovorConverter());

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };
        rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Background");

        var debtsGrid = new Grid();
        Grid.SetRow(debtsGrid, 0);

        var debtsView = new CollectionView
        {
            Margin = new Thickness(10)
        };
        debtsView.SetBinding(ItemsView.ItemsSourceProperty, "PayDebtModelsGrouped");
        debtsView.SelectionMode = Microsoft.Maui.Controls.SelectionMode.None;
        debtsView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
        {
            HorizontalItemSpacing = 10,
            Span = 1,
            VerticalItemSpacing = 15
        };
        debtsView.ItemTemplate = new DataTemplate(new DebtCardTemplate { root = this }.LoadDataTemplate);

        debtsGrid.Children.Add(debtsView);
        rootGrid.Children.Add(debtsGrid);

        var payPanel = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            Margin = new Thickness(10),
            VerticalOptions = LayoutOptions.End
        };
        Grid.SetRow(payPanel, 1);

        PayDebtSumEntry = new NumericEdit();
        PayDebtSumEntry.StyleId = "PayDebtSumEntry";
        PayDebtSumEntry.SetBinding(EditBase.LabelTextProperty, Translate("StringIWantToPay"));
        PayDebtSumEntry.LabelFontSize = 22;
        PayDebtSumEntry.DisplayFormat = "c";
        PayDebtSumEntry.SetBinding(EditBase.HelpTextProperty, Translate("StringSumCanBeChanged"));
        PayDebtSumEntry.BackgroundColor = Colors.Transparent;
        PayDebtSumEntry.SetDynamicResource(EditBase.HelpTextColorProperty, "BaseTextColor");
        PayDebtSumEntry.SetDynamicResource(EditBase.TextColorProperty, "BaseTextColor");
        PayDebtSumEntry.SetDynamicResource(EditBase.BorderColorProperty, "Primary");
        PayDebtSumEntry.SetDynamicResource(EditBase.LabelColorProperty, "BaseTextColor");
        PayDebtSumEntry.SetDynamicResource(EditBase.FocusedBorderColorProperty, "EntryAndEditorsBorderColor");
        PayDebtSumEntry.SetDynamicResource(EditBase.FocusedLabelColorProperty, "BaseTextColor");
        PayDebtSumEntry.Focused += PayDebtSumEntry_Focused;
        payPanel.Children.Add(PayDebtSumEntry);

        var payButton = new Button();
        payButton.SetBinding(Button.TextProperty, Translate("ButtonToPay"));
        payButton.Margin = new Thickness(0, 20, 0, 10);
        payButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "Primary");
        payButton.SetDynamicResource(Button.TextColorProperty, "InverseTextColor");
        payButton.Clicked += PrepayButtonClicked;
        payPanel.Children.Add(payButton);

        rootGrid.Children.Add(payPanel);

        Content = rootGrid;
    }

    private static BindingBase Translate(string key)
    {
        // Returns a binding rather than a fixed string, passing no service provider.
        return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
    }
}
