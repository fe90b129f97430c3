// Stand-in for the MAUI plug-ins the app uses (CommunityToolkit.Maui, RGPopup.Maui, FFImageLoading.Maui, Plugin.LocalNotification):
// a popup stack, a media element that stops, and notification requests recorded and printed.
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Returns the builder unchanged; the toolkit's version registers its handlers and
        /// services.
        /// </summary>
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Core.Extensions
{
    public static class ObservableCollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items) => new(items);
    }
}

namespace CommunityToolkit.Maui.Core.Platform
{
    public static class KeyboardExtensions
    {
        /// <summary>
        /// Returns true at once; the toolkit's version hides the soft keyboard and returns whether
        /// it did.
        /// </summary>
        public static Task<bool> HideKeyboardAsync(this View view, CancellationToken token = default) => Task.FromResult(true);
    }
}

namespace CommunityToolkit.Maui.Converters
{
    // A resource that App.xaml names; the stand-in evaluates no XAML bindings.
    public class InvertedBoolConverter { }
}

namespace CommunityToolkit.Maui.Views
{
    public enum MediaElementState { None, Playing, Stopped }

    public class MediaElement : View
    {
        public MediaElementState CurrentState { get; private set; } = MediaElementState.Playing;

        public void Stop() => CurrentState = MediaElementState.Stopped;
    }
}

namespace RGPopup.Maui.Pages
{
    public class PopupPage : ContentPage { }
}

namespace RGPopup.Maui.Services
{
    using RGPopup.Maui.Pages;

    public class PopupNavigation
    {
        readonly List<PopupPage> popupStack = new();

        public static PopupNavigation Instance { get; } = new();

        public IReadOnlyList<PopupPage> PopupStack => popupStack.ToList();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (popupStack)
                popupStack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            lock (popupStack)
                popupStack.Remove(page);
            return Task.CompletedTask;
        }
    }
}

namespace FFImageLoading.Maui
{
    public class CachedImage : Image
    {
        public bool DownsampleToViewSize { get; set; }
    }
}

namespace Plugin.LocalNotification
{
    using Plugin.LocalNotification.AndroidOption;

    public class NotificationRequestSchedule
    {
        public DateTime? NotifyTime { get; set; }
    }

    public class NotificationRequest
    {
        public int NotificationId { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Description { get; set; }
        public int BadgeNumber { get; set; }
        public AndroidOptions Android { get; set; }
        public NotificationRequestSchedule Schedule { get; set; }
    }

    public class LocalNotificationCenter
    {
        public static LocalNotificationCenter Current { get; } = new();

        public List<NotificationRequest> Shown { get; } = new();

        /// <summary>
        /// Prints and records at once, ignoring Schedule; the plugin posts a system notification,
        /// delayed to NotifyTime when a schedule is set.
        /// </summary>
        public Task<bool> Show(NotificationRequest request)
        {
            Shown.Add(request);
            Console.WriteLine($"[notification] {request.Title}: {request.Description}");
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.LocalNotification.AndroidOption
{
    public enum AndroidPriority { Default, Low, High }

    public record AndroidIcon(string ResourceName);

    public class AndroidOptions
    {
        public string ChannelId { get; set; }
        public AndroidIcon IconLargeName { get; set; }
        public AndroidIcon IconSmallName { get; set; }
        public AndroidPriority Priority { get; set; }
    }
}
