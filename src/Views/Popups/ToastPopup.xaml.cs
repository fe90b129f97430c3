/*
 * Shows a bindable message as a popup that removes itself from the popup stack four seconds after
 * appearing, with right-to-left layout when the stored language is "ar".
 */
using CommunityToolkit.Maui.Converters;
using WeltaTra.Cashing;
using RGPopup.Maui.Pages;
using RGPopup.Maui.Services;

namespace WeltaTra.Views.Popups;

public partial class ToastPopup : PopupPage
{
    public ToastPopup()
    {
        InitializeComponent();
        // Lets the XAML bind to Message on this page.
        BindingContext = this;
        if (ApplicationProperties.Language == "ar")
            FlowDirection = FlowDirection.RightToLeft;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Not awaited, so the four-second removal timer runs in the background.
        HidePopup();
    }
    public static readonly BindableProperty message = BindableProperty.Create(
    propertyName: nameof(Message),
    returnType: typeof(string),
    declaringType: typeof(ToastPopup),
    defaultValue: null,
    defaultBindingMode: BindingMode.TwoWay);

    public string Message
    {
        get => (string)GetValue(message);
        set
        {
            if (string.Equals(Message, value, StringComparison.Ordinal))
                return;

            SetValue(message, value);
            OnPropertyChanged();
        }
    }
    async void HidePopup()
    {
        await Task.Delay(4000);
        // Skips removal if the popup was already dismissed during the delay.
        if (PopupNavigation.Instance.PopupStack.Contains(this))
        {
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }

    
        }
