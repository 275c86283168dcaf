/*
 * A resource dictionary whose entries are declared in its paired XAML file.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace galnoVo.Maui.AppSource.Themes;

public partial class Haze : ResourceDictionary
{
	/// <summary>
	/// InitializeComponent loads those XAML entries; without it the dictionary stays empty.
	/// </summary>
	public Haze() { InitializeComponent(); }
}
