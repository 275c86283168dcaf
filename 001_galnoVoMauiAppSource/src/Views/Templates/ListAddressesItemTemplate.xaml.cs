/*
 * Code-behind for a MAUI content view whose layout is defined in XAML.
 */
using Microsoft.Maui.Controls;
namespace galnoVo.Maui.AppSource.Views.Templates
{
    public partial class ListAddressesItemTemplate : ContentView
    {
        public ListAddressesItemTemplate()
        {
            // Loads the paired XAML markup; without it the view has no content.
            InitializeComponent();
        }
    }
}
