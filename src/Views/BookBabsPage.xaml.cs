/*
 * Builds the page UI and binds it to a view model from the app's services.
 */
using WeltaTra.ViewModels;

namespace WeltaTra.Views;

public partial class BookBabsPage : ContentPage
{
	public BookBabsPage()
	{
		InitializeComponent();
		// Any missing link in this chain, or an unregistered view model, leaves BindingContext
		// null.
		BindingContext = Application.Current?.Handler?.MauiContext?.Services?.GetService<BookBabsPageViewModel>();
	}
}
