/*
 * Binds the book chapters page to a view model resolved from the app's services.
 */
using WeltaTra.ViewModels;

namespace WeltaTra.Views;

public partial class BookChaptersPage : ContentPage
{
    public BookChaptersPage()
    {
        InitializeComponent();

        // If any link in this chain is null, BindingContext is set to null.
        BindingContext = Application.Current?.Handler?.MauiContext?.Services?.GetService<BookChaptersPageViewModel>();
    }
}
