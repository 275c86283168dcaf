/*
 * Sets Url to the web page for the requested document, privacy policy or user agreement; any other
 * PolicyMode value leaves Url null.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galnoVo.Framework.UI;

namespace galnoVo.Maui.AppSource.ViewModels;

public partial class PolicyViewModel : ObservableObject
{
    [ObservableProperty] private string _url;

    public PolicyViewModel(PolicyMode policyMode)
    {
        switch (policyMode)
        {
            case PolicyMode.Policy_Privacy:
                Url = "https://www.housing-portal.example/info/org/politics.htm";
                break;
            case PolicyMode.User_Aggreement:
                Url = "https://www.housing-portal.example/info/org/agreement.htm";
                break;
        }
    }
}
