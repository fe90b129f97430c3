using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using Android.Runtime;
using Microsoft.Maui.Controls;
using WeltaTra.NetworkLayer.URIs;
using WeltaTra.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeltaTra.Tests;

/// <summary>
/// All tests share one server and one app process. Parallel runs are turned off because
/// Shell.Current and the endpoint fields are process-wide.
/// </summary>
[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<PortalApi> { }

/// <summary>The portal API stand-in, started in this process on a free loopback port, with the app pointed at it.</summary>
public sealed class PortalApi
{
    public PortalApi()
    {
        // Port 0 lets the system pick a free loopback port. The listener only reads which port
        // that is.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
        // The listener is stopped so the server can bind the same port. The environment variables
        // are set before any test starts the app.
        listener.Stop();
        Environment.SetEnvironmentVariable("WELTATRA_API_URL", url + "/api/");
        Environment.SetEnvironmentVariable("WELTATRA_DATA_URL", url + "/data/hadiths.json");

        var server = Assembly.Load("ApiServer").EntryPoint;
        // The server's entry point blocks. Running it on a background thread keeps it from holding
        // the test process open at exit.
        new Thread(() => server.Invoke(null, new object[] { new[] { "--urls", url } })) { IsBackground = true }.Start();
        using var client = new HttpClient();
        // Any completed response counts, even a 404 for the root path. The wait only ends once the
        // server accepts connections.
        AppHost.Until(() => client.GetAsync(url).ContinueWith(answer => answer.IsCompletedSuccessfully).Result).Wait();
    }
}

public static class AppHost
{
    static readonly JsonNode Data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));

    public static JsonArray Table(string name) => Data[name].AsArray();

    /// <summary>
    /// This strips Arabic harakat U+064B–U+065F and superscript alef U+0670, the same set as the
    /// server's search_txt. A null text throws here.
    /// </summary>
    public static string Plain(string text) => new(text.Where(c => c is not (>= '\u064B' and <= '\u065F') and not '\u0670').ToArray());

    /// <summary>Starts the app as Android does, and gives the home page's view model.</summary>
    public static MainViewModel Start()
    {
        // The application is created before the activity, in the order Android creates them.
        new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        new MainActivity().PerformCreate(null);
        return (MainViewModel)Shell.Current.CurrentPage.BindingContext;
    }

    /// <summary>The view model of the page that the Shell shows, once it is of type T.</summary>
    public static async Task<T> Shown<T>()
    {
        await Until(() => Shell.Current.CurrentPage.BindingContext is T);
        return (T)Shell.Current.CurrentPage.BindingContext;
    }

    /// <summary>
    /// 200 tries of 25 ms give about 5 s. The final check asserts, so a timeout fails the test
    /// instead of going on silently.
    /// </summary>
    public static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 200 && !condition(); i++)
            await Task.Delay(25);
        Assert.True(condition(), "waited 5 s in vain");
    }

    /// <summary>A view and everything it holds.</summary>
    public static IEnumerable<object> Tree(object view)
    {
        yield return view;
        foreach (var name in new[] { "Content", "ContentView", "Children", "GestureRecognizers" })
        {
            var held = view.GetType().GetProperty(name)?.GetValue(view);
            // A single non-enumerable value is wrapped in an array, so Content and ContentView are
            // walked like the collections.
            foreach (var child in held as IEnumerable ?? new[] { held })
                if (child != null)
                    foreach (var inner in Tree(child))
                        yield return inner;
        }
    }

    /// <summary>Runs an action with one of the portal's endpoints unreachable, and gives what the app alerted meanwhile.</summary>
    public static async Task<string> AlertsWithout(string endpoint, Func<Task> action)
    {
        // The endpoint must name a static field of EndpointsUri; any other name makes GetField
        // null and this throws.
        var uri = typeof(EndpointsUri).GetField(endpoint);
        var address = uri.GetValue(null);
        var console = Console.Out;
        var alerts = new StringWriter();
        // Nothing listens on loopback port 1, so the call fails at once. Alerts are read from what
        // is written to Console meanwhile.
        uri.SetValue(null, "http://127.0.0.1:1/");
        Console.SetOut(alerts);
        try
        {
            await action();
        }
        finally
        {
            // The address and the console are restored even if the action throws, so later tests
            // see the real endpoint.
            uri.SetValue(null, address);
            Console.SetOut(console);
        }
        return alerts.ToString();
    }

    /// <summary>
    /// Reads a private instance field by name and throws if no such field exists.
    /// </summary>
    public static T Field<T>(object page, string name)
        => (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);

    /// <summary>Opens the books of a category that has no sub-categories, as a tap on it does.</summary>
    public static async Task<BooksViewModel> OpenBooks(MainViewModel home, int categoryId)
    {
        // The home load must finish first, or IndexBooksList would not yet hold the category.
        await home.LoadingCommand.ExecutionTask;
        await home.GoToSubCatsPageCommand.ExecuteAsync(home.IndexBooksList.Single(category => category.id == categoryId));
        return await Shown<BooksViewModel>();
    }
}
