using CommunityToolkit.Maui.Layouts;
using galnoVo.Maui.AppSource.Controls.SharedViews;
using galnoVo.Maui.AppSource.ViewModels;
using galnoVo.Maui.Resources.Translations;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using mpric.MAUI.PhoneMarkups;

namespace galnoVo.Maui.AppSource.Views
{
    public partial class AboutUKPage : ContentView
    {
        /// <summary>
        /// Builds the page in code. The root grid shows the child whose state key equals the view
        /// model's CurrentState, so the keys "Loading", "Success" and "Empty" must match the
        /// strings the view model sets.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "Background");
            BindingContext = new AboutUKViewModel();

            var circleButtonFlatStyle = new Style(typeof(Button));
            circleButtonFlatStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("White") });
            circleButtonFlatStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("Primary") });
            circleButtonFlatStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
            circleButtonFlatStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("Primary") });
            circleButtonFlatStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 22d });
            circleButtonFlatStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 22 });
            circleButtonFlatStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 44d });
            circleButtonFlatStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 44d });
            Resources.Add("CircleButtonFlatStyle", circleButtonFlatStyle);

            var rootGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star), new RowDefinition(new GridLength(140d))),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            rootGrid.SetBinding(StateContainer.CurrentStateProperty, new Binding("CurrentState"));

            // Loading state
            var loadingLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 10d,
                Padding = new Thickness(0d)
            };
            StateView.SetStateKey(loadingLayout, "Loading");
            loadingLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Background");

            var loadingIndicator = new ActivityIndicator
            {
                HeightRequest = 25d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 25d
            };
            loadingIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "Primary");
            loadingLayout.Children.Add(loadingIndicator);

            var loadingLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            SetTranslatedText(loadingLabel, "StringStateLoading");
            loadingLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            loadingLayout.Children.Add(loadingLabel);
            StateContainer.GetStateViews(rootGrid).Add(loadingLayout);

            // Success state
            var successGrid = new Grid();
            StateView.SetStateKey(successGrid, "Success");

            var infoCard = new Border();
            infoCard.Margin = (Thickness)ProvideScreenSizeValue(new OnScreenSize { DefaultSize = "20,80,20,100", Large = "20,80,20,100", Small = "20,60,20,100" }, infoCard, View.MarginProperty);
            infoCard.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(20d) };
            infoCard.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

            var infoContent = new Grid
            {
                Padding = new Thickness(0d, 0d, 0d, 20d),
                RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star))
            };

            var contactsGrid = new Grid
            {
                Margin = new Thickness(0d, 50d, 0d, 0d),
                Padding = new Thickness(20d),
                ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star)),
                ColumnSpacing = 20d,
                HorizontalOptions = LayoutOptions.Center,
                RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto))
            };
            Grid.SetRow(contactsGrid, 0);

            contactsGrid.Children.Add(CreateContactButton(0, "\uE0CD", "MakeAPhoneCallCommand"));
            contactsGrid.Children.Add(CreateContactLabel(0, "StringPhone"));
            contactsGrid.Children.Add(CreateContactButton(1, "\uE0BE", "SendEmailCommand"));
            contactsGrid.Children.Add(CreateContactLabel(1, "StringEmail"));
            contactsGrid.Children.Add(CreateContactButton(2, "\uE894", "GoToSiteCommand"));
            contactsGrid.Children.Add(CreateContactLabel(2, "StringSite"));
            infoContent.Children.Add(contactsGrid);

            var infoCollection = new CollectionView();
            Grid.SetRow(infoCollection, 1);
            infoCollection.Margin = (Thickness)ProvideScreenSizeValue(new OnScreenSize { DefaultSize = "0,10,0,0", Large = "0,10,0,0", Small = "0,0,0,0" }, infoCollection, View.MarginProperty);
            infoCollection.SetBinding(ItemsView.ItemsSourceProperty, new Binding("InfoUK"));
            infoCollection.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 0d };

            var infoTemplate = new DataTemplate(LoadDataTemplate);
            infoCollection.ItemTemplate = infoTemplate;
            infoContent.Children.Add(infoCollection);

            infoCard.Content = infoContent;
            successGrid.Children.Add(infoCard);

            var logoImage = new RoundedCornerImage();
            logoImage.Margin = (Thickness)ProvideScreenSizeValue(new OnScreenSize { DefaultSize = "0,40,0,0", Large = "0,40,0,0", Small = "0,20,0,0" }, logoImage, View.MarginProperty);
            logoImage.HeightRequest = 100d;
            logoImage.HorizontalOptions = LayoutOptions.Center;
            logoImage.SetDynamicResource(Border.StrokeProperty, "White");
            logoImage.SetValue(Border.StrokeThicknessProperty, 5d);
            logoImage.VerticalOptions = LayoutOptions.Start;
            logoImage.SetDynamicResource(VisualElement.BackgroundColorProperty, "Primary");
            var logoSource = new FontImageSource
            {
                FontFamily = "MyIcon",
                Glyph = "\uDB82\uDD91"
            };
            logoImage.SetValue(RoundedCornerImage.SourceProperty, logoSource);
            logoImage.WidthRequest = 100d;
            logoImage.Scale = (double)ProvideScreenSizeValue(new OnScreenSize { DefaultSize = "1", Large = "1", Small = "0.9" }, logoImage, VisualElement.ScaleProperty);
            logoImage.SetValue(Border.StrokeShapeProperty, new RoundRectangle { CornerRadius = new CornerRadius(20d) });
            successGrid.Children.Add(logoImage);
            StateContainer.GetStateViews(rootGrid).Add(successGrid);

            // Empty state
            var emptyLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 10d,
                Padding = new Thickness(0d)
            };
            StateView.SetStateKey(emptyLayout, "Empty");
            emptyLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Background");

            var emptyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            SetTranslatedText(emptyLabel, "StringStateEmpty");
            emptyLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            emptyLayout.Children.Add(emptyLabel);
            StateContainer.GetStateViews(rootGrid).Add(emptyLayout);

            Content = rootGrid;
        }

        /// <summary>
        /// Buttons go in row 0 above their labels in row 1, with one column per contact action.
        /// </summary>
        private Button CreateContactButton(int column, string glyph, string commandPath)
        {
            var button = new Button
            {
                Padding = new Thickness(0d),
                FontFamily = "MaterialRegular",
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(button, 0);
            Grid.SetColumn(button, column);
            // The style is looked up by key, so it must be added to Resources before any contact
            // button is created.
            button.Style = (Style)Resources["CircleButtonFlatStyle"];
            button.Text = glyph;
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            return button;
        }

        private Label CreateContactLabel(int column, string translationKey)
        {
            var label = new Label
            {
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(label, 1);
            Grid.SetColumn(label, column);
            SetTranslatedText(label, translationKey);
            label.SetDynamicResource(Label.TextColorProperty, "Black");
            label.VerticalOptions = LayoutOptions.Center;
            return label;
        }

        private void SetTranslatedText(Label label, string translationKey)
        {
            var translation = new TranslateExtension { Text = translationKey };
            // ProvideValue is given the label and its Text property as the target, supplied
            // through CreateServiceProvider.
            var binding = ((IMarkupExtension<BindingBase>)translation).ProvideValue(CreateServiceProvider(label, Label.TextProperty));
            label.SetBinding(Label.TextProperty, binding);
        }

        private object ProvideScreenSizeValue(OnScreenSize screenSize, BindableObject target, BindableProperty property)
        {
            return ((IMarkupExtension)screenSize).ProvideValue(CreateServiceProvider(target, property));
        }

        /// <summary>
        /// Markup extensions used outside the XAML loader still need a target object and property.
        /// This supplies them, with this page as the parent and its name scope for lookups.
        /// </summary>
        private XamlServiceProvider CreateServiceProvider(BindableObject target, BindableProperty property)
        {
            var nameScope = Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this);
            var valueTarget = new SimpleValueTargetProvider(new object[] { target, this }, property, new Microsoft.Maui.Controls.Internals.INameScope[] { nameScope, nameScope }, false);
            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
            serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
            return serviceProvider;
        }
    }
}
