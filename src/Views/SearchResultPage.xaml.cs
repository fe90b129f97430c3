/*
 * Builds the page and binds it to a view model fetched from the app's services.
 */
using WeltaTra.ViewModels;

namespace WeltaTra.Views;

public partial class SearchResultPage : ContentPage
{
	public SearchResultPage()
	{
		InitializeComponent();
		// If any link here is missing, or the view model isn't registered, BindingContext is null.
		BindingContext = Microsoft.Maui.Controls.Application.Current?.Handler?.MauiContext?.Services.GetService<SearchResultViewModel>();
    }
}
