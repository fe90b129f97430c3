/*
 * Creates the page and binds it to a WebViewViewModel from the app's service container, or to null
 * if none resolves.
 */
using WeltaTra.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace WeltaTra.Views;

public partial class WebViewPage : ContentPage
{
    public WebViewPage()
    {
        InitializeComponent();
       
        BindingContext = App.Current?.Handler?.MauiContext?.Services?.GetService<WebViewViewModel>();
    }

   
}
