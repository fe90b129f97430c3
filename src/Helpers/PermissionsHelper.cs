/*
 * Checks a MAUI permission of any type and prompts for it only when it is not already granted,
 * then returns the final status.
 */
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace WeltaTra.Helpers
{
    public static class PermissionsHelper
    {

        public static async Task<PermissionStatus> CheckAndRequestPermissionAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            // Both the check and the request run on the main thread, where MAUI expects permission
            // prompts to be shown; the resulting status is passed back to the caller.
            return await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                TPermission permission = new();

                // Check existing status
                PermissionStatus status = await permission.CheckStatusAsync();

                // Request if not granted
                if (status != PermissionStatus.Granted)
                {
                    status = await permission.RequestAsync();
                }

                return status;
            });
        }
    }

}
