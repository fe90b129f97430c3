// Stand-in for the device APIs of Microsoft.Maui.Essentials (its net10.0 build does no device work): a connected network,
// granted permissions, preferences in memory, app folders under the temp folder, a picker and camera that hand back a file,
// and share requests and the settings screen recorded and printed.
namespace Microsoft.Maui.ApplicationModel
{
    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted, Limited }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            // What the stand-in device answers; a test may refuse it.
            public static PermissionStatus Status { get; set; } = PermissionStatus.Granted;

            public Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(Status);
            public Task<PermissionStatus> RequestAsync() => Task.FromResult(Status);
        }

        public class PostNotifications : BasePermission { }
    }

    public static class MainThread
    {
        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => funcTask();
    }

    public class AppInfo
    {
        public static AppInfo Current { get; } = new();

        public int SettingsShown { get; private set; }

        public void ShowSettingsUI()
        {
            SettingsShown++;
            Console.WriteLine("[settings] the app's settings screen");
        }
    }
}

namespace Microsoft.Maui.ApplicationModel.DataTransfer
{
    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static List<ShareTextRequest> Requests { get; } = new();

        public static Task RequestAsync(ShareTextRequest request)
        {
            Requests.Add(request);
            Console.WriteLine($"[share] {request.Title}: {request.Text}");
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.Maui.Storage
{
    public static class FileSystem
    {
        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "WeltaTra", "cache")).FullName;
        public static string AppDataDirectory => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "WeltaTra", "data")).FullName;
    }

    public class Preferences
    {
        readonly Dictionary<string, object> values = new();

        public static Preferences Default { get; } = new();

        public T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var value) ? (T)value : defaultValue;
        public void Set<T>(string key, T value) => values[key] = value;
    }

    public class FileResult(string fullPath)
    {
        public string FullPath { get; } = fullPath;
        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }
}

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        // What the stand-in device answers; a test may cut it.
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }
}

namespace Microsoft.Maui.Media
{
    using Microsoft.Maui.Storage;

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    // Hands back a blank photo file written in the cache folder.
    public class MediaPicker
    {
        public static MediaPicker Default { get; } = new();

        public bool IsCaptureSupported => true;

        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Photo("picked.jpg");
        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Photo("captured.jpg");

        static Task<FileResult> Photo(string name)
        {
            var path = Path.Combine(FileSystem.CacheDirectory, name);
            File.WriteAllBytes(path, new byte[64]);
            return Task.FromResult(new FileResult(path));
        }
    }
}
