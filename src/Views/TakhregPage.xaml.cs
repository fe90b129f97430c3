/*
 * Page whose bindings use a TakhregViewModel fetched from the app's service container.
 */
namespace WeltaTra.Views;

using WeltaTra.ViewModels;

public partial class TakhregPage : ContentPage
{
    public TakhregPage()
    {
        InitializeComponent();
        // Leaves BindingContext null rather than throwing if any link is missing.
        BindingContext = Application.Current?.Handler?.MauiContext?.Services.GetService<TakhregViewModel>();
    }
}
