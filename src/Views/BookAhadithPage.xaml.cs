/*
 * Page code-behind that takes its binding context from the app's registered services when it is
 * constructed.
 */
using WeltaTra.ViewModels;

namespace WeltaTra.Views;

public partial class BookAhadithPage : ContentPage
{
    public BookAhadithPage()
	{
		InitializeComponent();
		// If any link in this chain is null, BindingContext is set to null.
		BindingContext = Application.Current?.Handler?.MauiContext?.Services?.GetService<BookAhadithPageViewModel>();
	}

    private void SetHtmlTextType() {
        foreach(var hadith in MyCollectionView.ItemsSource.Cast<Dtos.HadithDto>()) {
            MyCollectionView.ItemTemplate.SetValue(Label.TextTypeProperty, TextType.Html);
        }
    }
}
