using System;
using galnoVo.Framework;
using galnoVo.Framework.Controls.Popups;
using galnoVo.Framework.Core;
using galnoVo.Framework.Services;
using galnoVo.Framework.Services.Implementation;
using galnoVo.Maui.AppSource.Models.DataModels;

using galnoVo.Maui.AppSource.ViewModels;
using galnoVo.Framework.Utils;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Models.Messages;
using galnoVo.Maui.AppSource.Models.Responses;
using galnoVo.Maui.Resources.Translations;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using mpric.MAUI.PhoneMarkups;

namespace galnoVo.Maui.AppSource.Views.Popups;

public partial class PrepayPage : BasePopupPage
{
	public PrepayPage()
	{
		InitializeComponent();
	}

	private DataTemplate CreatePrepayItemTemplate()
	{
		return new DataTemplate(() =>
		{
			var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
			// Dynamic resources let row colours follow theme changes at runtime.
			layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Background");

			var periodLabel = CreateItemLabel();
			periodLabel.SetBinding(Label.TextProperty,
				new Binding("Name", converter: (IValueConverter)FindStaticResource("PeriodCodeToPeriodStringConverter")));
			layout.Children.Add(periodLabel);

			var sumLabel = CreateItemLabel();
			// "c2" uses the current culture's currency with two decimals, e.g. 1234.5 shows as
			// $1,234.50 under en-US.
			sumLabel.SetBinding(Label.TextProperty, new Binding("Sum", stringFormat: "{0:c2}"));
			sumLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
			layout.Children.Add(sumLabel);

			return new ViewCell { View = layout };
		});
	}

	private static Label CreateItemLabel()
	{
		var label = new Label
		{
			VerticalTextAlignment = TextAlignment.Center,
			Padding = new Thickness(10),
			FontAttributes = FontAttributes.Bold
		};
		label.SetDynamicResource(VisualElement.BackgroundColorProperty, "Background");
		label.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
		var fontSize = new OnScreenSize { DefaultSize = "18", Large = "18", Small = "16" };
		// ProvideValue is called directly in code, so it needs a provider exposing
		// IProvideValueTarget for this label and property; the result is cast to double.
		label.FontSize = (double)((IMarkupExtension)fontSize)
			.ProvideValue(new ValueTargetProvider(label, Label.FontSizeProperty));
		return label;
	}

	private object FindStaticResource(string key)
	{
		// Page resources take precedence; otherwise the key is looked up in the application
		// resources.
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;
		return Application.Current.Resources[key];
	}

	private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget
	{
		public ValueTargetProvider(object targetObject, object targetProperty)
		{
			TargetObject = targetObject;
			TargetProperty = targetProperty;
		}

		public object TargetObject { get; }

		public object TargetProperty { get; }

		public object GetService(Type serviceType)
		{
			// Only IProvideValueTarget is offered; any other service request gets null.
			return serviceType == typeof(IProvideValueTarget) ? this : null;
		}
	}
}
