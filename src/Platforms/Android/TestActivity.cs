/*
 * Initializes the core app, then starts a store download check and a book lookup whose results are
 * discarded, before running the base activity setup; TestStore reuses one lazily created
 * downloader across calls.
 */
using Android.OS;
using WeltaTra.Stores;
using WeltaTra.Stores.making_request;
using WeltaTra.Views;

namespace Android
{
    public class TestActivty : MauiAppCompatActivity
    {
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            // The same flag goes to both Init and the downloader, so they agree on whether
            // downloading is allowed.
            bool allow_custom_downloader = false;
            WeltaTra.Core.App.Init(this, allow_custom_downloader: allow_custom_downloader);
            _ = TestStore.Do(allow_custom_downloader: allow_custom_downloader);
            _ = new BookStore().WhereId(id: 200);

            base.OnCreate(savedInstanceState);

        }
    }

    static class TestStore
    {
        public static StoreDownloader? DownloaderOfStore = null;

        public static async Task Do(bool allow_custom_downloader)
        {
            // Only the first call creates the downloader; later calls reuse the static instance.
            DownloaderOfStore ??= new StoreDownloader();

            await DownloaderOfStore
                    .CheckingAndDownloading(toDownload: allow_custom_downloader);
        }
    }
}
