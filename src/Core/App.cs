namespace WeltaTra.Core;

/// <summary>
/// The offline store's hold on the Android activity that started it, and on the device's connection.
/// </summary>
public static class App
{
    private static MauiAppCompatActivity _activity;

    public static bool HaveNetConnection => Connectivity.NetworkAccess == NetworkAccess.Internet;

    public static void Init(MauiAppCompatActivity activity, bool allow_custom_downloader)
    {
        _activity = activity;
    }

    public static void Exit() => _activity?.Finish();
}
