/*
 * Builds the list of selectable colour themes and applies the one the user picks. The constructor
 * sets the translated title and builds the list, marking the theme whose SystemName equals the
 * stored SettingsApp.App_Theme. SetTheme marks the picked theme and relabels every entry. It then
 * passes the SystemName to ThemeManager and rebuilds the list, so the final selection comes from
 * the rebuild.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Maui.AppSource.ViewModels.Base;
using galnoVo.Maui.Resources.Translations;

namespace galnoVo.Maui.AppSource.ViewModels
{
    public partial class ThemesViewModel : AppViewModelBase, INotifyPropertyChanged
    {
        [ObservableProperty]
        ObservableCollection<ThemesModel> themes;

        /// <summary>
        /// RelayCommand generates SetThemeCommand for binding; the parameter arrives as the tapped
        /// item.
        /// </summary>
        [RelayCommand]
        [Obsolete]
        async Task SetTheme(object obj)
        {
            // The parameter must be a ThemesModel, normally an element of Themes, because the loop
            // compares by reference and SystemName is read at the end.
            var theme = obj as ThemesModel;

            foreach (var item in Themes)
            {
                // Only the exact tapped instance becomes selected with the upper-cased
                // "ButtonApplied" text; every other item is cleared and shows "ButtonApply".
                if (item != theme)
                {
                    item.IsSelected = false;
                    item.Flag = LocalizationResourceManager.Translate("ButtonApply").ToUpper();
                }
                else
                {
                    theme.IsSelected = true;
                    theme.Flag = LocalizationResourceManager.Translate("ButtonApplied").ToUpper();
                }
            }

            ThemeManager.SetTheme(theme.SystemName);
            // The rebuild replaces every item with new instances, dropping the flags just set; the
            // rebuilt list marks whichever theme SettingsApp.App_Theme then names.
            LoadingThemesList();

            await Task.Delay(1);
        }

        public ThemesViewModel(IRestService appRestService) : base(appRestService)
        {
            Title = LocalizationResourceManager.Translate("TitlePickTheme").ToUpper();
            LoadingThemesList();
        }

        private void LoadingThemesList()
        {
            // Five themes, each with four colours parsed from hex strings and translated name and
            // description keys. SystemName is the value matched against the stored setting and
            // passed to ThemeManager.
            Themes = new ObservableCollection<ThemesModel>()
            {
                new ThemesModel()
                {
                    SystemName = "Deep",
                    Name = LocalizationResourceManager.Translate("ThemeDeep"),
                    Description = LocalizationResourceManager.Translate("ThemeDeepDesc"),
                    Color1 = Color.FromRgba("#659AEA"),
                    Color2 = Color.FromRgba("#38CFE2"),
                    Color3 = Color.FromRgba("#36374B"),
                    Color4 = Color.FromRgba("#C8C8D4"),
                },
                    new ThemesModel()
                {
                    SystemName = "Blackboard",
                    Name = LocalizationResourceManager.Translate("ThemeBlackboard"),
                    Description = LocalizationResourceManager.Translate("ThemeBlackboardDesc"),
                    Color1 = Color.FromRgba("#8195BA"),
                    Color2 = Color.FromRgba("#A7A7A7"),
                    Color3 = Color.FromRgba("#36374B"),
                    Color4 = Color.FromRgba("#E8E8F4"),
                },
                    new ThemesModel()
                {
                    SystemName = "BlackSun",
                    Name = LocalizationResourceManager.Translate("ThemeBlackSun"),
                    Description = LocalizationResourceManager.Translate("ThemeBlackSunDesc"),
                    Color1 = Color.FromRgba("#E76744"),
                    Color2 = Color.FromRgba("#3E5275"),
                    Color3 = Color.FromRgba("#24272E"),
                    Color4 = Color.FromRgba("#CDD4E7"),
                },
                    new ThemesModel()
                {
                    SystemName = "Haze",
                    Name = LocalizationResourceManager.Translate("ThemeHaze"),
                    Description = LocalizationResourceManager.Translate("ThemeHazeDesc"),
                    Color1 = Color.FromRgba("#85AF4B"),
                    Color2 = Color.FromRgba("#F2B342"),
                    Color3 = Color.FromRgba("#FFFFFF"),
                    Color4 = Color.FromRgba("#4D5667"),
                },
                new ThemesModel()
                {
                    SystemName = "CabernetLight",
                    Name = LocalizationResourceManager.Translate("ThemeCabernet"),
                    Description = LocalizationResourceManager.Translate("ThemeCabernetDesc"),
                    Color1 = Color.FromRgba("#C51C5D"),
                    Color2 = Color.FromRgba("#670329"),
                    Color3 = Color.FromRgba("#FFFFFF"),
                    Color4 = Color.FromRgba("#4C4A4B"),
                },
            };
            // FirstOrDefault takes the first theme whose SystemName equals the stored setting. If
            // the setting names no theme, nothing is marked selected.
            var themeSelected = Themes.Where(x=>x.SystemName == SettingsApp.App_Theme).FirstOrDefault();
            if (themeSelected!=null)
            {
                themeSelected.IsSelected = true;
            }
        }
    }
}
