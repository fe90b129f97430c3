/*
 * Builds the dependency container the app runs from: the App, the toolkit, one network provider
 * and one navigation service shared everywhere, and a new view model or page on each request. App
 * and each page a Shell route opens are resolved from it, so what their constructors take has to
 * be registered here.
 */
using CommunityToolkit.Maui;
using WeltaTra.NetworkLayer.Providers;
using WeltaTra.Services;
using WeltaTra.ViewModels;
using WeltaTra.Views;

namespace WeltaTra;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        // UseMauiApp registers App as the IApplication; registration order does not matter, since
        // nothing is resolved until after Build.
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit();

        // Singletons, so every consumer shares one network provider, and App's HomeShell uses the
        // same navigation service as the rest of the app.
        builder.Services.AddSingleton<INetworkProvider, NetworkProvider>();
        builder.Services.AddSingleton<INavigationService, MauiNavigationService>();

        // Transient: each resolve gives a new view model, so no state carries over from one
        // resolved instance to the next.
        builder.Services.AddTransient<MainViewModel>();
        builder.Services.AddTransient<SubCatPageViewModel>();
        builder.Services.AddTransient<BooksViewModel>();
        builder.Services.AddTransient<BookChaptersPageViewModel>();
        builder.Services.AddTransient<AboutBookViewModel>();
        builder.Services.AddTransient<BookBabsPageViewModel>();
        builder.Services.AddTransient<BookAhadithPageViewModel>();
        builder.Services.AddTransient<HadithTranslationsViewModel>();
        builder.Services.AddTransient<TakhregViewModel>();
        builder.Services.AddTransient<AnotherShorohViewModel>();
        builder.Services.AddTransient<SharhDetailsViewModel>();
        builder.Services.AddTransient<SearchPageViewModel>();
        builder.Services.AddTransient<SearchResultViewModel>();
        builder.Services.AddTransient<TaragemViewModel>();
        builder.Services.AddTransient<WebViewViewModel>();
        builder.Services.AddTransient<AboutUsViewModel>();

        // Also transient; these 16 types cover the 15 routes HomeShell registers plus its root
        // MainPage.
        builder.Services.AddTransient<MainPage>();
        builder.Services.AddTransient<SubCatPage>();
        builder.Services.AddTransient<BooksPage>();
        builder.Services.AddTransient<BookChaptersPage>();
        builder.Services.AddTransient<AboutBookPage>();
        builder.Services.AddTransient<BookBabsPage>();
        builder.Services.AddTransient<BookAhadithPage>();
        builder.Services.AddTransient<HadithTranslationsPage>();
        builder.Services.AddTransient<TakhregPage>();
        builder.Services.AddTransient<AnotherShorohPage>();
        builder.Services.AddTransient<SharhDetailsPage>();
        builder.Services.AddTransient<SearchPage>();
        builder.Services.AddTransient<SearchResultPage>();
        builder.Services.AddTransient<TaragemPage>();
        builder.Services.AddTransient<WebViewPage>();
        builder.Services.AddTransient<AboutUsPage>();

        return builder.Build();
    }
}
