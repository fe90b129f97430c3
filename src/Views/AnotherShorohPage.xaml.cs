/*
 * Page for a hadith's other commentaries, bound to a view model from the app's services, else
 * null.
 */
using WeltaTra.ViewModels;

namespace WeltaTra.Views;

public partial class AnotherShorohPage : ContentPage
{
	public AnotherShorohPage()
	{
		InitializeComponent();

		BindingContext = Application.Current?.Handler?.MauiContext?.Services
			.GetService<AnotherShorohViewModel>();
	}
}
