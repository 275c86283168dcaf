/*
 * Turns a flat list of debt entries into period groups bound to this popup's list view, and builds
 * bold labels whose font size comes from an OnScreenSize markup extension run in code through a
 * small service provider that names the target label and property.
 */
using System;
using System.Collections.ObjectModel;
using galnoVo.Framework;
using galnoVo.Framework.Controls.Popups;

using galnoVo.Maui.AppSource.ViewModels;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.Resources.Translations;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using mpric.MAUI.PhoneMarkups;

namespace galnoVo.Maui.AppSource.Views.Popups;

public partial class PrepayPage : BasePopupPage
{
	public ObservableCollection<Grouping<string, PayDebtModel>> Prepay { get; set; }

	public PrepayPage(ObservableCollection<PayDebtModel> payDebtModels)
	{
		InitializeComponent();
		// GroupBy keeps periods in first-appearance order, so periods A, B, A give group A with
		// two entries, then B with one.
		Prepay = new ObservableCollection<Grouping<string, PayDebtModel>>(payDebtModels.GroupBy(p => p.Period)
			.Select(g => new Grouping<string, PayDebtModel>(g.Key, g)));
		LvCalc.ItemTemplate = CreatePrepayItemTemplate();
		// Prepay has no change notification, so the binding context is set only after it is
		// filled.
		BindingContext = this;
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
		// The extension is called by hand, so it gets a provider naming its target, and its result
		// is cast to double.
		label.FontSize = (double)((IMarkupExtension)fontSize)
			.ProvideValue(new ValueTargetProvider(label, Label.FontSizeProperty));
		return label;
	}

	private object FindStaticResource(string key)
	{
		// Keys on this page take precedence; otherwise the application-wide dictionary is used.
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
			// Only target lookups are answered; any other service request yields null.
			return serviceType == typeof(IProvideValueTarget) ? this : null;
		}
	}
}
