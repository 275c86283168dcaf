/*
 * Defines a MAUI resource dictionary whose constructor loads its paired XAML resources.
 */
using Microsoft.Maui.Controls;

namespace galnoVo.Maui.AppSource.Themes
{
	public partial class Deep : ResourceDictionary
	{
		public Deep()
		{
			InitializeComponent();
		}
	}
}
