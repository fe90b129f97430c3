/*
 * Android's launcher activity; its base class opens the window with the main page.
 */
using Android.App;

namespace WeltaTra;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true)]
public class MainActivity : MauiAppCompatActivity
{
}
