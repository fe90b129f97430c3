/*
 * Builds the XAML-defined page, then binds it to a view model taken from the app's services.
 */
using WeltaTra.ViewModels;

namespace WeltaTra.Views;

public partial class TaragemPage : ContentPage
{
    public TaragemPage()
    {
        InitializeComponent();

        // Get BindingContext from DI
        BindingContext = Application.Current?.Handler?.MauiContext?.Services.GetService<TaragemViewModel>();
    }
}
