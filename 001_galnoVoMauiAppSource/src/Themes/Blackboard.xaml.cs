/*
 * Resource dictionary whose contents come from its paired XAML markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace galnoVo.Maui.AppSource.Themes
{
    public partial class Blackboard : ResourceDictionary
    {
        public Blackboard()
        {
            // Without this call the dictionary holds no resources.
            InitializeComponent();
        }
    }
}
