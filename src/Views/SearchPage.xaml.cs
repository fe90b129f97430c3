/*
 * Code-behind for a search page that pulls its view model from the app's service container and
 * clears the search text, results and selected book each time the page is navigated to. Tap
 * handlers and the search button hide the keyboard, and the book list is shown or hidden by
 * toggling.
 */
namespace WeltaTra.Views;

using CommunityToolkit.Maui.Core.Platform;

public partial class SearchPage : ContentPage
{
	public SearchPage()
	{
		InitializeComponent();
		// Any null link in this chain leaves BindingContext null, and the reset in OnNavigatedTo
		// is then skipped.
		BindingContext = Application.Current?.Handler?.MauiContext?.Services?.GetService<ViewModels.SearchPageViewModel>();
	}

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        try
        {
            if (BindingContext is ViewModels.SearchPageViewModel viewModel)
            {
                viewModel.SearchTxt = null;
                viewModel.Ahadith = null;
                viewModel.SelectedBook = null;
            }

        }
        catch (Exception ex)
        {

        }
    }

    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        // The keyboard task is not awaited, so the book list hides straight away.
        SearchEntry.HideKeyboardAsync();
        CVBooks.IsVisible = false;
    }

    private void BooksFrameTabbed(object sender, TappedEventArgs e)
    {
        // Each tap flips visibility: hidden becomes shown, shown becomes hidden.
        if (CVBooks.IsVisible == false)
        {
            CVBooks.IsVisible = true;
        }
        else
        {
            CVBooks.IsVisible = false;
        }
    }

    private void SelectBookTabbed(object sender, TappedEventArgs e)
    {
        CVBooks.IsVisible = false;
    }

    private void TapGestureRecognizer_Tapped_1(object sender, TappedEventArgs e)
    {
        SearchEntry.HideKeyboardAsync();
    }

    private void SearchEntry_SearchButtonPressed(object sender, EventArgs e)
    {
        SearchEntry.HideKeyboardAsync();
    }
}
