/*
 * A MAUI resource dictionary whose entries come from its paired XAML markup.
 */
using Microsoft.Maui.Controls.Xaml;


namespace galnoVo.Maui.AppSource.Themes
{
    public partial class BlackSun : Microsoft.Maui.Controls.ResourceDictionary
    {

        public BlackSun()
        {
            // Without this call the dictionary would hold none of its XAML resources.
            InitializeComponent();
        }
    }
}
