/*
 * Builds the XAML page, then binds a view model from the app's service container.
 */
using WeltaTra.ViewModels;


namespace WeltaTra.Views;

public partial class SharhDetailsPage : ContentPage
{
	public SharhDetailsPage()
	{
		InitializeComponent();

		BindingContext=Application.Current?.Handler?.MauiContext?.Services
			.GetService<SharhDetailsViewModel>();
	}
}
