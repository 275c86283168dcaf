/*
 * Sizes a login page's grid and image from the screen, then swipes move and fade them between a
 * collapsed state, where only a strip of the grid shows, and an expanded one with the sign-in and
 * sign-up panels.
 */
using galnoVo.Maui.AppSource.Helpers;
using galnoVo.Maui.AppSource.ViewModels;

namespace galnoVo.Maui.AppSource.Views;

public partial class LoginPage : Base.ViewBase<LoginViewModel>
{
	public double deviceHeight = DeviceDisplay.MainDisplayInfo.Height;
	public double deviceWidth = DeviceDisplay.MainDisplayInfo.Width;
	public double deviceDensity = DeviceDisplay.MainDisplayInfo.Density;
	public LoginPage()
	{
		InitializeComponent();
		SetViewPositions();
    }

	/// <summary>
	/// Pixels divided by density give layout units; a 2400-pixel screen at density 3 gives 800, so
	/// the grid sits at 760, leaving a 40-unit strip, and the hello label starts 312 units up.
	/// </summary>
	private void SetViewPositions()
	{
		grid.HeightRequest = (int)(deviceHeight / deviceDensity);
		image.HeightRequest = (int)(deviceHeight / deviceDensity);

		grid.TranslationY = (int)(grid.HeightRequest - 40);
		labelHello.TranslationY =(-(int)(grid.HeightRequest * 0.39));

        labelHello.Opacity = 0;
		signInRectangle.Opacity = 0;
		signUpRectangle.Opacity = 0;
	}

	/// <summary>
	/// Animations start without being awaited, so they run together; the targets are absolute
	/// offsets, so repeated swipes land in the same place.
	/// </summary>
	private void OnSwipedUp(object sender, SwipedEventArgs e)
	{
		Translate(0, ((int)(grid.HeightRequest * 0.39)), grid, Constants.LongDuration);
		Translate(0, -((int)(image.HeightRequest * 0.47)), image, Constants.LongDuration);

        Fade(1, signInRectangle, 1000);
        Fade(1, signUpRectangle, 1000);

        Fade(0, labelArrow, 1000);
        Fade(1, labelHello, 1000);
        Fade(0, labelSwap, 1000);
    }

	private void OnSwipedDown(object sender, SwipedEventArgs e)
	{
		Translate(0, (int)(grid.HeightRequest - 40), grid, Constants.LongDuration);

        Fade(0, signInRectangle, 1000);
        Fade(0, signUpRectangle, 1000);

        Fade(1, labelArrow, 1000);
        Fade(0, labelHello, 1000);
        Fade(1, labelSwap, 1000);

        Translate(0, 0, image, Constants.LongDuration);
    }

	private void Translate(double x, double y, VisualElement view, uint translateLength = 1500)
	{
		view.TranslateTo(x, y, translateLength, Easing.SinInOut);
	}

	private void Fade(double opacity, VisualElement view, uint fadeLength = 1000)
	{
		view.FadeTo(opacity, fadeLength, Easing.SinInOut);
	}

	/// <summary>
	/// Runs on every appearance, so text typed on an earlier visit is gone.
	/// </summary>
	protected override void OnAppearing()
	{
		base.OnAppearing();

		SignInPhoneEntry.Text = string.Empty;
        SignInPasswordEntry.Text = string.Empty;
		SignUpPhoneEntry.Text = string.Empty;
		SignUpPasswordEntry.Text = string.Empty;
		SignUpConfPasswordEntry.Text = string.Empty;
    }
}
