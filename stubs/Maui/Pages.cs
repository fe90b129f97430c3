// Stand-in for Microsoft.Maui.Controls' application, pages and Shell navigation: routes create pages from the app's services.
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls
{
    public interface IQueryAttributable
    {
        void ApplyQueryAttributes(IDictionary<string, object> query);
    }

    public interface INavigation
    {
        Task PopToRootAsync();
    }

    public class NavigatedToEventArgs : EventArgs { }

    public class Page : VisualElement
    {
        public string Title { get; set; }

        /// <summary>
        /// Prints the alert and completes at once; MAUI shows a dialog and completes the task only
        /// when the user dismisses it.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Console.WriteLine($"[alert] {title}: {message} [{cancel}]");
            return Task.CompletedTask;
        }

        protected virtual void OnAppearing() { }
        protected virtual void OnNavigatedTo(NavigatedToEventArgs args) { }

        internal void SendAppearing() => OnAppearing();
        internal void SendNavigatedTo() => OnNavigatedTo(new NavigatedToEventArgs());
    }

    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get => content;
            set => content = Adopt(value);
        }
    }

    public class Application : Element, IApplication
    {
        Page mainPage;
        bool hasWindow;

        public Application() => Current = this;

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; } = new();

        // The main page is shown once the host has opened the window.
        public Page MainPage
        {
            get => mainPage;
            set
            {
                mainPage = value;
                if (hasWindow)
                    value.Parent = this;
            }
        }

        internal void OpenWindow()
        {
            hasWindow = true;
            MainPage.Parent = this;
        }
    }

    public class ShellContent
    {
        Page page;

        public string Route { get; set; }
        public DataTemplate ContentTemplate { get; set; }

        internal Page Page => page ??= (Page)ContentTemplate.CreateContent();
    }

    public readonly record struct ShellNavigationState(string Location)
    {
        public static implicit operator ShellNavigationState(string location) => new(location);
    }

    public static class Routing
    {
        static readonly Dictionary<string, Type> routes = new();

        public static void RegisterRoute(string route, Type type) => routes[route] = type;

        internal static Page Create(string route)
        {
            if (!routes.TryGetValue(route, out var type))
                throw new ArgumentException($"unknown route: {route}");
            var services = Application.Current?.Handler?.MauiContext?.Services;
            return (Page)(services?.GetService(type) ?? Activator.CreateInstance(type));
        }
    }

    public class Shell : Page, INavigation
    {
        public static readonly new BindableProperty BackgroundColorProperty = BindableProperty.Create("BackgroundColor", typeof(Color), typeof(Shell));
        public static readonly BindableProperty NavBarHasShadowProperty = BindableProperty.Create("NavBarHasShadow", typeof(bool), typeof(Shell));
        public static readonly BindableProperty NavBarIsVisibleProperty = BindableProperty.Create("NavBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty TitleColorProperty = BindableProperty.Create("TitleColor", typeof(Color), typeof(Shell));

        readonly List<Page> stack = new();

        public static Shell Current => Application.Current?.MainPage as Shell;

        public IList<ShellContent> Items { get; } = new List<ShellContent>();
        public bool FlyoutIsPresented { get; set; }
        public Page CurrentPage => stack.LastOrDefault();
        public INavigation Navigation => this;

        public static void SetNavBarHasShadow(BindableObject page, bool value) => page.SetValue(NavBarHasShadowProperty, value);
        public static void SetNavBarIsVisible(BindableObject page, bool value) => page.SetValue(NavBarIsVisibleProperty, value);
        public static void SetTitleColor(BindableObject page, Color value) => page.SetValue(TitleColorProperty, value);

        public Task GoToAsync(ShellNavigationState state) => GoToAsync(state, null);

        // "..": back; a route with "//" (absolute): the Shell item of that name as the only page; else the registered page pushed.
        public Task GoToAsync(ShellNavigationState state, IDictionary<string, object> parameters)
        {
            var route = state.Location;
            if (route == "..")
            {
                if (stack.Count > 1)
                {
                    Remove(stack.Count - 1);
                    CurrentPage.SendNavigatedTo();
                }
                return Task.CompletedTask;
            }

            Page page;
            if (route.Contains("//"))
            {
                page = Items.First(item => item.Route == route.Split('/').Last()).Page;
                while (stack.Count > 0)
                    Remove(stack.Count - 1);
            }
            else
                page = Routing.Create(route);

            page.Parent = this;
            stack.Add(page);
            (page.BindingContext as IQueryAttributable)?.ApplyQueryAttributes(new Dictionary<string, object>(parameters ?? new Dictionary<string, object>()));
            // Pages get OnNavigatedTo but never OnAppearing here; MAUI's Shell also raises
            // Appearing on the page it shows.
            page.SendNavigatedTo();
            return Task.CompletedTask;
        }

        Task INavigation.PopToRootAsync()
        {
            while (stack.Count > 1)
                Remove(stack.Count - 1);
            return Task.CompletedTask;
        }

        void Remove(int index)
        {
            var page = stack[index];
            stack.RemoveAt(index);
            page.SendUnloaded();
        }
    }
}

namespace Microsoft.Maui.Controls.Xaml
{
    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly | AttributeTargets.Module)]
    public sealed class XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) : Attribute
    {
        public XamlCompilationOptions XamlCompilationOptions { get; } = xamlCompilationOptions;
    }
}
