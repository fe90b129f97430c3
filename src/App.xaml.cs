/*
 * Loads the XAML resources, then shows a HomeShell built on the injected navigation service.
 */
using WeltaTra.Services;
using WeltaTra.Views;

namespace WeltaTra;

public partial class App : Application
{
    public App(INavigationService navigationService)
    {
        InitializeComponent();

        MainPage = new HomeShell(navigationService);
    }
}
