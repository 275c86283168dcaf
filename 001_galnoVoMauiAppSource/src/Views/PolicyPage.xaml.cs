/*
 * Displays a policy page whose XAML bindings read from a view model built for the requested mode.
 */
using galnoVo.Maui.AppSource.ViewModels;
using galnoVo.Framework.UI;

namespace galnoVo.Maui.AppSource.Views;

public partial class PolicyPage : ContentPage
{    
    public PolicyPage(PolicyMode policyMode)
    {        
        InitializeComponent();
        BindingContext = new PolicyViewModel(policyMode);
    }
}
