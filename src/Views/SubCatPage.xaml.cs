/*
 * Same setup; binding context is null without a handler or registered view model.
 */
using WeltaTra.ViewModels;

namespace WeltaTra.Views;

public partial class SubCatPage : ContentPage
{
	public SubCatPage()
	{
		InitializeComponent();

		BindingContext = Application.Current?.Handler?.MauiContext?.Services.GetService<SubCatPageViewModel>();
	}
}
