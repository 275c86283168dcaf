/*
 * Declares a page class whose base view type is parameterized by ThemesViewModel.
 */
using galnoVo.Maui.AppSource.ViewModels;
using galnoVo.Maui.AppSource.Views.Base;

namespace galnoVo.Maui.AppSource.Views;

public partial class ThemesPage : ViewBase<ThemesViewModel>
{
    public ThemesPage()
	{
		// Builds the page's controls from its XAML markup.
		InitializeComponent();
	}
}
