/*
 * A bindable theme entry holding a display name, description and four colors, whose SetTheme
 * command marks it selected, applies the theme through ThemeManager, saves it in
 * SettingsApp.App_Theme and then waits half a second.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using galnoVo.Maui.AppSource.SettingsStorage;

namespace galnoVo.Maui.AppSource.Models;

public partial class ThemesModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    private bool _isSelected;
    private string _flag;

    public string SystemName { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Color Color1 { get; set; }
    public Color Color2 { get; set; }
    public Color Color3 { get; set; }
    public Color Color4 { get; set; }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            // Raises PropertyChanged, for Flag too, only on a real change, so choosing an already
            // selected theme notifies nothing.
            if (_isSelected != value)
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                OnPropertyChanged(nameof(Flag));
            }
        }
    }

    public string Flag
    {
        // The displayed text comes from IsSelected alone: true gives "APPLIED", false gives
        // "APPLY".
        get => IsSelected ? "APPLIED" : "APPLY";
        set
        {
            if (_flag != value)
            {
                _flag = value;
                OnPropertyChanged(nameof(Flag));
            }
        }
    }

    /// <summary>
    /// The toolkit generates a SetThemeCommand property from this method for binding.
    /// </summary>
    [RelayCommand]
    public async Task SetTheme(object obj)
    {
        // Only this entry is marked selected here.
        IsSelected = true;
        // The argument's ToString() is the theme key for applying and for saving, so a null
        // argument throws.
        ThemeManager.SetTheme(obj.ToString());
        SettingsApp.App_Theme = obj.ToString();
        await Task.Delay(500);
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
