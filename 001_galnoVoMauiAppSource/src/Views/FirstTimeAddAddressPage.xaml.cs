/*
 * Shows a page whose button pushes a new AddAddressPage as a modal over it.
 */
using galnoVo.Maui.AppSource.Views.Base;

namespace galnoVo.Maui.AppSource.Views;

public partial class FirstTimeAddAddressPage : ContentPage
{
    public FirstTimeAddAddressPage()
    {
        InitializeComponent();
    }

    async void AddAddressButton_Clicked(object sender, EventArgs e)
    {
        // Each click builds a fresh page instance.
        await Navigation.PushModalAsync(new AddAddressPage());
    }
}
