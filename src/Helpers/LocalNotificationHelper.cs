/*
 * Shows one local notification right away, but only after notification permission is granted. The
 * permission is checked and requested through PermissionsHelper. If it is not granted, a toast
 * tells the user what to do, the app's system settings page opens, and the method returns false.
 * Otherwise it builds a request and returns the result that the plugin's Show call reports. Any
 * exception along the way, whether from the permission check, the popup or Show, becomes false.
 */
using Plugin.LocalNotification;
using Plugin.LocalNotification.AndroidOption;
using RGPopup.Maui.Services;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace WeltaTra.Helpers
{
    public static class LocalNotificationHelper
    {
        public static async Task<bool> PushLocalNotification()
        {
            try
            {
                var permissionStatus = await PermissionsHelper.CheckAndRequestPermissionAsync<Microsoft.Maui.ApplicationModel.Permissions.PostNotifications>();

                if (permissionStatus != PermissionStatus.Granted)
                {
                    await PopupNavigation.Instance.PushAsync(new Views.Popups.ToastPopup
                    {
                        Message = "Kindly enable notifications for WeltaTra from app info"
                    });
                    // The toast is awaited first, so it has been pushed before the settings page
                    // takes over.
                    AppInfo.Current.ShowSettingsUI();
                    return false;
                }


                // Random.Shared.Next gives a non-negative id, so repeated calls normally add new
                // notifications instead of replacing one with the same id.
                var notification = new NotificationRequest
                {
                    NotificationId = Random.Shared.Next(),
                    Title = "Hadith Local Notification",
                    Subtitle = "Welcome WeltaTra",
                    Description = "Stay Tuned, With WeltaTra Notifications '" + "\n" + "'Stay Tuned, With WeltaTra Notifications",
                    BadgeNumber = 1,
                    Android = new AndroidOptions()
                    {
                        ChannelId = "WeltaTra Channel",
                        IconLargeName = new AndroidIcon("iconlottie"),
                        IconSmallName = new AndroidIcon("iconlottie"),
                        Priority = AndroidPriority.Default,
                    },

                    Schedule = new NotificationRequestSchedule
                    {
                        NotifyTime = DateTime.Now
                    }
                };


                var res = await LocalNotificationCenter.Current.Show(notification);
                return res;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
