/*
 * Loads the XAML layout, then binds a BooksViewModel taken from the app's services.
 */
namespace WeltaTra.Views;

public partial class BooksPage : ContentPage
{
	public BooksPage()
	{
		InitializeComponent();
        // Stays null if any link in the chain or the registration is missing.
        BindingContext = Application.Current?.Handler?.MauiContext?.Services.GetService<ViewModels.BooksViewModel>();
	}
}
