/*
 * Builds the page's XAML view and binds it to a view model resolved from the app's services.
 */
using WeltaTra.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace WeltaTra.Views;

public partial class HadithTranslationsPage : ContentPage
{
	public HadithTranslationsPage()
	{
		InitializeComponent();
		// Any missing link in this chain, or an unregistered view model, leaves the binding
		// context null.
		BindingContext = Application.Current?.Handler?.MauiContext?.Services?.GetService<HadithTranslationsViewModel>();
	}
}
