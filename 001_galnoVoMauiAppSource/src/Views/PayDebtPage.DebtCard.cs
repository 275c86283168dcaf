/*
 * Builds, in code, the card shown for each debt row of the pay-debt list and wires it to the
 * owning page. Each card is a rounded Border whose ClassId is bound to the item's Name. Inside is
 * a three-column grid: a checkbox, three stacked labels and an icon label. A tap on the card goes
 * to DetailedPayDebt_Tapped on root, and checkbox changes go to PayDebtCheckedChanged. Period and
 * contract text come from DataTriggers that convert Name to a key and then pick a binding and
 * converter for that key. Converters are looked up by key in resources, and font sizes and scale
 * pass through the OnScreenSize extension by way of a small service provider.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using mpric.MAUI.PhoneMarkups;

namespace galnoVo.Maui.AppSource.Views
{
    public partial class PayDebtPage
    {
        private sealed partial class DebtCardTemplate
        {
            /// <summary>
            /// The owning page. LoadDataTemplate subscribes its handlers and Converter reads its
            /// Resources, so it must be assigned before LoadDataTemplate runs or both throw on a
            /// null reference.
            /// </summary>
            internal PayDebtPage root;

            /// <summary>
            /// Builds a fresh control tree on every call, so each list item gets its own controls
            /// and its own handler subscriptions.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var card = new Border
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Colors.Transparent,
                    HeightRequest = 90,
                    StrokeThickness = 2,
                    StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(20) }
                };
                card.SetDynamicResource(Border.StrokeProperty, "Primary");
                // The page's tap handler reads this ClassId: six digits selects debts by Period,
                // and any other non-empty value selects them by OrgName.
                card.SetBinding(Element.ClassIdProperty, new Binding("Name"));
                card.Scale = (double)ScreenSize(card, VisualElement.ScaleProperty, "1", "1", "1");

                var tap = new TapGestureRecognizer();
                tap.Tapped += root.DetailedPayDebt_Tapped;
                card.GestureRecognizers.Add(tap);

                // Column 0 is a fixed 60 units for the checkbox, column 1 takes the remaining
                // width for text, and column 2 sizes to the icon. The three rows share the height
                // equally.
                var grid = new Grid
                {
                    ColumnSpacing = 15,
                    RowSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(60) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Star }
                    }
                };

                var checkBox = new CheckBox
                {
                    Margin = new Thickness(10, 0, 0, 0)
                };
                Grid.SetRow(checkBox, 0);
                Grid.SetRowSpan(checkBox, 3);
                Grid.SetColumn(checkBox, 0);
                // Same Name-based ClassId as the card. PayDebtCheckedChanged uses it to find the
                // debts to add to or take away from the running sum.
                checkBox.SetBinding(Element.ClassIdProperty, new Binding("Name"));
                checkBox.SetDynamicResource(CheckBox.ColorProperty, "Primary");
                checkBox.CheckedChanged += root.PayDebtCheckedChanged;
                grid.Children.Add(checkBox);

                var periodLabel = new Label
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.End
                };
                Grid.SetRow(periodLabel, 0);
                Grid.SetColumn(periodLabel, 1);
                // Default and large screens get 14, small screens get 13.
                periodLabel.FontSize = (double)ScreenSize(periodLabel, Label.FontSizeProperty, "14", "14", "13");
                periodLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                // Each trigger compares the converted Name with its key and, on a match, replaces
                // Text with the given binding. If Name converts to none of the three keys, Text is
                // never set and the label stays empty.
                periodLabel.Triggers.Add(PeriodTrigger("999999", "ItemsList", "ExternalPeriodCodeToStringConverter"));
                periodLabel.Triggers.Add(PeriodTrigger("000000", "Name", "PeriodCodeToPeriodStringConverter"));
                periodLabel.Triggers.Add(PeriodTrigger("Ext", "Name", "PeriodCodeToPeriodStringConverter"));
                grid.Children.Add(periodLabel);

                var contractLabel = new Label
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    Opacity = 0.5,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(contractLabel, 1);
                Grid.SetColumn(contractLabel, 1);
                contractLabel.FontSize = (double)ScreenSize(contractLabel, Label.FontSizeProperty, "14", "14", "13");
                contractLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                // "999999" and "Ext" share the same converter here, "000000" uses a different one,
                // and all three read ItemsList rather than Name.
                contractLabel.Triggers.Add(PeriodTrigger("999999", "ItemsList", "PeriodToDogovorConverter"));
                contractLabel.Triggers.Add(PeriodTrigger("000000", "ItemsList", "PeriodToUkConverter"));
                contractLabel.Triggers.Add(PeriodTrigger("Ext", "ItemsList", "PeriodToDogovorConverter"));
                grid.Children.Add(contractLabel);

                var sumLabel = new Label
                {
                    Margin = new Thickness(0, 0, 15, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Opacity = 0.5
                };
                Grid.SetRow(sumLabel, 2);
                Grid.SetColumn(sumLabel, 1);
                sumLabel.FontSize = (double)ScreenSize(sumLabel, Label.FontSizeProperty, "14", "14", "13");
                // The sum text needs no trigger, because a single converter turns ItemsList into
                // the displayed text for every item.
                sumLabel.SetBinding(Label.TextProperty, new Binding("ItemsList", converter: Converter("SumToSumFineConverter")));
                sumLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                grid.Children.Add(sumLabel);

                var arrowLabel = new Label
                {
                    Margin = new Thickness(0, 0, 15, 0),
                    FontFamily = "MaterialRegular",
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Opacity = 1,
                    Text = "\uE5CC",
                    Scale = 1.5
                };
                Grid.SetRow(arrowLabel, 0);
                // Spans all three rows so the icon sits centred vertically in the last column.
                Grid.SetRowSpan(arrowLabel, 3);
                Grid.SetColumn(arrowLabel, 2);
                arrowLabel.SetDynamicResource(Label.TextColorProperty, "Primary");
                grid.Children.Add(arrowLabel);

                card.Content = grid;
                return card;
            }

            /// <summary>
            /// The setter's Value is a Binding, so on a match Text is bound to textPath through the
            /// converter rather than set once. Both converters are resolved when the trigger is
            /// built, so a missing key throws during LoadDataTemplate.
            /// </summary>
            private DataTrigger PeriodTrigger(string periodKey, string textPath, string textConverterKey)
            {
                return new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("Name", converter: Converter("PeriodStringToKeyConverter")),
                    Value = periodKey,
                    Setters =
                    {
                        new Setter
                        {
                            Property = Label.TextProperty,
                            Value = new Binding(textPath, converter: Converter(textConverterKey))
                        }
                    }
                };
            }

            private IValueConverter Converter(string key)
            {
                // Page resources are searched first, so a page key shadows an application key with
                // the same name. If Application.Current is null, the "== true" test is false and
                // the method throws. A resource that is not an IValueConverter fails at the cast.
                if (root.Resources.TryGetValue(key, out object value)
                    || Application.Current?.Resources.TryGetValue(key, out value) == true)
                {
                    return (IValueConverter)value;
                }
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// Calls the markup extension directly, as XAML would, giving it the target object and
            /// property. Callers unbox the result to double, so a value of any other type throws
            /// InvalidCastException at the call site.
            /// </summary>
            private static object ScreenSize(BindableObject target, BindableProperty property, string defaultSize, string large, string small)
            {
                var extension = new OnScreenSize
                {
                    DefaultSize = defaultSize,
                    Large = large,
                    Small = small
                };
                return ((IMarkupExtension)extension).ProvideValue(new ValueTarget(target, property));
            }

            /// <summary>
            /// Answers only IProvideValueTarget and returns null for every other service type, so
            /// an extension that needs any other service gets nothing.
            /// </summary>
            private sealed class ValueTarget : IServiceProvider, IProvideValueTarget
            {
                public ValueTarget(object targetObject, object targetProperty)
                {
                    TargetObject = targetObject;
                    TargetProperty = targetProperty;
                }

                public object TargetObject { get; }

                public object TargetProperty { get; }

                public object GetService(Type serviceType)
                {
                    return serviceType == typeof(IProvideValueTarget) ? this : null;
                }
            }
        }
    }
}
