/*
 * Checks the hadith data store end to end. It first deletes the local data file, downloads it,
 * checks the download and parse progress reports, and compares one book's records with the rows
 * from `Table`. Next, the test activity parses the saved file through the shared
 * `TestStore.DownloaderOfStore`. Last, it runs a download with the network turned off and expects
 * an error.
 */
using Android;
using Microsoft.Maui.Networking;
using WeltaTra.Foldering;
using WeltaTra.Stores;
using WeltaTra.Stores.making_request;
using Xunit;
using static WeltaTra.Tests.AppHost;

namespace WeltaTra.Tests;

/// <summary>
/// Tests in the "app" collection do not run in parallel. This matters because they change shared
/// static state such as `Connectivity.NetworkAccess`.
/// </summary>
[Collection("app")]
public class OfflineStoreTests
{
    [Fact]
    public async Task StoreDownloadsAndParsesTheDataAndAnswersABooksRecords()
    {
        var path = BackOfFoldering.HadithDataLocalPath();
        File.Delete(path);
        var downloader = new StoreDownloader();
        var loaded = new List<(int AfterProgress, int Total, int BeforeProgress)>();
        var parsed = new List<int>();
        downloader.OnLoadAndAccessing += progress => loaded.Add(progress);
        downloader.OnSlide += progress => parsed.Add(progress.AfterProgress);

        await downloader.CheckingAndDownloading(toDownload: true);
        var size = (int)new FileInfo(path).Length;
        // The last download report must show the whole file, with received bytes equal to the
        // total, and both equal to the saved file's length.
        Assert.Equal((size, size), (loaded.Last().AfterProgress, loaded.Last().Total));
        Assert.Equal(0, parsed.First());
        Assert.Equal(100, parsed.Last());
        var bukhari = Table("hadiths").Where(hadith => (int)hadith["cat_id"] == 33).Select(hadith => (string)hadith["matn"]);
        Assert.Equal(bukhari, new BookStore().WhereId(33).Select(record => record._hadithNewOrg.matn));

        // Android starts the test activity: it parses the saved file without downloading.
        var activity = new TestActivty();
        TestStore.DownloaderOfStore = new StoreDownloader();
        var done = new TaskCompletionSource();
        // The handler is attached before `PerformCreate`, so the report of 100 cannot be missed.
        // If it never arrives within 5 seconds, `WaitAsync` throws and the test fails.
        TestStore.DownloaderOfStore.OnSlide += progress => { if (progress.AfterProgress == 100) done.TrySetResult(); };
        activity.PerformCreate(null);
        await done.Task.WaitAsync(TimeSpan.FromSeconds(5));

        var error = false;
        downloader.Error += (_, _) => error = true;
        Connectivity.NetworkAccess = NetworkAccess.None;
        try
        {
            await downloader.CheckingAndDownloading(toDownload: true);
        }
        finally
        {
            // The network is restored in `finally` so that later tests in the collection see a
            // connection even if this download throws.
            Connectivity.NetworkAccess = NetworkAccess.Internet;
        }
        Assert.True(error);
        Assert.True(activity.IsFinishing);
    }
}
