using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.ViewModels;

namespace galnoVo.Maui;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();

        // The view models take the service in their constructors; pages and view models that
        // build themselves ask DependencyService for the same instance.
        var restService = new RestService();
        builder.Services.AddSingleton<IRestService>(restService);
        DependencyService.RegisterSingleton<IRestService>(restService);

        builder.Services.AddTransient<LoginViewModel>();
        builder.Services.AddTransient<MainViewModel>();
        builder.Services.AddTransient<AccountViewModel>();
        builder.Services.AddTransient<ThemesViewModel>();
        builder.Services.AddTransient<AddressesListViewModel>();

        return builder.Build();
    }
}
