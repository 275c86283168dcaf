using galnoVo.Framework.Kernel;
using galnoVo.Framework.Services.Navigation;
using galnoVo.Framework.Services.Report;
using galnoVo.Framework.AppSource.Calculations;
using galnoVo.Framework.AppSource.Features.Prepay;
using galnoVo.Framework.AppSource.Responses;
using galnoVo.Framework.AppSource.ViewModels;
using galnoVo.Framework.Controls.Popups;
using Font = Microsoft.Maui.Font;
using galnoVo.Framework.AppSource.Features.Account;

namespace galnoVo.Maui.AppSource.Views.Popups;

public partial class PrepayPage : BasePopupPage
{


    public PrepayPage()
    {
        // InitializeComponent builds the XAML tree, so LvCalc, the radio buttons and both buttons
        // are null until it runs.
        InitializeComponent();
    }
    /// <summary>
    /// Accept and Reject both only close the popup here.
    /// </summary>
    void AcceptButton_Clicked(object sender, EventArgs e)
    {
        Close();
    }

    void RejectButton_Clicked(object sender, EventArgs e)
    {
        Close();
    }

}
