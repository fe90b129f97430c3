/*
 * Page that loads its XAML, then binds to a view model from the service container.
 */
using WeltaTra.ViewModels;

namespace WeltaTra.Views;

public partial class AboutBookPage : ContentPage
{
    public AboutBookPage()
    {
        InitializeComponent();
        // Any null link here, or an unregistered view model, leaves BindingContext null.
        BindingContext = Application.Current?.Handler?.MauiContext?.Services?.GetService<AboutBookViewModel>();
    }
}
