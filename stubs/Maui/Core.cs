// Stand-in for Microsoft.Maui (Core) and Microsoft.Maui.Hosting: layout values, the app's handler with its services, the app builder and the Android host classes.
using Android.OS;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    public enum FlowDirection { MatchParent, LeftToRight, RightToLeft }
    public enum TextAlignment { Start, Center, End }
    public enum FontAttributes { None, Bold, Italic }
    public enum Aspect { AspectFit, AspectFill, Fill, Center }
    public enum TextType { Text, Html }

    public readonly record struct Thickness(double Left, double Top, double Right, double Bottom)
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
    }

    public readonly record struct GridLength(double Value, bool IsStar = false, bool IsAuto = false)
    {
        public static GridLength Auto { get; } = new(1, IsAuto: true);
        public static GridLength Star { get; } = new(1, IsStar: true);
    }

    public interface IApplication { }

    public interface IMauiContext
    {
        IServiceProvider Services { get; }
    }

    public interface IElementHandler
    {
        IMauiContext MauiContext { get; }
        void DisconnectHandler();
    }

    sealed class MauiContext(IServiceProvider services) : IMauiContext
    {
        public IServiceProvider Services => services;
    }

    sealed class ElementHandler(IMauiContext context) : IElementHandler
    {
        public IMauiContext MauiContext { get; private set; } = context;
        public void DisconnectHandler() => MauiContext = null;
    }

    // The Android application: builds the MAUI app and hands its services to the Application through its handler.
    public abstract class MauiApplication
    {
        /// <summary>
        /// Both arguments are ignored here; in .NET for Android this constructor passes them on to
        /// the Java application's base constructor.
        /// </summary>
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) { }

        public static MauiApplication Current { get; private set; }
        public IApplication Application { get; private set; }

        protected abstract MauiApp CreateMauiApp();

        public virtual void OnCreate()
        {
            Current = this;
            var services = CreateMauiApp().Services;
            Application = services.GetRequiredService<IApplication>();
            ((Controls.Element)Application).Handler = new ElementHandler(new MauiContext(services));
        }
    }

    // The Android activity: creating it opens the app's window, which shows the main page.
    public class MauiAppCompatActivity : Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            (MauiApplication.Current?.Application as Controls.Application)?.OpenWindow();
        }
    }
}

namespace Microsoft.Maui.Hosting
{
    public sealed class MauiApp
    {
        internal MauiApp(IServiceProvider services) => Services = services;

        public IServiceProvider Services { get; }

        public static MauiAppBuilder CreateBuilder() => new();
    }

    public sealed class MauiAppBuilder
    {
        public IServiceCollection Services { get; } = new ServiceCollection();

        public MauiAppBuilder UseMauiApp<TApp>() where TApp : class, IApplication
        {
            Services.AddSingleton<IApplication, TApp>();
            return this;
        }

        public MauiApp Build() => new(Services.BuildServiceProvider());
    }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef, TransferGlobalRef }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity
    {
        public bool IsFinishing { get; private set; }

        // What Android does when it starts the activity.
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        /// <summary>
        /// Only sets IsFinishing and prints a line; Android's Finish also closes the activity and
        /// removes it from the back stack.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
            Console.WriteLine($"[android] {GetType().Name} finished");
        }
    }
}
