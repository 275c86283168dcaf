/*
 * Code-behind that loads a resource dictionary declared in XAML.
 */
namespace galnoVo.Maui.AppSource.Themes;

public partial class CabernetLight : ResourceDictionary
{
	public CabernetLight()
	{
		// Fills this dictionary with the entries declared in its XAML.
		InitializeComponent();
	}
}
