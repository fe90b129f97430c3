/*
 * Makes the app's Shell, with MainPage as its single root item and the other pages registered as
 * routes pushed over it by name. Once the Shell gets a parent, it asks the navigation service to
 * initialize.
 */
using WeltaTra.Services;

namespace WeltaTra.Views;

public class HomeShell : Shell
{
    private readonly INavigationService _navigationService;

    public HomeShell(INavigationService navigationService)
    {
        _navigationService = navigationService;

        Items.Add(new ShellContent { Route = nameof(MainPage), ContentTemplate = new DataTemplate(typeof(MainPage)) });

        // Each route is the page type's name, so navigating to nameof(BooksPage) opens a
        // BooksPage.
        foreach (var page in new[]
        {
            typeof(BooksPage), typeof(SubCatPage), typeof(BookChaptersPage), typeof(AboutBookPage), typeof(BookBabsPage),
            typeof(BookAhadithPage), typeof(HadithTranslationsPage), typeof(TakhregPage), typeof(AnotherShorohPage),
            typeof(SharhDetailsPage), typeof(SearchPage), typeof(SearchResultPage), typeof(TaragemPage), typeof(WebViewPage),
            typeof(AboutUsPage)
        })
            Routing.RegisterRoute(page.Name, page);
    }

    protected override async void OnParentSet()
    {
        base.OnParentSet();

        // Runs on each attach, but not on detach, when Parent is set to null.
        if (Parent is not null)
            await _navigationService.InitializeAsync();
    }
}
