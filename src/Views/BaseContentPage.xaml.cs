/*
 * Hosts content supplied by the caller inside the named container ViewContainer, and exposes a
 * title and a navigation-bar flag as bindable properties whose defaults are an empty string and
 * true. Each setter returns early on an equal value, so storing and change notification happen
 * only on real changes.
 */
using System.Diagnostics.CodeAnalysis;

namespace WeltaTra.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BaseContentPage : ContentView
{
    public BaseContentPage()
    {
        // This must run before ContentView is used, because ViewContainer is only created here.
        InitializeComponent();
    }

    public View ContentView
    {
        get => ViewContainer.Content;
        set
        {
            if (Equals(ContentView, value))
                return;

            // ContentView has no bindable property, so this explicit notification is its only
            // change signal.
            ViewContainer.Content = value;
            OnPropertyChanged();
        }
    }

    public bool HasNavigationBar
    {
        get => (bool)GetValue(HasNavBar);
        set
        {
            if (HasNavigationBar == value)
                return;

            SetValue(HasNavBar, value);
            OnPropertyChanged();
        }
    }

    public string TitleTxt
    {
        get => (string)GetValue(TitleTxtProperty);
        set
        {
            if (Equals(TitleTxt, value))
                return;

            SetValue(TitleTxtProperty, value);
            OnPropertyChanged();
        }
    }

    public static readonly BindableProperty HasNavBar = BindableProperty.Create
    (
        nameof(HasNavigationBar),
        typeof(bool),
        typeof(BaseContentPage),
        true
    );

    public static readonly BindableProperty TitleTxtProperty = BindableProperty.Create
    (
        nameof(TitleTxt),
        typeof(string),
        typeof(BaseContentPage),
        string.Empty
    );
}
