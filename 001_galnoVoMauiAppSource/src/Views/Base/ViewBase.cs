/*
 * Generic page base that, on its first appearance, resolves its view model from the service
 * helpers, binds it and wires navigation into it. It then raises ViewModelInitialized and passes
 * any constructor parameters to the view model's OnNavigatedTo.
 */
namespace galnoVo.Maui.AppSource.Views.Base;

public class ViewBase<TViewModel> : PageBase where TViewModel : ViewModels.Base.AppViewModelBase
{
    #region Properties
    protected TViewModel ViewModel { get; set; }
    #endregion

    #region Attributes

    /// <summary>
    /// Guards setup so it runs once per page instance; later appearances skip it, base.OnAppearing
    /// included.
    /// </summary>
    protected bool _isLoaded;
    protected object ViewModelParameters { get; set; }

    #endregion

    #region Events
    /// <summary>
    /// Raised after the view model is bound and wired, but before OnNavigatedTo runs.
    /// </summary>
    protected event EventHandler ViewModelInitialized;
    #endregion

    #region Constructors
    public ViewBase() : base()
    {

    }
    public ViewBase(object initParameters) : this()
    {
        ViewModelParameters = initParameters;
    }

    #endregion
    
    #region Protected Methods
    protected override void OnAppearing()
    {
        if (!_isLoaded)
        {
            base.OnAppearing();

            this.BindingContext = ViewModel = Helpers.ServiceHelpers.GetService<TViewModel>();

            ViewModel.NavigationService = Navigation;
            ViewModel.PageService = this;
            // Inform listeners that the viewmodel is initialized.
            ViewModelInitialized?.Invoke(this, new EventArgs());

            // Receives null when the parameterless constructor was used.
            ViewModel.OnNavigatedTo(ViewModelParameters);
            _isLoaded = true;
        }
    }
    #endregion

}
