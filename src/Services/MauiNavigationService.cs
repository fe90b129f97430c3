/*
 * Wraps Shell.Current navigation. Routes become ShellNavigationState, parameters are passed only
 * when given, InitializeAsync goes to the absolute MainPage route, and PopAsync goes back one
 * level with the relative route "..".
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WeltaTra.Services
{
    public class MauiNavigationService : INavigationService
    {
        public MauiNavigationService()
        {

        }

        public Task InitializeAsync()
            => NavigateToAsync("app:///MainPage");

        public Task NavigateToAsync(string route, IDictionary<string, object> routeParameters = null)
        {
            ShellNavigationState state = new ShellNavigationState(route);

            return routeParameters == null ? Shell.Current.GoToAsync(state) : Shell.Current.GoToAsync(state, routeParameters);
        }

        public Task PopAsync() => Shell.Current.GoToAsync("..");
    }
}
