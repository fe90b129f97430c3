/*
 * Drives the app's view models through their commands and checks what the user would see. This
 * covers search paging and filtering by book, the narrator list, the About page video, sharing,
 * switching language, local notifications, photos, back navigation and toasts. Each test starts
 * from `Start()`. Shown pages, table rows and alerts are read through the `AppHost` helpers. Where
 * a test turns off the network or notification permission, it restores it in `finally`, so that
 * the shared app state stays usable for the next test.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Plugin.LocalNotification;
using RGPopup.Maui.Services;
using WeltaTra.Cashing;
using WeltaTra.NetworkLayer.URIs;
using WeltaTra.Resources.Strings;
using WeltaTra.Services.LocalizationService;
using WeltaTra.ViewModels;
using WeltaTra.Views;
using WeltaTra.Views.Popups;
using Xunit;
using static WeltaTra.Tests.AppHost;

namespace WeltaTra.Tests;

[Collection("app")]
public class ToolsTests
{
    /// <summary>
    /// This is true when any open `ToastPopup` carries exactly this message. Older toasts still on
    /// the stack count too.
    /// </summary>
    static bool Toasted(string message) => PopupNavigation.Instance.PopupStack.OfType<ToastPopup>().Any(toast => toast.Message == message);

    [Fact]
    public async Task SearchFindsHadithsPageByPageAndWithinAChosenBook()
    {
        var home = Start();
        await home.GoToSearchPageCommand.ExecuteAsync(null);
        var search = await Shown<SearchPageViewModel>();

        // An empty query must not search. It only shows the toast asking for search text.
        search.SearchTxt = "";
        await search.SearchCommand.ExecuteAsync(null);
        Assert.True(Toasted("اكتب جزء من الحديث المواد البحث عنه"));

        // Expected ids are every hadith whose `Plain` text contains the query, in table order. The
        // first page is checked against the first 10 of them.
        var matching = Table("hadiths").Where(hadith => Plain((string)hadith["matn"]).Contains("رسول الله")).Select(hadith => (int)hadith["id"]).ToList();
        search.SearchTxt = "رسول الله";
        await search.SearchCommand.ExecuteAsync(null);
        Assert.Equal(matching.Take(10), search.Ahadith.Select(hadith => hadith._hadithNewOrg.id));
        Assert.All(search.Ahadith, hadith => Assert.NotNull(hadith._cat.name + hadith._chapter.name + hadith._bab.name));

        // The next page is requested while that endpoint is unavailable. This must raise an alert
        // and leave `IsBusy` false, so later commands are not blocked.
        var alerts = await AlertsWithout(nameof(EndpointsUri.SearchAhadithTxtURI), () => search.SearchNextPageCommand.ExecuteAsync(null));
        Assert.Contains("[alert]", alerts);
        Assert.False(search.IsBusy);
        await search.SearchNextPageCommand.ExecuteAsync(null);
        await search.SearchNextPageCommand.ExecuteAsync(null);
        // After the two further pages, the list must equal every match in order. If the failed
        // call had skipped a page or added entries, ids would be missing or repeated.
        Assert.Equal(matching, search.Ahadith.Select(hadith => hadith._hadithNewOrg.id));

        // `AllBooksList` fills in asynchronously, so the test waits for it before picking a book.
        await Until(() => search.AllBooksList != null);
        await search.SelectBookCommand.ExecuteAsync(search.AllBooksList.Single(book => book.id == 31));
        search.SearchTxt = "الإيمان";
        await search.SearchCommand.ExecuteAsync(null);
        // Book id 31 is compared with `cat_id` 31. The whole result list is expected after one
        // search, not just a first page of 10.
        var inMuslim = Table("hadiths").Where(hadith => (int)hadith["cat_id"] == 31 && Plain((string)hadith["matn"]).Contains("الإيمان"));
        Assert.Equal(inMuslim.Select(hadith => (int)hadith["id"]), search.Ahadith.Select(hadith => hadith._hadithNewOrg.id));
    }

    [Fact]
    public async Task NarratorsByLetterAndTheirDetailsLink()
    {
        var home = Start();
        await home.GoToTaragemPageCommand.ExecuteAsync(null);
        var taragem = await Shown<TaragemViewModel>();

        await taragem.GetTaragemWithCharCommand.ExecuteAsync("م");
        var expected = Table("narrators").Where(narrator => ((string)narrator["name"]).StartsWith("م")).ToList();
        Assert.Equal(expected.Select(narrator => (string)narrator["name"]), taragem.TaragemList.Select(narrator => narrator.name));
        var alerts = await AlertsWithout(nameof(EndpointsUri.GetTaragemURI), () => taragem.GetTaragemWithCharCommand.ExecuteAsync("ع"));
        Assert.Contains("[alert]", alerts);
        Assert.False(taragem.IsBusy);

        await taragem.ViewDetailsCommand.ExecuteAsync(taragem.TaragemList[0]);
        var details = await Shown<WebViewViewModel>();
        // The details link is built from the first narrator's `site_id`.
        Assert.Equal($"https://content-site.example/show.php?show=show_tragem&id={expected[0]["site_id"]}", details.Link);
    }

    [Fact]
    public async Task AboutUsRunsItsLoadingAndLeavingStopsTheVideo()
    {
        var home = Start();
        await home.GoToAboutUsCommand.ExecuteAsync(null);
        var page = Assert.IsType<AboutUsPage>(Shell.Current.CurrentPage);
        var about = (AboutUsViewModel)page.BindingContext;
        // The page's loading command has already completed successfully by the time navigation
        // returns.
        Assert.True(about.LoadingCommand.ExecutionTask.IsCompletedSuccessfully);
        var video = Field<MediaElement>(page, "mediaElement");
        Assert.Equal(MediaElementState.Playing, video.CurrentState);

        await about.BaseBackCommand.ExecuteAsync(null);
        // Going back must stop the video and not leave it playing in the background, then return
        // to `MainPage`.
        Assert.Equal(MediaElementState.Stopped, video.CurrentState);
        Assert.IsType<MainPage>(Shell.Current.CurrentPage);
    }

    [Fact]
    public async Task SharingAHadithCarriesTheTextThePageShows()
    {
        var home = Start();
        // The route is opened directly, with no search before it. The label must still show the
        // opening hadith's text.
        await home.NavigationService.NavigateToAsync("SearchResultPage");
        var page = Assert.IsType<SearchResultPage>(Shell.Current.CurrentPage);
        var text = Field<Label>(page, "lblhadeeth").Text;
        Assert.Contains("بَدْءُ الوَحْيِ", text);

        await ((SearchResultViewModel)page.BindingContext).ShareTextCommand.ExecuteAsync(text);
        Assert.Equal(text, Share.Requests.Last().Text);
    }

    [Fact]
    public async Task SwitchingLanguageChangesCultureDirectionAndStrings()
    {
        var home = Start();
        var shell = Shell.Current;
        await home.ContinueWithSpesificLanguageCommand.ExecuteAsync("en");
        // Choosing a language replaces the main page with a new `HomeShell` instance. It also
        // saves the choice in `ApplicationProperties.Language`.
        Assert.NotSame(shell, Assert.IsType<HomeShell>(Application.Current.MainPage));
        Assert.Equal("en", ApplicationProperties.Language);
        Assert.Equal(FlowDirection.LeftToRight, home.AppFlowDirection);
        Assert.Equal("Hello from .NET MAUI!", AppResources.HelloMessage);

        await home.ContinueWithSpesificLanguageCommand.ExecuteAsync("ar");
        Assert.Equal(FlowDirection.RightToLeft, home.AppFlowDirection);
        Assert.Equal("مرحبا من .NET MAUI!", AppResources.HelloMessage);

        // The loading command of the rebuilt main page is awaited before the statistics are read,
        // so `GetStatistics` is not checked too early.
        await ((MainViewModel)Shell.Current.CurrentPage.BindingContext).LoadingCommand.ExecutionTask;
        Assert.NotNull(SingletonLockups.CurrentInstance.GetStatistics());
        LocalizationResourceManager.IsEnglish = true;
        Assert.Equal("en-US", LocalizationResourceManager.CulturInfo.Name);
        Assert.Equal("Hello from .NET MAUI!", LocalizationResourceManager.GetValueUsingResourceManager("HelloMessage"));
        // Setting `IsEnglish` switches the culture to en-US. The test also expects the cached
        // statistics to be cleared.
        Assert.Null(SingletonLockups.CurrentInstance.GetStatistics());

        LocalizationResourceManager.IsEnglish = false;
        Assert.Equal("ar-SA", LocalizationResourceManager.CulturInfo.Name);
        Assert.Equal("مرحبا من .NET MAUI!", LocalizationResourceManager.GetValueUsingResourceManager("HelloMessage"));
    }

    [Fact]
    public async Task LocalNotificationNeedsTheConnectionAndThePermission()
    {
        var home = Start();
        // The starting count lets the last assertion show that only the first push, out of three,
        // produced a notification.
        var shown = LocalNotificationCenter.Current.Shown.Count;
        await home.PushLocalNotificationCommand.ExecuteAsync(null);
        Assert.Equal("Hadith Local Notification", LocalNotificationCenter.Current.Shown.Last().Title);

        var settings = AppInfo.Current.SettingsShown;
        Permissions.BasePermission.Status = PermissionStatus.Denied;
        try
        {
            await home.PushLocalNotificationCommand.ExecuteAsync(null);
        }
        finally
        {
            Permissions.BasePermission.Status = PermissionStatus.Granted;
        }
        // With permission denied, the app settings must open exactly once and a toast must explain
        // what to do. No notification is shown.
        Assert.Equal(settings + 1, AppInfo.Current.SettingsShown);
        Assert.True(Toasted("Kindly enable notifications for WeltaTra from app info"));

        Connectivity.NetworkAccess = NetworkAccess.None;
        try
        {
            await home.PushLocalNotificationCommand.ExecuteAsync(null);
        }
        finally
        {
            Connectivity.NetworkAccess = NetworkAccess.Internet;
        }
        Assert.True(Toasted("No Internet"));
        // No connection gives the "No Internet" toast and no notification. So the total is the
        // starting count plus 1, the one from the first push.
        Assert.Equal(shown + 1, LocalNotificationCenter.Current.Shown.Count);
    }

    [Fact]
    public async Task PhotosFromTheGalleryAndTheCameraAreKeptByPath()
    {
        var home = Start();
        await home.PickPhotoCommand.ExecuteAsync(null);
        await home.TakePhotoCommand.ExecuteAsync(null);
        // Both commands store file paths, and the files must exist on disk at those paths.
        Assert.True(File.Exists(home.ImageFromGallery));
        Assert.True(File.Exists(home.ImageFromCamera));
    }

    [Fact]
    public async Task BackReturnsToThePreviousPageAndTheMenuOpens()
    {
        var home = Start();
        await home.GoToTaragemPageCommand.ExecuteAsync(null);
        var taragem = await Shown<TaragemViewModel>();
        await taragem.BaseBackCommand.ExecuteAsync(null);
        Assert.IsType<MainPage>(Shell.Current.CurrentPage);

        // This is a plain synchronous command, so `Execute` is used here instead of
        // `ExecuteAsync`.
        home.FlipFlyoutPresentedCommand.Execute(null);
        Assert.True(Shell.Current.FlyoutIsPresented);
    }

    [Fact]
    public async Task ToastShowsItsMessageThenHidesItself()
    {
        var home = Start();
        Connectivity.NetworkAccess = NetworkAccess.None;
        try
        {
            // The check must return false and push a toast, which is read from the popup stack
            // below.
            Assert.False(await home.CheckInternetConnection());
        }
        finally
        {
            Connectivity.NetworkAccess = NetworkAccess.Internet;
        }
        var toast = PopupNavigation.Instance.PopupStack.OfType<ToastPopup>().Last();
        Assert.Equal("No Internet", toast.Message);
        // The toast follows the app's right-to-left direction.
        Assert.Equal(FlowDirection.RightToLeft, toast.FlowDirection);

        // After 3.5 seconds the toast must still be shown. `Until` then waits for it to remove
        // itself from the stack.
        await Task.Delay(3500);
        Assert.Contains(toast, PopupNavigation.Instance.PopupStack);
        await Until(() => !PopupNavigation.Instance.PopupStack.Contains(toast));
    }
}
